// Stand-in for the Camera Filter Pack's grayscale camera effect, written from what src/ calls. It keeps the
// effect's strength only; nothing is drawn.
using UnityEngine;

public class CameraFilterPack_Color_GrayScale : MonoBehaviour
{
    public float _Fade = 1f;
}
