/*
 * Shows a centred modal dialog with a title, a message and two buttons, and pauses the game while
 * it is open. exibir turns drawing on, plays the window sound, sets Time.timeScale to 0 and tells
 * every Seletor through SendMessage. OnGUI then draws the window every frame. A button click hides
 * it, restores the speed stored on the Jogo-tagged object, plays that button's sound and sends
 * janelaRetorno with the choice to that object.
 */
using UnityEngine;

public class JanelaModal : MonoBehaviour {
	
	public enum JanelaDialogoEstado{
		oculta,
		exibindo
	}
	
	public enum JanelaDialogoRetorno{
		_nenhum,
		botao1,
		botao2
	}
	
	public GUISkin skin;
	public float largura = 400;
	public float altura = 200;
	public float margem = 20;
	public string titulo = "titulo";
	public string texto = "texto";
	public string botao1Texto = "Sim";
	public string botao2Texto = "Não";
	public float botaoAltura = 30;
	public float botaoLargura = 60;
	public AudioClip SomBotao1;
	public AudioClip SomBotao2;
	public AudioClip SomJanela;
	public Texture2D fundoOverlay;
	
	Rect container;
	
	private bool desenhar = false;
	
	public void exibir(){
		// Returns at once when the dialog is already shown, so callers that invoke this every
		// frame do not replay the sound or notify the selectors again.
		if(desenhar) return;
		
		
		desenhar = true;
		
		tocarSom (SomJanela);
		// pausar o jogo
		Time.timeScale = 0;
		// avisar os seletores
		notificarSeletor(JanelaDialogoEstado.exibindo);
	}
	
	/// <summary>
	/// Closes without reporting a choice to the Jogo object. The speed restored is Jogo.timeScale,
	/// not whatever Time.timeScale was before pausing.
	/// </summary>
	public void esconder(){
		desenhar = false;
		// continuar o jogo
		Time.timeScale = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale;
		// informar os seletores que o botao foi clicado
		notificarSeletor(JanelaDialogoEstado.oculta);
		foreach(Seletor seletor in FindObjectsOfType<Seletor>()){
			seletor.gameObject.SendMessage("JanelaSendoExibida", JanelaModal.JanelaDialogoEstado.oculta, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnGUI(){
		if(desenhar){
			// Recomputed every frame so the window stays centred: a 400x200 window on a 1024x768
			// screen gives x = 312, y = 284.
			container = new Rect((Screen.width/2) - largura/2, (Screen.height/2) - altura/2, largura, altura);
			
			if(fundoOverlay != null){
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fundoOverlay);
			}
			
			GUI.ModalWindow(0, container, DesenharJanela, titulo, skin.window);
			 
		}
	}
	
	void DesenharJanela (int windowID){
		GUI.Label(new Rect(margem,altura/2 - margem*2, largura - margem , altura - margem), texto, skin.label);
		
		// Positions are relative to the window. With width 400, height 200, margem 20 and 60x30
		// buttons, button 1 sits at x = 248 and button 2 at x = 320, both at y = 150, leaving a
		// 12-pixel gap.
		if(GUI.Button(new Rect(container.width - (botaoLargura * 2.2f + margem), container.height - (botaoAltura + margem) , botaoLargura, botaoAltura), botao1Texto, skin.button))
	    {
			desenhar = false;
			// continuar o jogo
			Time.timeScale = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale;
			// tocar som
			if(SomBotao1 != null){
				tocarSom(SomBotao1);
			}
			 // informar o jogo que o botao foi clicado
			notificarRetorno(JanelaDialogoRetorno.botao1);
			// informar os seletores que o botao foi clicado
			notificarSeletor(JanelaDialogoEstado.oculta);
			 
	    }
		
		if(GUI.Button(new Rect(container.width - (botaoLargura * 1 + margem) , container.height - (botaoAltura + margem) , botaoLargura, botaoAltura), botao2Texto, skin.button))
	    {
			desenhar = false;
			// continuar o jogo
			Time.timeScale = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale;
			// tocar som
			if(SomBotao2 != null){
				tocarSom(SomBotao2);
			}
			 // informar o jogo que o botao foi clicado
			notificarRetorno(JanelaDialogoRetorno.botao2);
			// informar os seletores que o botao foi clicado
			notificarSeletor(JanelaDialogoEstado.oculta);
	    }
	}
	
	/// <summary>
	/// The Jogo-tagged object must exist; with DontRequireReceiver, a missing janelaRetorno method
	/// raises no error.
	/// </summary>
	void notificarRetorno(JanelaDialogoRetorno x){
		GameObject.FindGameObjectWithTag("Jogo").SendMessage("janelaRetorno", x, SendMessageOptions.DontRequireReceiver);
	}
	
	void notificarSeletor(JanelaDialogoEstado x){
		foreach(Seletor seletor in FindObjectsOfType<Seletor>()){
			seletor.gameObject.SendMessage("JanelaSendoExibida", x, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Needs an AudioSource on this object; Play restarts it with the new clip.
	/// </summary>
	void tocarSom(AudioClip s){
		GetComponent<AudioSource>().clip = s;
		GetComponent<AudioSource>().Play();
	}
}
