/*
 * Sets up a level scene as it loads. Awake registers the match with the object tagged Jogo or
 * sends the player back to startup, removes the ground renderer, makes sure the main camera has
 * CameraPadrao, applies the sound setting, colors every directional light by horario, and shows
 * the load text in a Popup.
 */
using UnityEngine;

public class MundoAtual : MonoBehaviour
{
	public enum HorarioTipo
	{
		Manha,
		Tarde,
		Noite
	}

	public HorarioTipo horario;
	
	public int indice;
	public int torresVendidas;
	public int torresNivelMaximo;
	public int moedasPerdidas;
	public int moedasColetadas;
	public int pocoesPerdidas;
	public int pocoesColetadas;
	public int tirosPerdidos;
	public int inimigosVivos;
	public int inimigosMortos;
	public int chefoesMortos;

	public bool checarJogo = true;
	
	public GameObject inimigoImpactoArco;
	public GameObject inimigoImpactoCanhao;
	public GameObject chaoImpactoCanhao;
	public GameObject particulaAtachada;
	public GameObject particulaCurador;
	public GameObject moeda;
	public GameObject pocao;
	public GameObject armadilha;
	public GameObject particulaTeletransporte;
	public Estruturas.TorreObjetos modeloImpacto;

	public Estruturas.TorreLogico upgradeNivel2;
	public Estruturas.TorreLogico upgradeNivel3;
	public Estruturas.TorreLogico upgradeEspecial1;
	public Estruturas.TorreLogico upgradeEspecial2;

	public string textoAoCarregar;
	public string nome;

	void Awake()
	{
		// The else belongs to the inner if. When checarJogo is true and no Jogo object exists, it
		// logs and loads startup; when checarJogo is false, neither branch runs.
		if( checarJogo )
			if( GameObject.FindGameObjectWithTag( "Jogo" ) != null )
				GameObject.FindGameObjectWithTag( "Jogo" ).GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.partida;
			else
			{
				Debug.LogError( "Componente 'Jogo' nao encontrado, voltando para o menu inicial" );
				Application.LoadLevel( "startup" );
			}
	
		// Stores the loaded scene name, overwriting any value set in the inspector.
		nome = Application.loadedLevelName;
		
		if( GameObject.FindGameObjectWithTag( "Jogo" ) != null )
			GameObject.FindGameObjectWithTag( "Jogo" ).GetComponent<Jogo>().botaoJogoHomeNomeMapa = "mapa";
		
		// Destruir o plano do cenario para dentro do mapa
		// pois os olhares das camera fica ruim caso isto
		// aconteça
		Destroy( GameObject.FindGameObjectWithTag( "Chao" ).GetComponent<MeshRenderer>() );
		
		// Adicionar o componente responsavel pela movimentacao da MainCamera
		if( GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent<CameraPadrao>() == null )
		{
			Debug.Log( "Adicionando camera padrao na main camera" );
			GameObject.FindGameObjectWithTag( "MainCamera" ).AddComponent<CameraPadrao>();
		}
		
		// Only a stored value of 0 mutes the sound; any other value leaves the volume as it is.
		if( Funcoes.configLer( "tocarSom", 1 ) == 0 )
			AudioListener.volume = 0;
		
		// Altera as configurações de horario do sol
		foreach( Light lt in  FindObjectsOfType( typeof( Light ) ) )
		{
			if( lt.type == LightType.Directional )
			{
				switch( horario )
				{
				 case HorarioTipo.Manha :
					lt.color = Funcoes.colorFromRgb( 232, 232, 221 );
					lt.intensity = 0.4f;
				 break;
				
				 case HorarioTipo.Tarde :
					lt.color = Funcoes.colorFromRgb( 255, 225, 168 );
					lt.intensity = 0.5f;
					lt.shadows = LightShadows.Hard;
				 break;
				
				 case HorarioTipo.Noite :
					lt.color = Funcoes.colorFromRgb( 69, 195, 195 );
					lt.intensity = 0.2f;
					lt.shadows = LightShadows.Hard;
				 break;
				}
				
				// These run after the switch, so every directional light gets hard shadows at half
				// strength whatever horario is, Manha included.
				lt.shadows = LightShadows.Hard;
				lt.shadowStrength = 0.5f;
			}
		}
		
		// Caso exista um texto, vamos exibir agora
		// Isso acontece apenas caso esta fase seja a primeira do mundo
		if( !string.IsNullOrEmpty( textoAoCarregar ) )
		{
			// The Popup is read from the object tagged MundoAtual, so that object must carry a
			// Popup component.
			GameObject.FindGameObjectWithTag( "MundoAtual" ).GetComponent<Popup>().texto = textoAoCarregar;
			GameObject.FindGameObjectWithTag( "MundoAtual" ).GetComponent<Popup>().Exibir();
		}
	}
	
	/// <summary>
	/// Editor-only marker: a small red cube drawn at this object's position.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawCube( transform.position, new Vector3( 0.2f, 0.2f, 0.2f ) );
	}
}
