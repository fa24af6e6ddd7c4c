/*
 * Holds a pumpkin blur view and adds no behavior beyond the base view controller; Release appends
 * the view to the base list and clears the field.
 */
using System.Collections.Generic;
using Planet.View.Game.Survival;
using Uniject.Interface;
using Time = UnityEngine.Time;

namespace Planet.Controller.Game.Survival
{
    class PumpkinBlurController : ViewController, IPumpkinBlurController
    {
        private IPumpkinBlurView _view;

        public PumpkinBlurController(IPumpkinBlurView view) : base(view)
        {
            _view = view;
        }

        public override IList<IReleasable> Release()
        {
            var processList = base.Release();
            processList.Add(_view);
            _view = null;
            return processList;
        }
    }
}
