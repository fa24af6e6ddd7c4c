using System.Collections.Generic;
using Planet.Model.StatusEffects;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Shared.StatusEffectItem
{
    /// <summary>
    /// Pooled icon of one status effect on the HUD, with the time it has left; it can blink when
    /// the effect is about to end.
    /// </summary>
    public class StatusEffectItem : RuntimeInstantiatedItem, IStatusEffectItem
    {
        private const string IconSpritePrefix = "StatusEffects/";

        [Specify("Icon")]
        private UISprite _icon;

        [Specify("TimeLabel")]
        private UILabel _timeLabel;

        [Specify("Icon")]
        private TweenAlpha _blinking;

        public StatusEffectItem([Resource("Prefabs/View/Shared/StatusEffectItem")] TestableGameObject obj) : base(obj)
        {
        }

        public float Height
        {
            get { return _icon.height; }
        }

        public int Width
        {
            get { return _icon.width; }
        }

        public StatusEffect Model { get; private set; }

        public void Initialize(ITransform parent, StatusEffect model)
        {
            Initialize(parent, model.Type.ToString());
            _blinking.enabled = false;
            _icon.alpha = 1f;
            _icon.spriteName = IconSpritePrefix + model.Type;
            Update(model);
        }

        public void Update(StatusEffect statusEffect)
        {
            Model = statusEffect;
            _timeLabel.text = statusEffect.Time;
        }

        /// <summary>
        /// Makes the icon fade in and out until the item goes back to its pool.
        /// </summary>
        public void StartBlinking()
        {
            _blinking.ResetToBeginning();
            _blinking.enabled = true;
        }

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            _blinking.enabled = false;
            Model = null;
            Enabled = false;
        }
    }
}
