/*
 * Once, at start, fits this UI element's RectTransform anchors to the device safe area.
 */
using UnityEngine;

public class SafeAreaUI : MonoBehaviour
{
    void Start()
    {
        var safeArea = Screen.safeArea;

        var anchorMin = safeArea.position;
        var anchorMax = safeArea.position + safeArea.size;

        // Pixels become 0–1 anchor fractions; for example, x 132 on a width of 2436 gives about
        // 0.054.
        anchorMin.x /= Screen.width;
        anchorMax.x /= Screen.width;

        anchorMin.y /= Screen.height;
        anchorMax.y /= Screen.height;

        var rt = gameObject.GetComponent<RectTransform>();

        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
    }
}
