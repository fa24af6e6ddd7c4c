using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Toolbox
{
    /// <summary>
    /// Root of the toolbox under the HUD: the hotbar and the toolbox windows hang under it, so
    /// its scale sets theirs.
    /// </summary>
    public class ToolboxView : View, IToolboxView
    {
        [Specify]
        private UIWidget _widget;

        public ToolboxView([Resource("Prefabs/View/Game/Toolbox", ScenePath = "UI Root/Game", Name = "Toolbox", DontCreateDuplicates = true)] TestableGameObject obj,
            IUIRootInheritor uiRoot, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _widget.SetUnifiedAnchor(uiRoot.Transform);
            // The root stays shown; the hotbar and the windows under it show and hide themselves.
            Obj.SetActive(true);
        }
    }
}
