/*
 * Switches between full screen at the current resolution and a window at 70% of it, recording the
 * choice before applying it.
 */
using UnityEngine;

public class SetScreen : Singleton<SetScreen>
{
    public void SetResolution(bool fullMode)
    {
        float widthScale = 1;
        float heightScale = 1;

        if (fullMode == true)
        {
            widthScale = 1;
            heightScale = 1;
        }
        else
        {
            widthScale = 0.7f;
            heightScale = 0.7f;
        }
        // The choice is kept in user data and saved under "screen" before the resolution changes.
        Singleton<UserData>._instence.fullMode = fullMode;
        BaseSave.SaveBinary("screen", fullMode);
        Resolution res = Screen.currentResolution;

        // For example, windowed on 1920x1080 gives 1344x756, and the cast truncates.
        int width = (int)(res.width * widthScale);
        int height = (int)(res.height * heightScale);
        Screen.SetResolution(width, height, fullMode);
    }
}
