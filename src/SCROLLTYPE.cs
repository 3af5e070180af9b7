/*
 * Two scroll directions: vritical_scroll is zero, horizontal_scroll is one.
 */
using UnityEngine;

public enum SCROLLTYPE
{
    vritical_scroll,
    horizontal_scroll,
}
