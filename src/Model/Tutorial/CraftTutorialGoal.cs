/*
 * Tutorial step that completes once the player owns enough of a given item. Activate subscribes to
 * inventory updates. If the main inventory already holds Count of ItemId, it queues completion on
 * the main thread with autoComplete set. Otherwise a later update completes the goal when a single
 * updated stack reaches Count. CompleteGoal detaches the handler after raising Completed.
 */
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Inventory;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Tutorial
{
    public class CraftTutorialGoal : TutorialGoal
    {
        private readonly IPlayerController _playerController;

        private readonly IProcessEventService _processEventService;

        private readonly IThreadController _threadController;

        private string _description;

        public CraftTutorialGoal(IProcessEventService processEventService, string description,
            IPlayerController playerController, IThreadController threadController, int itemId, int count = 1)
        {
            _processEventService = processEventService;
            _playerController = playerController;
            _threadController = threadController;
            _description = description;
            ItemId = itemId;
            Count = count;
        }

        public override string Description
        {
            get { return _description; }
        }

        public override void Activate()
        {
            _processEventService.InventoryUpdated += ProcessEventServiceOnInventoryUpdated;

            if (_playerController.InventoryController.GetMainInventoryItemCount((short) ItemId) >= Count)
            {
                // Completion is queued rather than called directly, so Completed fires on the main
                // thread; passing true lets listeners tell this case apart from an event-driven
                // completion.
                _threadController.AddTask(() => { CompleteGoal(true); }, Priority.MainThread);
            }
        }

        public override TutorialGoalType Type
        {
            get { return TutorialGoalType.Craft; }
        }

        public int ItemId { get; private set; }
        public int Count { get; private set; }

        protected override void CompleteGoal(bool autoComplete = false)
        {
            base.CompleteGoal(autoComplete);

            _processEventService.InventoryUpdated -= ProcessEventServiceOnInventoryUpdated;
        }

        private void ProcessEventServiceOnInventoryUpdated(List<int> slots, List<pItemStack> pItemStacks,
            bool haveBrokenItem)
        {
            // slots and pItemStacks are read as parallel lists by index, so pItemStacks must be at
            // least as long as slots. A match needs one stack of size Count, not a total across
            // stacks.
            for (var i = 0; i < slots.Count; i++)
            {
                if (pItemStacks[i].item.type == ItemId && pItemStacks[i].size >= Count)
                {
                    CompleteGoal();
                }
            }
        }

        /// <summary>
        /// Sums the stack sizes of ItemId across the whole main inventory, skipping empty slots.
        /// With Count 3 and two stacks of 2, the total is 4, so it returns false.
        /// </summary>
        public bool NeededCraft(IInventoryPlayer inventory)
        {
            int summ = 0;
            for (int index = 0; index < inventory.MainInventory.Length; index++)
            {
                var itemStack = inventory.MainInventory[index];
                if (itemStack != null && itemStack.Item.Id == ItemId)
                {
                    summ += itemStack.StackSize;
                }
            }

            return summ < Count;
        }
    }
}
