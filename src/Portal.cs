/*
 * Marks a stage exit as cleared, either when a collider tagged Player enters its 2D trigger or
 * when SetClear is called.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    [SerializeField]
    public bool clearCheck = false;

    private bool missionCheck = false;

    public bool GetClear()
    {
        return clearCheck;
    }

    public void SetClear(bool on)
    {
        clearCheck = on;
    }

    /// <summary>
    /// Shows the portal and moves it to pt.
    /// </summary>
    public void SetPosition(Vector3 pt, bool on)
    {
        gameObject.SetActive(true);
        transform.position = pt;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            clearCheck = true;
        }
    }
}
