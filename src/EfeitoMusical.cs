using UnityEngine;

public class EfeitoMusical : MonoBehaviour {

	public AudioClip musicaMenu;			// Clipe do audio que contem a musica do menu.
	public AudioClip musicaLoja;			// Clipe do audio que contem a musica da loja.
	public AudioClip musicaGuia;			// Clipe do audio que contem a musica do guia.
	public AudioClip musicaMapa;			// Clipe do audio que contem a musica do mapa.
	public AudioClip musicaSobre;			// Clipe do audio que contem a musica do sobre.

	// Enumera as musicas obtidas pela classe.
	public enum EfeitoMusicalTipo
	{
		Menu,
		Loja,
		Guia,
		Mapa,
		Sobre
	}

	public void Tocar(EfeitoMusicalTipo m){
		switch (m)
		{
			case EfeitoMusicalTipo.Guia:
				GameObject.FindGameObjectWithTag ("Jogo").GetComponent<AudioSource>().clip = GameObject.FindGameObjectWithTag ("Jogo").GetComponent<EfeitoMusical>().musicaGuia;
				break;
			case EfeitoMusicalTipo.Loja:
				GameObject.FindGameObjectWithTag ("Jogo").GetComponent<AudioSource>().clip = GameObject.FindGameObjectWithTag ("Jogo").GetComponent<EfeitoMusical>().musicaLoja;
				break;
			case EfeitoMusicalTipo.Mapa:
				GameObject.FindGameObjectWithTag ("Jogo").GetComponent<AudioSource>().clip = GameObject.FindGameObjectWithTag ("Jogo").GetComponent<EfeitoMusical>().musicaMapa;
				break;
			case EfeitoMusicalTipo.Menu:
				GameObject.FindGameObjectWithTag ("Jogo").GetComponent<AudioSource>().clip = GameObject.FindGameObjectWithTag ("Jogo").GetComponent<EfeitoMusical>().musicaMenu;
				break;
			case EfeitoMusicalTipo.Sobre:
				GameObject.FindGameObjectWithTag ("Jogo").GetComponent<AudioSource>().clip = GameObject.FindGameObjectWithTag ("Jogo").GetComponent<EfeitoMusical>().musicaSobre;
				break;
		}
		GameObject.FindGameObjectWithTag ("Jogo").GetComponent<AudioSource>().loop = true;
		GameObject.FindGameObjectWithTag ("Jogo").GetComponent<AudioSource>().Play ();
	}

	public void Parar(){
		GameObject.FindGameObjectWithTag ("Jogo").GetComponent<AudioSource>().Stop ();
	}

}
