/*
 * Describes a crafting recipe in a text panel whose size is set through its background sprite and
 * whose text is held by a child label.
 */
using UnityEngine;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Toolbox.CraftWindow.Components
{
    public class CraftDescriptionSection : TestableComponent
    {
        #region Resources

        [Specify]
        private UISprite _background;

        [Specify("Label")]
        private UILabel _textLabel;

        #endregion

        public CraftDescriptionSection(TestableGameObject obj)
            : base(obj)
        {
        }

        public Vector2 Scale
        {
            get
            {
                return _background.GetVector2Scale();
            }
            set
            {
                _background.SetVector2Scale(value);
            }
        }

        public string Text
        {
            get
            {
                return _textLabel.text;
            }
            set
            {
                _textLabel.text = value;
            }
        }

        /// <summary>
        /// Sizes the background first and then places the section at the given local position.
        /// </summary>
        public void Initialize(Vector2 scale, Vector3 position)
        {
            Scale = scale;
            this.SetLocalPosition(position);
        }
    }
}
