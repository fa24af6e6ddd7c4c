/*
 * Tutorial step that counts map-entity updates carrying an item entity of the target item, and
 * completes once that count reaches the required amount. Activate subscribes to map-entity
 * updates; CompleteGoal raises Completed, unsubscribes and clears the counter.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Tutorial
{
    public class DigTutorialGoal : TutorialGoal
    {
        private readonly IBlockSet _blockSet;

        private readonly int _count;

        /// <summary>
        /// Holds a single entry keyed by the target item, added in the constructor; the handler
        /// indexes it directly.
        /// </summary>
        private readonly Dictionary<int, int> _itemsCount = new Dictionary<int, int>();

        private readonly IProcessEventService _processEventService;

        public DigTutorialGoal(IProcessEventService processEventService, IBlockSet blockSet, int itemId, int count)
        {
            _processEventService = processEventService;
            _blockSet = blockSet;
            _itemId = itemId;
            _count = count;
            _itemsCount.Add(itemId, 0);
        }

        public override string Description
        {
            get { return string.Format(LangResources.Tutorial.Dig, _count, _blockSet[_itemId].GetName()); }
        }

        private readonly int _itemId;

        public override void Activate()
        {
            _processEventService.MapEntityUpdated += ProcessEventServiceOnMapEntityUpdated;
        }

        public override TutorialGoalType Type
        {
            get { return TutorialGoalType.Dig; }
        }

        protected override void CompleteGoal(bool autoComplete = false)
        {
            base.CompleteGoal(autoComplete);

            _processEventService.MapEntityUpdated -= ProcessEventServiceOnMapEntityUpdated;
            _itemsCount.Clear();
        }

        private void ProcessEventServiceOnMapEntityUpdated(pMapEntityUpdatedEvent @event)
        {
            // Only entity is null-checked; for ITEM_ENTITY updates, item_entity and its stack are
            // read without checks. Each matching update adds one whatever the stack size, so with
            // a count of 3 the third update completes the goal.
            if (@event.entity != null && @event.entity.type == pMapEntityType.ITEM_ENTITY &&
                @event.entity.item_entity.item_stack.item.type == _itemId)
            {
                _itemsCount[_itemId] += 1;

                if (_itemsCount[_itemId] >= _count)
                {
                    CompleteGoal();
                }
            }
        }
    }
}
