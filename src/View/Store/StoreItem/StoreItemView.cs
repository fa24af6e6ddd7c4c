/*
 * Draws one pooled store cell. Initialize first resets every widget that an earlier use may have
 * changed, then sets the icon, the price label, the purchase markers and the bonus badge according
 * to the item's StoreItemType and exchange subtype. A click on the background raises Clicked with
 * the current StoreItem. When the cell goes back to the pool, its subscribers are dropped and it
 * is disabled.
 */
using System;
using Planet.Model.Store;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared;
using Planet.View.Shared.ToolButton;
using Uniject;
using Uniject.Impl;
using Uniject.Impl.Resource;

namespace Planet.View.Store.StoreItem
{
	internal class StoreItemView : RuntimeInstantiatedItem, IStoreItemView
	{
		[UsedImplicitly, Specify]
		private UISprite _background;
		[UsedImplicitly, Specify("BonusAmount/Label")]
		private UILabel _bonusAmountLabel;
		[UsedImplicitly, Specify("BonusAmount")]
		private UISprite _bonusAmountSprite;
		[UsedImplicitly, Specify("ItemIcon")]
		private UISprite _itemIcon;
		[UsedImplicitly, Specify("NameLabel")]
		private UILabel _nameLabel;
		[UsedImplicitly, Specify("PriceIcon")]
		private UISprite _priceIcon;
		[UsedImplicitly, Specify("PriceLabel")]
		private UILabel _priceLabel;
		[UsedImplicitly, Specify("PurchasedAmount")]
		private UILabel _purchasedAmount;
		[UsedImplicitly, Specify("PurchasedIcon")]
		private UISprite _purchasedIcon;
		[UsedImplicitly, Specify("ToolIcon")]
		private IToolIcon _toolIcon;

		/// <summary>
		/// These are the fallback sprite names, used only when the atlas has no sprite named by the
		/// model.
		/// </summary>
		private const string ExchangeDefaultSpriteName = "ExchangeItems/Default";
		private const string PurchaseDefaultSpriteName = "PurchaseItems/$0.99";

		/// <summary>
		/// This anchors a label to the background with fixed offsets. It is reapplied to the price
		/// label in the purchased, skin-pack and purchase cases, which undoes the unanchored,
		/// centred layout used for unpurchased exchange items.
		/// </summary>
		private readonly AnchorAbsolute _defaultLabelAnchor;
		/// <summary>
		/// The font size and overflow are captured once from the prefab, so that Initialize can
		/// restore them after a skin pack or a long price has changed them on an earlier use.
		/// </summary>
		private readonly int _initialLabelSize;
		private readonly UILabel.Overflow _initialLabelOverflow;

		public StoreItemView([Resource("Prefabs/View/Store/StoreItem")] TestableGameObject obj) : base(obj)
		{
			// This subscription lasts as long as the object. Only the Clicked subscribers change
			// across pool cycles.
			UIEventListener.Get(_background.gameObject).onClick += go => BackgroundOnClick();
			_defaultLabelAnchor = new AnchorAbsolute(_background, 20, -20, 18, 46, NGUIExtensions.AnchorRelative.LeftRightBottom);
			_initialLabelSize = _priceLabel.fontSize;
			_initialLabelOverflow = _priceLabel.overflowMethod;
		}

		public event Action<IStoreItem> Clicked;

		public IStoreItem StoreItem { get; private set; }

		public void OnGetFromPool()
		{
			Enabled = true;
		}

		public void OnPutToPool()
		{
			// Clearing the subscribers keeps a reused cell from notifying the listeners of its
			// previous use.
			Clicked = null;
			Enabled = false;
		}

		/// <summary>
		/// purchasedAmount and count default to -1. Skin-pack progress needs both of them to be
		/// positive, while quantitative items print purchasedAmount as it is.
		/// </summary>
		public void Initialize(ITransform parent, IStoreItem model, int purchasedAmount = -1, int count = -1)
		{
			Initialize(parent, model.Id.ToString());
			_nameLabel.text = model.Name;
			_priceLabel.text = model.PriceString;
			StoreItem = model;

			// These resets give every branch below the same starting state, whatever the pooled
			// cell showed before.
			_itemIcon.spriteName = model.Sprite;
			_toolIcon.Enabled = false;
			_itemIcon.enabled = true;
			_bonusAmountSprite.gameObject.SetActive(false);
			_purchasedIcon.enabled = false;
			_purchasedAmount.enabled = false;
			_priceLabel.enabled = true;
			_priceLabel.fontSize = _initialLabelSize;
			_priceLabel.overflowMethod = _initialLabelOverflow;

			// Exchange and FakePuchase items fall back to the exchange sprite. Only Puchase
			// replaces it.
			var spriteNameIfNotFound = ExchangeDefaultSpriteName;

			switch (model.StoreItemType)
			{
				case Enums.Store.StoreItemType.Exchange:
				{
					// The casts rely on StoreItemType matching the model's runtime type. A
					// mismatch throws InvalidCastException.
					var exchangeStoreItem = (IExchangeStoreItem)model;
					var isSkinPack = exchangeStoreItem.Type == Enums.Store.ClientExchangeType.SkinPack;
					// A purchased item shows the purchased icon instead of the price icon. Its
					// price label stays visible only for skin packs, which then overwrite its
					// text.
					if (exchangeStoreItem.Purchased)
					{
						SetPriceIconState(false);
						_purchasedIcon.enabled = true;
						_priceLabel.SetUnifiedAnchor(_defaultLabelAnchor);
						if (!isSkinPack)
						{
							_priceLabel.enabled = false;
						}
					}
					else
					{
						if (!isSkinPack)
						{
							// The label is detached and centred at x 0 with its y kept. Prices
							// longer than 5 characters get a fixed width of 70 and shrink:
							// "12,500" (6 characters) shrinks, while "500" resizes freely. After
							// that, the price icon is anchored to the label.
							_priceLabel.SetAnchor((UnityEngine.GameObject)null);
							_priceLabel.cachedTransform.localPosition = new UnityEngine.Vector2(0, _priceLabel.cachedTransform.localPosition.y);
							if (_priceLabel.text.Length > 5)
							{
								_priceLabel.width = 70;
								_priceLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
							}
							else
							{
								_priceLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
							}
							SetPriceIconState(true);
						}
					}

					// Skin packs always show the localized skin-pack text at size 20, whether
					// purchased or not.
					if (isSkinPack)
					{
						SetPriceIconState(false);
						_priceLabel.SetUnifiedAnchor(_defaultLabelAnchor);
						_priceLabel.text = Enums.LangResources.Store.SkinPack;
						_priceLabel.fontSize = 20;

						// If 3 of 5 are owned, the label shows "3/5". If 5 of 5 are owned, the
						// purchased icon is shown instead. With no counts, neither appears.
						if (purchasedAmount > 0 && count > 0)
						{
							if (purchasedAmount == count)
							{
								_purchasedIcon.enabled = true;
							}
							else
							{
								_purchasedAmount.text = string.Format("{0}/{1}", purchasedAmount, count);
								_purchasedAmount.enabled = true;
							}
						}

					}
					else if (exchangeStoreItem is QuantitativeExchangeStoreItem)
					{
						// Quantitative items swap the sprite icon for the tool icon and show the
						// owned amount.
						_purchasedIcon.enabled = false;
						_purchasedAmount.text = purchasedAmount.ToString();
						_purchasedAmount.enabled = true;
						_toolIcon.Enabled = true;
						_itemIcon.enabled = false;
						var item = (QuantitativeExchangeStoreItem)exchangeStoreItem;
						_toolIcon.Initialize(item.Item, item.MetaData);
					}
					else if (exchangeStoreItem.Type == Enums.Store.ClientExchangeType.RentChunk)
					{
						_purchasedIcon.enabled = false;
						_priceLabel.enabled = false;
					}
				}
					break;
				case Enums.Store.StoreItemType.Puchase:
				{
					var purchaseStoreItem = (IPurchaseStoreItem)model;
					_priceLabel.SetUnifiedAnchor(_defaultLabelAnchor);
					SetPriceIconState(false);
					// Underground builds always show the badge with the localized free text and
					// ignore BonusAmount.
					if (Enums.Constants.IsUndergroundBuild)
					{
						_bonusAmountSprite.gameObject.SetActive(true);
						_bonusAmountLabel.text = Enums.LangResources.Common.Free;
					}
					else
					{
						// Otherwise the badge appears only for a positive bonus, which is
						// formatted into the localized bonus string.
						if (purchaseStoreItem.BonusAmount > 0)
						{
							_bonusAmountSprite.gameObject.SetActive(true);
							_bonusAmountLabel.text = string.Format(Enums.LangResources.Store.BonusAmount, purchaseStoreItem.BonusAmount);
						}
					}
					spriteNameIfNotFound = PurchaseDefaultSpriteName;
				}
					break;
				// Fake purchases show no price, price icon or purchased marker.
				case Enums.Store.StoreItemType.FakePuchase:
					SetPriceIconState(false);
					_purchasedIcon.enabled = false;
					_priceLabel.enabled = false;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			// This check runs after every branch, so the fallback replaces the icon only when the
			// model's sprite is missing from the atlas.
			if (_itemIcon.atlas.GetSprite(model.Sprite) == null)
			{
				_itemIcon.spriteName = spriteNameIfNotFound;
			}
		}

		protected virtual void OnClicked()
		{
			if (Clicked != null)
			{
				Clicked(StoreItem);
			}
		}

		private void BackgroundOnClick()
		{
			OnClicked();
		}

		/// <summary>
		/// When enabled, the price icon is anchored to the price label's transform and follows it.
		/// When disabled, it is detached.
		/// </summary>
		private void SetPriceIconState(bool state)
		{
			_priceIcon.enabled = state;
			if (state)
			{
				_priceIcon.SetAnchor(_priceLabel.cachedTransform);
			}
			else
			{
				_priceIcon.SetAnchor((UnityEngine.Transform)null);
			}
		}
	}
}
