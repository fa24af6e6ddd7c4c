/*
 * Touch controls variant that hides the fly button and uses a shorter button anchor height.
 */
using Planet.Service.Localization;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;


namespace Planet.View.Game.HUD.Controls
{
    public class SurvivalTouchControlsView : TouchControlsView, ISurvivalControlsView
    {
        public SurvivalTouchControlsView(
            [Resource("Prefabs/View/Game/HUD/Controls", ScenePath = "UI Root/Game", DontCreateDuplicates = true)] TestableGameObject obj,
            IJoystick joystick,
            IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, joystick, uiRootInheritor, localizationService)
        {
            FlyButton.transform.gameObject.SetActive(false); 
        }

        /// <summary>
        /// The base constructor reads this while building both anchor sets, so 166 replaces 226
        /// from construction on.
        /// </summary>
        protected override int WidgetHeight { get { return 166; } }
    }
}
