// Part of the NGUI stand-in: the top object of an interface; anchoring to it anchors to the screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
