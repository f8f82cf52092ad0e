using UnityEngine;

public class EfeitoSonoro : MonoBehaviour {
	public AudioClip botaoOk;					// Clipe do audio que contem o efeito sonoro de quando se aperta o botão de confirmação.
	public AudioClip botaoCancelar;				// Clipe do audio que contem o efeito sonoro de quando se aperta o botão de cancelar.
	public AudioClip botaoConfirmar;			// Clipe do audio que contem o efeito sonoro de quando se aperta o botão de confirmar.
	public AudioClip botaoIniciar;				// Clipe do audio que contem o efeito sonoro de quando se aperta o botão de iniciar.
	public AudioClip botaoDesfazer;				// Clipe do audio que contem o efeito sonoro de quando se aperta o botão de desfazer.
	public AudioClip botaoErro;					// Clipe do audio que contem o efeito sonoro de quando se aperta o botão de erro.
	public AudioClip botaoComprar;				// Clipe do audio que contem o efeito sonoro de quando se aperta o botão de comprar.
	public AudioClip botaoVender;				// Clipe do audio que contem o efeito sonoro de quando se aperta o botão de vender.
	public AudioClip menuAbrir;					// Clipe do audio que contem o efeito sonoro de quando se abre um menu.
	public AudioClip menuClicar;				// Clipe do audio que contem o efeito sonoro de quando se clica em um menu.
	public AudioClip menuFechar;				// Clipe do audio que contem o efeito sonoro de quando se fecha um menu.
	public AudioClip janelaAbrir;				// Clipe do audio que contem o efeito sonoro de quando se abre uma janela.
	public AudioClip janelaFechar;				// Clipe do audio que contem o efeito sonoro de quando se fecha uma janela.

	// Enumera os sons obtidos pela classe.
	public enum EfeitoSonoroTipo{
		botaoOk,
		botaoCancelar,
		botaoConfirmar,
		botaoComprar,
		botaoIniciar,
		botaoDesfazer,
		botaoErro,
		botaoVender
	}
	
	public void Tocar(EfeitoSonoroTipo t) {
		Tocar(t,null);
	}
	public void Tocar(EfeitoSonoroTipo t,GameObject g) { // Toca o som baseado no tipo enumerado.
		if (g==null) {
			g=Camera.main.gameObject;
		}
		
		if (g.GetComponent<AudioListener> () == null) {
			Debug.LogError(g.name + " nao tem audio listener e nao pode Tocar " + t.ToString());
			return;
		}
		
		if (g.GetComponent<AudioSource>()==null) {
			g.AddComponent<AudioSource>();
		}
		
		g.GetComponent<AudioSource>().clip=null;
		g.GetComponent<AudioSource>().loop=false;
		
		switch (t)
		{
		case EfeitoSonoroTipo.botaoCancelar:
			g.GetComponent<AudioSource>().clip=botaoCancelar;
			break;
		case EfeitoSonoroTipo.botaoComprar:
			g.GetComponent<AudioSource>().clip=botaoComprar;
			break;
		case EfeitoSonoroTipo.botaoConfirmar:
			g.GetComponent<AudioSource>().clip=botaoConfirmar;
			break;
		case EfeitoSonoroTipo.botaoDesfazer:
			g.GetComponent<AudioSource>().clip=botaoDesfazer;
			break;
		case EfeitoSonoroTipo.botaoErro:
			g.GetComponent<AudioSource>().clip=botaoErro;
			break;
		case EfeitoSonoroTipo.botaoIniciar:
			g.GetComponent<AudioSource>().clip=botaoIniciar;
			break;
		case EfeitoSonoroTipo.botaoOk:
			g.GetComponent<AudioSource>().clip=botaoOk;
			break;
		case EfeitoSonoroTipo.botaoVender:
			g.GetComponent<AudioSource>().clip=botaoVender;
			break;
		}
		
		g.GetComponent<AudioSource>().Play();
	}
}
