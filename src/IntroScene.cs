/*
 * First scene logic. Awake sets a centred, confined software cursor and prepares the save data.
 * Start then restores the screen mode (windowed by default), initialises language data, tips and
 * the leaderboard, and switches directly to the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroScene : MonoBehaviour
{
    public Texture2D cursorTex;

    private void Awake()
    {
        Cursor.lockState = CursorLockMode.Confined;
        // The hotspot is the texture's centre, so a 32x32 cursor clicks at (16,16).
        Cursor.SetCursor(cursorTex, new Vector2(cursorTex.width / 2, cursorTex.height / 2), CursorMode.ForceSoftware);

        Singleton<UserData>._instence.InitDataSave();
        Singleton<AchieveMentManager>._instence.InitAchiveMentSave();
    }

    private void Start()
    {
        if (BaseSave.FileExist("screen"))
        {
            Singleton<UserData>._instence.fullMode = BaseSave.LoadBinary<bool>("screen");
        }
        else
        {
            Singleton<UserData>._instence.fullMode = false;
        }


        if (!Singleton<UserData>._instence.fullMode)
        {
            Singleton<SetScreen>._instence.SetResolution(false);
        }
        else
        {
            Singleton<SetScreen>._instence.SetResolution(true);
        }

        // Must run before SeparateDataFile, since it fills currentLanguage when it is empty.
        Singleton<LanguageManager>._instence.SetInit();

        Singleton<EventManager>._instence.LoadEventLanguage();

        SeparateDataFile();

        Singleton<SteamData>._instence.SetSteamLeaderBoard();

        SingletonOBJ<SceneSystem>._instence.DirectSceneChance("Main");
    
    }


    private void SeparateDataFile()
    {
        // "EN.json" becomes "EN", so the tips load from "Data/Tip_EN".
        string fileName = Singleton<UserData>._instence.saveData.currentLanguage.Split('.')[0];
        TextAsset branchText = Resources.Load("Data/Tip_" + fileName) as TextAsset;
        Singleton<DataManager>._instence.tipData = JsonUtility.FromJson<TipData>(branchText.ToString());
        
    }
}
