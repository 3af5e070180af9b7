/*
 * On start, clears the sound system's soundOn flag and plays the menu music.
 */
using UnityEngine;

public class InitGame : MonoBehaviour
{
	private void Start()
	{
		SingletonOBJ<SoundSystem>._instence.soundOn = false;
		SingletonOBJ<SoundSystem>._instence.PlayBGMSound("B_Menu");
	}


}
