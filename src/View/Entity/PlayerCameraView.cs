/*
 * Base class for player camera views. It stores the camera, head, body and tween components handed
 * to Init, and leaves looking, ray casting and interaction rules to subclasses. It also runs a
 * short camera twitch. TwitchCamera starts a one-shot 300 ms timer, and the first tick posts
 * ResetCamera to the main thread and restarts the timer. The second tick lets TwitchCamera run
 * again.
 */
using System.Collections.Generic;
using System.Timers;
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Enums.View;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Interface;
using UnityEngine;
using Timer = System.Timers.Timer;

namespace Planet.View.Entity
{
    public abstract class PlayerCameraView : IPlayerCameraView, IReleasable
    {
        /// <summary>
        /// AutoReset false means each Start gives exactly one Elapsed after 300 ms. TimerOnElapsed
        /// restarts the timer by hand when it needs a second tick.
        /// </summary>
        private readonly Timer _timer = new Timer {AutoReset = false, Interval = 300};

        protected readonly Vector3 DefaultHeadPosition;
        protected readonly IPlayer Player;
        private readonly IThreadController _threadController;
        protected TweenPosition TweenPositionCamera;
        protected TweenRotation TweenRotationCamera;
        /// <summary>
        /// Holds 0 until the first tick of a twitch and 1 after it. TimerOnElapsed uses it to
        /// choose its step.
        /// </summary>
        private byte _twitchState;
        /// <summary>
        /// Private guard that stays true for both ticks, about 600 ms. The public IsCameraTwitched
        /// is already cleared by ResetCamera after the first tick.
        /// </summary>
        private bool _isCameraTwitched;
        protected IToolsService ToolsService;

        protected PlayerCameraView(IPlayer player, IThreadController threadController, IToolsService toolsService)
        {
            Player = player;
            _threadController = threadController;
            ToolsService = toolsService;
            DefaultHeadPosition = Player.EyeOffset;
            _timer.Elapsed += TimerOnElapsed;
        }

        public abstract bool IsCameraAnimated { get; set; }
        public abstract bool IsCameraTwitched { get; set; }
        public PlayerViewMode ViewMode { get; protected set; }
        public ITransform Head { get; protected set; }
        public ITransform Body { get; protected set; }
        public GameObject HeadObj { get; protected set; }
        public Camera Camera { get; protected set; }
        public bool IsInit { get; private set; }
        public virtual bool IsBowShooting { get; set; }

        public virtual void Init(Camera camera, ITransform head, ITransform body, TweenPosition tweenCamera, TweenRotation tweenRotationCamera, GameType gameType)
        {
            Camera = camera;
            Head = head;
            Body = body;
            TweenPositionCamera = tweenCamera;
            TweenRotationCamera = tweenRotationCamera;
            Camera.nearClipPlane = 0.1f;
            IsInit = true;
        }

        public virtual void SetPlayerBody(IPlayerBody playerBody)
        {
        }

        public virtual void TwitchCamera()
        {
            // Ignored before Init, since ResetCamera needs Camera. Also ignored while a twitch is
            // still running.
            if (_isCameraTwitched || !IsInit)
                return;
            IsCameraTwitched = _isCameraTwitched = true;
            _twitchState = 0;
            _timer.Start();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread pool thread, so no Unity object is
        /// touched here. ResetCamera is queued onto the main thread instead.
        /// </summary>
        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            if (_twitchState == 0)
            {
                _threadController.AddTaskToMainThread(ResetCamera, true, TaskType.Default);
                _twitchState = 1;
                _timer.Start();
            }
            else
            {
                // Second tick: only now can TwitchCamera start another twitch.
                _isCameraTwitched = false;
            }
        }

        protected void ResetCamera()
        {
            IsBowShooting = false;
            IsCameraTwitched = false;
            // Only roll is cleared. The current Euler pitch and yaw are kept.
            Camera.transform.localRotation = Quaternion.Euler(new Vector3(Camera.transform.localEulerAngles.x,
                Camera.transform.localEulerAngles.y, 0f));
        }

        public abstract void Look(Quaternion rotation);

        public abstract void Reset();

        public abstract Ray GetRayFromHead(Vector3 position);

        public abstract float InteractionLength { get; }

        public abstract float HighlightSize { get; }

        public abstract bool CanInteract(Vector3 position);

        public virtual void Update()
        {
        }

        public virtual void SetThirdCameraDistance(int value)
        {
        }

        public IList<IReleasable> Release()
        {
            // Stops any pending tick and unhooks the handler, so no reset is queued after release.
            _timer.Stop();
            _timer.Elapsed -= TimerOnElapsed;
            return null;
        }
    }
}
