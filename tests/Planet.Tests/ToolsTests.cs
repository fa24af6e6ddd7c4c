using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Planet.Tools;
using Planet.Tools.Pool;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using Xunit;

namespace Planet.Tests {
	public class ToolsTests {
		[Fact]
		public void An_indexed_dictionary_keeps_the_order_of_adding_and_finds_keys_by_position ()
		{
			var dictionary = new IndexedDictionary<int, string> { { 30, "c" }, { 10, "a" } };
			dictionary.AddRange (new IndexedDictionary<int, string> { { 20, "b" } });

			Assert.Equal (new[] { 30, 10, 20 }, dictionary.Keys);
			Assert.Equal (new[] { "c", "a", "b" }, dictionary.Values);
			Assert.Equal (2, dictionary.IndexOfKey (20));
			Assert.Equal (-1, dictionary.IndexOfKey (40));
			Assert.Equal ("a", dictionary[10]);
			Assert.Throws<KeyNotFoundException> (() => dictionary[40]);
			Assert.Throws<ArgumentException> (() => dictionary.Add (10, "again"));
			Assert.Equal (3, dictionary.Count);
		}

		[Fact]
		public void A_couple_reads_back_its_text_form_and_keeps_its_values_when_the_text_is_malformed ()
		{
			var server = new Couple<string, int> ("game.server.example", 443);
			var parsed = new Couple<string, int> ();

			Assert.True (parsed.Parse (server.ToString ()));
			Assert.True (parsed == server);
			Assert.Equal (server.GetHashCode (), parsed.GetHashCode ());

			Assert.False (parsed.Parse ("game.server.example"));
			Assert.False (parsed.Parse ("other.example:port"));
			Assert.False (parsed.Parse (":443"));
			Assert.Equal ("game.server.example", parsed.First);
			Assert.Equal (443, parsed.Second);

			Assert.True (parsed.Parse ("::1:25566"));
			Assert.Equal ("::1", parsed.First);
			Assert.True (parsed != server);
		}

		interface IBuffer {
		}

		class Buffer : IBuffer {
		}

		[Fact]
		public void An_interface_pool_hands_back_the_last_returned_object_and_keeps_no_more_than_its_size ()
		{
			var kernel = new StandardKernel ();
			kernel.Bind<IBuffer> ().To<Buffer> ();
			var pool = new InterfacePool<IBuffer> (kernel, 0, 1);

			var first = pool.Get ();
			var second = pool.Get ();
			Assert.NotSame (first, second);
			pool.Put (first);
			pool.Put (second);

			Assert.Same (first, pool.Get ());
			var third = pool.Get ();
			Assert.NotSame (first, third);
			Assert.NotSame (second, third);

			pool.Put (third);
			pool.Resize (0);
			Assert.NotSame (third, pool.Get ());
		}

		class Item : TestableComponent, IPoolable {
			public int Taken;
			public int Returned;

			public Item () : base (new UnityGameObject (new GameObject ("item")))
			{
			}

			public void OnGetFromPool ()
			{
				Taken++;
			}

			public void OnPutToPool ()
			{
				Returned++;
			}

			public IList<IReleasable> Release ()
			{
				return new List<IReleasable> ();
			}
		}

		[Fact]
		public void A_game_object_pool_keeps_handed_out_items_in_order_and_reuses_returned_ones ()
		{
			var kernel = new StandardKernel ();
			kernel.Bind<Item> ().ToSelf ();
			var pool = new GameObjectPool<Item> (kernel, 1, 1);

			bool isNew;
			var a = pool.Get (out isNew);
			Assert.False (isNew);
			Assert.Equal (1, a.Returned);
			var b = pool.Get (out isNew);
			Assert.True (isNew);
			var c = pool.GetTop ();
			Assert.Equal (new[] { c, a, b }, pool.ToArray ());
			Assert.Equal (1, c.Taken);

			pool.PutLast (1);
			pool.PutFirst (1);
			Assert.Equal (new[] { a }, pool.ToArray ());
			Assert.Equal (1, b.Returned);
			Assert.Equal (1, c.Returned);

			// Only one returned item is kept, the first one back.
			Assert.Same (b, pool.Get ());
			Assert.Equal (2, b.Taken);
			var d = pool.Get (out isNew);
			Assert.True (isNew);
			Assert.NotSame (c, d);

			pool.Put (a);
			pool.Put (a);
			Assert.Equal (2, a.Returned);
			Assert.Equal (new[] { b, d, a }, pool.Release ().Cast<Item> ().ToArray ());
			Assert.Empty (pool);
		}

		[Fact]
		public void Math_helpers_floor_blend_and_intersect_as_the_generators_and_collisions_need ()
		{
			Assert.Equal (-1, MathU.FastFloor (-0.5f));
			Assert.Equal (-2, MathU.FastFloor (-2f));
			Assert.Equal (1, MathU.FastFloor (1.99f));

			Assert.Equal (2f, MathU.DenormalizeClamp (2f, 6f, -0.5f));
			Assert.Equal (6f, MathU.DenormalizeClamp (2f, 6f, 1.5f));
			Assert.Equal (3f, MathU.DenormalizeClamp (2f, 6f, 0.25f));

			var box = new Bounds (new Vector3 (0.5f, 0.5f, 0.5f), Vector3.one);
			Assert.True (MathU.Intersects (new Vector3 (1.5f, 0.5f, 0.5f), 0.5f, box));
			Assert.False (MathU.Intersects (new Vector3 (1.5f, 1.5f, 0.5f), 0.5f, box));

			Assert.Equal (20f, MathU.DeltaAngle (350f, 10f));
			Assert.Equal (-20f, MathU.DeltaAngle (10f, 350f));

			Vector3 first, second;
			Assert.Equal (2, MathU.CircleToCircleIntersection (new Vector3 (0f, 3f, 0f), 1f, new Vector3 (1f, 7f, 0f), 1f, out first, out second));
			Assert.Equal (0.5f, first.x, 4);
			Assert.Equal (0.5f, second.x, 4);
			Assert.Equal (0f, first.z + second.z, 4);
			Assert.Equal (0.8660f, Math.Abs (first.z), 4);
			Assert.Equal (3f, first.y);
			Assert.Equal (0, MathU.CircleToCircleIntersection (Vector3.zero, 1f, new Vector3 (3f, 0f, 0f), 1f, out first, out second));
		}

		[Fact]
		public void Vectors_count_as_equal_within_a_distance_and_the_projected_distance_ignores_height ()
		{
			Assert.True (new Vector3 (0f, 0f, 0f).EqualToWithPrecision (new Vector3 (0.3f, 0f, 0.4f), 0.51f));
			Assert.False (new Vector3 (0f, 0f, 0f).EqualToWithPrecision (new Vector3 (0.3f, 0.3f, 0.4f), 0.51f));
			Assert.Equal (25f, new Vector3 (0f, 10f, 0f).SquareDistanceInProjectionTo (new Vector3 (3f, -4f, 4f)));
			Assert.Equal (-1, (-0.5f).FloorToInt ());
		}

		[Fact]
		public void The_log_writes_debug_lines_only_for_enabled_components_and_errors_always ()
		{
			var lines = new List<string> ();
			UnityEngine.Application.LogCallback callback = (condition, stackTrace, type) => lines.Add (type + " " + condition);
			bool wasEnabled = SLogger.Enabled;
			var wasComponents = SLogger.EnabledComponents;
			UnityEngine.Application.logMessageReceivedThreaded += callback;
			try {
				var built = 0;
				SLogger.Enabled = false;
				SLogger.Log (SLogger.LogComponents.Map, () => "hidden " + ++built);
				SLogger.Enabled = true;
				SLogger.EnabledComponents = SLogger.LogComponents.Store | SLogger.LogComponents.Map;
				SLogger.EnabledComponents ^= SLogger.LogComponents.Map;
				SLogger.Log (SLogger.LogComponents.Map, () => "hidden " + ++built);
				SLogger.Log (SLogger.LogComponents.Store, () => "shown");
				SLogger.Enabled = false;
				SLogger.LogError (SLogger.LogComponents.Map, "broken");

				Assert.Equal (0, built);
				Assert.Contains ("Log [Store] shown", lines);
				Assert.Contains ("Error [Map] broken", lines);
				Assert.DoesNotContain (lines, l => l.Contains ("hidden"));
			} finally {
				UnityEngine.Application.logMessageReceivedThreaded -= callback;
				SLogger.Enabled = wasEnabled;
				SLogger.EnabledComponents = wasComponents;
			}
		}
	}
}
