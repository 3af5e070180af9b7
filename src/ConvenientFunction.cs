/*
 * Lets the Return key press the most recently registered button, like a stack whose top gets
 * Enter. Only the first instance survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConvenientFunction : SingletonOBJ<ConvenientFunction> {
    public List<Button> enterButtons;

    private void Awake()
    {
        // Keeps the object alive across scenes only when it is the sole instance; any extra
        // instance is destroyed.
        if (FindObjectsOfType<ConvenientFunction>().Length == 1)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        enterButtons = new List<Button>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) && enterButtons.Count > 0)
        {
            // Invokes only the last entry, so opening a dialog that registers its button gives it
            // priority over earlier ones.
            enterButtons[enterButtons.Count - 1].onClick.Invoke();
        }
    }

    public void AddEnterButtonFunc(Button btn)
    {
        if (!enterButtons.Contains(btn))
        {
            enterButtons.Add(btn);
        }
    }

    public void DelLastEnterButtonFunc()
    {
        // On an empty list this throws ArgumentOutOfRangeException.
        enterButtons.RemoveAt(enterButtons.Count - 1);
    }

    public void DelLastEnterButtonFunc(Button btn)
    {
        if (enterButtons.Contains(btn))
        {
            enterButtons.Remove(btn);
        }
    }
}
