/*
 * Exposes a RescuePool field; its Start and Update methods have empty bodies.
 */
using UnityEngine;

public class AssistantMission : MonoBehaviour {
	public RescuePool rescuePool;
	void Start () {
	}
	
	void Update () {
	}
}
