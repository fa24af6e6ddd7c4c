/*
 * Shows the fly indicator and keeps fly state only in which of the indicator's two child icons is
 * active.
 */
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Planet.View.Game.HUD.Controls
{
	public class CreativeStandaloneControlsView : StandaloneControlsView, ICreativeStandaloneControlsView
	{
		public CreativeStandaloneControlsView([Resource("Prefabs/View/Game/HUD/StandaloneControls", ScenePath = "UI Root/Game", DontCreateDuplicates = true)] TestableGameObject obj,
			IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
			: base(obj, uiRootInheritor, localizationService)
		{
			FlyIndicator.SetActive(true);
		}

		public bool IsFlyMode
		{
			// State is read from the IconActive child each time, so it reflects any change made
			// directly to that object.
			get { return FlyIndicator.transform.Find("IconActive").gameObject.activeSelf; }
			set
			{
				FlyIndicator.transform.Find("IconActive").gameObject.SetActive(value);
				// Icon and IconActive are always set to opposite states.
				FlyIndicator.transform.Find("Icon").gameObject.SetActive(!value);
			}
		}

		public void SetFlyIndicatorActive(bool value)
		{
			IsFlyMode = value;
		}
	}
}
