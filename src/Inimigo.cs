/*
 * Drives one enemy along a path. Inicializar gives it its per-type model, stats, collider and
 * energy. Update runs its melee loop against a Soldado, while Dano, Congelar and Matar handle
 * hits, freezing and death with coin, potion and XP rewards. Inicializar must run after tipo is
 * set and before anything that touches modelo, since it picks the submodel that
 * VelocidadeAnimacao, Congelar and the invisibility methods use. Attacks cycle estado through the
 * Timer component: Update strikes once and sets Parado, then the Timer's OnTimer sets Atacando
 * again. Tower damage passes through DanoCorrigido, which divides it by the resistance the
 * Resistencia tables give for this tipo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Inimigo : MonoBehaviour
{
	
	//Buff de resistencias e dando problemas
	private bool ResistenciaIgnorada = false;
	
	/// <summary>
	/// XP handed to torreAtirou in Matar; Inicializar overwrites it per type, and its default
	/// branch sets 0.
	/// </summary>
	public int xp = 1;
	
	/// <summary>
	/// Inicializar compares these names, case-insensitively, with the names of SubModelo children
	/// to choose the model. The zero value _invalido makes Awake disable path following and has no
	/// setup, resistance or coin entry.
	/// </summary>
	public enum InimigoTipo
	{
		_invalido = 0,
		Abutre = 1,
		Aeropopo = 2,
		Arpixa = 3,
		AnaoZumbi = 4,
		Aranha = 5,
		Barbaro = 6,
		Borgo = 7,
		BisonDuende = 8,
		CabecAbobora = 9,
		Ceifador = 10,
		Demonita = 11,
		Lobinha = 12,
		Larvanario = 13,
		MelecaDentuca = 14,
		Morcego = 15,
		ReiCobra = 16,
		Serpentina = 17,
		Touro = 18,
		Troll = 19,
	}
	
	public enum InimigoHabilidadeTipo
	{
		Nenhum,
		InvocaInimigo,
		CampoForca,
		Teleporte,
		Invisibilidade
	}
	
	public enum InimigoCuradorTipo
	{
		Nenhum, // So para nao dar null
		PorAlvo, // 1 alvo
		PorArea // Em volta do inimigo
	}
	
	public enum InimigoLocalizacao
	{
		Terra,
		Ar		
	}
	
	public enum InimigoEstado
	{
		Andando,
		Atacando,
		Parado
	}
	
	/// <summary>
	/// DanoCorrigido turns these into divisors: Baixa halves damage, Media divides by 3, Alta by 5,
	/// Total gives 0 and Nenhuma keeps it whole. Nenhuma is declared last, so the default value of
	/// this enum is Baixa, not Nenhuma.
	/// </summary>
	public enum InimigoResistencia
	{
		Baixa,
		Media,
		Alta,
		Total,
		Nenhuma
	}
	
	public enum InimigoLado
	{
		Centro,
		Direito,
		Esquerdo
	}
	
	public InimigoTipo tipo;
	/// <summary>
	/// Only Atacando lets Update act; Andando and Parado make it return at once. Start sets
	/// Andando, and OnTimer sets Atacando after each attack's cooldown.
	/// </summary>
	public InimigoEstado estado;
	public InimigoLocalizacao localizacao;
	public InimigoHabilidadeTipo habilidade;
	public InimigoCuradorTipo curador;
	
	/// <summary>
	/// Matar reads items.pocao to decide whether a potion drops.
	/// </summary>
	public Estruturas.InimigoItems items = new Estruturas.InimigoItems();
	
	public int nivel = 1;
	/// <summary>
	/// Seconds before Descongelar runs. Dano sets it from the ice tower's level, and it keeps its
	/// last value when a level has no entry, starting at 1.
	/// </summary>
	private int tempocongelado = 1;
	
	/// <summary>
	/// At most one ice cube per enemy: Congelar destroys the previous one before creating another,
	/// and Descongelar and Matar destroy it.
	/// </summary>
	private GameObject cubogelo;
	
	/// <summary>
	/// Tower that last hit this enemy. Dano checks whether it is an ice tower to freeze, and Matar
	/// gives it the XP.
	/// </summary>
	public GameObject torreAtirou;
	
	/// <summary>
	/// Instantiated only for Aeropopo in Inicializar, as a separate object linked back through its
	/// parente field.
	/// </summary>
	public GameObject campoForcaPrefab;
	
	/// <summary>
	/// Soldier engaged in melee. Update attacks it while its Soldado reports Vivo and clears it
	/// once it does not.
	/// </summary>
	public GameObject soldado;

	/// <summary>
	/// Wave this enemy belongs to. Matar reads its moedasBloqueadas to cancel coins and its
	/// moedasAdicionais to add extra coins.
	/// </summary>
	public GameObject onda;

	public bool teletransportavel = false;

	public AudioClip somMorrer;

	public Estruturas.InimigoExplosoes explosoes;

	/// <summary>
	/// Template cloned on every hit in Dano to show the damage number.
	/// </summary>
	public GameObject textoDano;
	
	private Rect  rect;
	
	/// <summary>
	/// Lets Dano trigger invisibility on the first hit only, and never again for this enemy.
	/// </summary>
	private bool primeiroHit = false;

	/// <summary>
	/// When either summon flag is set, Inicializar halves the energy and Moedas returns 0.
	/// </summary>
	public bool invocado = false;
	
	public bool invocadoPorChefao = false;
	
	/// <summary>
	/// Damage dealt per strike, both to a Soldado in Update and to the Base in Atacar; Inicializar
	/// sets it per type.
	/// </summary>
	public int ataque;

	/// <summary>
	/// Set by Matar. Dano still clamps energy after that, but then returns before effects or a
	/// second Matar.
	/// </summary>
	private bool destruido;

	/// <summary>
	/// While true Update returns at once and the path follower stays disabled; Congelar sets it and
	/// Descongelar clears it.
	/// </summary>
	public bool congelado = false;

	public bool invisivel = false;

	private float timerAtaque;
	
	private int segundosAtaque;
	
	private List<Renderer> renders = new List<Renderer>();
	
	/// <summary>
	/// The SubModelo child kept by Inicializar. Animation speeds, invisibility alpha and the ice
	/// cube position all read it, so it must be set first.
	/// </summary>
	public GameObject modelo;

	public GameObject particulaLooping;

	public InimigoLado lado;

	/// <summary>
	/// Only used for MelecaDentuca; Matar detaches it from this object before Destroy so it
	/// survives the enemy.
	/// </summary>
	public GameObject inimigoExplosaoMeleca;

	public GameObject alvo;

	private GameObject moeda;

	/// <summary>
	/// Awake reads tipo as serialized on the object. Only a valid type lets the CaminhoSeguidor
	/// move the enemy, and that component must exist or the call throws.
	/// </summary>
	private void Awake()
	{
		if (tipo == InimigoTipo._invalido)
		{
			GetComponent<CaminhoSeguidor>().enabled = false;	
		}
		else
		{
			GetComponent<CaminhoSeguidor>().enabled = true;
		}
	}
	
	// Inicializa atacantes e defensores de acordo com o tipo
	public void Inicializar()
	{
		
		// Keeps the one SubModelo child whose name equals tipo ignoring case; for tipo Abutre a
		// child named "abutre" becomes modelo and every other SubModelo is destroyed. If none
		// matches, modelo keeps whatever it held before.
		foreach(Transform t in transform)
		{
			if (t.CompareTag("SubModelo"))
			{
				if (t.name.ToLower() != tipo.ToString().ToLower()) // N�o ta lindo, mas a�... hehehee
				{
					Destroy(t.gameObject);
				}
				else
				{
					modelo = t.gameObject;
				}
				
			}
		}
		
		
		
		
		
		// Overall configs
		switch (tipo)
		{
			// Each case sets animation speeds on the chosen model, path speed, collider box, air
			// or ground placement, starting energy, xp and ataque. The animation calls depend on
			// modelo being set by the loop above.
			case InimigoTipo.Abutre:
				
				VelocidadeAnimacao("andando", 3f);
				VelocidadeAnimacao("planando", 2f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.5f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, 0f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.3f, 1f, 0.3f);
				
				localizacao = InimigoLocalizacao.Ar;
				
				gameObject.GetComponent<BarraEnergia>().energia = 150;

				// AnimacaoAlternada is added here and then configured through GetComponent.
				// Random.Range with ints excludes the upper bound, so the first value is 4 to 6
				// and the second is always 1.
				gameObject.AddComponent<AnimacaoAlternada>();
				gameObject.GetComponent<AnimacaoAlternada>().animacao1.Setup("andando", 4 + UnityEngine.Random.Range(0, 3));
				gameObject.GetComponent<AnimacaoAlternada>().animacao2.Setup("planando", 1 + UnityEngine.Random.Range(0, 1));
			
				xp = 3;
				ataque = 10;
				
				break;
			case InimigoTipo.Aeropopo:
				
				VelocidadeAnimacao("andando", 3f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.4f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, 0f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.3f, 1f, 0.3f);
				
				localizacao = InimigoLocalizacao.Ar;
				
				habilidade = InimigoHabilidadeTipo.CampoForca;
				
				gameObject.GetComponent<BarraEnergia>().energia = 100;
				
				// The force field is not parented to the enemy; it is tied to it only through
				// parente and a name ending in -campoforca.
				GameObject campo = (GameObject)Instantiate(campoForcaPrefab);
				campo.GetComponent<CampoForca>().parente = this.gameObject;
				campo.name = name + "-campoforca";
				
				xp = 6;
				ataque = 15;
				break;

			case InimigoTipo.Aranha:
				
				VelocidadeAnimacao("andando", 5f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.7f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, -0.39f, -0.06f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 80;
				
				xp = 1;
				ataque = 2;
				
				break;
			case InimigoTipo.Arpixa:
				VelocidadeAnimacao("andando", 3f);
				VelocidadeAnimacao("atacando", 2f);
				VelocidadeAnimacao("atacando-voltando", 2f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.6f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, 0f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.3f, 1f, 0.3f);
				
				localizacao = InimigoLocalizacao.Ar;
				
				gameObject.GetComponent<BarraEnergia>().energia = 200;
				
				habilidade = InimigoHabilidadeTipo.InvocaInimigo;
				
				xp = 7;
				ataque = 8;
				
				break;
			case InimigoTipo.AnaoZumbi:
				
				VelocidadeAnimacao("andando", 0.9f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.2f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0.001f, -0.299f, 0.004f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.5f, 0.2f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 120;
				
				xp = 2;
				ataque = 3;
				
				break;
			case InimigoTipo.Barbaro:
				
				VelocidadeAnimacao("andando", 1f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.4f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0.002f, -0.26f, 0.079f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.84f, 0.6f, 0.6f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 150;
				
				xp = 10;
				ataque = 12;
				
				break;
			
			case InimigoTipo.Borgo:
				
				VelocidadeAnimacao("andando", 1.6f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.5f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, -0.2f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.84f, 1f, 0.52f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 80;
				
				xp = 2;
				ataque = 4;
				
				break;
			
			case InimigoTipo.BisonDuende:
				
				VelocidadeAnimacao("andando", 4f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.5f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0.001f, -0.336f, 0.02f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.22f, 0.3f, 0.21f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 200;
				
				xp = 8;
				ataque = 7;
				
				break;
			case InimigoTipo.CabecAbobora:
				
				VelocidadeAnimacao("andando", 0.8f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.3f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0.001f, -0.316f, 0.004f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.13f, 0.38f, 0.16f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 150;
				
				xp = 3;
				ataque = 5;
				
				break;
			case InimigoTipo.Ceifador:
				
				VelocidadeAnimacao("andando", 1.2f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.5f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, -0.316f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.5f, 0.2f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 200;
				
				xp = 5;
				ataque = 10;
				
				break;

			case InimigoTipo.Demonita:
				
				VelocidadeAnimacao("andando", 0.7f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.2f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, -0.26f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.18f, 0.6f, 0.18f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 150;
				
				curador = InimigoCuradorTipo.PorAlvo;
				
				// The looping particle comes from the ParticulasGestor on the MundoAtual-tagged
				// object and is then moved under the model's Armature/Empty bone.
				particulaLooping = (GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().inimigo.demonita);
				particulaVirarFilhaEmpty (particulaLooping);
				
				xp = 3;
				ataque = 4;
				
				break;
			// Larvanario leaves the collider exactly as the prefab has it.
			case InimigoTipo.Larvanario:
				
				VelocidadeAnimacao("andando", 0.6f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.2f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 100;
				
				xp = 1;
				ataque = 1;
				
				break;
			case InimigoTipo.Lobinha:
				
				VelocidadeAnimacao("andando", 2f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.8f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, -0.2f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.4f, 1f, 0.4f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 40;
				
				xp = 3;
				ataque = 2;
				
				break;
			case InimigoTipo.MelecaDentuca:
				
				VelocidadeAnimacao("andando", 1.1f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.5f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0.001f, -0.336f, 0.02f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.22f, 0.3f, 0.21f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 100;
				
				xp = 2;
				ataque = 2;
				
				break;
			case InimigoTipo.Morcego:
				
				VelocidadeAnimacao("andando", 5f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.7f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, 0f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.3f, 1f, 0.3f);
				
				localizacao = InimigoLocalizacao.Ar;
				
				gameObject.GetComponent<BarraEnergia>().energia = 80;
				
				xp = 3;
				ataque = 3;
				
				break;

			case InimigoTipo.ReiCobra:
				
				VelocidadeAnimacao("andando", 1.2f);
				VelocidadeAnimacao("parado", 1f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.3f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, -0.2f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.4f, 1f, 0.4f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 120;
				
				xp = 5;
				ataque = 9;
				
				break;
			case InimigoTipo.Serpentina:
				
				VelocidadeAnimacao("andando", 1.2f);
				VelocidadeAnimacao("parado", 1f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.3f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0f, -0.2f, 0f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.4f, 1f, 0.4f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 90;
				
				xp = 5;
				ataque = 7;
				
				break;
			case InimigoTipo.Troll:
				
				VelocidadeAnimacao("andando", 1f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.3f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0.002f, 0f, 0.079f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.84f, 1f, 0.52f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 150;
				
				xp = 8;
				ataque = 10;
				
				break;
			case InimigoTipo.Touro:
				
				VelocidadeAnimacao("andando", 1f);
				
				GetComponent<CaminhoSeguidor>().velocidade = 0.3f;
				GetComponent<CaminhoSeguidor>().distanciaMinima = 0.14f;
				
				GetComponent<BoxCollider>().center = new Vector3(0.002f, 0f, 0.079f);
				
				GetComponent<BoxCollider>().size = new Vector3(0.84f, 1f, 0.52f);
				
				localizacao = InimigoLocalizacao.Terra;
				
				gameObject.GetComponent<BarraEnergia>().energia = 170;
				
				xp = 10;
				ataque = 15;
				
				break;

			// Reached only by _invalido or a value outside the enum, since every named type has a
			// case. Energy is left unchanged here.
			default:
				xp = 0;
				ataque = 0;
				
				Debug.LogError("N�o h� setup para inimigos do tipo " + tipo);
				
				break;
		}
		
		// Summoned enemies get half the type's energy, with integer division: Arpixa 200 becomes
		// 100, Lobinha 40 becomes 20.
		if (invocado || invocadoPorChefao)
			gameObject.GetComponent<BarraEnergia>().energia = gameObject.GetComponent<BarraEnergia>().energia / 2;
		
		// Runs after the halving so the bar's maximum matches the real starting energy; otherwise
		// a summoned enemy would start at half of a full bar.
		gameObject.GetComponent<BarraEnergia>().energiaTotal = gameObject.GetComponent<BarraEnergia>().energia;
		
		nivel = 1;
	}
	
	/// <summary>
	/// Sets the clip speed both on modelo's Animation and on the first Animation found among
	/// children, which can be the same component. A missing clip makes the indexer return null and
	/// that write is skipped. modelo must carry an Animation component.
	/// </summary>
	public void VelocidadeAnimacao(string frame, float velocidade)
	{
		if (modelo.GetComponent<Animation>()[frame] != null)
		{
			modelo.GetComponent<Animation>()[frame].speed = velocidade;
		}

		if (GetComponentInChildren<Animation>()[frame] != null)
		{
			GetComponentInChildren<Animation>()[frame].speed = velocidade;
		}
	}
	
	/// <summary>
	/// Returns modelo's clip speed first, then the child Animation's. 0 means the clip was not
	/// found, and it cannot be told apart from a clip whose speed is 0.
	/// </summary>
	public float VelocidadeAnimacaoDefinida(string frame)
	{
		if (modelo.GetComponent<Animation>()[frame] != null)
		{
			return modelo.GetComponent<Animation>()[frame].speed;
		}
		
		if (GetComponentInChildren<Animation>()[frame] != null)
		{
			return GetComponentInChildren<Animation>()[frame].speed;
		}
		
		return 0f;
		
	}
	
	// Use this for initialization
	void Start ()
	{
		// The Timer is subscribed and then disabled so it only runs after Update has struck once.
		estado = InimigoEstado.Andando;
		
		gameObject.GetComponent<Timer>().OnTimer += new Timer.OnTimerEventHandler(OnTimer);
		gameObject.GetComponent<Timer>().enabled = false;
	}
	
	/// <summary>
	/// Ends the cooldown: the next Update strikes again. Disabling the Timer gives one strike per
	/// expiry.
	/// </summary>
	void OnTimer ()
	{
		estado = InimigoEstado.Atacando;
		gameObject.GetComponent<Timer>().enabled = false;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only the Atacando state on an unfrozen enemy gets past this check. So the else-if below
		// always sees congelado false.
		if (estado == InimigoEstado.Andando || estado == InimigoEstado.Parado || congelado)
		{
			// Realmente n�o entendi esse return mas n funciona sem isso
			return;
		}
		
		// Ele n colide com ninguem mais   
		if (soldado == null)
		{
			// The engaged soldier object is gone, so the enemy goes back to walking the path.
			VoltarAndar();
		}
		else if (!congelado)
		{
			if (soldado.GetComponent<Soldado>().Vivo)
			{
				gameObject.GetComponentInChildren<Animation>().Play("atacando");
				//Ataque ser� diferente para os diferentes inimigos, alguns causam mais dano que os outros		
				
				soldado.GetComponent<Soldado>().Dano(ataque);
				
				// The order matters: Timer on, idle animation queued behind the strike, then
				// Parado, so the following frames return early until OnTimer fires.
				gameObject.GetComponent<Timer>().enabled = true;
				
				gameObject.GetComponentInChildren<Animation>().PlayQueued("parado");

				estado = InimigoEstado.Parado;

				// Olhar is called with the two objects in both orders so each side is turned by
				// the helper.
				Funcoes.Olhar(soldado.gameObject, this.gameObject);
				Funcoes.Olhar(this.gameObject, soldado.gameObject);

			}
			else
			{
				// The soldier exists but is dead; dropping the reference keeps the next Atacando
				// frame from striking it.
				soldado = null;
				VoltarAndar();
			}
		}
	}

	/// <summary>
	/// Re-enables the path follower as well as setting the state, because Congelar and other code
	/// may have disabled it.
	/// </summary>
	private void VoltarAndar()
	{
		estado = InimigoEstado.Andando;
		
		gameObject.GetComponent<CaminhoSeguidor>().enabled = true;
		gameObject.GetComponentInChildren<Animation>().Play("andando");
	}
	
	/// <summary>
	/// Only a Base-tagged object is damaged. The enemy is then removed after 0.3 s without Matar,
	/// so no coins, potion or XP come from reaching the base.
	/// </summary>
	public void Atacar(GameObject g)
	{
		if (g.CompareTag("Base"))
		{
			g.GetComponent<Base>().Dano(ataque);
			
			Destroy(gameObject, 0.3f);
		}
		
	}
	
	/// <summary>
	/// Renderers tagged TextoDano, such as the damage numbers parented under the enemy, are left
	/// out of the red and white recolouring.
	/// </summary>
	private bool PodeMudarCor(Renderer t)
	{
		if (t.gameObject.CompareTag("TextoDano"))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Sets alpha to 0.4 on the model's own renderer and every child renderer with a _Color
	/// property, keeping RGB. Then tornarVisivel is scheduled 10 seconds later.
	/// </summary>
	public void tornarInvisivel()
	{
		invisivel = true;		
		
		float alpha = 0.4f;
		
		if (this.modelo.renderer != null)
		{
			Color col = this.modelo.renderer.material.color;		
			col.a = alpha;				
			modelo.renderer.material.color = col;
		}
		
		foreach(Renderer rend in this.modelo.GetComponentsInChildren<Renderer>())
		{
			if(rend.material.HasProperty("_Color"))
			{
				Color col = rend.material.color;	
				col.a = alpha;
				
				rend.material.color = col;
			}
			else
			{
				Debug.LogError(rend.gameObject.name + " no material " + rend.name + " nao tem _Color !!!");
			}
		}
		
		Invoke("tornarVisivel", 10f);
	}
	
	/// <summary>
	/// Restores alpha 1 on the same renderers tornarInvisivel changed, leaving RGB as the damage
	/// flash left it.
	/// </summary>
	public void tornarVisivel()
	{
		invisivel = false;		
		
		float alpha = 1f;
		
		if (this.modelo.renderer != null)
		{
			Color col = this.modelo.renderer.material.color;		
			col.a = alpha;				
			modelo.renderer.material.color = col;
		}
		
		
		
		foreach(Renderer rend in this.modelo.GetComponentsInChildren<Renderer>())
		{
			if(rend.material.HasProperty("_Color"))
			{
				Color col = rend.material.color;				
				col.a = alpha;				
				rend.material.color = col;
			}
			
		}
	}
	
	/// <summary>
	/// Looks up how much this tipo resists a tower type. Serpentina and _invalido have no case and
	/// fall to the outer default, which logs an error and returns Nenhuma.
	/// </summary>
	public Inimigo.InimigoResistencia Resistencia(Torre.TorreTipo t)
	{
		
		if (ResistenciaIgnorada)
		{
				Debug.LogWarning("Estou ignorando resistencia por enquanto !");
				return InimigoResistencia.Nenhuma;
			
		}
		
		// This starts as Baixa, the enum's default, but every branch below assigns retorno before
		// the return.
		InimigoResistencia retorno = new InimigoResistencia();
		
		switch (tipo)
		{
			// The three flyers share one row: only arrows hit at full strength, cauldrons at half,
			// and cannon, sword, ice and lightning do nothing.
			case InimigoTipo.Abutre:
			case InimigoTipo.Aeropopo:
			case InimigoTipo.Arpixa:
				
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Total;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				
				break;
				
			case InimigoTipo.AnaoZumbi:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Baixa;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
				
			case InimigoTipo.Aranha:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Baixa;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
				
			case InimigoTipo.Barbaro:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Nenhuma;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.BisonDuende:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Media;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;

			case InimigoTipo.Borgo:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Baixa;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.CabecAbobora:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Media;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.Ceifador:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Baixa;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.Demonita:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Nenhuma;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.Larvanario:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Media;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.Lobinha:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Baixa;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.MelecaDentuca:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Total;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			// Morcego also flies but has its own row, where lightning still reaches it at half
			// damage.
			case InimigoTipo.Morcego:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Baixa;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.ReiCobra:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Nenhuma;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Total;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.Touro:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Alta;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Total;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Alta;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;
			case InimigoTipo.Troll:
				switch (t)
				{
					case Torre.TorreTipo.arco:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.caldeirao:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.canhao:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.espada:
						retorno = InimigoResistencia.Media;
						break;
					case Torre.TorreTipo.gelo:
						retorno = InimigoResistencia.Baixa;
						break;
					case Torre.TorreTipo.raio:
						retorno = InimigoResistencia.Media;
						break;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
						retorno = InimigoResistencia.Nenhuma;
						break;
				}
				break;


			default:
				Debug.LogError("Nao ha resistencia definida para " + tipo + " para a torre do tipo " + t);
				retorno = InimigoResistencia.Nenhuma;
				break;
			
		}
		
		return retorno;
	}
	
	/// <summary>
	/// Resistance to an attached particle effect. Only Fogo and Veneno have tables; any other
	/// particle type returns Nenhuma. Barbaro, ReiCobra and Serpentina hit the inner defaults, log,
	/// and get Nenhuma. No entry here is Total.
	/// </summary>
	public InimigoResistencia Resistencia(ParticulaAtachada.ParticulaAtachadaTipo p)
	{
		
		if (ResistenciaIgnorada)
		{
				return InimigoResistencia.Nenhuma;
			
		}
		
		switch (p)
		{
			case ParticulaAtachada.ParticulaAtachadaTipo.Fogo:
				switch (tipo)
				{
					case InimigoTipo.Borgo:
					case InimigoTipo.BisonDuende:
					case InimigoTipo.CabecAbobora:
					case InimigoTipo.Demonita:
						return InimigoResistencia.Baixa;
					case InimigoTipo.Aeropopo:
					case InimigoTipo.Touro:
					case InimigoTipo.Troll:
						return InimigoResistencia.Media;
					case InimigoTipo.Arpixa:
					case InimigoTipo.Ceifador:
					case InimigoTipo.Lobinha:
						return InimigoResistencia.Alta;
					case InimigoTipo.Abutre:
					case InimigoTipo.AnaoZumbi:
					case InimigoTipo.Aranha:
					case InimigoTipo.Larvanario:
					case InimigoTipo.MelecaDentuca:
					case InimigoTipo.Morcego:
						return InimigoResistencia.Nenhuma;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a particula atachada do tipo " + p);
						return InimigoResistencia.Nenhuma;
				}
				
				
				
			case ParticulaAtachada.ParticulaAtachadaTipo.Veneno:
				switch (tipo)
				{
					case InimigoTipo.BisonDuende:
					case InimigoTipo.Ceifador:
					case InimigoTipo.Touro:
					case InimigoTipo.Troll:
						return InimigoResistencia.Baixa;
					case InimigoTipo.Abutre:
					case InimigoTipo.Lobinha:
					case InimigoTipo.Larvanario:
					case InimigoTipo.Morcego:
						return InimigoResistencia.Media;
					case InimigoTipo.Aeropopo:
					case InimigoTipo.Arpixa:
					case InimigoTipo.AnaoZumbi:
					case InimigoTipo.Aranha:
					case InimigoTipo.Borgo:
					case InimigoTipo.CabecAbobora:
					case InimigoTipo.Demonita:
						return InimigoResistencia.Alta;
					case InimigoTipo.MelecaDentuca:
						return InimigoResistencia.Nenhuma;
					default:
						Debug.Log("Nao ha resistencia definida para " + tipo + " para a particula atachada do tipo " + p);
						return InimigoResistencia.Nenhuma;
				}
			default:
				Debug.Log("Nao ha resistencia definida para " + tipo + " para a particula atachada do tipo " + p);
				return InimigoResistencia.Nenhuma;
			
		}
	}
	
	/// <summary>
	/// Integer division truncates. Damage 10 against Media gives 3, damage 7 against Alta gives 1,
	/// and damage 4 against Alta gives 0. The default branch is only reachable with a value outside
	/// the enum and then returns d unchanged.
	/// </summary>
	public int DanoCorrigido(Torre.TorreTipo t, int d)
	{
		InimigoResistencia res = Resistencia(t);
		
		switch (res)
		{
			case InimigoResistencia.Baixa:
				return d / 2;
			case InimigoResistencia.Media:
				return d / 3;
			case InimigoResistencia.Alta:
				return d / 5;
			case InimigoResistencia.Nenhuma:
				return d;
			case InimigoResistencia.Total:
				return 0;
			default:
				Debug.LogError("Nao ha setup de resistencia entre " + tipo + " x torre " + t);
				break;
		}
		
		return d;
	}
	
	/// <summary>
	/// Same divisors as the tower overload, but applied to the particle resistance table.
	/// </summary>
	public int DanoCorrigido(ParticulaAtachada.ParticulaAtachadaTipo p, int d)
	{
		InimigoResistencia res = Resistencia(p);
		
		switch (res)
		{
			case InimigoResistencia.Baixa:
				return d / 2;
			case InimigoResistencia.Media:
				return d / 3;
			case InimigoResistencia.Alta:
				return d / 5;
			case InimigoResistencia.Nenhuma:
				return d;
			case InimigoResistencia.Total:
				return 0;
			default:
				break;
		}
		
		return d;
	}
	
	/// <summary>
	/// Adds straight to energia with no cap at energiaTotal and no death check; a negative fator
	/// lowers energy without ever calling Matar.
	/// </summary>
	public void AdicionarEnergia(int fator)
	{
		gameObject.GetComponent<BarraEnergia>().energia = gameObject.GetComponent<BarraEnergia>().energia + fator;
	}

	/// <summary>
	/// An out-of-range percentual is only logged; the recalculation still runs with that value.
	/// </summary>
	public void RecuperarEnergia(int percentual)
	{

		if (percentual < 0 || percentual > 100)
		{
			Debug.LogError("Valor invalido para recuperar a energia de " + gameObject.name + ", o valor passado foi " + percentual);
		}

		Debug.Log("Energia antes " + gameObject.GetComponent<BarraEnergia>().energia);

		gameObject.GetComponent<BarraEnergia>().energia = Funcoes.recalcularPercentual(gameObject.GetComponent<BarraEnergia>().energia, percentual);

		Debug.Log("Energia depois " + gameObject.GetComponent<BarraEnergia>().energia);

	}
	
	/// <summary>
	/// Energy is lowered and clamped at 0 before the destruido check. For example, energia 5 and
	/// fator 8 give 0, which triggers Matar at the end. A hit after death only re-clamps energy and
	/// returns.
	/// </summary>
	public void Dano(int fator)
	{
		gameObject.GetComponent<BarraEnergia>().energia = gameObject.GetComponent<BarraEnergia>().energia - fator;
		
		
		if (gameObject.GetComponent<BarraEnergia>().energia< 0)
		{
			gameObject.GetComponent<BarraEnergia>().energia = 0;
		}

		if (destruido)
		{
			return;
		}
		
		if(!primeiroHit)
		{
			primeiroHit = true;
			// Coloquei esse if ali pois eu recebi o bug em que ele tornava visivel sem querer
			if (PodeUsarInvisibilidade)
				tornarInvisivel();
		}

		// One damage text per hit, parented to the enemy so it moves with it and is removed along
		// with it.
		GameObject texto = (GameObject)Instantiate(textoDano, this.transform.position, new Quaternion(0, 0, 0, 0));

		texto.transform.parent = this.transform;
		
		texto.GetComponent<TextoDano>().Dano = fator;
		
		texto.SetActive(true);
		
		//Estou deixando a animacao do Gelo pulsando durante o congelamento, de acordo aos niveis
		if (torreAtirou != null && torreAtirou.GetComponent<Torre>().tipo == Torre.TorreTipo.gelo && !congelado)
		{
			// Freeze length by ice tower level: 1 gives 3 s, 2 gives 5 s, 3 gives 10 s. Another
			// level only logs and freezes for the previous tempocongelado. Hits while already
			// frozen skip this block, so they do not extend the freeze.
			switch (torreAtirou.GetComponent<Torre>().nivel)
			{
				case 1:
					tempocongelado = 3;
					break;
				case 2:
					tempocongelado = 5;
					break;
				case 3:
					tempocongelado = 10;
					break;
				default:
					Debug.LogError("A torre " + torreAtirou.name + " est� no n�vel " + torreAtirou.GetComponent<Torre>().nivel);
					break;
			}
			Congelar();
		}
		
		// Flashes every recolourable child red but keeps each renderer's current alpha, so an
		// invisible enemy stays translucent.
		foreach(Renderer rend in GetComponentsInChildren<Renderer>())
		{			
			if (PodeMudarCor(rend) && rend.material.HasProperty("_Color"))
			{
				Color col = Color.red;	
				col.a = rend.material.color.a;
				rend.material.color = col;
				
			}
		}
		
		// Started by name; each hit starts its own reset, so hits closer together than 0.5 s are
		// whitened by the earlier one's timer.
		StartCoroutine("resetarCor");
		
		//Vou matar o cara la no matar, deixa ele no 0% se cair nisso!
		if (gameObject.GetComponent<BarraEnergia>().energia == 0)
		{
			Matar();
		}
		
		
	}
	
	/// <summary>
	/// After half a second the tint goes back to white, again keeping alpha so invisibility is not
	/// undone.
	/// </summary>
	IEnumerator resetarCor()
	{
		yield return new WaitForSeconds(0.5f);
		foreach(Renderer rend in GetComponentsInChildren<Renderer>())
		{
			if (PodeMudarCor(rend) && rend.material.HasProperty("_Color"))
			{
				Color col = Color.white;
				
				col.a = rend.material.color.a;
				rend.material.color = col;
				
				
			}
			
		}	
		
		yield return null;
	}
	
	/// <summary>
	/// Freezes for the current tempocongelado with no extra time.
	/// </summary>
	public void Congelar()
	{
		this.Congelar(0);
	}
	
	/// <summary>
	/// Sets congelado so Update idles, stops path following and the model's animation, and puts an
	/// ice cube one unit larger per axis than the model at its position. Thaw comes after
	/// tempocongelado + tempoAdicional seconds, for example 5 + 2 = 7.
	/// </summary>
	public void Congelar(int tempoAdicional)
	{
		congelado = true;
		GetComponent<CaminhoSeguidor>().enabled = false;
		
		if (gameObject.GetComponentInChildren<Animation>() != null)
		{
			//Caso j� tenha sido tomado um golpe e o inimigo possua player de animacao
			modelo.GetComponent<Animation>().Stop();
		}
		
		// The old cube is removed first so repeated freezes leave only one cube on the enemy.
		Destroy(cubogelo);
		cubogelo = (GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().modeloImpacto.gelo, modelo.transform.position, gameObject.transform.localRotation);
		cubogelo.transform.localScale = modelo.transform.localScale + new Vector3(1f, 1f, 1f);
		cubogelo.name = "z-cubogelo-" + name; 
		cubogelo.transform.parent = transform;
		
		Invoke("Descongelar", tempocongelado + tempoAdicional);
	}
	
	/// <summary>
	/// Undoes Congelar: drops the cube, resumes path following and the model's animation, then
	/// clears congelado.
	/// </summary>
	public void Descongelar()
	{
		Destroy(cubogelo);
		
		GetComponent<CaminhoSeguidor>().enabled = true;
		
		if (gameObject.GetComponentInChildren<Animation>() != null)
		{
			
			modelo.GetComponent<Animation>().Play();
		}
		
		
		congelado = false;
	}
	
	/// <summary>
	/// Linear scan for the path node nearest in straight-line distance; a tie keeps the earlier
	/// node. An empty node list returns null and forces nothing. The found node is forced on the
	/// CaminhoSeguidor so the enemy rejoins the path there.
	/// </summary>
	public GameObject AcharCaminhoMaisProximo()
	{
		if (gameObject.GetComponent<CaminhoSeguidor>() == null)
		{
			Debug.LogError("Sem caminho seguidor para achar o mais proximo !");
			return null;
		}
		
		if (gameObject.GetComponent<CaminhoSeguidor>().caminho == null)
		{
			Debug.LogError("Sem caminho para encontrar o no mais proximo !");
			return null;
		}
		
		float distancia = float.PositiveInfinity;
		
		GameObject meuNo = null;
		
		foreach (CaminhoNo n in gameObject.GetComponent<CaminhoSeguidor>().caminho.GetComponent<Caminho>().nos)
		{
			float distanciaAtual = Vector3.Distance(gameObject.transform.position, n.transform.position);
			
			if (distanciaAtual < distancia)
			{
				distancia = distanciaAtual;
				
				meuNo = n.gameObject;
			}
		}
		
		if (meuNo != null)
		{
			Debug.Log("Ligando " + this.name + " em " + meuNo.name);
			gameObject.GetComponent<CaminhoSeguidor>().forcarNo(meuNo);
			
		}
		
		return meuNo;
		
	}
	
	public void Matar()
	{
		//buscando o soldado que o esta atacando e removendo o inimigo como alvo
		
		foreach(GameObject g in GameObject.FindGameObjectsWithTag("Soldado"))
		{
			try
			{
				// Only the first soldier targeting this enemy is cleared, because of the break;
				// others keep a reference to an object about to be destroyed.
				if (g.GetComponent<Soldado>().alvo != null && g.GetComponent<Soldado>().alvo.Equals(this.gameObject))
				{
					g.GetComponent<Soldado>().alvo = null;
					break;
				}
			}
			finally
			{
			}
		}
		
		gameObject.GetComponent<BarraEnergia>().energia = 0;
		
		if (cubogelo != null)
		{
			Destroy(cubogelo);
		}

		// Coins start from Moedas, which is 0 for summoned enemies, and drop to 0 if the wave
		// blocks coins. The shop item and wave bonus below only apply when some coins remain.
		int moedas = Moedas;

		if (onda != null && onda.GetComponent<Onda>().moedasBloqueadas)
		{
			moedas = 0;
		}
		
		if (moedas > 0) 
		{

			int aumentoMoeda = 0;

			// Shop item 4 being bought sets a 25 percent increase. Without a Jogo-tagged object
			// the increase stays 0.
			if (GameObject.FindGameObjectWithTag("Jogo") != null && GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(4))
			{
				aumentoMoeda = 25;
			}

			if (onda != null && onda.GetComponent<Onda>().moedasAdicionais > 0)
			{
				moedas = moedas + onda.GetComponent<Onda>().moedasAdicionais;
			}
			
			// The wave's extra coins are added before the percentage, so the bonus also grows
			// them.
			moedas = Funcoes.recalcularPercentual(moedas, aumentoMoeda);

			// Spawns one coin object per unit, each worth Moeda.ValorPadrao, offset 0.5 to 1.2 on
			// x and z from the enemy.
			for(int i = 1; i <= moedas; ++i)
			{
					
				Vector3 posicao = this.transform.position;
				posicao = posicao + new Vector3(UnityEngine.Random.Range(0.5f, 1.2f), 0,UnityEngine.Random.Range(0.5f, 1.2f));
				
				GameObject moeda = Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().moeda, posicao, this.transform.rotation) as GameObject;
				moeda.name = "z-moeda-" + i + "-" + gameObject.name;

				moeda.GetComponent<Moeda>().enabled = true;
				moeda.GetComponent<Moeda>().valor = Moeda.ValorPadrao;
				moeda.GetComponent<Moeda>().atraivel = false;

				moeda.SetActive(true);
			}
			
		}

		// The potion is cloned from MundoAtual at the enemy's position and not made atraivel.
		if (items.pocao)
		{

			GameObject pocao = Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().pocao, transform.position, transform.rotation) as GameObject;
			pocao.name = "z-pocao-" + gameObject.name;

			pocao.GetComponent<Pocao>().atraivel = false;

			pocao.SetActive(true);

		}
		
		
		// XP goes only to the tower that last set torreAtirou, not to every tower that hit.
		if (torreAtirou != null)
		{
			torreAtirou.GetComponent<Torre>().aumentarXP(xp);
		}

		
		// Mostrando um efeitinho de quando ele morre

		GameObject eff = (GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().genericas.inimigoMorrer, gameObject.transform.position, gameObject.transform.rotation);
		Funcoes.AtivarParticulas(eff);
		
		// The explosion is moved to world space at the death position and activated before
		// Destroy, so it outlives the enemy.
		if (tipo == InimigoTipo.MelecaDentuca)
		{
			inimigoExplosaoMeleca.transform.parent = null;
			inimigoExplosaoMeleca.transform.position = gameObject.transform.position;
			inimigoExplosaoMeleca.GetComponent<InimigoExplosao>().tipo = tipo;
			inimigoExplosaoMeleca.SetActive(true);
		}

		if (somMorrer != null)
		{
			// O inimigo e destruido logo abaixo: o som toca num objeto proprio
			AudioSource.PlayClipAtPoint(somMorrer, transform.position);
		}

		renders = null;

		// Marks death before Destroy, which takes effect later in the frame, so further Dano calls
		// this frame stop early.
		destruido = true;

		// The kill counter on MundoAtual goes up once per Matar call, whatever the reward.
		GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().inimigosMortos++;
		
		Destroy(this.gameObject);
		
	}

	/// <summary>
	/// Only AnaoZumbi may turn invisible; Dano checks this on the first hit.
	/// </summary>
	public bool PodeUsarInvisibilidade
	{
		get
		{
			if (this.tipo == InimigoTipo.AnaoZumbi)
			{
				return true;
			}

			return false;
		}
	}
	
	/// <summary>
	/// Coins per type. Summoned enemies give none, and _invalido logs and gives none.
	/// </summary>
	public int Moedas
	{
		get
		{
			if (invocado || invocadoPorChefao)
			{
				return 0;
			}

			switch (tipo)
			{
				
				
				case InimigoTipo.Abutre:
					return 3;
				case InimigoTipo.Aeropopo:
					return 8;
				case InimigoTipo.AnaoZumbi:
					return 4;
				case InimigoTipo.Aranha:
					return 3;
				case InimigoTipo.Arpixa:
					return 5;
				case InimigoTipo.Barbaro:
					return 12;
				case InimigoTipo.BisonDuende:
					return 8;
				case InimigoTipo.Borgo:
					return 5;
				case InimigoTipo.CabecAbobora:
					return 5;
				case InimigoTipo.Ceifador:
					return 7;
				case InimigoTipo.Demonita:
					return 8;
				case InimigoTipo.Larvanario:
					return 4;
				case InimigoTipo.Lobinha:
					return 5;
				case InimigoTipo.MelecaDentuca:
					return 2;
				case InimigoTipo.Morcego:
					return 5;
				case InimigoTipo.ReiCobra:
					return 8;
				case InimigoTipo.Serpentina:
					return 4;
				case InimigoTipo.Touro:
					return 10;
				case InimigoTipo.Troll:
					return 9;
				default:
					Debug.LogError("Nao ha quantidade de moedas definidas para inimigos do tipo " + tipo);
					return 0;
			}
		}
	}
	
	/// <summary>
	/// True while BarraEnergia reports energy below its maximum.
	/// </summary>
	public bool PrecisaCurar
	{
		get 
		{
			return !this.GetComponent<BarraEnergia>().EstaNoMaximo;
		}
	}
	
	/// <summary>
	/// A fixed 12, not counted from InimigoTipo, so changing the enum does not change it.
	/// </summary>
	public static int QuantidadeTipos
	{
		get
		{
			return 12;
		}
	}

	/// <summary>
	/// Walks SubModelo child, then a child named armature, then a child named empty, ignoring case.
	/// It parents p to the first match at local origin and stops there. With no match, p is left
	/// where it is and only a log is written.
	/// </summary>
	private void particulaVirarFilhaEmpty(GameObject p)
	{
		foreach(Transform t2 in transform)
		{
			if (t2.CompareTag("SubModelo"))
			{
				foreach(Transform t3 in t2.transform)
				{
					if (t3.name.ToLower().Equals("armature"))
					{
						foreach(Transform t4 in t3.transform)
						{
							if (t4.name.ToLower().Equals("empty"))
							{
								Debug.Log(t4.name + " achado em " + this.gameObject.name);

								p.transform.parent = t4;
								p.transform.position = new Vector3(0f, 0f, 0f);
								p.transform.localPosition = new Vector3(0f, 0f, 0f);
								
								return;
							}

						}
					}
				}

			}
		}

		Debug.Log("Nao achei 'Empty' como filho da armature em " + this.gameObject.name);
	}
	
	
}
