using UnityEngine;

/// <summary>
/// Holds no behavior; adding it to an object does nothing.
/// </summary>
public class PlayBgm : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
