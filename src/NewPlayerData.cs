/*
 * Singleton holder with no members of its own; its instance comes from Singleton<T>.
 */
using UnityEngine;

public class NewPlayerData : Singleton<NewPlayerData> {
}
