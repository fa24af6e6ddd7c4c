/*
 * Holds one flat settings record as protobuf-net fields one to thirty-four. It covers interval and
 * timeout values, distance and radius limits, physics values, chat and nickname lengths, chunk
 * rent and in-app limits, two strings, and lists of ids and recipes. Every scalar is a plain field
 * without presence tracking, so an unset value reads as zero, false or an empty string. The lists
 * start empty, have no setters, and are filled by adding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pProtocolSettings")]
	public partial class pProtocolSettings : IExtensible
	{
		/// <summary>
		/// Like every int and long field here, this is a plain varint: 30 takes one byte, 300 takes
		/// two, and any negative value takes ten.
		/// </summary>
		private int _ping_interval_sec;
		[ProtoMember(1, Name = @"ping_interval_sec", DataFormat = DataFormat.TwosComplement)]
		public int ping_interval_sec
		{
			get { return _ping_interval_sec; }
			set { _ping_interval_sec = value; }
		}

		private int _keep_alive_timeout_sec;
		[ProtoMember(2, Name = @"keep_alive_timeout_sec", DataFormat = DataFormat.TwosComplement)]
		public int keep_alive_timeout_sec
		{
			get { return _keep_alive_timeout_sec; }
			set { _keep_alive_timeout_sec = value; }
		}

		private int _idle_timeout_sec;
		[ProtoMember(3, Name = @"idle_timeout_sec", DataFormat = DataFormat.TwosComplement)]
		public int idle_timeout_sec
		{
			get { return _idle_timeout_sec; }
			set { _idle_timeout_sec = value; }
		}

		private int _move_actions_interval_ms;
		[ProtoMember(4, Name = @"move_actions_interval_ms", DataFormat = DataFormat.TwosComplement)]
		public int move_actions_interval_ms
		{
			get { return _move_actions_interval_ms; }
			set { _move_actions_interval_ms = value; }
		}

		private int _entity_moves_interval_ms;
		[ProtoMember(5, Name = @"entity_moves_interval_ms", DataFormat = DataFormat.TwosComplement)]
		public int entity_moves_interval_ms
		{
			get { return _entity_moves_interval_ms; }
			set { _entity_moves_interval_ms = value; }
		}

		private int _max_subscribed_chunks;
		[ProtoMember(6, Name = @"max_subscribed_chunks", DataFormat = DataFormat.TwosComplement)]
		public int max_subscribed_chunks
		{
			get { return _max_subscribed_chunks; }
			set { _max_subscribed_chunks = value; }
		}

		private int _max_put_block_distance;
		[ProtoMember(7, Name = @"max_put_block_distance", DataFormat = DataFormat.TwosComplement)]
		public int max_put_block_distance
		{
			get { return _max_put_block_distance; }
			set { _max_put_block_distance = value; }
		}

		private int _max_hit_distance;
		[ProtoMember(8, Name = @"max_hit_distance", DataFormat = DataFormat.TwosComplement)]
		public int max_hit_distance
		{
			get { return _max_hit_distance; }
			set { _max_hit_distance = value; }
		}

		/// <summary>
		/// Floats such as this and gravity_acceleration are written as fixed four-byte values,
		/// whatever their size.
		/// </summary>
		private float _pick_up_radius;
		[ProtoMember(9, Name = @"pick_up_radius")]
		public float pick_up_radius
		{
			get { return _pick_up_radius; }
			set { _pick_up_radius = value; }
		}

		private int _safe_height_to_fall;
		[ProtoMember(10, Name = @"safe_height_to_fall", DataFormat = DataFormat.TwosComplement)]
		public int safe_height_to_fall
		{
			get { return _safe_height_to_fall; }
			set { _safe_height_to_fall = value; }
		}

		private float _gravity_acceleration;
		[ProtoMember(11, Name = @"gravity_acceleration")]
		public float gravity_acceleration
		{
			get { return _gravity_acceleration; }
			set { _gravity_acceleration = value; }
		}

		/// <summary>
		/// The wire name minTicksBetweenHits is camelCase, unlike its neighbours. Renaming the
		/// property leaves the binary format unchanged, but changing field number 12 does not.
		/// </summary>
		private int _minTicksBetweenHits;
		[ProtoMember(12, Name = @"minTicksBetweenHits", DataFormat = DataFormat.TwosComplement)]
		public int minTicksBetweenHits
		{
			get { return _minTicksBetweenHits; }
			set { _minTicksBetweenHits = value; }
		}

		private int _max_chat_message_length;
		[ProtoMember(13, Name = @"max_chat_message_length", DataFormat = DataFormat.TwosComplement)]
		public int max_chat_message_length
		{
			get { return _max_chat_message_length; }
			set { _max_chat_message_length = value; }
		}

		/// <summary>
		/// Stored independently of max_nickname_length, so any ordering between the two is left to
		/// the code that reads them.
		/// </summary>
		private int _min_nickname_length;
		[ProtoMember(14, Name = @"min_nickname_length", DataFormat = DataFormat.TwosComplement)]
		public int min_nickname_length
		{
			get { return _min_nickname_length; }
			set { _min_nickname_length = value; }
		}

		private int _max_nickname_length;
		[ProtoMember(15, Name = @"max_nickname_length", DataFormat = DataFormat.TwosComplement)]
		public int max_nickname_length
		{
			get { return _max_nickname_length; }
			set { _max_nickname_length = value; }
		}

		private int _max_chunk_rent_days;
		[ProtoMember(16, Name = @"max_chunk_rent_days", DataFormat = DataFormat.TwosComplement)]
		public int max_chunk_rent_days
		{
			get { return _max_chunk_rent_days; }
			set { _max_chunk_rent_days = value; }
		}

		private int _max_chunks_per_rent_action;
		[ProtoMember(17, Name = @"max_chunks_per_rent_action", DataFormat = DataFormat.TwosComplement)]
		public int max_chunks_per_rent_action
		{
			get { return _max_chunks_per_rent_action; }
			set { _max_chunks_per_rent_action = value; }
		}

		/// <summary>
		/// Held as an int, while inapp_retry_interval below is a long, so values above 2147483647
		/// do not fit here.
		/// </summary>
		private int _max_inapp_coins_per_day;
		[ProtoMember(18, Name = @"max_inapp_coins_per_day", DataFormat = DataFormat.TwosComplement)]
		public int max_inapp_coins_per_day
		{
			get { return _max_inapp_coins_per_day; }
			set { _max_inapp_coins_per_day = value; }
		}

		private long _inapp_retry_interval;
		[ProtoMember(19, Name = @"inapp_retry_interval", DataFormat = DataFormat.TwosComplement)]
		public long inapp_retry_interval
		{
			get { return _inapp_retry_interval; }
			set { _inapp_retry_interval = value; }
		}

		private bool _inapp_removes_ads;
		[ProtoMember(20, Name = @"inapp_removes_ads")]
		public bool inapp_removes_ads
		{
			get { return _inapp_removes_ads; }
			set { _inapp_removes_ads = value; }
		}

		private long _connect_to_facebook_bonus;
		[ProtoMember(21, Name = @"connect_to_facebook_bonus", DataFormat = DataFormat.TwosComplement)]
		public long connect_to_facebook_bonus
		{
			get { return _connect_to_facebook_bonus; }
			set { _connect_to_facebook_bonus = value; }
		}

		private int _dailyBonusShopId;
		[ProtoMember(22, Name = @"dailyBonusShopId", DataFormat = DataFormat.TwosComplement)]
		public int dailyBonusShopId
		{
			get { return _dailyBonusShopId; }
			set { _dailyBonusShopId = value; }
		}

		/// <summary>
		/// Starts as an empty string marked DefaultValue(""), so an unset value equals the declared
		/// default and protobuf-net can leave it out when writing. market_url follows the same
		/// rule.
		/// </summary>
		private string _facebook_app_id = "";
		[ProtoMember(23, Name = @"facebook_app_id")]
		[DefaultValue("")]
		public string facebook_app_id
		{
			get { return _facebook_app_id; }
			set { _facebook_app_id = value; }
		}

		private string _market_url = "";
		[ProtoMember(24, Name = @"market_url")]
		[DefaultValue("")]
		public string market_url
		{
			get { return _market_url; }
			set { _market_url = value; }
		}

		private bool _show_spawn_zone_border;
		[ProtoMember(25, Name = @"show_spawn_zone_border")]
		public bool show_spawn_zone_border
		{
			get { return _show_spawn_zone_border; }
			set { _show_spawn_zone_border = value; }
		}

		/// <summary>
		/// Still a full member of the contract, read and written under number 26 like any other
		/// field. The bool at 27 works the same way.
		/// </summary>
		private int _deprecated_chunk_height;
		[ProtoMember(26, Name = @"deprecated_chunk_height", DataFormat = DataFormat.TwosComplement)]
		public int deprecated_chunk_height
		{
			get { return _deprecated_chunk_height; }
			set { _deprecated_chunk_height = value; }
		}

		private bool _deprecated_isMapRentable;
		[ProtoMember(27, Name = @"deprecated_isMapRentable")]
		public bool deprecated_isMapRentable
		{
			get { return _deprecated_isMapRentable; }
			set { _deprecated_isMapRentable = value; }
		}

		/// <summary>
		/// A repeated int without IsPacked, so each id is written with its own tag. When reading,
		/// ids are appended to this getter-only list. The item type and map template lists work the
		/// same way.
		/// </summary>
		private readonly List<int> _valid_block_types = new List<int>();
		[ProtoMember(28, Name = @"valid_block_types", DataFormat = DataFormat.TwosComplement)]
		public List<int> valid_block_types
		{
			get { return _valid_block_types; }
		}

		private readonly List<int> _valid_item_types = new List<int>();
		[ProtoMember(29, Name = @"valid_item_types", DataFormat = DataFormat.TwosComplement)]
		public List<int> valid_item_types
		{
			get { return _valid_item_types; }
		}

		private readonly List<int> _supported_map_templates = new List<int>();
		[ProtoMember(30, Name = @"supported_map_templates", DataFormat = DataFormat.TwosComplement)]
		public List<int> supported_map_templates
		{
			get { return _supported_map_templates; }
		}

		/// <summary>
		/// Repeated messages: each pCraftingRecipe is its own length-delimited entry under field
		/// 31, kept in list order. The furnace recipes use field 32 in the same way.
		/// </summary>
		private readonly List<pCraftingRecipe> _craft_recipes = new List<pCraftingRecipe>();
		[ProtoMember(31, Name = @"craft_recipes")]
		public List<pCraftingRecipe> craft_recipes
		{
			get { return _craft_recipes; }
		}

		private readonly List<pFurnaceRecipe> _furnace_recipes = new List<pFurnaceRecipe>();
		[ProtoMember(32, Name = @"furnace_recipes")]
		public List<pFurnaceRecipe> furnace_recipes
		{
			get { return _furnace_recipes; }
		}

		/// <summary>
		/// Each pInapp entry is appended to this list in the order it appears on the wire, and the
		/// old products list under field 34 is filled the same way.
		/// </summary>
		private readonly List<pInapp> _inapps = new List<pInapp>();
		[ProtoMember(33, Name = @"inapps")]
		public List<pInapp> inapps
		{
			get { return _inapps; }
		}

		private readonly List<pOldProduct> _old_products = new List<pOldProduct>();
		[ProtoMember(34, Name = @"old_products")]
		public List<pOldProduct> old_products
		{
			get { return _old_products; }
		}

		/// <summary>
		/// Keeps wire fields whose numbers this contract does not declare, so they survive being
		/// read and written back.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
