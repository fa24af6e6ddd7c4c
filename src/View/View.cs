using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Service.Localization;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View
{
	/// <summary>
	/// Base screen. It starts hidden, follows language changes, and can be raised above other
	/// screens by widget depth.
	/// </summary>
	public abstract class View : TestableComponent, IView
	{
		private readonly UnityEngine.Transform _transform;
		private LanguageCode? _currentLanguageCode;
		private int _depthAdjustment;

		protected View(TestableGameObject obj, ILocalizationService localizationService) : base(obj)
		{
			LocalizationService = localizationService;
			LocalizationService.LocalizationChanged += LocalizationServiceOnLocalizationChanged;
			_transform = ((UnityGameObject)obj).obj.transform;
			_transform.localScale = UnityEngine.Vector3.one;
			_transform.ChangeLabelFont(LocalizationService.LabelFont);
			Obj.SetActive(false);
		}

		public ILocalizationService LocalizationService { get; private set; }

		public event Action Destroyed;
		public event Action<bool> StateChanged;
		public bool IsShown
		{
			get { return Obj.activeSelf; }
		}

		public virtual IList<IReleasable> Release()
		{
			// Handlers are cleared before destroying, so destruction through Release does not
			// raise Destroyed.
			Destroyed = null;
			StateChanged = null;
			Obj.Destroy();
			return new List<IReleasable>();
		}

		public override void OnDestroy()
		{
			OnDestroyed();
			base.OnDestroy();
			// Detaches from the localization service so it no longer calls into a destroyed view.
			LocalizationService.LocalizationChanged -= LocalizationServiceOnLocalizationChanged;
		}

		public virtual void Close()
		{
			Enabled = false;
			OnStateChanged(false);
		}

		public virtual void Show()
		{
			Enabled = true;
			// Text is refreshed on show only when the language differs from the one last applied.
			// The stored code starts unset, so the first show always sets the texts.
			if (_currentLanguageCode != LangResources.CurrentLanguage)
			{
				_currentLanguageCode = LangResources.CurrentLanguage;
				UpdateLocalization();
			}
			OnStateChanged(true);
		}

		public virtual void Show(int zIndex)
		{
			Show();
			// Each z level adds 100 to every widget's depth, so zIndex 2 adds 200. Only the change
			// from the level last applied is added, so repeated calls do not keep adding.
			AdjustDepth(zIndex*100 - _depthAdjustment);
			_depthAdjustment = zIndex*100;
		}

		private void LocalizationServiceOnLocalizationChanged()
		{
			_transform.ChangeLabelFont(LocalizationService.LabelFont);
			UpdateLocalization();
		}

		protected void AdjustDepth(int adjustment)
		{
			// The true argument includes inactive widgets, so hidden parts are raised as well.
			UIWidget[] components = ((UnityGameObject)Obj).obj.gameObject.GetComponentsInChildren<UIWidget>(true);
			for (int i = 0, imax = components.Length; i < imax; i++)
			{
				UIWidget widget = components[i];
				widget.depth = widget.depth + adjustment;
			}
		}

		protected void OnDestroyed()
		{
			if (Destroyed != null)
			{
				Destroyed();
			}
		}

		protected virtual void OnStateChanged(bool obj)
		{
			var handler = StateChanged;
			if (handler != null)
			{
				handler(obj);
			}
		}

		protected virtual void UpdateLocalization()
		{
		}

	}
}
