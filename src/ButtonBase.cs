/*
 * Base for clickable UI parts; subclasses override InputButton, which does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBase : MonoBehaviour
{
    public virtual void InputButton()
    {

    }
}
