/*
 * Caps the frame rate at 60 on startup by setting Application.targetFrameRate in Awake.
 */
using UnityEngine;

public class GameSystem : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
}
