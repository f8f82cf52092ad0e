/*
 * Draws a full-screen background and an OK button in the bottom-right corner. Pressing OK plays
 * the cancel sound through the EfeitoSonoro on the object tagged Jogo, waits the default sound
 * delay, then loads the scene named "menu". Start first sets that Jogo component's current screen
 * to sobre.
 */
using UnityEngine;
using System.Collections;

public class Sobre : MonoBehaviour {
	
	public Texture2D guiaFundo;
	public GUISkin guiBotao;
	
	public GUISkin guiSkin;
	Vector2 posicaoSV = Vector2.zero;
	
	
	void Start () {
		GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.sobre;
	}
	
	void OnGUI () {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), guiaFundo);
		
		// Botão OK
		if (GUI.Button(new Rect(Screen.width - Constantes.BotaoLarguraComMargem, Screen.height - Constantes.BotaoAlturaComMargem, Constantes.BotaoLargura, Constantes.BotaoAltura), "OK", guiBotao.button)) {
			StartCoroutine( tocarEfeitoCarregarLevel( EfeitoSonoro.EfeitoSonoroTipo.botaoCancelar, "menu" ) );		
		}					
	}
	
	IEnumerator tocarEfeitoCarregarLevel ( EfeitoSonoro.EfeitoSonoroTipo t, string n ) {
		GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar( t );
		yield return new WaitForSeconds ( Funcoes.tempoEsperaPadraoSom() );
		Application.LoadLevel( n );
		yield return null;
	}
	
}
