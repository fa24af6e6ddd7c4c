/*
 * Controls the store screen: the item grid inside a scroll view, the coin count in the header, a
 * back button, a more-coins button and a remove-ads notice. The back button goes through
 * OnEscapePressed. The more-coins button raises StoreTypeChanged only while it is subscribed, and
 * _coinsStoreEnabled tracks that subscription. SetStoreMode records the mode, which Update reads
 * to skip repositioning the grid in FreeCoins mode.
 */
using System;
using DG.Tweening;
using Planet.Enums;
using Planet.Enums.View.Store;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Store
{
	internal class StoreView : InteractableView, IStoreView
	{
		[UsedImplicitly, Specify("BackButton")]
		private UIButtonAdv _backButton;
		[UsedImplicitly, Specify]
		private UISprite _background;
		[UsedImplicitly, Specify("Header/Coins/Background/CountLabel")]
		private UILabel _coinsLabel;
		[UsedImplicitly, Specify("Items/Grid")]
		private UIGrid _grid;
		[UsedImplicitly, Specify("Header/Label")]
		private UILabel _label;
		[UsedImplicitly, Specify("Header/Coins")]
		private UIButtonAdv _moreCoinsButton;
		[UsedImplicitly, Specify("RemoveAdsLabel")]
		private UILabel _removeAdsLabel;
		[UsedImplicitly, Specify("Items")]
		private UIScrollView _scrollView;
		/// <summary>
		/// The tween sits on the same coin count label as _coinsLabel, so AnimateLabel pulses the
		/// displayed count.
		/// </summary>
		[UsedImplicitly, Specify("Header/Coins/Background/CountLabel")]
		private TweenScale _tweenScale;
		[UsedImplicitly, Specify("Items")]
		private UIPanel _uiPanel;

		/// <summary>
		/// This flag starts true to match the subscription made in the constructor.
		/// SetMoreCoinsButtonState relies on it to avoid subscribing or unsubscribing twice.
		/// </summary>
		private bool _coinsStoreEnabled;
		private ITransform _rewardItemsTransform;
		private ITransform _storeItemsTransform;
		private StoreType _storeType;

		public StoreView([Resource("Prefabs/View/Store/Store", ScenePath = "UI Root/Shared")] TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService) : base(obj, localizationService)
		{
			_background.SetAnchor(uiRootInheritor.Transform);
			_backButton.Clicked += BackButtonOnClicked;
			_coinsStoreEnabled = true;
			_moreCoinsButton.Clicked += MoreCoinsButtonOnClicked;
		}

		public event Action StoreTypeChanged;

		public ITransform RewardStoreItemsTransform
		{
			// These wrappers are created lazily on first access. Reward items go under the scroll
			// view and store items under the grid.
			get { return _rewardItemsTransform ?? (_rewardItemsTransform = new UnityTransform(_scrollView.gameObject)); }
		}

		public ITransform StoreItemsTransform
		{
			get { return _storeItemsTransform ?? (_storeItemsTransform = new UnityTransform(_grid.gameObject)); }
		}

		public void AnimateLabel(bool enlarge)
		{
			if (enlarge)
			{
				_tweenScale.to = UnityEngine.Vector3.one*1.5f;
			}
			else
			{
				_tweenScale.to = UnityEngine.Vector3.one*0.5f;
			}
			_tweenScale.PlayForward();
			// When the forward tween finishes, this handler plays it in reverse, so the label
			// grows or shrinks and then returns.
			EventDelegate.Add(_tweenScale.onFinished, () => _tweenScale.PlayReverse());
		}

		public void SetMoreCoinsButtonState(bool isEnabled)
		{
			// Repeating the current state is a no-op, which keeps the click handler from being
			// added or removed twice.
			if (_coinsStoreEnabled == isEnabled)
			{
				return;
			}
			_coinsStoreEnabled = isEnabled;
			_moreCoinsButton.Background.enabled = isEnabled;
			if (isEnabled)
			{
				_moreCoinsButton.Clicked += MoreCoinsButtonOnClicked;
			}
			else
			{
				_moreCoinsButton.Clicked -= MoreCoinsButtonOnClicked;
			}
		}

		/// <summary>
		/// The more-coins background is hidden first and shown again only in Exchange mode while
		/// the coin store is enabled. FreeCoins mode disables the grid instead.
		/// </summary>
		public void SetStoreMode(StoreType storeType)
		{
			_storeType = storeType;
			_grid.enabled = true;
			_moreCoinsButton.Background.enabled = false;
			switch (storeType)
			{
				case StoreType.Exchange:
					if (_coinsStoreEnabled)
					{
						_moreCoinsButton.Background.enabled = true;
					}
					break;
				case StoreType.Purchase:
					break;
				case StoreType.FreeCoins:
					_grid.enabled = false;
					break;
				default:
					throw new ArgumentOutOfRangeException("storeType");
			}
		}

		/// <summary>
		/// A null value for the remove-ads flag leaves the notice and the panel anchors as they
		/// are. true shows the notice and anchors the panel bottom to it. false hides the notice
		/// and anchors to the back button. ResetAndUpdateAnchors applies the new target.
		/// </summary>
		public void Update(long coins, bool? showRemoveAdsWithAnyPurchaseLabel, bool resetPosition)
		{
			if (showRemoveAdsWithAnyPurchaseLabel != null)
			{
				if (showRemoveAdsWithAnyPurchaseLabel.Value)
				{
					_removeAdsLabel.enabled = true;
					_uiPanel.bottomAnchor.target = _removeAdsLabel.transform;
				}
				else
				{
					_removeAdsLabel.enabled = false;
					_uiPanel.bottomAnchor.target = _backButton.transform;
				}
				_uiPanel.ResetAndUpdateAnchors();
			}
			_coinsLabel.text = coins.ToString();
			// The grid is disabled in FreeCoins mode, so it is not repositioned. resetPosition
			// scrolls the items back to their start.
			if (_storeType != StoreType.FreeCoins)
			{
				_grid.Reposition();
			}
			if (resetPosition)
			{
				_scrollView.ResetPosition();
			}
		}

		private void BackButtonOnClicked()
		{
			OnEscapePressed();
		}

		private void MoreCoinsButtonOnClicked()
		{
			OnStoreTypeChanged();
		}

		/// <summary>
		/// Sets the header title and the remove-ads message from the localized resources for the
		/// current language.
		/// </summary>
		protected override void UpdateLocalization()
		{
			_label.text = LangResources.Store.Name;
			_removeAdsLabel.text = LangResources.Store.RemoveAdsMessage;
		}

		private void OnStoreTypeChanged()
		{
			if (StoreTypeChanged != null)
			{
				StoreTypeChanged();
			}
		}
	}
}
