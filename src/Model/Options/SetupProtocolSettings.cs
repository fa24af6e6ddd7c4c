/*
 * Holds gameplay and shop limits received from the server and derives client values from them.
 * Initialize copies a pProtocolSettings message field by field. It substitutes defaults for
 * several numeric fields that are zero and caps the hit and block-placing distances at 20.
 * UpdateRoom then applies per-room values and passes the world height on to Chunk and Map, and
 * UpdateProducts replaces only the purchase list. Each call overwrites what it set before, and
 * Exchanges and Purchases fall back to empty lists, so they never read as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Tools;
using Uniject.Interface;
using UnityEngine;
using protocol;

namespace Planet.Model.Options
{
	public class SetupProtocolSettings : IInitializableSetupProtocolSettings, IReleasable
	{
	    private List<pOldProduct> _exchanges;
	    private int _minTimeBetweenMoveAction;
	    private List<pInapp> _purchases;

	    public int BonusChunksRenewRadius { get; set; }

	    public long ConnectToFacebookBonus { get; private set; }

	    public List<pCraftingRecipe> CraftRecipes { get; private set; }

	    public float EatingTime { get; private set; }

	    public List<pOldProduct> Exchanges
	    {
	        // Replaces a null list with an empty one on read, so the RemoveAdsExchange lookup in
	        // Initialize can iterate without a null check.
	        get { return _exchanges ?? (_exchanges = new pOldProduct[0].ToList()); }
	        private set { _exchanges = value; }
	    }

	    public string FacebookAppId { get; private set; }

	    public List<pFurnaceRecipe> FurnaceRecipes { get; private set; }

	    public float GravityAcceleration { get; private set; }

	    /// <summary>
	    /// Same value as MaxPutBlockDistance; it has no setting of its own.
	    /// </summary>
	    public float InteractionDistance { get { return MaxPutBlockDistance; } }

	    public bool IsMapRentable { get; private set; }

	    public long KeepAliveTimeoutInTicks { get; private set; }

	    public string MarketUrl { get; private set; }

	    public int MaxBonusChunksCount { get; set; }

	    public int MaxChatMessageLength { get; private set; }

	    public int DailyBonusShopId { get; private set; }

	    public int MaxChunkRentDays { get; private set; }

	    public int MaxChunksPerRentAction { get; private set; }

	    public float MaxHitDistance { get; private set; }

	    public long MaxIdleTimeInTicks { get; private set; }

	    public int MaxNicknameLength { get; private set; }

	    public long MaxPurchasedCoinsPerDay { get; private set; }

	    public float MaxPutBlockDistance { get; private set; }

	    public int MaxSubscribedChunk { get; private set; }

	    public int MinNicknameLength { get; private set; }

        public int MinTicksBetweenHits { get; private set; }

	    public float MinTimeBetweenMapEntityMoveEventInSeconds { get; private set; }

        public int MinTimeBetweenMoveAction
        {
	        get { return _minTimeBetweenMoveAction; }
	        // Setting the milliseconds also updates MinTimeBetweenMoveActionInSeconds, so 250 ms
	        // gives 0.25 s. Assign through this property rather than the backing field to keep the
	        // two in step.
	        set {
		        _minTimeBetweenMoveAction = value;
		        MinTimeBetweenMoveActionInSeconds = _minTimeBetweenMoveAction * 0.001f;
	        }
        }

	    public float MinTimeBetweenMoveActionInSeconds { get; private set; }

	    public float PickUpRadius { get; private set; }

	    public float PickUpRadiusSqr { get; private set; }

	    public long PingIntervalInTicks { get; private set; }

	    public List<pInapp> Purchases
	    {
	        // Same empty-list fallback as Exchanges; the setter is public, and UpdateProducts also
	        // uses it.
	        get { return _purchases ?? (_purchases = new pInapp[0].ToList()); }
	        set { _purchases = value; }
	    }

	    public long PurchaseValidationRetryInterval { get; private set; }

	    public pOldProduct RemoveAdsExchange { get; private set; }

	    public bool RemoveAdsWithAnyPurchase { get; private set; }

	    public float SafeHeightToFall { get; private set; }

	    public List<pSpawnZone> SpawnZones { get; private set; }

	    public bool SpawnZoneVisualBorderEnabled { get; private set; }

	    public List<int> ValidBlockTypes { get; private set; }

	    public List<int> ValidItemTypes { get; private set; }

	    /// <summary>
	    /// The protected setter lets subclasses write it; in this class only UpdateRoom does.
	    /// </summary>
	    public int WorldHeight { get; protected set; }
	    public List<int> MapTemplateIds { get; set; }


	    public virtual void Initialize(pProtocolSettings protocolSettings)
		{
		    SLogger.Log(SLogger.LogComponents.Tools,
		        () => string.Format("{0} Initialized with new setup protocol settings", GetType()));
		    Exchanges = protocolSettings.old_products;
            Purchases = protocolSettings.inapps;
            // Converts seconds to TimeSpan ticks at 10,000,000 per second, so 30 s becomes
            // 300,000,000 ticks.
            KeepAliveTimeoutInTicks = protocolSettings.keep_alive_timeout_sec * TimeSpan.TicksPerSecond;
            MaxIdleTimeInTicks = protocolSettings.idle_timeout_sec * TimeSpan.TicksPerSecond;
            PingIntervalInTicks = protocolSettings.ping_interval_sec * TimeSpan.TicksPerSecond;

            // Runs after Exchanges is assigned, so it searches the new list. SingleOrDefault
            // yields null when no RemoveAds exchange exists and throws if there is more than one.
            RemoveAdsExchange = Exchanges.SingleOrDefault(i => i.type == OldProductType.RemoveAds);
            MaxChatMessageLength = protocolSettings.max_chat_message_length;
            MinNicknameLength = protocolSettings.min_nickname_length;
            MaxNicknameLength = protocolSettings.max_nickname_length;
            MaxSubscribedChunk = protocolSettings.max_subscribed_chunks;
            // Assigned through the property so the seconds value is derived as well.
            MinTimeBetweenMoveAction = protocolSettings.move_actions_interval_ms;
            // Only the seconds form is kept, so 200 ms becomes 0.2 s.
            MinTimeBetweenMapEntityMoveEventInSeconds = protocolSettings.entity_moves_interval_ms * 0.001f;
            MinTicksBetweenHits = protocolSettings.minTicksBetweenHits;
            // A value within 1e-6 of zero counts as unset and gives the default 3. Otherwise the
            // value is capped at 20: 25 becomes 20 and logs the error below, while 4 stays 4.
            MaxHitDistance = MathU.Approximately(protocolSettings.max_hit_distance, 0.0f, 1e-06f) ? 3.0f : Mathf.Min(protocolSettings.max_hit_distance, 20.0f);
            if (protocolSettings.max_hit_distance > 20.0f) {
                SLogger.LogError(
                    "max_hit_distance has too large value: " + protocolSettings.max_hit_distance + " max value: 20");
            }
            // Same rule with a default of 10 and a cap of 20; InteractionDistance reads the
            // result.
            MaxPutBlockDistance = MathU.Approximately(protocolSettings.max_put_block_distance, 0.0f, 1e-06f)
                ? 10.0f
                : Mathf.Min(protocolSettings.max_put_block_distance, 20f);

            if (protocolSettings.max_put_block_distance > 20f) {
                SLogger.LogError(
                    "max_put_block_distance has too large value: " + protocolSettings.max_put_block_distance +
                    " max value: 20");
            }
            // Zero gives 2, and no cap applies here. The square is stored as well, so 2.5 gives
            // 6.25.
            PickUpRadius = MathU.Approximately(protocolSettings.pick_up_radius, 0.0f, 1e-06f)
                ? 2.0f
                : protocolSettings.pick_up_radius;
            PickUpRadiusSqr = PickUpRadius * PickUpRadius;
            // Zero gives the default 3.
            SafeHeightToFall = MathU.Approximately(protocolSettings.safe_height_to_fall, 0.0f, 1e-06f) ? 3f : protocolSettings.safe_height_to_fall;
            // Fixed at 2; no server field feeds it.
            EatingTime = 2.0f;
            FacebookAppId = protocolSettings.facebook_app_id;

            CraftRecipes = protocolSettings.craft_recipes;
            FurnaceRecipes = protocolSettings.furnace_recipes;
            PurchaseValidationRetryInterval = protocolSettings.inapp_retry_interval;
            RemoveAdsWithAnyPurchase = protocolSettings.inapp_removes_ads;

            ValidBlockTypes = protocolSettings.valid_block_types;
            ValidItemTypes = protocolSettings.valid_item_types;

            ConnectToFacebookBonus = protocolSettings.connect_to_facebook_bonus;
            // Zero gives 30, taken from a 30-day TimeSpan.
            MaxChunkRentDays = MathU.Approximately(protocolSettings.max_chunk_rent_days, 0f, 1e-06f) ?
                (int)TimeSpan.FromDays(30).TotalDays : protocolSettings.max_chunk_rent_days;
            // Zero gives the default 10000.
            MaxChunksPerRentAction = MathU.Approximately(protocolSettings.max_chunks_per_rent_action, 0f, 1e-06f)
                ? 10000
                : protocolSettings.max_chunks_per_rent_action;

            // Zero gives long.MaxValue, the largest limit a long can hold.
            MaxPurchasedCoinsPerDay = MathU.Approximately(protocolSettings.max_inapp_coins_per_day, 0f, 1e-06f)
                ? long.MaxValue
                : protocolSettings.max_inapp_coins_per_day;

            GravityAcceleration = protocolSettings.gravity_acceleration;
            SpawnZoneVisualBorderEnabled = protocolSettings.show_spawn_zone_border;

            // A null or empty URL falls back to the built-in store link.
            MarketUrl = string.IsNullOrEmpty(protocolSettings.market_url)
                ? "market://details?id=com.dorletix.planetofc"
                : protocolSettings.market_url;

		    DailyBonusShopId = protocolSettings.dailyBonusShopId;

		    MapTemplateIds = protocolSettings.supported_map_templates;
		}


		public void UpdateRoom (pRoom room)
		{
			WorldHeight = room.chunk_height;
			Model.Map.Chunk.InitHeight (WorldHeight);
			// Chunk receives the height in blocks, while Map receives it shifted right by 4, that
			// is divided by 16, so 256 becomes 16.
			Model.Map.Map.InitHeight (WorldHeight >> 4);
		    SpawnZones = room.spawn_zones;
		    IsMapRentable = room.is_rentable;
		    BonusChunksRenewRadius = room.bonus_chunks_scan_radius;
		    MaxBonusChunksCount = room.max_bonus_chunks;
        }

		public IList<IReleasable> Release ()
		{
			// Reports no releasable children.
			return null;
		}

		public void UpdateProducts (List<pInapp> pProducts)
		{
			// Replaces the purchase list with the caller's instance; a null here reads back as an
			// empty list through the Purchases getter.
			Purchases = pProducts;
		}
	}
}
