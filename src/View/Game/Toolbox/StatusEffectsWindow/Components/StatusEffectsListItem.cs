/*
 * A pooled row for one status effect. Initialize places it under a parent, names it after the
 * effect type, sets the icon and name, and then calls Update. Update stores the model and writes
 * the time text; the window calls it again later with fresh effects.
 */
using Planet.Model.StatusEffects;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Toolbox.StatusEffectsWindow.Components
{
    /// <summary>
    /// Row of the status effects window: the effect's icon, its name with its level, and the time
    /// it has left.
    /// </summary>
    public class StatusEffectsListItem : RuntimeInstantiatedItem, IStatusEffectsListItem
    {
        private const string IconSpritePrefix = "StatusEffects/";

        [Specify]
        private UIWidget _widget;

        [Specify("Icon")]
        private UISprite _icon;

        [Specify("NameLabel")]
        private UILabel _nameLabel;

        [Specify("TimeLabel")]
        private UILabel _timeLabel;

        public StatusEffectsListItem([Resource("Prefabs/View/Game/Toolbox/StatusEffectsListItem")] TestableGameObject obj) : base(obj)
        {
        }

        public float Height
        {
            get { return _widget.height; }
        }

        public StatusEffect Model { get; private set; }

        public void Initialize(ITransform parent, StatusEffect model)
        {
            Initialize(parent, model.Type.ToString());
            // The sprite name is the prefix plus the type's name, so a type named X uses the
            // sprite "StatusEffects/X".
            _icon.spriteName = IconSpritePrefix + model.Type;
            _nameLabel.text = model.DisplayName;
            // Update is reused here so the first showing and every later refresh store Model the
            // same way.
            Update(model);
        }

        public void Update(StatusEffect statusEffect)
        {
            Model = statusEffect;
            _timeLabel.text = statusEffect.Time;
        }

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            // Clearing Model makes the window's UpdateStatusEffects skip this row while it sits in
            // the pool.
            Model = null;
            Enabled = false;
        }
    }
}
