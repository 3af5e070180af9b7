/*
 * Starts a random battle track, B_War1 to B_War3, when the scene starts.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public GameObject fade;

    private void Awake()
    {

        gameObject.SetActive(true);
    }
    void Start()
    {
        SoundSystem._instence.PlayBGMSound("B_War" + Random.Range(1, 4));
    }
}
