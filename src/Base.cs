/*
 * Controls the home base: its lamps, how it reacts to enemies that reach it, and its fall. Awake
 * reads the MundoAtual time of day to choose lampadasLigadas, and Update applies a change once by
 * comparing it with a cached copy. An Inimigo entering the trigger is made to attack the base and
 * is destroyed a second later. Dano lowers energia, spawns an impact effect, credits the Carteira
 * and shakes the camera. At zero it swaps the model, removes enemies, locks the Bruxinha, destroys
 * towers and switches Jogo to gameover; otherwise it tints renderers red for 2.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Base : MonoBehaviour {

	public GameObject particulaImpacto;
	public GameObject particulaExplodir;
	
	public int energia = 100;
	
	List<Renderer> renders = new List<Renderer>();
	
	public bool lampadasLigadas = true;
	/// <summary>
	/// Starts equal to lampadasLigadas, so Update touches the lights only after the public flag
	/// changes, for example when Awake sets it to false for Manha or Tarde.
	/// </summary>
	private bool _lampadasLigadas = true;
	
	
	
	void Awake() {
		renders.AddRange(GetComponentsInChildren<Renderer>());
		
		// HORARIO DO MUNDO
		if(GameObject.FindGameObjectWithTag("MundoAtual") != null) {
			switch (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().horario) {
			case MundoAtual.HorarioTipo.Noite:
				lampadasLigadas = true;
				break;
			case MundoAtual.HorarioTipo.Manha:
				lampadasLigadas = false;
				break;
			case MundoAtual.HorarioTipo.Tarde:
				lampadasLigadas = false;
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (lampadasLigadas != _lampadasLigadas) {
			// Only direct children are scanned; a child named base also has its own children
			// checked for names that contain luz in any case.
			foreach (Transform tlampada in transform) {
				if (tlampada.GetComponent<Light>() != null)
				{
					tlampada.GetComponent<Light>().enabled = lampadasLigadas;
				}
				
				if (tlampada.name.Equals("base")) {
					foreach (Transform tluzes in tlampada.transform) {
						if (tluzes.name.ToLower().Contains("luz")) {
							tluzes.GetComponent<MeshRenderer>().enabled = lampadasLigadas;
						}
					}
				}
				
				
			}
			
			_lampadasLigadas = lampadasLigadas;
		}
	}
	
	void OnTriggerEnter(Collider collision) {
		if (collision.CompareTag("Inimigo")) {
			GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().inimigosVivos++;
			
			collision.GetComponent<Inimigo>().alvo = this.gameObject;
			collision.GetComponent<Inimigo>().Atacar(this.gameObject);
			// The one-second delay leaves the enemy time to run its Atacar before it is removed.
			Destroy(collision.gameObject, 1.0f);
													
		}
		
		
	}
	
	
	public void Dano(int fator) {
		energia -= fator;
		// Clamped so that a hit larger than the remaining energia leaves 0 rather than a negative
		// value.
		if (energia < 0) energia = 0;
		
		instanciarParticula();
		// Credits 100 plus the damage amount, so a hit of 20 credits 120.
		GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().Creditar(100 + fator);
		
        if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraPadrao>() != null) {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraPadrao>().Tremer();
        } else {
            Debug.LogError("O objecto Camera nao possui o componente CameraPadrao !");
        }
		
		
		if (this.energia <= 0) {
			//destruir o castelo, trocando os objetos
			foreach (Transform t in transform) {
				// Children tagged Modelo are removed and SubModelo children are enabled, which
				// swaps the intact model for the fallen one.
				if (t.CompareTag("Modelo")) Destroy(t.gameObject);
                if (t.CompareTag("SubModelo")) t.gameObject.SetActive(true);
			}
			
			//desligar as luzes do mapa
			Funcoes.DesativarLampadas(this.gameObject);
			
			//destruir os inimigos que estiverem atacando
			GameObject[] inimigos = GameObject.FindGameObjectsWithTag("Inimigo");
			foreach (GameObject i in inimigos) {
				Destroy(i);
			}
			
			//bruxinha
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = false;
				
			
			//desligar as torres
			GameObject[] torres = GameObject.FindGameObjectsWithTag("Torre");
			foreach (GameObject t in torres) {
				t.GetComponent<Torre>().Destruir();
			}
			
			//derrota do jogador
			GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.gameover;
			
			
		}
		else {
			foreach (Renderer r in renders) {
				r.material.color = Color.red;
			}
			
			// The coroutine restores white after 2.5 seconds; a second hit in that window starts
			// another one.
			StartCoroutine("resetarCor");
		}
		
	}
	
	public void instanciarParticula() {
		GameObject efeito = (GameObject)Instantiate(particulaImpacto, transform.position, transform.rotation);
		efeito.name = "baseImpacto";
        efeito.SetActive(true);
	}
	
	private IEnumerator resetarCor() {
		yield return new WaitForSeconds(2.5f);
		foreach (Renderer r in renders) {
			// The intact model is gone once the base has fallen.
			if (r != null) r.material.color = Color.white;
		}
		yield return null;
	}
	
	
	public bool EstaVivo {
		get { return energia > 0; }
	}
}
