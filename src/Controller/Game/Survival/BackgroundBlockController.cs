/*
 * Forwards Show and Hide to its background-block view, with Show placing the view over the given
 * block-face rectangle. Release returns a new list holding only the view, so the caller releases
 * it.
 */
using System.Collections.Generic;
using Planet.View.Game.Survival;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.Survival
{
    public class BackgroundBlockController : IBackgroundBlockController
    {
        private readonly IBackgroundBlockView _backgroundBlockView;

        public BackgroundBlockController(IBackgroundBlockView backgroundBlockView)
        {
            _backgroundBlockView = backgroundBlockView;
        }

        public void Hide()
        {
            _backgroundBlockView.Hide();
        }

        public void Show(Rect blockFace)
        {
            _backgroundBlockView.Show(blockFace);
        }

        public IList<IReleasable> Release()
        {
            return new List<IReleasable>
            {
                _backgroundBlockView
            };
        }
    }
}
