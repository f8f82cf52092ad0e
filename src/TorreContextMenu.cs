/*
 * Draws a screen-space menu next to the tower in alvo with IMGUI and carries out sell, upgrade and
 * special-ability purchases from it. LateUpdate opens the menu when the left mouse button is held,
 * taking control from the Bruxinha object and hiding the tower's level display. Escape restores
 * both and disables the component. OnGUI draws and handles the buttons. Any press sets
 * menuClicado, and the next Update then restores the same state and disables the component. The
 * tower's nasceu flag gates drawing, and its nivel, especial and unlock flags choose which buttons
 * appear.
 */
using UnityEngine;
public class TorreContextMenu : MonoBehaviour {

	public Texture2D contextMenuSell;

	public Texture2D contextMenuItemLocked;

	public Texture2D contextMenuUpgrade1;
	public Texture2D contextMenuUpgrade2;
	public Texture2D contextMenuUpgrade3;

	public Texture2D contextMenuUpgradeDisabled;

	public Texture2D contextMenuItemMoeda;

	/// <summary>
	/// Built at runtime in Start rather than assigned in the inspector, so it needs the explicit
	/// Destroy that OnDestroy gives it.
	/// </summary>
	private Texture2D contextMenuItemMoedaFundo;

	public Estruturas.TorreObjetosTexturas botaoEspecialTipo1;
	public Estruturas.TorreObjetosTexturas botaoEspecialTipo1D;
	public Estruturas.TorreObjetosTexturas botaoEspecialTipo2;
	public Estruturas.TorreObjetosTexturas botaoEspecialTipo2D;

	public GameObject contextArea;

	public GUISkin guiSkin;

	public GameObject alvo;

	/// <summary>
	/// Whether the pointer was inside areaClique on the last OnGUI pass; read from outside through
	/// MouseDentroBox.
	/// </summary>
	private bool areaMouse = false;

	private Rect areaClique = new Rect ();

	private bool menuContexto = false;

	/// <summary>
	/// Size of one button, 64 by 64 once Start runs; every button offset and the hit box are built
	/// from it.
	/// </summary>
	private Vector2 itemDimensao = new Vector2();

	private Rect itemr = new Rect ();

	private bool menuClicado = false;

	// Use this for initialization
	void Start () {

		itemDimensao.x = 64;
		itemDimensao.y = 64;

		// A single black pixel that GUI.DrawTexture stretches into the dark strip behind each
		// price label.
		contextMenuItemMoedaFundo = new Texture2D (1, 1);
		contextMenuItemMoedaFundo.SetPixel (0, 0, Color.black);
		contextMenuItemMoedaFundo.Apply ();
		
	}

	void OnDestroy () {
		Destroy (contextMenuItemMoedaFundo);
	}

	// Executado logo antes da atualizacao da tela
	// Quando a method Update eh chamada no frame atual!
	void LateUpdate(){

		// GetMouseButton is true on every frame the button is held, so these writes repeat; the
		// menu opens on the first such frame while the component is enabled.
		if (Input.GetMouseButton (0)) {
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = false;
			alvo.GetComponent<Torre>().torreNivelVisivel = false;
			menuContexto = true;
		}

		// Escape closes the menu without any purchase, restoring the same state Update restores
		// after a click.
		if (Input.GetKey(KeyCode.Escape)) {
						GameObject.FindGameObjectWithTag ("Bruxinha").GetComponent<Bruxinha> ().controlavel = true;
						alvo.GetComponent<Torre> ().torreNivelVisivel = true;
						menuContexto = false;
						this.enabled = false;
				}

	}

	// Update is called once per frame
	void Update () {

		// Disabling the component stops LateUpdate, Update and OnGUI, so the menu cannot reopen
		// until the component is enabled again.
		if(menuClicado){
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = true;
			alvo.GetComponent<Torre>().torreNivelVisivel = true;
			menuClicado = false;
			menuContexto = false;
			
			this.enabled = false;
		}
		
	}

	void OnGUI(){

		if (menuContexto) {
			// While TorreNascendo is raising the tower, nasceu is false and nothing is drawn, so
			// nothing can be bought mid-growth.
			if(!alvo.GetComponent<Torre>().nasceu) return;

			try{

				// Any exception here, such as Camera.main being null when no camera is tagged
				// MainCamera, is logged and skips the menu for this pass.
				Vector3 worldToScreen = Camera.main.WorldToScreenPoint(alvo.transform.position);

				// Screen coordinates count y from the bottom and GUI coordinates from the top:
				// with Screen.height 720 and a screen y of 100, the GUI y is 619.
				worldToScreen.y = Screen.height - (worldToScreen.y + 1);
				
				// The anchor sits 25 px left of and 5 px above the tower's projected point; the
				// size given here is replaced below by the button size.
				itemr = new Rect(worldToScreen.x - 25, worldToScreen.y - 5, 1 * 256, 5);
				
			}
			catch(System.Exception e){
				
				Debug.Log("ArvoreContextMenu error: " + e.Message.ToString());
				return;
				
			}
			finally{
				
			}
			
			// A press stays recorded until Update uses it, as OnGUI runs again in the same frame.
			Texture2D textura = contextMenuSell;
			
			itemr.x = itemr.x;
			itemr.width = itemDimensao.x;
			itemr.height = itemDimensao.y;
			
			// The hit box spans two buttons from the anchor, 128 by 64, covering the sell button
			// and the slot to its right.
			areaClique.x = itemr.x;
			areaClique.y = itemr.y;
			areaClique.width = itemDimensao.x * 2;
			areaClique.height = 1 * itemDimensao.y;
			
			areaMouse = areaClique.Contains(Event.current.mousePosition);
			
			GUI.Box(areaClique, string.Empty, guiSkin.box);
			
			// Unity's Destroy takes effect at the end of the frame, so alvo can still be read for
			// the rest of this pass after venderTorre.
			if (GUI.Button (itemr, (textura), guiSkin.button)) {
				
				menuClicado = true;
				
				GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoClique);
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().venderTorre(alvo);

				alvo.GetComponent<Torre>().torreNivelVisivel = true;
				
			}
			
			// Slot two starts as the disabled icon. An unlocked tower at nivel 1 or 2 shows the
			// next level's icon, and nivel 3 gets null, which means no button. Any other level
			// keeps the disabled icon, and a locked tower shows the lock icon.
			textura = contextMenuUpgradeDisabled;
			bool fimDeLinha = false;

			if(alvo.GetComponent<Torre>().UpgradeEstaLiberado){
				switch(alvo.GetComponent<Torre>().nivel){
					case 1: textura = contextMenuUpgrade2; break;
					case 2: textura = contextMenuUpgrade3; break;
					case 3: textura = null; break;
				}
			}
			else{
				textura = contextMenuItemLocked;
			}

			// At nivel 3 with no special chosen, the two special buttons replace the upgrade slot.
			// Once a special is set, the ordinary branch runs and, with upgrades unlocked, draws
			// nothing more.
			if(alvo.GetComponent<Torre>().nivel == 3){
				if(alvo.GetComponent<Torre>().especial == Torre.TorreEspecial._invalido){
					fimDeLinha = true;
				}
			}

			if(!fimDeLinha){
				
				if(textura != null){
					
					itemr.x = itemr.x + itemDimensao.x;
					itemr.width = itemDimensao.x;
					itemr.height = itemDimensao.y;
					
					// Every press closes the menu. Only when UpgradeEstaLiberado and
					// PodeFazerUpgrade both hold is CustoUpgrade debited and the level raised;
					// otherwise the locked sound plays.
					if (GUI.Button (itemr, (textura), guiSkin.button)) {

						if(alvo.GetComponent<Torre>().UpgradeEstaLiberado){
							if(alvo.GetComponent<Torre>().PodeFazerUpgrade){

								GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().Debitar(alvo.GetComponent<Torre>().CustoUpgrade);
								GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoClique);
							
								alvo.GetComponent<Torre>().aumentarNivel();
								alvo.GetComponent<Torre>().torreNivelVisivel = true;
							}
							else{
								GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoTravado);
							}
						}
						else{
							GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoTravado);
						}
						
						menuClicado = true;
					}

					// The price tag appears only on a purchasable upgrade icon: a 48x16 strip at
					// offset (8, 40) in the 64 px button, the coin at x+12 and the cost at x+28.
					if(textura != contextMenuUpgradeDisabled && textura != contextMenuItemLocked){

						Rect moedaRect = new Rect(itemr.x + 32, itemr.y + 32, itemr.width, itemr.height);
						moedaRect = new Rect(itemr.x + 8, itemr.y + 40, itemr.width - 16, 16);
						GUI.DrawTexture (moedaRect, contextMenuItemMoedaFundo);
						
						moedaRect = new Rect(itemr.x + 12, itemr.y + 36, itemr.width, itemr.height);			
						GUI.Label (moedaRect, contextMenuItemMoeda);
					
						moedaRect = new Rect(itemr.x + 28, itemr.y + 36, itemr.width, itemr.height);
						// This writes into the skin's own label style, so every later label drawn
						// with this skin uses size 16.
						guiSkin.label.fontSize = 16;
						GUI.Label (moedaRect, alvo.GetComponent<Torre>().CustoUpgrade.ToString(), guiSkin.label);
					}

					
				}

			}
			else{

				textura = null;
				Texture2D texturaEspecial2 = null;

				// Each type picks the normal icon when the tower can take that special and the D
				// icon otherwise; a type not listed, such as espada, leaves both null.
				switch(alvo.GetComponent<Torre>().tipo){

					case Torre.TorreTipo.arco:
						textura = alvo.GetComponent<Torre>().PodeFazerEspecial1 ? botaoEspecialTipo1.arco : botaoEspecialTipo1D.arco;
						texturaEspecial2 = alvo.GetComponent<Torre>().PodeFazerEspecial2 ? botaoEspecialTipo2.arco : botaoEspecialTipo2D.arco;
						break;
					case Torre.TorreTipo.caldeirao:
						textura = alvo.GetComponent<Torre>().PodeFazerEspecial1 ? botaoEspecialTipo1.caldeirao : botaoEspecialTipo1D.caldeirao;
						texturaEspecial2 = alvo.GetComponent<Torre>().PodeFazerEspecial2 ? botaoEspecialTipo2.caldeirao : botaoEspecialTipo2D.caldeirao;
						break;
					case Torre.TorreTipo.canhao:
						textura = alvo.GetComponent<Torre>().PodeFazerEspecial1 ? botaoEspecialTipo1.canhao : botaoEspecialTipo1D.canhao;
						texturaEspecial2 = alvo.GetComponent<Torre>().PodeFazerEspecial2 ? botaoEspecialTipo2.canhao : botaoEspecialTipo2D.canhao;
						break;
					case Torre.TorreTipo.gelo:
						textura = alvo.GetComponent<Torre>().PodeFazerEspecial1 ? botaoEspecialTipo1.gelo : botaoEspecialTipo1D.gelo;
						texturaEspecial2 = alvo.GetComponent<Torre>().PodeFazerEspecial2 ? botaoEspecialTipo2.gelo : botaoEspecialTipo2D.gelo;
						break;
					case Torre.TorreTipo.raio:
						textura = alvo.GetComponent<Torre>().PodeFazerEspecial1 ? botaoEspecialTipo1.raio : botaoEspecialTipo1D.raio;
						texturaEspecial2 = alvo.GetComponent<Torre>().PodeFazerEspecial2 ? botaoEspecialTipo2.raio : botaoEspecialTipo2D.raio;
						break;

				}



				// The lock checks run after the switch, so a locked special shows the lock icon
				// even for a type the switch skipped.
				if(!alvo.GetComponent<Torre>().UpgradeEstaLiberadoEspecial1){
					textura = contextMenuItemLocked;
				}

				if(!alvo.GetComponent<Torre>().UpgradeEstaLiberadoEspecial2){
					texturaEspecial2 = contextMenuItemLocked;
				}

				if(textura != null){
					
					// The first special button sits one button right of the anchor and half a
					// button higher: from anchor y 300 it starts at y 268.
					itemr.x = itemr.x + itemDimensao.x;
					itemr.y = itemr.y - itemDimensao.y / 2;
					itemr.width = itemDimensao.x;
					itemr.height = itemDimensao.y;

					if(textura == contextMenuItemLocked){
						if (GUI.Button (itemr, textura, guiSkin.button)) {
							GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoTravado);
							menuClicado = true;
						}
					}
					else{

						// The D icon is still clickable. The press closes the menu, but nothing is
						// charged or granted unless PodeFazerEspecial1 holds, and the price shows
						// for either icon.
						if(GUI.Button (itemr, textura, guiSkin.button)){

							if(alvo.GetComponent<Torre>().PodeFazerEspecial1){
								GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().Debitar(alvo.GetComponent<Torre>().CustoEspecialTipo1);
								GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoClique);
								
								alvo.GetComponent<Torre>().liberarEspecial(Torre.TorreEspecial.tipo1);
							}

							menuClicado = true;
						}

						Rect moedaRect = new Rect(itemr.x + 32, itemr.y + 32, itemr.width, itemr.height);
						moedaRect = new Rect(itemr.x + 8, itemr.y + 40, itemr.width - 16, 16);
						GUI.DrawTexture (moedaRect, contextMenuItemMoedaFundo);
						
						moedaRect = new Rect(itemr.x + 12, itemr.y + 36, itemr.width, itemr.height);			
						GUI.Label (moedaRect, contextMenuItemMoeda);
						
						moedaRect = new Rect(itemr.x + 28, itemr.y + 36, itemr.width, itemr.height);
						guiSkin.label.fontSize = 16;
						GUI.Label (moedaRect, alvo.GetComponent<Torre>().CustoEspecialTipo1.ToString(), guiSkin.label);

					}

				}
				

				if(texturaEspecial2 != null){

					// The second button goes 62 px below the first, overlapping it by 2 px: 268
					// becomes 330.
					itemr.y = itemr.y + itemDimensao.y - 2;
					itemr.width = itemDimensao.x;
					itemr.height = itemDimensao.y;
					

					if(texturaEspecial2 == contextMenuItemLocked){
						if (GUI.Button (itemr, texturaEspecial2, guiSkin.button)) {
							GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoTravado);
							menuClicado = true;
						}
					}
					else{
						
						if(GUI.Button (itemr, texturaEspecial2, guiSkin.button)){

							if(alvo.GetComponent<Torre>().PodeFazerEspecial2){

								GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().Debitar(alvo.GetComponent<Torre>().CustoEspecialTipo2);
								GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSomProprio(Bruxinha.BrusinhaSom.BSBotaoClique);
								
								alvo.GetComponent<Torre>().liberarEspecial(Torre.TorreEspecial.tipo2);
							}

							menuClicado = true;
						}

						Rect moedaRect = new Rect(itemr.x + 32, itemr.y + 32, itemr.width, itemr.height);
						moedaRect = new Rect(itemr.x + 8, itemr.y + 40, itemr.width - 16, 16);
						GUI.DrawTexture (moedaRect, contextMenuItemMoedaFundo);
						
						moedaRect = new Rect(itemr.x + 12, itemr.y + 36, itemr.width, itemr.height);			
						GUI.Label (moedaRect, contextMenuItemMoeda);
						
						moedaRect = new Rect(itemr.x + 28, itemr.y + 36, itemr.width, itemr.height);
						guiSkin.label.fontSize = 16;
						GUI.Label (moedaRect, alvo.GetComponent<Torre>().CustoEspecialTipo2.ToString(), guiSkin.label);
						
					}

				}

			}
			
		}
		
	}
	
	/// <summary>
	/// Returns the test OnGUI last stored; the value stays frozen while the component is disabled.
	/// </summary>
	public bool MouseDentroBox(){
		return areaMouse;
	}

}
