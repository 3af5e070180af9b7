/*
 * Pressing Escape toggles either the in-game menu or the exit panel, depending on whether the exit
 * object is named "Menu". Both toggles share num, which flips sign on every call and starts at 1,
 * so the first press opens.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
    public GameObject exit;
    public GameUI gameUI;

    private int num;
    bool on;

    private void Start()
    {
        num = 1;
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(exit.name == "Menu")
            {
                OpenMenu();
            }
            else
            {
                OpenExit();
            }
        }
    }

    public void OpenExit()
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        // num alternates between 1 and -1. -1 means open and pauses the game with timeScale 0;
        // closing restores a timeScale of 1.
        num *= -1;


        if (num == 1)
        {
            on = false;
            Time.timeScale = 1.0f;
        }
        else if (num == -1)
        {
            on = true;
            Time.timeScale = 0.0f;

        }

        exit.SetActive(on);
    }

    public void OpenMenu()
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        // This shares num with OpenExit, so a call to either method changes which state the next
        // call lands in.
        num *= -1;


        if (num == 1)
        {
            on = false;
        }
        else if (num == -1)
        {
            on = true;

        }

        gameUI.ShowMenu(on);
    }


    public void ExitGame()
    {
        SingletonOBJ<SoundSystem>._instence.PlayUISound("E_Button");
        Application.Quit();
    }
}
