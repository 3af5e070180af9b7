/*
 * Pairs the JSON data set to load with where it is saved, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct DataLoadType
{
    [SerializeField] public JSONDATANUMBER JsonData;
    [SerializeField] public SaveLocateType saveLocateType;
}
