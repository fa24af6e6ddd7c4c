/*
 * Checks two pieces of game logic in isolation: the status effect service, which maps an item id
 * and data value (and an optional reversal flag) to an effect type, and the entity compositor,
 * which looks up its components by class or interface and releases some of them. The class is in
 * the xUnit "Scene" collection, so it never runs in parallel with other tests of that collection.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Singleplayer.Components;
using protocol;
using Uniject.Interface;
using Xunit;

namespace Planet.Tests {
	[Collection ("Scene")]
	public class EntitiesTests {
		/// <summary>
		/// A marker interface with one class, so the same part can be looked up both by its class
		/// and by its interface.
		/// </summary>
		interface IPush : IComponent {
		}

		class Push : IPush {
		}

		/// <summary>
		/// The only part here that implements IReleasable, so it alone should come back from the
		/// compositor's Release.
		/// </summary>
		class Burning : IComponent, IReleasable {
			public IList<IReleasable> Release ()
			{
				return null;
			}
		}

		[Fact]
		public void A_reversed_splash_potion_heals_where_the_normal_one_harms_and_an_unknown_item_has_no_effect ()
		{
			var service = new StatusEffectService ();
			Assert.Equal (pStatusEffectType.InstantDamage, service.GetEffectType (438, 8204));
			Assert.Equal (pStatusEffectType.InstantHealth, service.GetEffectType (438, 8204, true));
			// The last row for a key wins: rotten fish 349:3 is listed under hunger, poison and nausea.
			Assert.Equal (pStatusEffectType.Nausea, service.GetEffectType (349, 3));
			// Strength with the value 1 has no data row, so the lookup gives null rather than
			// throwing.
			Assert.Null (service.GetEffectData (pStatusEffectType.Strength, 1));
			// The one-argument overload throws for an id with no row, unlike the data lookup
			// above.
			Assert.Throws<KeyNotFoundException> (() => service.GetEffectType (1));
		}

		[Fact]
		public void An_entity_finds_its_parts_by_class_or_interface_and_releases_only_the_releasable_ones ()
		{
			var push = new Push ();
			var burning = new Burning ();
			var compositor = new LivingEntityCompositor (new IComponent[] { push, burning });

			Assert.Same (push, compositor.GetComponent<Push> ());
			Assert.Same (push, compositor.GetComponent<IPush> ());
			Assert.True (compositor.Contains<Burning> ());
			// No part implements IMissing, so the lookup gives null instead of throwing.
			Assert.Null (compositor.GetComponent<IMissing> ());
			Assert.Equal (new IReleasable[] { burning }, compositor.Release ());

			// One part of a class at a time: a second push is refused.
			Assert.Throws<System.ArgumentException> (() => compositor.AddComponent (new Push ()));
		}

		interface IMissing : IComponent {
		}
	}
}
