/*
 * Holds a widget anchored to the UI root, created hidden and shown or hidden by Show and Close.
 * Release destroys the whole object and returns null instead of a list.
 */
using System.Collections.Generic;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Interface;
using Uniject.Impl;

namespace Planet.View.Shared.BlockingCollider
{
    public class BlockingCollider : TestableComponent, IBlockingCollider
    {
        [UsedImplicitly, Specify]
        private UIWidget _blockingCollider;
        
        public BlockingCollider([Resource("Prefabs/View/Shared/BlockingCollider", ScenePath = "UI Root/Tutorial")] TestableGameObject obj, IUIRootInheritor uiRootInheritor)
            : base(obj)
        {
            _blockingCollider.SetUnifiedAnchor(uiRootInheritor.Transform);
            Obj.SetActive(false);
        }

        public void Close()
        {
            Obj.SetActive(false);
        }

        public void Show()
        {
            Obj.SetActive(true);
        }

        public IList<IReleasable> Release()
        {
            Obj.Destroy();
            return null;
        }
    }
}
