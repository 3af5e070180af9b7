/*
 * Save location choices, with None as zero and so the default.
 */
using UnityEngine;

public enum SaveLocateType
{
    None,
    Resources,
    Streaming,
}
