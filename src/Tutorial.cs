/*
 * Steps through the tutorial messages in items, waiting for game events and showing each message
 * through the Popup on the MundoAtual object. Update advances indice when the current step's
 * condition holds. It then shows items[indice] if that item is not active and mostrar allows it.
 * popupFechado clears the item and holds it back until the next step.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public Estruturas.TutorialItem[] items;
	private int indice = -1;
	private bool mostrar = true;

	void Awake(){
		GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Popup>().gameObjectClient = gameObject;
		indice = 0;
		mostrar = true;
	}
	
	// Update is called once per frame
	void Update () {

		switch(indice){

			// Steps 0 to 3 advance on a selected tree, a first tower (which also starts the
			// waves), three towers and a coin; step 4 never advances.
			case 0: //Esperando a selecao do torreao
				GameObject[] arvores = GameObject.FindGameObjectsWithTag("Arvore");
				foreach(GameObject arvore in arvores){
					if(arvore.GetComponent<Arvore>().Selecionado){
						mudarIndice();
					}
				}

				break;
			case 1: //Esperando a primeira torre e iniciando a onda

				//Checando se apareceu uma torreao
				if(GameObject.FindGameObjectWithTag("Torre") != null){
					GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<OndaGestor>().iniciado = true;
					mudarIndice();
				}

				break;
			case 2: //Esperando um monte de torrão aparecer
				
				if(GameObject.FindGameObjectWithTag("Torre") != null){
					if(GameObject.FindGameObjectsWithTag("Torre").Length >= 3){
						GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<OndaGestor>().iniciado = true;
						mudarIndice();
					}
				}

				break;
			case 3: //Esperando uma moeda existir
				
				if(GameObject.FindGameObjectWithTag("Moeda") != null){ //Se moeda, passa pro proximo msg
					mudarIndice();
				}
				
				break;
			case 4:
				
				break;
		}

		// Past the last item, the popup is hidden and nothing more is shown; this also keeps
		// items[indice] in range.
		if(indice > items.Length-1){
			if(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Popup>().Ativo){
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Popup>().Esconder();
			}
			return;
		}

		if(!items[indice].Ativo){
			if(mostrar){
				items[indice].Ativo = true;
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Popup>().texto = items[indice].mensagem;
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Popup>().imagem = items[indice].imagem;
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Popup>().Exibir();
			}
		}

	}

	private void mudarIndice(){
		indice++;
		mostrar = true;
	}

	public void popupFechado(){

		Debug.Log("O popup foi fechado !");

		// Clearing mostrar keeps Update from reopening the same item; only mudarIndice sets it
		// again.
		items[indice].Ativo = false;
		mostrar = false;

	}


}
