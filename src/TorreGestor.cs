/*
 * Turns trees into towers, prices towers and sells them back. StringToTorreTipo maps menu item
 * names or short names to a TorreTipo, and CustoTorre prices that type with a shop-dependent
 * discount percentage. trocarArvore spawns a numbered tower from torrePrefab at a tree.
 * venderTorre refunds part of the current price as dropped coins, reactivates the tower's tree and
 * destroys the tower.
 */
using UnityEngine;
public class TorreGestor : MonoBehaviour {

	public GameObject torrePrefab;
	public GameObject soldadoPrefab;
	public GameObject geladaoPrefab;

	/// <summary>
	/// Offset along the tree's forward axis for espada towers; being negative, it puts them 0.7
	/// units behind the tree. TorreNascendo uses the same value.
	/// </summary>
	public static float CRIPTA_REDUTOR_POSICAO = -0.7f;

	private int contaTorre = 0;

	public int CUSTO_NAO_IDENTIFICADO = 9999;

	public Torre.TorreTipo StringToTorreTipo(string tipo){

		Torre.TorreTipo t = Torre.TorreTipo._invalido;

		// A menu item name and its short name give the same type; any other string logs an error
		// and returns _invalido.
		switch(tipo){
			case "context-menu-item-fire": 
			case "canhao":

				t = Torre.TorreTipo.canhao;

				break;
			case "context-menu-item-arrow": 
			case "arco":
				
				t = Torre.TorreTipo.arco;

				break;
			case "context-menu-item-gelo": 
			case "gelo":

				t = Torre.TorreTipo.gelo;

				break;
			case "context-menu-item-raio": 
			case "raio":

				t = Torre.TorreTipo.raio;

				break;
			case "context-menu-item-esp": 
			case "esp":
				
				t = Torre.TorreTipo.espada;
				
				break;
			case "context-menu-item-cald":
			case "caldeirao":

				t = Torre.TorreTipo.caldeirao;

				break;
			default:
				t = Torre.TorreTipo._invalido;
				Debug.LogError("Tipo de torre invalido para " + tipo);
			break;
		}
		
		return t;
	}

	public int CustoTorre(string tipo){

		return CustoTorre (StringToTorreTipo (tipo));

	}

	public int CustoTorre(Torre.TorreTipo tipo){
	
		int custo;

		switch(tipo){

			case Torre.TorreTipo.arco:
				custo = 50;
				break;

			case Torre.TorreTipo.canhao:
				custo = 100;
				break;

			case Torre.TorreTipo.caldeirao:
				custo = 500;
				break;

			case Torre.TorreTipo.espada:
				custo = 300;
				break;

			case Torre.TorreTipo.gelo:
				custo = 200;
				break;

			case Torre.TorreTipo.raio:
				custo = 450;
				break;

			default:
				custo = CUSTO_NAO_IDENTIFICADO;
				break;

		}

		// Applies only when checarJogo is set. Owning shop item 1 sets 25, which replaces item 0's
		// 10 rather than adding to it.
		int descontoCusto = 0;

		if(GameObject.FindGameObjectWithTag ("MundoAtual").GetComponent<MundoAtual>().checarJogo){

			if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(0)){
				descontoCusto = 10;
			}
			
			if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(1)){
				descontoCusto = 25;
			}

		}

		return Funcoes.recalcularPercentual( custo, descontoCusto, true);

	}

	public void trocarArvore(GameObject arvore, Torre.TorreTipo tipo){
		
		if(torrePrefab == null){
			Debug.LogError("Não ha torre prefab configurado para torre gestor !");
			return;
		}

		if(tipo == Torre.TorreTipo._invalido){
			Debug.LogError("Tipo invalido de torre para ser criado !");
			return;
		}

		// Counted after the guards, so rejected calls use no number and names run Torre-1, Torre-2
		// and so on.
		contaTorre++;

		Vector3 posicaoStatue = arvore.transform.position;

		if(tipo == Torre.TorreTipo.espada){
			posicaoStatue = arvore.transform.position + arvore.transform.forward * CRIPTA_REDUTOR_POSICAO;
		}

		// The tower is spawned 2 units below the tree's height.
		posicaoStatue.y -= 2;
		
		GameObject clone = (GameObject)Instantiate (torrePrefab, posicaoStatue, arvore.transform.rotation);
		clone.name = "Torre-" + contaTorre;
		
		clone.GetComponent<Torre> ().tipo = tipo;
		clone.GetComponent<Torre> ().arvore = arvore;
		clone.GetComponent<Torre>().enabled = true;
		clone.GetComponent<Torre>().Instanciar();

		clone.SetActive(true);

	}

	public void venderTorre(GameObject t){

		int custoVenda = CustoTorre (t.GetComponent<Torre> ().tipo);
		// This is 70 percent of the current price, truncated: a price of 145 gives 101.
		int valorVenda = (int)(custoVenda * 0.7f);

		// Integer division drops the remainder, so were ValorPadrao 10, a value of 101 would give
		// 10 coins worth 100.
		int moedasPraDivisao = valorVenda / Moeda.ValorPadrao;

		for(int index = 1; index <= moedasPraDivisao; index++){ //For para dropar as moedas na hora da venda

			Vector3 posicao = t.transform.position;
			
			// Seeding with the loop index gives each coin the same offset, within 1 unit on x and
			// z, in every sale. It also reseeds Random for all other code.
			UnityEngine.Random.seed = index * 1000;
			posicao += new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f));
			
			GameObject cloneMoeda = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().moeda;
			cloneMoeda = (GameObject)Instantiate (cloneMoeda, posicao, t.transform.rotation);
			cloneMoeda.name = "w-moeda-" + index + "-" + t.name;
			
			cloneMoeda.GetComponent<Moeda>().enabled = true;
			cloneMoeda.GetComponent<Moeda>().valor = Moeda.ValorPadrao;
			cloneMoeda.GetComponent<Moeda>().atraivel = false;
			cloneMoeda.SetActive(true);
			
		}

		// The tower's tree is made active again before the tower is destroyed.
		t.GetComponent<Torre>().arvore.SetActive (true);

		GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().torresVendidas++;
		GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = true;

		Destroy(t);

	}

	void OnDrawGizmos() {
		
		Gizmos.color = Color.red;
		
		if (torrePrefab != null) {
			Gizmos.DrawLine (transform.position, torrePrefab.transform.position);
		}
	}

}
