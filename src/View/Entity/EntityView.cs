/*
 * Base view that binds a model entity to a game object. The constructor subscribes to the model's
 * Grounded event and to the per-frame Update. Each frame, Update eases the model position toward
 * NextPosition and copies it to the transform. Enabled is shared with the model, so disabling
 * either side stops that movement. Release removes both subscriptions before destroying the
 * object. The class also derives a potion liquid color by averaging per-effect colors, weighted by
 * effect level.
 */
using UnityEngine;

using System.Collections.Generic;

using Uniject;
using Uniject.Impl;
using Uniject.Interface;

using protocol;

using Planet.Model.Entity;

namespace Planet.View.Entity
{
    public abstract class EntityView : TestableComponent, IEntityView
    {
        private readonly IEntity _model;
        /// <summary>
        /// Packed 0xRRGGBB colors per status effect; any effect type missing here falls back to the
        /// Fire_aspect entry in CalcPotionLiquidColor.
        /// </summary>
        private readonly Dictionary<pStatusEffectType, int> _effectColors = new Dictionary<pStatusEffectType, int>()
        {
            {pStatusEffectType.Health, 0x587653}, //Health
            {pStatusEffectType.Anti_health, 0xCD5CAB}, //Anti health
            {pStatusEffectType.Run_speed, 0x99453A}, //Run speed
            {pStatusEffectType.Stamina, 0xE49A3A}, //Stamina
            {pStatusEffectType.Invisible, 0x4E9331}, //Invisible
            {pStatusEffectType.Night_vision, 0x2552A5}, //Night vision
            {pStatusEffectType.Jump_boost, 0x551D4A}, //Jump boost
            {pStatusEffectType.Heal_boost, 0x7CAFC6}, //Heal boost
            {pStatusEffectType.Strength, 0x932423}, //Strength
            {pStatusEffectType.Weakness, 0x7F8392}, //Weakness
            {pStatusEffectType.MLG, 0x484D48}, //MLG
            {pStatusEffectType.Meme, 0x5A6C81}, //Meme
            {pStatusEffectType.Fatigue, 0xF82423}, //Fatigue
            {pStatusEffectType.Jump_reset, 0x430A09}, //Jump reset
            {pStatusEffectType.Reach_boost, 0x22FF4C}, //Reach_boost
            {pStatusEffectType.Fire_protection, 0x2E5299}, //Fire_protection
            {pStatusEffectType.Attack_cooldown, 0x1F1FA1}, //Attack cooldown
            {pStatusEffectType.Fire_aspect, 0x587653}, //Fire aspect
            {pStatusEffectType.Knockback_increase, 0x587653}, //Knockback increase
            {pStatusEffectType.Fire_resistance, 0x587653}
        };

        protected IUnityEventService UnityEventService
        {
            get;
            private set;
        }

        protected EntityView(TestableGameObject obj, IEntity model, IUnityEventService eventService)
            : base(obj)
        {
            // Checked before any subscription, so a null model fails here with a clear message
            // rather than at the Grounded hookup.
            if (model == null)
            {
                throw new System.NullReferenceException("Model cannot be null");
            }

            _model = model;
            _model.Grounded += ModelOnGrounded;

            UnityEventService = eventService;
            UnityEventService.Update += UnityEventServiceOnUpdate;
        }

        public override bool Enabled
        {
            get { return _model.Enabled; }
            // Writes one value to both the model and the component, which keeps the getter (it
            // reads the model) in step with the component state.
            set { base.Enabled = _model.Enabled = value; }
        }

        public Vector3 NextRotation { get; set; }
        public virtual Vector3 NextPosition { get; set; }


        /// <summary>
        /// Each effect adds its color level+1 times, so a level-1 effect weighs twice as much as a
        /// level-0 one. Channels are summed as 0..1 fractions, averaged over the total count,
        /// scaled back to 0..255 and truncated to whole values.
        /// </summary>
        public Color32 CalcPotionLiquidColor(IList<pStatusEffect> effects)
        {
            float r = 0;
            float g = 0;
            float b = 0;
            float n = 0;

            for (int i = 0; i < effects.Count; i++)
            {
                pStatusEffect effect = effects[i];

                int rgb = !_effectColors.ContainsKey(effect.type) ? _effectColors[pStatusEffectType.Fire_aspect] : _effectColors[effect.type];
                for (int j = 0; j <= effect.level; j++)
                {
                    r += ((rgb >> 16) & 255) / 255f;
                    g += ((rgb >> 8) & 255) / 255f;
                    b += ((rgb >> 0) & 255) / 255f;
                    n++;
                }
            }
            r = (r / n) * 255f;
            g = (g / n) * 255f;
            b = (b / n) * 255f;

            // Repacks the channels as 0xRRGGBB; an average of 0..255 values never exceeds 255, so
            // no channel spills into its neighbour.
            return IntToColor(((int)r << 16) | ((int)g << 8) | (int)b);
        }

        private static Color32 IntToColor(int value)
        {
            Color32 color32 = new Color32();
            color32.r = (byte)(255 & value >> 16);
            color32.g = (byte)(255 & value >> 8);
            color32.b = (byte)(255 & value >> 0);
            // Alpha is always fully opaque, whatever the input.
            color32.a = (byte)255;
            return color32;
        }

        /// <summary>
        /// Exponential smoothing: at 60 fps deltaTime*20 is about 0.33, so each frame closes a
        /// third of the remaining gap. The clamp means a frame of 50 ms or longer snaps straight to
        /// NextPosition.
        /// </summary>
        public virtual void UnityEventServiceOnUpdate()
        {
            if (!Enabled) return;

            float lerp = MathU.Clamp01(Time.deltaTime * 20);

            _model.Position += (NextPosition - _model.Position) * lerp;
            Obj.Transform.Position = _model.Position;
        }

        private void ModelOnGrounded()
        {
            if (Grounded != null) Grounded();
        }

        /// <summary>
        /// Both handlers are removed before the object is destroyed, so no later Update or Grounded
        /// call reaches a destroyed view; the method always returns null.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            _model.Grounded -= ModelOnGrounded;

            UnityEventService.Update -= UnityEventServiceOnUpdate;
            Obj.Destroy();

            return null;
        }


        public event System.Action Grounded;
    }
}
