using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Outline
{
    /// <summary>
    /// Pooled highlight frame that the tutorial lays around a control to point at it.
    /// </summary>
    public class OutlineView : RuntimeInstantiatedItem, IOutlineView
    {
        [Specify]
        private UISprite _sprite;

        public OutlineView([Resource("Prefabs/View/Shared/Outline", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Lays the frame around the control of the given transform.
        /// </summary>
        public void SetAnchor(ITransform transform)
        {
            _sprite.SetUnifiedAnchor(transform.Transform);
        }

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            _sprite.SetUnifiedAnchor((UnityEngine.Transform) null);
            Enabled = false;
        }
    }
}
