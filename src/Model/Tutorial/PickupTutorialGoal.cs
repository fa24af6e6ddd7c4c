/*
 * Tutorial step that completes once the player's main inventory holds at least the required total
 * of a given block id. On every inventory update it recounts the whole inventory instead of
 * reading the event's slots. Activate does not check the current inventory, so an update is needed
 * before the goal can complete.
 */
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Tutorial
{
    public class PickupTutorialGoal : TutorialGoal
    {
        private readonly int _blockId;

        private readonly int _count;

        private readonly IPlayerController _playerController;

        private readonly IProcessEventService _processEventService;

        public PickupTutorialGoal(IProcessEventService processEventService, IPlayerController playerController,
            int blockId, int count)
        {
            _processEventService = processEventService;
            _playerController = playerController;
            _blockId = blockId;
            _count = count;
        }

        /// <summary>
        /// Description and Type use the Mine entries, not pickup-specific ones.
        /// </summary>
        public override string Description
        {
            get { return LangResources.Tutorial.Mine; }
        }

        public override TutorialGoalType Type
        {
            get { return TutorialGoalType.Mine; }
        }

        public override void Activate()
        {
            _processEventService.InventoryUpdated += ProcessEventServiceOnInventoryUpdated;
        }

        private void ProcessEventServiceOnInventoryUpdated(List<int> slots, List<pItemStack> pItemStacks,
            bool haveBrokenItem)
        {
            var mainInventory = _playerController.InventoryController.Inventory.MainInventory;
            var summ = 0;
            // Sums across all stacks and skips empty slots. With a count of 5, stacks of 3 and 2
            // total 5, which completes the goal.
            for (var index = 0; index < mainInventory.Length; index++)
            {
                var itemStack = mainInventory[index];
                if (itemStack != null && itemStack.Item.Id == _blockId)
                {
                    summ += itemStack.StackSize;
                }
            }

            if (summ >= _count)
            {
                CompleteGoal();
            }
        }

        protected override void CompleteGoal(bool autoComplete = false)
        {
            base.CompleteGoal(autoComplete);

            _processEventService.InventoryUpdated -= ProcessEventServiceOnInventoryUpdated;
        }
    }
}
