/*
 * Adapts server protocol settings for singleplayer before handing them to the base updater. Update
 * rewrites the incoming message in place. It sets fixed physics and distance values, marks every
 * block id from 0 to 254 and every item id from 0 to 499 as valid, and puts the factory's recipes
 * in place of the server's. Exchanges and purchases already held are copied into the message when
 * it carries none, and only then does base.Update pass it on to Initialize.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Planet.Model.Entity;
using Planet.Model.Singleplayer.Craft;
using UnityEngine;
using protocol;

namespace Planet.Model.Options
{
    public class SingleplayerSetupProtocolSettingsUpdater : SetupProtocolSettingsUpdater
    {
		const int MaxValidItems = 500;

        [NotNull]
        readonly ISingleplayerRecipesFactory _singleplayerRecipesFactory;

        public SingleplayerSetupProtocolSettingsUpdater([NotNull] IInitializableSetupProtocolSettings protocolSettings,
            [NotNull] ISingleplayerRecipesFactory singleplayerRecipesFactory)
            : base(protocolSettings)
        {
            _singleplayerRecipesFactory = singleplayerRecipesFactory;
        }

        /// <summary>
        /// Mutates the caller's object, so the caller also sees these overrides after the call.
        /// </summary>
        public override void Update([NotNull] pProtocolSettings protocolSettings)
        {
            protocolSettings.deprecated_chunk_height = 256;  // 16 chunk lvls * 16 block height = 256
            protocolSettings.safe_height_to_fall = 3;  
            protocolSettings.max_subscribed_chunks = 169;
            protocolSettings.max_hit_distance = 4;
            protocolSettings.deprecated_isMapRentable = false;
            protocolSettings.max_put_block_distance = 6;
            protocolSettings.pick_up_radius = 2.5f;
            protocolSettings.minTicksBetweenHits = 5;
            protocolSettings.gravity_acceleration = MovingProjectileEntityComponent.GravityAcceleration.y;
            protocolSettings.entity_moves_interval_ms = 200;

            protocolSettings.valid_block_types.Clear();
            // Adds 255 ids, 0 through 254; 255 itself is not included.
            for (var i = 0; i < 255; i++)
                protocolSettings.valid_block_types.Add(i);

			protocolSettings.valid_item_types.Clear();
			for (int i = 0; i < MaxValidItems; i++) {
				protocolSettings.valid_item_types.Add(i);
            }

            protocolSettings.craft_recipes.Clear();
            protocolSettings.furnace_recipes.Clear();
            protocolSettings.craft_recipes.AddRange(_singleplayerRecipesFactory.CraftRecipes);
            protocolSettings.furnace_recipes.AddRange(_singleplayerRecipesFactory.FurnaceRecipes);

            // Runs before base.Update, so ProtocolSettings still holds the previous lists. An
            // empty incoming list is filled from them, which keeps earlier shop data when the
            // message brings none.
            if (ProtocolSettings.Exchanges.Count > 0 && protocolSettings.old_products.Count == 0)
            {
                protocolSettings.old_products.AddRange(ProtocolSettings.Exchanges);
            }

            if (ProtocolSettings.Purchases.Count > 0 && protocolSettings.inapps.Count == 0)
            {
                protocolSettings.inapps.AddRange(ProtocolSettings.Purchases);
            }

            base.Update(protocolSettings);
        }
        public override string ToString()
        {
            return "Singleplayer protocol settings updater";
        }
    }
}
