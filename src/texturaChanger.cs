/*
 * Cycles the first child renderer's texture through texturas, one step per tempo period; after the
 * last texture, one period passes unchanged while the index wraps to zero.
 */
using UnityEngine;

public class texturaChanger : MonoBehaviour {
    public Texture2D [] texturas;
	
	//how long between transitions
	public float tempo = 2f;
	private float timer = 0.0f ;
	private int seconds = 0;
	private int indice;
	
	private void Update() {
		timer+=Time.deltaTime;
		// The value is rounded, so with tempo 2 the swap fires once timer passes about 1.5.
		seconds=Mathf.RoundToInt(timer%60);
		if(seconds>=tempo){
			timer=0.0f;
			
			if(indice < texturas.Length) {
			    gameObject.GetComponentInChildren<Renderer>().material.mainTexture = texturas[indice];	
			    indice++;
			} else {
				indice = 0;
			}
		}
	}
}
