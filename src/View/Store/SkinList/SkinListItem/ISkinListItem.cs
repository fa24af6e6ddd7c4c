using Planet.Model.Store;
using Planet.View.Shared.PlayerIcon;
using Uniject;
using UnityEngine;

namespace Planet.View.Store.SkinList.SkinListItem
{
    /// <summary>
    /// Skin tile of the skin list, built on a player preview.
    /// </summary>
    public interface ISkinListItem : IPlayerIcon
    {
        IExchangeStoreItem Model { get; }
        bool Purchased { get; }
        bool Selected { get; set; }
        UIWidget Widget { get; }

        void Initialize(ITransform parent, Texture skinTexture, IExchangeStoreItem model);
    }
}
