using UnityEngine;

public class SetScreen : Singleton<SetScreen>
{
    public void SetResolution(bool fullMode)
    {
        float i_widthType = 1;
        float i_heightType = 1;

        if (fullMode == true)
        {
            i_widthType = 1;
            i_heightType = 1;
        }
        else
        {
            i_widthType = 0.7f;
            i_heightType = 0.7f;
        }
        // The choice is stored and saved before the resolution changes.
        Singleton<UserData>._instence.fullMode = fullMode;
        BaseSave.SaveBinary("screen", fullMode);
        Resolution res = Screen.currentResolution;

        // Windowed mode uses 70% of the current resolution, with the cast truncating: 1920x1080
        // gives 1344x756.
        int i_WF = (int)(res.width * i_widthType);
        int i_HF = (int)(res.height * i_heightType);
        Screen.SetResolution(i_WF, i_HF, fullMode);
    }
}
