using UnityEngine;

public class Soldado : MonoBehaviour {
	
	public enum SoldadoEstado { Andando,Atacando,Parado }
	public SoldadoEstado estado;
	public enum SoldadoTipo { Caveira,Geladao }
	public SoldadoTipo tipo;
	
	public GameObject alvo;
	public GameObject torreMae;
	private float distanciaAlvo;
	
	public GameObject destino;
	public GameObject modelo;
	public GameObject pontoGuarda;
	public GameObject pontoNascimento;
	public int nivel = 1;
	public int ataque = 15;
	
	public Estruturas.Temporizador temporizador = new Estruturas.Temporizador();
	public Estruturas.Temporizador regenerador = new Estruturas.Temporizador();
	public int tempoAtaque = 3;
	
	public int cura = 8;
	public int tempoCura = 5;
	
	public bool pronto;
	private bool estaNoPonto;
	
	
	void Awake () {
		destino.transform.parent = null;
		estado = SoldadoEstado.Parado;
		pronto = false;
		if ( tipo == SoldadoTipo.Geladao ) {
			tempoAtaque = 4;
			tempoCura = 10;
			cura = 7;
		} else {
			tempoAtaque = 3;
			tempoCura = 4;
			cura = 3;
		}		
	}
	
	void Start () {
		temporizador.Aguardando = true;
	}
	
	void Update () {
		
		// só continua se tiver vivo
		if ( !Vivo ) {
			return;
		}
		
		// se o alvo já morreu, remove do soldado
		if ( alvo != null && GameObject.Find( alvo.name ) == null ) {
			alvo = null;
		}

		// dispara os ataques
		if ( temporizador.Aguardando && alvo != null ) {
			// dispara o temporizador
			temporizador.Atualizar();
			// ataca o personagem
			if ( temporizador.TempoAtingido( tempoAtaque ) ) {
				// zera o temporizador
				temporizador.Reiniciar();
				// ativa a animacao de ataque
				estado = SoldadoEstado.Atacando;
				gameObject.GetComponentInChildren<Animation>().Play("atacando");
				// aplica o dano no alvo
				if ( alvo != null ) {
					alvo.GetComponent<Inimigo>().Dano( alvo.GetComponent<Inimigo>().DanoCorrigido( Torre.TorreTipo.espada ,ataque) );
				}
			}
		}
		
		// inicializa o regenerador
		if ( alvo == null && !gameObject.GetComponent<BarraEnergia>().EstaNoMaximo ) {
			regenerador.Atualizar();
			if ( regenerador.TempoAtingido( tempoCura ) ) {
				regenerador.Reiniciar();
				Regenerar();
			}
		}
		
		// volta animacao para parado caso o soldado não esteja atacando
		if ( estado == SoldadoEstado.Atacando  && !Funcoes.TocandoAnimacao(gameObject,"atacando")) {
			gameObject.GetComponentInChildren<Animation>().Play("parado");
			estado = SoldadoEstado.Parado;
		}
		
		// comando que faz o soldado andar na hora de sair da torre
		if ( !pronto && pontoNascimento != null ) {
			destino.transform.position = pontoNascimento.transform.position;
		} else {
			// repondo o soldado para o local original
			if ( !estaNoPonto && pronto ) {
				destino.transform.position = pontoGuarda.transform.position;
				estaNoPonto = true;
			}
			
			// se o soldado estiver longe, ele anda
			distanciaAlvo = 0.25f;
			if ( Vector3.Distance( destino.transform.position, transform.position ) > distanciaAlvo ) {
				
				// se o soldado ainda não estiver andando, anda
				if ( estado != SoldadoEstado.Andando ) {
					estado = SoldadoEstado.Andando;
					gameObject.GetComponentInChildren<Animation>().Play("andando");
				} else {
					AndarAteAlvo();
				}
				
				// olha para o destino
				Vector3 targetDir = destino.transform.position - gameObject.transform.position;
				gameObject.transform.rotation = Quaternion.Slerp( gameObject.transform.rotation, Quaternion.LookRotation(targetDir), 3f * Time.deltaTime );
				gameObject.transform.eulerAngles = new Vector3( 0, gameObject.transform.eulerAngles.y, 0 );
				
			// caso o soldado esteja perto, olha para o alvo e cria uma contagem para o ataque
			} else {					
			
				// se o soldado estiver andando, para
				if ( estado == SoldadoEstado.Andando ) {
					estado = SoldadoEstado.Parado;
					gameObject.GetComponentInChildren<Animation>().Play("parado");
				}
				
				// reativa o temporizador para ataque
				temporizador.Aguardando = true;
				
				// caso o soldado chegue ao seu ponto de destino, olha para o alvo se tiver
				if ( alvo != null ) {
					Olhar();
				}

			}
		}
		
	}
	
	public void Inicializar () {
		
		// 100 para soldados comuns, 220 para os de nivel alto
		int vida = 50;
		if ( tipo == SoldadoTipo.Caveira ) {
			vida = 100;
			Funcoes.VelocidadeAnimacao( modelo, "parado", 1.3f );
		} else
		if ( tipo == SoldadoTipo.Geladao ) {
			vida = 220;
			Funcoes.VelocidadeAnimacao( modelo, "parado", 1.5f );
			Funcoes.VelocidadeAnimacao( modelo, "atacando", 1.8f );
		}
		
		// carrega valor nas barras
		gameObject.GetComponent<BarraEnergia>().energia = vida;
		gameObject.GetComponent<BarraEnergia>().energiaTotal = vida;									
	}
		
	public void AndarAteAlvo () {
		Vector3 novoAlvo = destino.transform.position;
		temporizador.Aguardando = true;
		// caso seja o geladao, ele dese sair de cima da torre, senso assim, ele ficara escondido
		if ( tipo == SoldadoTipo.Geladao ) {
			novoAlvo.y += 0.2f;
		}
		LeanTween.move( gameObject, novoAlvo, 0.9f );
	}
	
	public void Olhar () {
		// olhando para o inimigo
		Vector3 targetDir = alvo.transform.position - gameObject.transform.position;
		gameObject.transform.rotation = Quaternion.Slerp( gameObject.transform.rotation, Quaternion.LookRotation(targetDir), 1f * Time.deltaTime );
		gameObject.transform.eulerAngles = new Vector3( 0, gameObject.transform.eulerAngles.y, 0 );	
	}
	
	public void Dano ( int fator ) {
		
		// calcula o dano
		gameObject.GetComponent<BarraEnergia>().energia -= fator; 
		if ( gameObject.GetComponent<BarraEnergia>().energia < 0 ) {
			gameObject.GetComponent<BarraEnergia>().energia = 0;
		}
		
		// caso o soldado tenha morrido, mata!
		if ( !Vivo ) {
			Matar();		
		} 
		
	}
	
	void Matar () {
		torreMae.GetComponent<Torre>().DestruirSoldado( gameObject );		
		Destroy( destino );
		Destroy( gameObject, 1f );
	}
	
	public bool Vivo {
		get {
			return ( pronto && gameObject.GetComponent<BarraEnergia>().energia > 0 );
		}
	}
	
	public void Regenerar () {
		Debug.Log("Regenerando " + gameObject.name + " com mais " + cura + " de energia ");
		if ( !gameObject.GetComponent<BarraEnergia>().EstaNoMaximo ) {
			gameObject.GetComponent<BarraEnergia>().energia += cura;
		}
	}
	
	void OnTriggerEnter  ( Collider collision ) {
		if ( alvo == null && collision.CompareTag("Inimigo") ) {
			// caso o soldado tenha parado na sua guarada, deve voltar a andar
			if ( collision.gameObject.GetComponent<Inimigo>().estado == Inimigo.InimigoEstado.Andando
			    && collision.gameObject.GetComponent<Inimigo>().soldado == null
			    && collision.gameObject.GetComponent<Inimigo>().localizacao == Inimigo.InimigoLocalizacao.Terra ) {
				
					// desativa o caminho do soldado para ele parar na hora de olhar para o inimigo
					collision.gameObject.GetComponent<CaminhoSeguidor>().enabled = false;
					collision.gameObject.GetComponent<Inimigo>().soldado = gameObject;
					// alerta inimigo que está enfrentando um personagem
					collision.gameObject.GetComponent<Inimigo>().estado = Inimigo.InimigoEstado.Atacando;
					
					if ( alvo == null ) {
						alvo = collision.gameObject;
					}
			} 
		}
	}	
	
	void OnDrawGizmos () {
		Gizmos.color = Color.green;
		Gizmos.DrawCube( destino.transform.position, new Vector3(0.1f,0.1f,0.1f));
		Gizmos.DrawLine( destino.transform.position, gameObject.transform.position );
	}
	
}
