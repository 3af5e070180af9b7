/*
 * Selects which JSON data set to use: main mission or tip.
 */
using UnityEngine;
using UnityEngine.UI;

public enum JSONDATANUMBER
{
    MainMission,
    Tip
}
