/*
 * Satisfies IShadowView with a setter that never touches the shadow object.
 */
using UnityEngine;

namespace Planet.View.Entity
{
	public class NoShadowView : IShadowView
	{
		public void SetShadowActive(GameObject shadowGameObject, bool value)
		{
		}
	}
}
