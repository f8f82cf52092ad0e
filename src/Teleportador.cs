using UnityEngine;

public class Teleportador : MonoBehaviour {
	
	public enum TeleportadorDirecao { Frente, Tras }
	public enum TeleportadorEstado { Invalido, Inicio, Fim }
	
	public TeleportadorDirecao direcao;
	
	private TeleportadorEstado estado;
	private GameObject alvo;
	private Vector3 posicaoOriginal;
	
	public GameObject particulaSaida;
	public GameObject particulaChegada;
	
	void Start () {
		
		// valida se possui a classe caminho
		if ( GetComponent<CaminhoSeguidor>() == null ) {
			Debug.LogError("Erro ao encontrar o caminho seguidor de " + name + " para teleportar o objeto !");
		}
		
	}
	
	
	void Update () {
		if ( GetComponent<CaminhoSeguidor>() == null ) {
			return;
		}
		
		if ( estado == TeleportadorEstado.Invalido )	{
			posicaoOriginal = gameObject.transform.position;
			this.teleporteSaida();
		}
		
	}
	
	void teleporteSaida () {
		
		// pega o no inicial antes do teleporte
		GameObject noOriginal = gameObject.GetComponent<CaminhoSeguidor>().NoAtual;
		
		// valida se achou um no
		if ( noOriginal == null ) {
			Debug.LogError ( "Teleportador falhou pois nao ha caminho seguidor informando o no atual para " + gameObject.name );
		} else {
			
			bool retorno = false;
			
			switch ( direcao ) {
			case TeleportadorDirecao.Frente : retorno = gameObject.GetComponent<CaminhoSeguidor>().forcarNo(CaminhoSeguidor.CaminhoSeguidorDirecao.Frente); break;
			case TeleportadorDirecao.Tras : retorno = gameObject.GetComponent<CaminhoSeguidor>().forcarNo(CaminhoSeguidor.CaminhoSeguidorDirecao.Tras); break;
			}
			
			if ( retorno == false ) {
				Debug.LogError ( "Nao foi possivel forcar o no '" + direcao + "' para o caminho, verificar a funcao forcarNo()" );
			} else {
				
				// imprime informacoes do teleposte
				Debug.Log("Teleportando " + gameObject.name + " de " + noOriginal.name + " para " + gameObject.GetComponent<CaminhoSeguidor>().NoAtual.name );
				
				// remove o renderizador do inimigo para nao ser exibido na hora do corte, da uma sensificeção de teleporte
				Funcoes.DesativarRenderer( gameObject, true );
				
				// caso seja inimigo, seta invisivel
				if ( gameObject.GetComponent<Inimigo>() != null ) {
					gameObject.GetComponent<Inimigo>().invisivel = true;
				}
				
				// cria a partícula no local de saída
				if ( particulaSaida != null ) {
					GameObject particula;
					particula = (GameObject)Instantiate( particulaSaida, posicaoOriginal, transform.rotation );
					particula.GetComponent<ParticleSystem>().Play();
					Destroy( particula, 2f );
				}
				
				// seta o estado para o proximo teleporte
				estado = TeleportadorEstado.Inicio;
				Invoke("teleporteChegada",2f );
				
			}
		}
	}
	
	
	void teleporteChegada () {
		
		// troca o estado
		estado = TeleportadorEstado.Fim;
		
		if ( particulaChegada != null ) {
			GameObject particula;
			particula = (GameObject)Instantiate( particulaChegada, transform.position, transform.rotation );
			particula.GetComponent<ParticleSystem>().Play();
			Destroy( particula, 2f );
		}
		
		// atida o renderizado do objeto
		Funcoes.AtivarRenderer( gameObject, true );
		
		// caso seja inimigo, volta a ficar visivel
		if ( gameObject.GetComponent<Inimigo>() != null ) {
			gameObject.GetComponent<Inimigo>().invisivel = false;
		}
		
		// destroi apos usar o teleporte
		Destroy( this );
	}
	
	void mudarEstado ( TeleportadorEstado n ) {
		estado = n;
	}
	
}
