/*
 * Shows an enemy's name as a screen-space label pinned above that enemy, with instances reused
 * through a pool. Initialize binds the view to a target, switches off the target's own nickname
 * text and follows the target's enable state. UpdatePositionAndColor must then be called
 * repeatedly; it moves the label by anchoring its widget to the UI root at the target's viewport
 * coordinates. OnPutToPool undoes the binding by restoring the target's nickname text and
 * unsubscribing.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Planet.View.Entity;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using Object = UnityEngine.Object;

namespace Planet.View.Game.HUD.Nickname
{
    public class NicknameView : RuntimeInstantiatedItem, INicknameView, IPoolable
    {
        [Specify("Label")]
        private UILabel _label;

        [Specify]
        private UIWidget _widget;

        private const int DefaultFontSize = 40;
        /// <summary>
        /// Tolerance for the camera-on-target check in UpdatePositionAndColor.
        /// </summary>
        private const float Epsilon = .1f;

        public IEnemyView Target
        {
            get;
            private set;
        }

        private readonly int[] _absolutePos = new int[4];
        private readonly Transform _uiRootTransform;

        private bool _isInitialized;

        public NicknameView([Resource("Prefabs/View/Game/HUD/EnemyNickname", ScenePath = "UI Root/Game")] TestableGameObject obj, IUIRootInheritor uiRoot) : base(obj)
        {
            _uiRootTransform = uiRoot.Transform;

            Obj.Transform.LocalScale = Vector3.one;
            Obj.Transform.Position = Vector3.zero;

            // The label stays hidden until an update finds the target in front of the camera.
            _label.enabled = false;
        }

        public void Initialize(IEnemyView target)
        {
            Target = target;
            Target.EnableStateChanged += TargetOnEnableStateChanged;
            // Switches off the target's own nickname text under the NotTooClose condition;
            // OnPutToPool switches it back on.
            Target.SetNickNameTextVisible(NicknameVisibilityConditions.NotTooClose, false);

            _label.text = target.Enemy.Name;
            _label.fontSize = DefaultFontSize;
            // On each reuse, the font size is reset to the default and the label is resized to fit
            // the new text.
            _label.AssumeNaturalSize();

            _isInitialized = true;

            UpdatePositionAndColor();
        }

        public void UpdatePositionAndColor()
        {
            if (!_isInitialized || Target == null || Target.IsDestroyed)
            {
                return;
            }

            // The anchor point is Enemy.Height above the target's origin.
            Vector3 p = new Vector3(Target.Transform.Position.x, Target.Transform.Position.y + Target.Enemy.Height, Target.Transform.Position.z);
            Vector3 inRange = Camera.main.WorldToViewportPoint(p);

            // When the point is at the camera's depth and the target's x and z are within 0.1 of
            // the camera's, the label is pinned to screen center (0.5, 0.5); any other point
            // behind the camera (z < 0) hides the label.
            if (MathU.Approximately(inRange.z, 0f, Epsilon) && MathU.Approximately(Target.Transform.Position.x, Camera.main.gameObject.transform.position.x, Epsilon) && MathU.Approximately(Target.Transform.Position.z, Camera.main.gameObject.transform.position.z, Epsilon))
            {
                inRange = Vector3.one * 0.5f;
            }
            else if (inRange.z < 0)
            {
                _label.enabled = false;
                return;
            }

            if (!_label.enabled)
            {
                _label.enabled = true;
            }

            // Anchors all four edges to the same viewport fraction of the UI root, so the widget
            // sits on the projected point.
            _widget.SetUnifiedAnchor(_uiRootTransform, _absolutePos, inRange.x, inRange.x, inRange.y, inRange.y);
            _label.color = Target.NicknameColor;
        }

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            Enabled = false;
            // Clearing the flag makes UpdatePositionAndColor do nothing until the next Initialize.
            _isInitialized = false;

            // Target stays assigned; the restore and unsubscribe are skipped if the target was
            // destroyed.
            if (Target == null || Target.IsDestroyed)
            {
                return;
            }

            Target.SetNickNameTextVisible(NicknameVisibilityConditions.NotTooClose, true);
            Target.EnableStateChanged -= TargetOnEnableStateChanged;
        }

        public override IList<IReleasable> Release()
        {
            Obj.Destroy();
            return base.Release();
        }

        private void TargetOnEnableStateChanged(bool state)
        {
            // Mirrors the target's enabled state onto this view.
            Enabled = state;
        }
    }
}
