/*
 * Static rating hooks: Request does nothing, and RatedThisVersion always reads false and ignores
 * writes.
 */
using UnityEngine;

public class iRate : MonoBehaviour
{
	public static void Request()
	{
	}

	public static bool RatedThisVersion
	{
		get
		{
			return false;
		}
		set { }
	}
}
