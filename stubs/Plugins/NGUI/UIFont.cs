// Part of the NGUI stand-in: a bitmap font asset that labels can draw with.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
