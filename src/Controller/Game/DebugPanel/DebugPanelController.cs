/*
 * Refreshes a debug view with task queue counts from the thread controller, at most once per
 * UpdatePeriod seconds of game time and only while the panel is shown. The constructor subscribes
 * to the per-frame Update event, and Release removes that subscription before handing the view to
 * the caller for release.
 */
using System.Collections.Generic;
using Planet.Enums.Thread;
using Planet.View.Game.DebugPanelView;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.DebugPanel
{
    /// <summary>
    /// Debug panel of the HUD: once a second while shown it lists the queued tasks, all of them
    /// and by queue (main thread, main thread movement, then the worker priorities).
    /// </summary>
    public class DebugPanelController : ViewController, IDebugPanelController
    {
        private const float UpdatePeriod = 1f;
        /// <summary>
        /// Main-thread queues are looked up by index with the second argument true; the worker
        /// queues below are looked up by Priority value instead.
        /// </summary>
        private const int MainThreadDefaultQueue = 0;
        private const int MainThreadMovementQueue = 1;

        private readonly IDebugPanelView _view;
        private readonly IThreadController _threadController;
        private readonly IUnityEventService _eventService;
        /// <summary>
        /// Game time of the last refresh. It starts at 0, so the first refresh comes once Time.time
        /// reaches one second.
        /// </summary>
        private float _lastUpdateTime;

        public DebugPanelController(IDebugPanelView view, IThreadController threadController, IUnityEventService eventService)
            : base(view)
        {
            _view = view;
            _threadController = threadController;
            _eventService = eventService;
            _eventService.Update += EventServiceOnUpdate;
        }

        public void SetAnchor(Transform transform)
        {
            _view.SetAnchor(transform);
        }

        public override IList<IReleasable> Release()
        {
            // The handler is removed first so that no frame refreshes a view that is being
            // released.
            _eventService.Update -= EventServiceOnUpdate;
            IList<IReleasable> releasable = base.Release();
            releasable.Add(_view);
            return releasable;
        }

        private void EventServiceOnUpdate()
        {
            // Example: after a refresh at 3.2 s, frames at 3.9 s return early and the first frame
            // at 4.2 s or later refreshes. While the panel is hidden the timestamp does not move.
            if (!IsShown || Time.time - _lastUpdateTime < UpdatePeriod)
            {
                return;
            }
            _lastUpdateTime = Time.time;
            _view.Update(
                _threadController.TasksCount,
                _threadController.TasksCountByPriority(MainThreadDefaultQueue, true),
                _threadController.TasksCountByPriority(MainThreadMovementQueue, true),
                _threadController.TasksCountByPriority(Priority.Highest),
                _threadController.TasksCountByPriority(Priority.High),
                _threadController.TasksCountByPriority(Priority.Normal));
        }
    }
}
