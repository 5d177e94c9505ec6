/*
 * On Awake, registers this object's Camera as both MainCamera.main and MainCamera.current.
 */
using UnityEngine;

public class HandsFreeCamera_cs : MonoBehaviour {

	public bool overrideHandFreeCamrea;
	public float orbitSensitivity = 5.0f;
	public float rollSensitivity = 1.0f;

	void Awake () {
		MainCamera.main = GetComponent<Camera>();
		MainCamera.current = MainCamera.main;
	}
}
