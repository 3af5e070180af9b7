/*
 * A captive waiting to be rescued. While helping is true, Update fills a progress circle over
 * rescueTime seconds. When the circle is full, the captive turns itself off, which RescueManager
 * reads as success. SetHelpCircle must run before the captive is shown for help, because
 * OnHelping, OffHelping and Update rely on the circle, bar and text it looks up. A help sound
 * repeats every 2.18 seconds until the rescue ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class RescuePlayer : MonoBehaviour
{
    ObjActiveOff helpCircle;
    Image helpbar;

    SpriteRenderer myImage;

    public float time = 0.0f;
    private int count = 0;

    public float rescueTime = 0.0f;
    public bool helping = false;

    Vector3 currentPosition;

    int type;

    Text rescueText;
    GameObject helpImage;

    AudioSource audioSource;

    float delay = 0.0f;

    int level;

    private void Awake()
    {
        myImage = GetComponent<SpriteRenderer>();
        helpImage = transform.GetChild(0).gameObject;
    }

    /// <summary>
    /// In RescuePool.CreateRescue, SetHelpCircle runs before Start, so rescueText is already
    /// assigned here.
    /// </summary>
    private void Start()
    {
        Singleton<LanguageManager>._instence.GetFont(rescueText);
    }

    private void Update()
    {
        if(helping)
        {
            helpbar.fillAmount = time;
            // With the rescueTime of 5 from SetRescue, time passes 1 after about 5 seconds of
            // continuous helping.
            time += Time.deltaTime / rescueTime;

            if(time > 1.0f)
            {
                time = 0;
                helpbar.fillAmount = 0;
                helping = false;
                // Deactivating here is what RescueManager watches for to complete the rescue.
                gameObject.SetActive(false);
                audioSource.Stop();
                SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_RescueClear", transform);
                rescueText.text = "..." + Singleton<LanguageManager>._instence.GetLocalizedValue("Thanks") + "...";
                // Enables the circle's ObjActiveOff component, which SetHelpCircle had turned off.
                helpCircle.enabled = true;
            }
        }
        delay += Time.deltaTime;
        if(delay > 2.18f)
        {
            // Keeps the latest help sound so the completion branch can stop it.
            audioSource = SingletonOBJ<SoundSystem>._instence.GetCreateAudioClip("E_RescueHelp", transform.position, transform);
            delay = 0;
        }
    }

    public void SetHelpCircle(ObjActiveOff circle)
    {
        helpCircle = circle;
        // The circle's child 1 is the fill bar, and the bar's child 0 is the status text.
        helpbar = helpCircle.transform.GetChild(1).GetComponent<Image>();
        rescueText = helpbar.transform.GetChild(0).GetComponent<Text>();
        helpCircle.transform.position = transform.position;
        helpCircle.enabled = false;
    }

    public void SetPosition(Vector3 pt)
    {
        transform.transform.position = pt;
    }

    public void SetRescue(Sprite sprite, int _type, Vector2 pt)
    {
        type = _type;
        rescueTime = 5;

        myImage.sprite = sprite;
        transform.position = pt;

        gameObject.SetActive(true);
    }

    public void SetLevel(int _level)
    {
        level = _level;
    }

    public int GetLevel()
    {
        return level;
    }

    public int GetSqudType()
    {
        return type;
    }

    public void OnHelping()
    {
        rescueText.text = "..." + Singleton<LanguageManager>._instence.GetLocalizedValue("Saving") + "...";
        helping = true;
        currentPosition = transform.position;
        // The circle sits half a unit above the captive while it is being helped.
        currentPosition.y += 0.5f;
        helpCircle.transform.position = currentPosition;
        if(!helpCircle.gameObject.activeInHierarchy)
        {
            helpCircle.gameObject.SetActive(true);
        }
        helpImage.SetActive(false);
    }

    /// <summary>
    /// Cancels a rescue: all progress is lost, so a later OnHelping starts from zero.
    /// </summary>
    public void OffHelping()
    {
        helpImage.SetActive(true);
        rescueText.text = "..." + Singleton<LanguageManager>._instence.GetLocalizedValue("Cancel") + "...";
        helpCircle.gameObject.SetActive(false);
        helping = false;
        time = 0.0f;
        helpbar.fillAmount = 0.0f;
    }

    public bool GetHelping()
    {
        return helping;
    }
}
