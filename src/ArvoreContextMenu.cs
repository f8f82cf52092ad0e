/*
 * On-screen buy menu shown beside the tree held in alvo. OnGUI draws a two-column grid of tower
 * buttons with their costs and records which button was pressed; Update then performs the
 * purchase. Start caches, for each button texture name, whether the game unlocked that tower and
 * what it costs. A purchase debits the Carteira and asks TorreGestor to replace the tree with the
 * tower. Whether or not the purchase was affordable, control returns to Bruxinha, alvo is cleared
 * and the component disables itself.
 */
using UnityEngine;
using Estruturas;
using Mundo;

public class ArvoreContextMenu : MonoBehaviour 
{
	
	public GUISkin guiSkin;
	
	public Texture2D contextMenuItemLocked;
	
	/// <summary>
	/// Textures are matched by index: contextMenuItemsDisabled[i] must exist for every
	/// contextMenuItems[i]. Texture names are turned into tower types by TorreGestor.
	/// </summary>
	public Texture2D[] contextMenuItems;
	public Texture2D[] contextMenuItemsDisabled;
	private bool[]    habilitado;
	
	public Texture2D contextMenuItemMoeda;
	private Texture2D contextMenuItemMoedaFundo;
	
	private Vector2 itemDimensao = new Vector2();
	
	private Rect itemr = new Rect();
	
	private Rect areaClique = new Rect();
	
	private string botaoClicado;
	
	public GameObject alvo;
	
	
	void DrawQuad(Rect position, Color color){
	    Texture2D texture = new Texture2D(1, 1);
	    texture.SetPixel(0,0,color);
	    texture.Apply();
	    GUI.skin.box.normal.background = texture;
	    GUI.Box(position, GUIContent.none);
	}
	
	private bool menuClicado;
	
	/// <summary>
	/// Padding used when clamping the menu to the screen edges.
	/// </summary>
	private float lateralGordura = 2.0f;
	
	private bool[] matrizJogoLiberouTorre;
	private int[]  matrizCustoTorre;
	
	void Start(){
		int q = contextMenuItems.Length;
		
		contextMenuItemMoedaFundo = new Texture2D(1, 1);
		contextMenuItemMoedaFundo.SetPixel(0, 0, Color.black );
    	contextMenuItemMoedaFundo.Apply();
		
		itemDimensao.x = 64;
		itemDimensao.y = 64;
		
		matrizJogoLiberouTorre = new bool[q];
		matrizCustoTorre = new int[q];
		this.habilitado = new bool[q];
		
		contador = 0;
		
		foreach(Texture2D t in contextMenuItems){
			// Unlock flags and costs are looked up once here, while affordability is recomputed on
			// every OnGUI call.
			matrizJogoLiberouTorre[contador] = jogoLiberouTorre(t.name);
			matrizCustoTorre[contador] = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().CustoTorre(t.name);
			contador++;
		}
	}
	
	void Update(){
		if(menuClicado && alvo!=null){
			// Consumes a click recorded by OnGUI; the tower type comes from the clicked texture's
			// name.
			Torre.TorreTipo t = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().StringToTorreTipo(botaoClicado);
			int custo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().CustoTorre(t);
			
			if(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().PodeComprar(custo)){
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().Debitar(custo);
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().trocarArvore(alvo, t);
			}
			
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = true;
			
			menuClicado = false;
			botaoClicado = string.Empty;
			this.enabled = false;
			alvo = null;
		}
	}
	
	private bool jogoLiberouTorre(string t){
		
		// Names containing "locked" count as unlocked here; OnGUI still disables those buttons by
		// name.
		if(t.Contains("locked")) return true;
		
		if(GameObject.FindGameObjectWithTag("Jogo")==null){
			// Without a Jogo object, every tower counts as unlocked when MundoAtual.checarJogo is
			// false; otherwise none does.
			if(!GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().checarJogo) return true;
			Debug.LogError("Nao ha game object 'Jogo' definido na aplicacao !");
			return false;
		}
		
		Torre.TorreTipo tipo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().StringToTorreTipo(t);
		
		bool ret = false;
		
		switch(tipo){
			case Torre.TorreTipo.arco:
				ret = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.torresLiberadas.arco;
				break;
			
			case Torre.TorreTipo.canhao:
				ret = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.torresLiberadas.canhao;
				break;
			
			case Torre.TorreTipo.gelo:
				ret = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.torresLiberadas.gelo;
				break;
			
			case Torre.TorreTipo.raio:
				ret = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.torresLiberadas.raio;
				break;
			
			case Torre.TorreTipo.espada:
				ret = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.torresLiberadas.espada;
				break;
				
			case Torre.TorreTipo.caldeirao:
				ret = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.torresLiberadas.caldeirao;
				break;
		
			default:
				Debug.LogError("A funcao jogoDesabilitouTorre nao esta pronta para receber " + t);
				ret = false;
				break;
		}
		
		return ret;
	}
	
	private bool areaMouse;
	
	private int contador;
	void OnGUI() 
	{
		float xInicial = 0;
		
		if(alvo==null)
			return;
		
		contador = 0;
		
		//LISTA AS HABILITACOES
		foreach(Texture2D t in contextMenuItems){
			
			// A button is enabled only when its texture is not a locked one, its tower is
			// unlocked, and the Carteira can pay the cost.
			if(t.name.Contains("locked") || !matrizJogoLiberouTorre[contador]){
				habilitado[contador] = false;
			}
			else{
				habilitado[contador] = PodeComprar(t.name);
			}
			contador++;
		}
		
		//Resolvendo erro de instancia depois que o alvo foi destruido de repente sem aviso:
		try{
			Vector3 hudPos = Camera.main.WorldToScreenPoint(alvo.transform.position);
			// Screen points count y from the bottom and GUI rects from the top, so y is flipped.
			hudPos.y = Screen.height - (hudPos.y + 1);
			
			itemr = new Rect(hudPos.x - 64, hudPos.y - 32, 256, 5);
			xInicial = itemr.x;
		}
		catch(System.Exception e){
			Debug.Log("ArvoreContextMenu error: " + e.Message.ToString());
			return;
		}
		finally{
		}
		
		// Keeps both columns on screen. With Screen.width 1024, a menu starting past x 898 is
		// pushed back to 894.
		if(itemr.x>Screen.width-(itemDimensao.x*2)+lateralGordura){
            itemr.x = Screen.width-((itemDimensao.x*2)+lateralGordura);
			xInicial = itemr.x;
		}
		
		// Shifts the menu up by three rows plus padding (194 px) when it sits low, and down by 192
		// px when it is near the top.
		if(itemr.y>(Screen.height/2)-(itemDimensao.y*3+lateralGordura)){
			itemr.y = itemr.y-(itemDimensao.y*3+lateralGordura);
        }
		
		if(itemr.y<itemDimensao.y*3+lateralGordura){
			itemr.y = itemr.y+(itemDimensao.y*3);
		}
		
		// A press stays recorded until Update uses it, as OnGUI runs again in the same frame.
		contador = 0;
		
		Texture2D t1;
		bool li;
		float yFinal = 0;
		
		
		
		areaClique.x = itemr.x;
		areaClique.y = itemr.y;
		areaClique.width = (itemDimensao.x*2);
		// Uses integer division: six items give three rows, a box of 128 by 192.
		areaClique.height = (contextMenuItems.Length/2 * itemDimensao.y);
		
		// Kept for MouseDentroBox, which lets other code tell whether the cursor is over the menu.
		areaMouse = areaClique.Contains(Event.current.mousePosition);
		
		GUI.Box(areaClique, string.Empty, guiSkin.box);
		
		for(int i=0; i < contextMenuItems.Length; i++) 
		{
			
			if(habilitado[i]){
				t1 = contextMenuItems[i];
				li = true;
			}
				
			else{
				t1 = contextMenuItemsDisabled[i];
				li = true;
			}
			
			// Towers that are not unlocked show the lock texture and no cost. Pressing one still
			// records a click, with a different sound.
			if(!jogoLiberouTorre(contextMenuItems[i].name)) {
				t1 = contextMenuItemLocked;
				li = false;
			}
			
			// Sets the column x offsets. With xInicial X, the first column sits at X+2 and the
			// second at X+2-2+64 = X+64; then the row ends and x returns to X.
			float ajuste = (contador == 1 ? -2 : 2);
			itemr.x += (ajuste + (itemDimensao.x*contador));
			
			itemr.width = itemDimensao.x;
			itemr.height = itemDimensao.y;
			
			if(GUI.Button(itemr, t1, guiSkin.button)){
				
				menuClicado = true;
				botaoClicado = t1.name;
				
				if(t1==contextMenuItemLocked){
					GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoTravado);
				}
				else{
					GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoClique);
				}
			}
			
			// Draws the cost over a black strip with a coin icon. The label font size is set to 16
			// and then restored, so later labels using guiSkin keep their size.
			if(li && matrizCustoTorre[i]!=GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().CUSTO_NAO_IDENTIFICADO){
				Rect rQuad;
				int tamAntigo = guiSkin.label.fontSize;
				
				rQuad = new Rect(itemr.x+8,itemr.y+40,itemr.width-16,16);
				GUI.DrawTexture(rQuad, contextMenuItemMoedaFundo);
            	
				rQuad = new Rect(itemr.x+12,itemr.y+36,itemr.width,itemr.height);
            	GUI.Label(rQuad, contextMenuItemMoeda);
				
				rQuad = new Rect(itemr.x+28,itemr.y+36,itemr.width,itemr.height);
				guiSkin.label.fontSize = 16;
            	GUI.Label(rQuad, matrizCustoTorre[i].ToString(), guiSkin.label);
				guiSkin.label.fontSize = tamAntigo;
			}
			
			if(contador == 1) {
				contador = 0;
				itemr.y += itemDimensao.y;
				yFinal += itemDimensao.y;
				itemr.x = xInicial;
			}
			else
				contador++;
            
		}
	}

	public bool MouseDentroBox(){
		return areaMouse;
	}
	
	private bool PodeComprar(string item) {
		
		// Uses the same lookup chain as Update: name to type, type to cost, cost to Carteira.
		Torre.TorreTipo t = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().StringToTorreTipo(item);
		int custo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().CustoTorre(t);
		
        return GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().PodeComprar(custo);
    }
}
