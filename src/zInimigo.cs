/*
 * Builds an enemy model preview screen with a scroll list of every enemy type name. A click
 * destroys the current preview and spawns the prefab set to the chosen type, initialised and
 * placed at (0, 0.5, -6). Update keeps the preview spinning. While a preview exists, a right-hand
 * column reads its stats from its Inimigo component. A logo is drawn at the bottom left.
 */
using UnityEngine;
using System;

public class zInimigo : MonoBehaviour {
	public GameObject inimigoPrefab;
	public Texture2D logotipo;
	private GameObject instancia;
	Vector2 scrollPosition = Vector2.zero;
	
	void Update() {
		if (instancia != null) {
			// The rotation step is per frame, not per second: at 60 fps the model turns 18 degrees
			// a second.
			instancia.transform.Rotate(new Vector3(0f, 0.3f, 0f));
		}
	}
	
	void OnGUI() {
		int altura = 20;
		int larguraLabel = 200;
		int linha = 350;
		

		// Lista de inimigos
		string[] inimigoTipo = Enum.GetNames(typeof(Inimigo.InimigoTipo));
		int numeroInimigos = inimigoTipo.Length;

	    // The content is one row taller than the buttons, so 10 names give 220 pixels of content
	    // inside a 350-pixel viewport.
	    scrollPosition = GUI.BeginScrollView(new Rect(10, 10, 130, linha), scrollPosition, new Rect(0, 0, 100, altura * (numeroInimigos + 1)));
		for (int i = 0; i <= (numeroInimigos - 1); i++) {
			if (GUI.Button(new Rect(0, (i * altura) , 100, altura), inimigoTipo[i])) {
				Destroy(instancia);
				instancia = null;

				// The name _invalido only clears the preview. Any other name is parsed back into
				// its enum value before Inicializar runs, so the stats below come from an
				// initialised enemy.
				if (inimigoTipo[i] != "_invalido") {
					instancia = (GameObject)Instantiate(inimigoPrefab);
					instancia.GetComponent<Inimigo>().tipo = (Inimigo.InimigoTipo)Enum.Parse(typeof(Inimigo.InimigoTipo), inimigoTipo[i]);	
					instancia.GetComponent<Inimigo>().Inicializar();
					instancia.transform.position = new Vector3 (0, 0.5f, -6);
				}
			}
		}
		GUI.EndScrollView();
		
		// The count shown is one less than the number of enum names.
		GUI.Label(new Rect(10, linha + altura, 130, altura), "Models: " + (numeroInimigos - 1));
		
		
		if (instancia != null) { 
			linha = 0;
			
			linha += altura;
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "Inimigo : " + instancia.GetComponent<Inimigo>().tipo);
			
			linha += altura;
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "Ataque : " + instancia.GetComponent<Inimigo>().ataque);
 			
			linha += altura;
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "Localizacao : " + instancia.GetComponent<Inimigo>().localizacao);
			
			linha += altura;
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "Moedas : " + instancia.GetComponent<Inimigo>().Moedas);
			
			linha += altura;
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "Teletransportavel : " + instancia.GetComponent<Inimigo>().teletransportavel);
			
			linha += altura;
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "Curador : " + instancia.GetComponent<Inimigo>().curador);
			
			linha += altura;
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "Habilidade: " + instancia.GetComponent<Inimigo>().habilidade);
			
			linha += altura;
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "xp : " + instancia.GetComponent<Inimigo>().xp);
			
			linha += altura;
			// An enemy whose ataque is still 0 is shown as pending.
			GUI.Label(new Rect(Screen.width - larguraLabel, linha, larguraLabel, altura), "Status : " + (instancia.GetComponent<Inimigo>().ataque == 0 ? "+++ Pendente +++" : "Ok"));
		}	
		
		GUI.DrawTexture(new Rect(-20, Screen.height - 115, 256, 128), logotipo);
	}
}
