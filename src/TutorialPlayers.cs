/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class TutorialPlayers : MonoBehaviour
{
    void Start ()
    {
	}

    void Update ()
    {
	}
}
