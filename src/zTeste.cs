/*
 * Debug setup that activates jJogo and saves the current time scale, then grants 10000 credits and
 * turns off checarJogo. Each frame it reapplies escala, so inspector edits change game speed, and
 * it refills base energy to 100 while resetarEnergiaBase is set.
 */
using UnityEngine;

public class zTeste : MonoBehaviour {
	public GameObject jJogo;
	public bool resetarEnergiaBase = false;
	public float escala;
	
	void Awake() {
		Debug.Log("zTeste iniciou");
		
		jJogo.SetActive(true);
		escala = Time.timeScale;
	}
	
	// -------------------
	
	void Start() {
		GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().Creditar(10000);
		GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().checarJogo = false;
	}

	// -------------------
	
	void Update() {
		if (resetarEnergiaBase == true) {
			GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().energia = 100;
		}
		
		Time.timeScale = escala;
	}
}
