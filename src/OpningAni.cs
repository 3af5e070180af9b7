/*
 * Scrolls a UI element left at 1000 units per second and snaps it back to its start once it has
 * moved its own width, looping forever.
 */
using UnityEngine;

public class OpningAni : MonoBehaviour
{
    public Vector2 dir;
    public float maxDistance;

    private Vector2 startPosition;

    private RectTransform rectTransform;
    private float movePosition;

    private void Awake()
    {
        // Overrides any inspector value, so the element always moves left.
        dir = Vector2.left;

        rectTransform = GetComponent<RectTransform>();
        startPosition = rectTransform.anchoredPosition;

        // For a start x of 0 and a width of 1920, it resets below -1920, roughly every 1.92
        // seconds.
        maxDistance = rectTransform.anchoredPosition.x - rectTransform.sizeDelta.x;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        rectTransform.anchoredPosition += Time.deltaTime * 1000.0f * dir;

        if (rectTransform.anchoredPosition.x < maxDistance)
        {
            rectTransform.anchoredPosition = startPosition;
        }
    }
}
