/*
 * Drives the loading screen. It loads the scene named in GameInfo in the background and fills a
 * bar while that happens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneChange : MonoBehaviour
{
    AsyncOperation op;
    float delay = 0.0f;

    public Image bar;

    void Start()
    {
        op = SceneManager.LoadSceneAsync(Singleton<GameInfo>._instence.sceneName);
        // With activation held back, Unity stops progress at 0.9 until allowSceneActivation is set
        // to true.
        op.allowSceneActivation = false;  
    }

    void Update()
    {
        if (!op.isDone)
        {
            delay += Time.deltaTime;
            // The bar fills over 2 seconds of elapsed time and is not tied to the real load
            // progress.
            bar.fillAmount = delay / 2.0f;
            if (op.progress >= 0.9f)
            {
                delay = 0;
                op.allowSceneActivation = true;
            }
        }
    }
}
