using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OndaGestor : MonoBehaviour
{
	private GameObject[] ondas;
	public int indice;
	public int quantidade;
	public int quantidadeTotal;
	public int existentes;	
	private int contadorItens;
	private int contadorGrupo;
	private int tempoEntreOndas;
	private int tempoEntreInimigos;
	private bool ondaCriada;
	private bool ondaTodosCriados;
	private bool placarChamado;
	private bool chefaoAtivado;
	private int contadorCaminho;
	public int tempoRestante;
	private GameObject caminhoEscolhido;
	private Inimigo.InimigoLado ultimoLado;
	
	public bool iniciado;
	public GameObject chefao;
	public GameObject indicadorCaminho;
	public int chefaoTempoEspera = 10;
	
	private float fatorLateralPadrao = 0.12f;
	private Estruturas.Temporizador tempoControle = new Estruturas.Temporizador();
	private Estruturas.Temporizador tempoGrupo = new Estruturas.Temporizador();
	
	void Awake()
	{
		bool tudoOK = false;
		
		// Verificar se existe o chefao
		// Caso exista, iremos desativa-lo ate que ondaTodosCriados seja verdadeiro
		if( GameObject.FindGameObjectWithTag( "Chefao" ) != null )
			chefao = GameObject.FindGameObjectWithTag( "Chefao" );
		
		if( chefao != null )
		{
			chefaoAtivado = false;
			chefao.SetActive( false );	
		}
				
		ondas = GameObject.FindGameObjectsWithTag( "Onda" );
		
		if( ondas.Length == 0 )
		{
			Debug.LogError( "Nao tem ondas configuradas neste cenario !" );
			return;
		}
		
		quantidadeTotal = ondas.Length;
		indice = 0;
		contadorItens = 0;
		ondaTodosCriados = false;
		ondaCriada = false;
		placarChamado = false;
		quantidade = 0;
		
		foreach( GameObject o in ondas )
			if( !o.GetComponent<Onda>().subonda )
				quantidade++;
		
		// Verificar se existe alguma onda em duplicidade sem ser subonda
		// Caso exista devemos exibir em tela
		for( int i=0; i < 99; i++ )
		{
			int cont = 0;
			
			foreach( GameObject o in ondas )
				if( o.GetComponent<Onda>().indice.Equals(i) )
				{
					o.GetComponent<Onda>().enabled = i.Equals(0);
					
					// Como essa eh a primeira onda (indice 0), forcar o tempo para 1
					if( i == 0 ) 
					{
						o.GetComponent<Onda>().tempoEntreOndas = 1;
						tudoOK = true;
					}
					
					cont++;
				}
			
			if( cont > 1 )
				Debug.LogError( "Existe um erro de indice nas ondas, a onda com indice " + i + " existe mais de uma vez" );
		}
		
		if( !tudoOK )
			Debug.LogError( "A onda zero nao existe !!!" );
	}
	
	void Update()
	{
		// Se a base nao estiver viva, nao faz nada !
		if( GameObject.FindGameObjectWithTag( "Base" ) == null )
			return;
	
		if( !GameObject.FindGameObjectWithTag( "Base" ).GetComponent<Base>().EstaVivo )
			return;
		
		// Ou se a partida iniciada nao ocorreu
		if( !iniciado )
			return;
		
		// Variaves comuns
		existentes = GameObject.FindGameObjectsWithTag( "Inimigo" ).Length;
		
		// Verificar se ja fez todas as ondas
		if( indice >= quantidadeTotal)
		{	
			// Se existe um chefao na fase, nao pode terminar a onda enquanto ele estiver vivo !
			if( chefao == null )
			{
				// Se nao existe mais nenhum inimigo vivo, a fase pode ser finalizada
				if( existentes == 0 )
					terminarFase();
			}
			else 
			{
				// Caso os inimigos tenham acabado, vamos ativar o chefao	
				if( ondaTodosCriados && !chefaoAtivado )
				{
					Debug.Log( "Nao existe mais ondas, vamos ativar o chefao !" );
					
					// Caso o chefao nao nasca quando os inimigos morrem, nao esperar eles morrerem !
					if( chefao.GetComponent<Chefao>().nascimento == Chefao.ChefaoNascimento.EsperarTempo )
					{
						chefaoAtivado = true;
						StartCoroutine( ativarChefao() );
					}
					// Caso contrario, aguardar todos morrerem
					else if( existentes == 0 ) 
					{
						chefaoAtivado = true;
						StartCoroutine( ativarChefao() );
					}
				}
			}
		}
		
		// Se nao tem mais ondas nao tem porque continuar
		if( ondaAtual == null )
			return;
		
		if( !ondaCriada )
		{
			tempoControle.Atualizar();
			tempoEntreOndas = ondaAtual.GetComponent<Onda>().tempoEntreOndas;
			tempoRestante = tempoEntreOndas - tempoControle.Segundos;
			
			if( tempoControle.TempoAtingido( tempoEntreOndas ) )
			{
				Debug.LogWarning( "Inicio da onda " + indice );
				
				ondaAtual.GetComponent<Onda>().enabled = true;
	
				// Exibir o aviso de nova onda e os caminhos que ela usara
				if( !ondaAtual.GetComponent<Onda>().subonda )
				{
					GameObject.FindGameObjectWithTag( "MundoAtual" ).GetComponent<HudNewWave>().exibir();
					MostrarCaminho();
				}
				
				tempoControle.Reiniciar();
				ondaCriada = true;
				ondaTodosCriados = false;
				contadorItens = 0;
				contadorGrupo = 0;
				tempoEntreInimigos = ondaAtual.GetComponent<Onda>().tempoEntreInimigos;
				tempoEntreOndas = ondaAtual.GetComponent<Onda>().tempoEntreOndas;
				tempoRestante = 0;
				caminhoEscolhido = null;
			}
		}
		else
		{
			if( ondaAtual.GetComponent<Onda>().disposicao == Onda.OndaDisposicaoTipo.Fila )
				gerarPorFila();
			else
				gerarPorGrupo();
			
			// Caso tenha atingido o objetivo
			if( contadorItens >= ondaAtual.GetComponent<Onda>().quantidadeInimigos )
			{
				ondaTodosCriados = true;
				ondaCriada = false;
				contadorItens = 0;
				tempoControle.Reiniciar();
				indice++;
			}
		}
	}

	#region Funcoes principais
	
	private void gerarPorFila()
	{	
		tempoControle.Atualizar();

		if( tempoControle.TempoAtingido( tempoEntreInimigos ) )
		{
			// Se nao tem caminho opcional, sempre vai usar o principal
			if( ondaAtual.GetComponent<Onda>().caminhoOpcional1 == null )
				caminhoEscolhido = ondaAtual.GetComponent<Onda>().caminho;
			else
			{
				// Reiniciando
				if( (contadorCaminho >= 2 && ondaAtual.GetComponent<Onda>().caminhoOpcional2 == null) || contadorCaminho >= 3 )
					contadorCaminho = 0;
				
				switch( contadorCaminho )
				{
				 case 0 : caminhoEscolhido = ondaAtual.GetComponent<Onda>().caminho; break;
				 case 1 : caminhoEscolhido = ondaAtual.GetComponent<Onda>().caminhoOpcional1; break;
				 case 2 : caminhoEscolhido = ondaAtual.GetComponent<Onda>().caminhoOpcional2; break;
				}
				
				contadorCaminho++;
			}
			
			instanciarInimigo();
		}
	}
	
	private void gerarPorGrupo()
	{
		tempoControle.Atualizar();
		tempoGrupo.Atualizar();

		// Caso tenha atigindo o tempo entre os grupos, vamos resetar para nao esperar mais
		if( tempoGrupo.TempoAtingido( ondaAtual.GetComponent<Onda>().tempoEntreGrupos ) )
		{
			tempoGrupo.Reiniciar();
			tempoGrupo.Aguardando = false;
		}
		
		// O caminho do grupo e escolhido uma vez, quando o seu primeiro inimigo nasce
		if( contadorGrupo == 0 && !tempoGrupo.Aguardando && tempoControle.TempoAtingido( tempoEntreInimigos ) )
		{
			// Se nao tem caminho opcional, sempre vai usar o principal
			if( ondaAtual.GetComponent<Onda>().caminhoOpcional1 == null )
				caminhoEscolhido = ondaAtual.GetComponent<Onda>().caminho;
			else
			{
				// Reiniciando
				if( (contadorCaminho >= 2 && ondaAtual.GetComponent<Onda>().caminhoOpcional2 == null) || contadorCaminho >= 3 )
					contadorCaminho = 0;
				
				switch( contadorCaminho )
				{
				 case 0 : caminhoEscolhido = ondaAtual.GetComponent<Onda>().caminho; break;
				 case 1 : caminhoEscolhido = ondaAtual.GetComponent<Onda>().caminhoOpcional1; break;
				 case 2 : caminhoEscolhido = ondaAtual.GetComponent<Onda>().caminhoOpcional2; break;
				}
				
				contadorCaminho++;
			}
		}
		
		if( tempoControle.TempoAtingido( tempoEntreInimigos ) && !tempoGrupo.Aguardando )
		{
			contadorGrupo++;
			instanciarInimigo();
		}
		
		if( contadorGrupo >= ondaAtual.GetComponent<Onda>().quantidadePorGrupo )
		{
			contadorGrupo = 0;
			tempoGrupo.Aguardando = true;
		}
	}
	
	private void MostrarCaminho()
	{
		if( ondaAtual.GetComponent<Onda>().caminho != null )
			StartCoroutine( instanciarIndicador( ondaAtual.GetComponent<Onda>().caminho ) );
		
		if( ondaAtual.GetComponent<Onda>().caminhoOpcional1 != null )
			StartCoroutine( instanciarIndicador( ondaAtual.GetComponent<Onda>().caminhoOpcional1 ) );
		
		if( ondaAtual.GetComponent<Onda>().caminhoOpcional2 != null )
			StartCoroutine( instanciarIndicador( ondaAtual.GetComponent<Onda>().caminhoOpcional2 ) );
	}
	
	IEnumerator instanciarIndicador( GameObject caminho )
	{
		for( int i=0; i <= 2; i++ )
		{
			GameObject indicador = (GameObject)Instantiate( GameObject.FindGameObjectWithTag( "MundoAtual" ).GetComponent<OndaGestor>().indicadorCaminho, caminho.GetComponent<Caminho>().primeiro.transform.position, caminho.GetComponent<Caminho>().primeiro.transform.rotation );
			indicador.name = ondaAtual.name + "-indicador";
			indicador.GetComponent<CaminhoSeguidor>().caminho = caminho;
			indicador.GetComponent<CaminhoSeguidor>().enabled = true;
			indicador.GetComponent<CaminhoSeguidor>().destruirNoFinal = true;
			yield return new WaitForSeconds( 2 ); 
		}
	}
	
	private void instanciarInimigo()
	{
		GameObject insInimigo = (GameObject)Instantiate( ondaAtual.GetComponent<Onda>().inimigo, caminhoEscolhido.GetComponent<Caminho>().primeiro.transform.position, caminhoEscolhido.GetComponent<Caminho>().primeiro.transform.rotation );
		
		insInimigo.name = "z-Onda-" + indice + "-Inimigo-" + contadorItens;
		insInimigo.GetComponent<Inimigo>().tipo = ondaAtual.GetComponent<Onda>().tipo;
		
		insInimigo.GetComponent<Inimigo>().AdicionarEnergia( ondaAtual.GetComponent<Onda>().energiaAdicional );
		insInimigo.GetComponent<Inimigo>().Inicializar();
		insInimigo.GetComponent<Inimigo>().lado = ultimoLado;
		insInimigo.GetComponent<Inimigo>().onda = ondaAtual;
		
		insInimigo.GetComponent<CaminhoSeguidor>().caminho = caminhoEscolhido;
		insInimigo.GetComponent<CaminhoSeguidor>().enabled = true;
		
		insInimigo.GetComponent<BarraEnergia>().energia += (int)(insInimigo.GetComponent<BarraEnergia>().energia * (ondaAtual.GetComponent<Onda>().energiaAdicional / 100f));
		
		// Verificar se alguma coisa tem na onda para ser dada para um inimigo
		if( indiceTemItems() )
			insInimigo.GetComponent<Inimigo>().items = ondaAtual.GetComponent<Onda>().items[ contadorItens ];

		// Aplicar o desvio lateral correto
		if( ultimoLado != Inimigo.InimigoLado.Centro )
		{
			if( ultimoLado == Inimigo.InimigoLado.Direito )
				insInimigo.GetComponent<CaminhoSeguidor>().fatorLateral = fatorLateralPadrao;
			else
				insInimigo.GetComponent<CaminhoSeguidor>().fatorLateral = fatorLateralPadrao * -1;
		}
			
		insInimigo.SetActive( true );
		contadorItens++;
		tempoControle.Reiniciar();
		
		sortearNovoLado();
	}
	
	private void sortearNovoLado()
	{	
		switch( ultimoLado )
		{
		 case Inimigo.InimigoLado.Centro : ultimoLado = Inimigo.InimigoLado.Esquerdo; break;
		 case Inimigo.InimigoLado.Esquerdo : ultimoLado = Inimigo.InimigoLado.Direito; break;
		 case Inimigo.InimigoLado.Direito : ultimoLado = Inimigo.InimigoLado.Centro; break;
		}
	}
	
	IEnumerator ativarChefao()
	{	
		Debug.Log( "Chefao vai dormir por " + chefaoTempoEspera + " segundos" );
		yield return new WaitForSeconds( chefaoTempoEspera );
		Debug.Log( "******************** Ativando chefao ********************" );
		chefao.SetActive( true );
	}
	
	private bool indiceTemItems()
	{
		if( ondaAtual.GetComponent<Onda>().items.Length <= 0 )
			return false;
		
		try
		{ 
			return ondaAtual.GetComponent<Onda>().items[ contadorItens ] != null;
		}
		catch( Exception )
		{
			return false;
		}
	}
	
	#endregion
	
	#region Funcoes de sistema
	
	// Retorna a onda atual para ser usada no loop do update
	public GameObject ondaAtual
	{
		get
		{
			foreach( GameObject o in ondas )
				if( o.GetComponent<Onda>().indice == indice )
					return o;
			
			return null;
		}
	}
	
	void OnDrawGizmos()
	{	
		Gizmos.color = Color.red;
		
		foreach( GameObject o in GameObject.FindGameObjectsWithTag( "Onda" ) )
			Gizmos.DrawLine( transform.position, o.transform.position );
	}
	
	public int Indice
	{
		get
		{
			return indice + 1;
		}
	}
	
	private void terminarFase()
	{
		// Marcar a fase como jogada
		string nomeMapaAtual = GameObject.FindGameObjectWithTag( "Jogo" ).GetComponent<Jogo>().mundoAtual.nome.ToLower();
		int indiceMundo = int.Parse( nomeMapaAtual.Replace( "mundo", string.Empty) );
		GameObject.FindGameObjectWithTag( "Jogo" ).GetComponent<MundoGestor>().EncontrarMundo( nomeMapaAtual ).Jogado = true;
		
		// Colocar o jogo em modo normal (GUI viva e timer funcionando)
		GameObject.FindGameObjectWithTag( "Jogo" ).GetComponent<Jogo>().timeScale = 1f;
		Time.timeScale = 1f;
		
		// Liberar o proximo mundo
		if( indiceMundo + 1 < GameObject.FindGameObjectWithTag( "Jogo" ).GetComponent<MundoGestor>().mundos.Length )
		{
			indiceMundo++;
			string nomeMapaProximo = "mundo" + indiceMundo;
			GameObject.FindGameObjectWithTag( "Jogo" ).GetComponent<MundoGestor>().EncontrarMundo( nomeMapaProximo ).liberado = true;
		}
		
		if( !placarChamado )
		{
			GameObject.FindGameObjectWithTag( "MundoAtual" ).GetComponent<Placar>().Inicializar();
			placarChamado = true;
		}
	}
	
	void OnGUI()
	{
		// Caso a partida nao tenha iniciado, exibir o botao Start
		if( iniciado || Application.loadedLevelName.Equals( "mundo0" ) || Funcoes.PopupEstaAberto() )
			return;
		
		Rect rect = new Rect( Screen.width / 2 - Constantes.BotaoLargura / 2, (Screen.height - Constantes.BotaoAltura), Constantes.BotaoLargura, Constantes.BotaoAltura );
		if( GUI.Button( rect, "Start" ) )
			iniciado = true;
	}
	#endregion	
}
