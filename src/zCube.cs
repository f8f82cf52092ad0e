/*
 * Keeps a target reference, and its Start, Update and mouse-enter handlers are empty.
 */
using UnityEngine;

public class zCube : MonoBehaviour {
	public GameObject alvo;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseEnter() {
	}
}
