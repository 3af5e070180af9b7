using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class UIPool : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
