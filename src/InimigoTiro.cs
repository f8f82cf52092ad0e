/*
 * Holds a target object and a damage value; Start and Update do nothing.
 */
using UnityEngine;

public class InimigoTiro : MonoBehaviour {
	
	public GameObject alvo;
	public int dano;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
