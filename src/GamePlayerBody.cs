/*
 * Wraps the player model prefab, loaded as a resource under the "Player" scene path, and exposes
 * the weapon end point named by the Specify hierarchy path.
 */
using UnityEngine;
using Uniject;
using Uniject.Impl;

public class GamePlayerBody : PlayerBody
{
		public GamePlayerBody(
				[Uniject.Impl.Resource ("Prefabs/Entity/PlayerModel", ScenePath = "Player")]
				TestableGameObject obj)
				: base(obj)
		{
		}

		[Specify ("model/spin/body_spinner/arm_top_r/arm_mid_r/arm_r/Weapon/EndPoint")]
		private Transform _toolEndPoint;

		public override Transform ToolEndPoint
		{
				get { return _toolEndPoint; }
		}
}
