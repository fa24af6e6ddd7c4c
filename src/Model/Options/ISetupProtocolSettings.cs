/*
 * Read-only view of rules and catalogues from protocol settings: crafting and furnace recipes,
 * products and exchanges, spawn zones, distance and timing limits, and lists of valid block and
 * item ids. Three members are settable: BonusChunksRenewRadius, MaxBonusChunksCount and
 * MapTemplateIds. UpdateProducts takes a new pInapp list.
 */
using System.Collections.Generic;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Options
{
    public interface ISetupProtocolSettings : IReleasable
    {
        int BonusChunksRenewRadius { get; set; }
        long ConnectToFacebookBonus { get; }
        List<pCraftingRecipe> CraftRecipes { get; }
        float EatingTime { get; }
        List<pOldProduct> Exchanges { get; }
        string FacebookAppId { get; }
        List<pFurnaceRecipe> FurnaceRecipes { get; }
        float GravityAcceleration { get; }
        float InteractionDistance { get; }
        bool IsMapRentable { get; }
        /// <summary>
        /// Several limits are long tick counts (keep-alive, idle, ping, purchase retry). Others are
        /// float seconds, so check units before comparing.
        /// </summary>
        long KeepAliveTimeoutInTicks { get; }
        string MarketUrl { get; }
        int MaxBonusChunksCount { get; set; }
        int MaxChatMessageLength { get; }
        int MaxChunkRentDays { get; }
        int MaxChunksPerRentAction { get; }
        float MaxHitDistance { get; }
        long MaxIdleTimeInTicks { get; }
        int MaxNicknameLength { get; }
        long MaxPurchasedCoinsPerDay { get; }
        float MaxPutBlockDistance { get; }
        int MaxSubscribedChunk { get; }
        int MinNicknameLength { get; }
        int MinTicksBetweenHits { get; }
        float MinTimeBetweenMapEntityMoveEventInSeconds { get; }
        int MinTimeBetweenMoveAction { get; }
        /// <summary>
        /// Move action spacing is offered twice, as an int and as float seconds.
        /// </summary>
        float MinTimeBetweenMoveActionInSeconds { get; }
        float PickUpRadius { get; }
        float PickUpRadiusSqr { get; }
        long PingIntervalInTicks { get; }
        List<pInapp> Purchases { get; }
        long PurchaseValidationRetryInterval { get; }
        pOldProduct RemoveAdsExchange { get; }
        bool RemoveAdsWithAnyPurchase { get; }
        float SafeHeightToFall { get; }
        List<pSpawnZone> SpawnZones { get; }
        bool SpawnZoneVisualBorderEnabled { get; }
        List<int> ValidBlockTypes { get; }
        List<int> ValidItemTypes { get; }
        int WorldHeight { get; }
        void UpdateProducts(List<pInapp> pProducts);
        int DailyBonusShopId { get; }
        List<int> MapTemplateIds { get; set; }
    }
}
