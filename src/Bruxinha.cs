/*
 * Moves and animates the witch that the player steers by setting selecao. While controlavel,
 * Update turns her toward the selected object and moves her there at a speed raised by store
 * upgrades. She flies at a low or high height according to localizacao, and switches between
 * flying and floating depending on whether she overlaps the selection. While not controlavel she
 * idles, and every few seconds checarControlavel releases her if no tree or tower context menu is
 * enabled. Trigger callbacks track the overlapped object in sobre, reset tree and tower selection,
 * and collect coins and potions into the Carteira.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class Bruxinha : MonoBehaviour {

	public BruxinhaEstado estado;
	
	private BruxinhaEstado estadotemp;
	
	public GameObject selecao, efeitos;
	
	public GameObject hover;
	
	public GameObject sobre;
	
	public GameObject modeloReal;
	
	/// <summary>
	/// Flight heights used for the target y in Update: Baixo uses 1.7 and Alto uses 4.0.
	/// </summary>
	private float CONST_POSICAO_Y = 1.7f;
	private float CONST_POSICAO_Y_ALTO = 4.0f;
	
	public AudioClip somColetarMoeda;
	public AudioClip somColetarPocao;
	
	public AudioClip somBotaoClique, somBotaoTravado, somBotaoFora;
	
	
	private BruxinhaLocalizacao localizacao;
	
	private float timer;
	private int segundos;
	
	/// <summary>
	/// When true, Update returns at once, so neither movement nor the release timer runs.
	/// </summary>
	public bool totalemnteTravado = false;
	public bool controlavel = true;
	
	private RaycastHit hit;
	private Ray ray;
	
	/// <summary>
	/// Units per second before upgrades; with item 16 bought the speed is 3, and with only item 15
	/// it is 2.5.
	/// </summary>
	private float moveSpeed = 2f;  
	private int rotateSpeed = 50;

	void Awake() {
		estado = BruxinhaEstado.BEparado;
		// Starts at the origin, at the low flight height.
		transform.position = new Vector3(0, CONST_POSICAO_Y, 0);
	}
	
	// Use this for initialization
	void Start () {
		// Clears any selection set in the inspector, so she stays put until one is assigned.
		selecao = null;
		
		Animation anim = gameObject.GetComponentInChildren<Animation>();
		if (anim != null) {
			foreach (AnimationState state in anim)
			{
				// Clip names are compared in lower case; other clips keep their default speed.
				switch (state.name.ToLower()) {
					case "parado":
						state.speed = 0.3F;
						break;
					case "parado-voando":
						state.speed = 0.2F;
						break;
					case "voando":
						state.speed = 0.4F;
						break;
				}
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (totalemnteTravado) {
			return;
		}
		
		if (controlavel) {
			// A selection tagged Chao is not treated as a destination; she floats in place
			// instead.
			if (selecao != null && !selecao.CompareTag("Chao"))
			{
				
				OlharSelecao();
				
				Vector3 vdestino = selecao.transform.position;
				
				float velupgrade = 0.0f;
				// The Loja is consulted only when MundoAtual.checarJogo is set; the later check
				// wins, so owning 16 gives 1.0 whether or not 15 is owned.
				if(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().checarJogo) {
					if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(15)) {
						velupgrade = 0.5f;
					}				
				}
				if(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().checarJogo) {
					if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(16)) {
						velupgrade = 1.0f;
					}				
				}
				
				// Only x and z come from the selection; y is pinned to the flight height.
				vdestino.y = (localizacao == BruxinhaLocalizacao.Baixo) ? CONST_POSICAO_Y : CONST_POSICAO_Y_ALTO;
				
				// MoveTowards never overshoots, so she stops exactly at the destination.
				gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, vdestino, (moveSpeed + velupgrade) * Time.deltaTime);
				
				OlharSelecao();
				
				// SobreASelecaoParado depends on sobre, which the trigger callbacks set, so she
				// keeps flying until her collider touches the selection.
				if (!SobreASelecaoParado) {
					if (estado != BruxinhaEstado.BEvoando)
						AlterarEstado(BruxinhaEstado.BEvoando);
				}
				else {
					if (estado != BruxinhaEstado.BEparado)
						AlterarEstado(BruxinhaEstado.BEparado);
				}
				
			}
			else {
				if (estado != BruxinhaEstado.BEparado) {
					AlterarEstado(BruxinhaEstado.BEparado);
				}
			}
		}
		else {
			timer += Time.deltaTime;
			// Rounding timer % 60 makes segundos exceed 5 once timer reaches 5.5, so the release
			// check runs about every 5.5 seconds.
			segundos = Mathf.RoundToInt(timer % 60);
		
			if (segundos > 5) {
				timer = 0;
				
				checarControlavel();
			}
			
			if (estado != BruxinhaEstado.BEparado) {
					AlterarEstado(BruxinhaEstado.BEparado);
			}
		}
		
		// Keeps the rigidbody awake so that trigger callbacks keep reporting overlaps while she
		// stands still.
		if (rigidbody.IsSleeping()) {
			rigidbody.WakeUp();
		}
	}
	
	private void OlharSelecao() {
		
		if (selecao == null)
			return;
		
		Vector3 direction = (gameObject.transform.position - selecao.transform.position);
		
		gameObject.transform.rotation = Quaternion.Slerp(selecao.transform.rotation, Quaternion.LookRotation(direction), rotateSpeed * Time.deltaTime );
		// Rotation is reduced to the selection's y angle, which keeps the body upright;
		// Funcoes.Olhar is then given the visible model.
		gameObject.transform.eulerAngles = new Vector3(0, selecao.transform.eulerAngles.y, 0);
		Funcoes.Olhar(this.selecao, modeloReal);
		
	}
	
	private void checarControlavel() {
		// Any enabled ArvoreContextMenu or TorreContextMenu keeps her locked; towers are checked
		// only when no tree menu is found.
		bool travada = false;
		
		//checar se esta realmente travada, isso é, checar se não há nenhum menu de contexto 
		if (controlavel == false) {
			//arvores
			GameObject[] o = GameObject.FindGameObjectsWithTag("Arvore");
			foreach (GameObject oo in o) {
				if (oo.GetComponent<ArvoreContextMenu>() != null) {
					if (oo.GetComponent<ArvoreContextMenu>().enabled) {
						travada = true;
						break;
					}
				}
			}
			
			if (!travada) {
				o = GameObject.FindGameObjectsWithTag("Torre");
				foreach (GameObject oo in o) {
					if (oo.GetComponent<TorreContextMenu>() != null) {
						if (oo.GetComponent<TorreContextMenu>().enabled) {
							travada = true;
							break;
						}
					}
				}		
			}
			
			
			if (!travada) {
				Debug.Log("Liberando a bruxinha de forma forçada !");
				controlavel = true;
			}
		}
	}
	
	void OnTriggerEnter(Collider collision) {
		// sobre holds the last object entered; OnTriggerStay refreshes it and OnTriggerExit clears
		// it.
		this.sobre = collision.gameObject;
		
		if (this.selecao != null) 
			if (collision.gameObject.Equals(this.selecao)) {
				AlterarEstado(BruxinhaEstado.BEparado);
			}
		
		if (collision.CompareTag("Arvore")) {
			//limpar as outras arvores
			GameObject[] ss = GameObject.FindGameObjectsWithTag("Arvore");
			foreach (GameObject sso in ss) {
				sso.GetComponent<Arvore>().Deselecionar();
			}
		}
		
		if (collision.CompareTag("Torre")) {
			// Only a Torre with nasceu set is handled: every tower is reset first and then this
			// one is initialized, so only one tower is active at a time.
			if (collision.GetComponent<Torre>().nasceu) {
				GameObject[] ss = GameObject.FindGameObjectsWithTag("Torre");
				foreach (GameObject sso in ss) {
					sso.GetComponent<Torre>().Reinicializar();
				}
				
				collision.GetComponent<Torre>().Inicializar();
			}
		}
		
		if (collision.CompareTag("Moeda")) {
			GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().moedasColetadas++;
			collision.GetComponent<MeshBlink>().enabled = false;
			// Renderers are hidden at once because Destroy only takes effect at the end of the
			// frame.
			Renderer[] rl = collision.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rl) {
				r.enabled = false;
			}
			
			// Credits the coin's own valor, then plays the sound through the shared AudioSource,
			// replacing any clip that is playing.
			GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().Creditar(collision.GetComponent<Moeda>().valor);
			gameObject.GetComponent<AudioSource>().clip = this.somColetarMoeda;
			gameObject.GetComponent<AudioSource>().Play();
			Destroy (collision.gameObject);
		}
		
		if (collision.CompareTag("Pocao")) {
			GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().pocoesColetadas++;
			collision.GetComponent<MeshBlink>().enabled = false;
			Renderer[] r2 = collision.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in r2) {
				r.enabled = false;
			}
			
			// Adds to the potion balance that AtaqueEspecial spends.
			GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().AdicionarPocao();
			gameObject.GetComponent<AudioSource>().clip = this.somColetarPocao;
			gameObject.GetComponent<AudioSource>().Play();
			Destroy (collision.gameObject);
		}
	}
	
	void OnTriggerExit(Collider collision) {
		this.sobre = null;
		if (collision.CompareTag("Arvore")) {
			collision.GetComponent<Arvore>().Deselecionar();
		}
		if (collision.CompareTag("Torre")) {
			collision.GetComponent<Torre>().Reinicializar();
		}
	}
	
	void OnTriggerStay(Collider collision) {
		this.sobre = collision.gameObject;
	}
	
	/// <summary>
	/// True when the selection is the object currently overlapped; Update uses it to choose between
	/// flying and floating.
	/// </summary>
	public bool SobreASelecaoParado {
		get {
			if (selecao == null) return false;
			return selecao == sobre;
		}
	}
	/// <summary>
	/// Also requires the selection to be the hovered object.
	/// </summary>
	public bool SobreASelecao {
		get {
			if (selecao == null) return false;
			return (selecao == sobre) && (selecao == hover);
		}
	}
	
	public bool SelecaoEHover {
		get {
			if (selecao == null) return false;
			return selecao.Equals(hover);
		}
	}
	
	/// <summary>
	/// Stores the state, plays the matching clip and switches the particle emitters in efeitos,
	/// which are off while floating and on while flying.
	/// </summary>
	void AlterarEstado(BruxinhaEstado v) {
		estado = v;
		switch (v) {
			case BruxinhaEstado.BEparado:
				gameObject.GetComponentInChildren<Animation>().Play("flutuando");
				foreach(ParticleEmitter e in efeitos.GetComponentsInChildren<ParticleEmitter>()) {
					e.emit = false;
				}
				break;
			case BruxinhaEstado.BEvoando:
				gameObject.GetComponentInChildren<Animation>().Play("voando");
				foreach(ParticleEmitter e in efeitos.GetComponentsInChildren<ParticleEmitter>()) {
					e.emit = true;
				}
				break;
			default:
				break;
		}
	}
	
	public BruxinhaLocalizacao Localizacao {
		get { return localizacao; }
	}
	
	public void AlterarLocalizacao(BruxinhaLocalizacao v) {
		localizacao = v;
	}
	
	/// <summary>
	/// A new sound is dropped, not queued, while another one is still playing.
	/// </summary>
	public void tocarSom(AudioClip s) {
		if (!this.GetComponent<AudioSource>().isPlaying) {
			this.GetComponent<AudioSource>().clip = s;
			this.GetComponent<AudioSource>().Play();
		}
	}
	
	
	public enum BruxinhaEstado {
		BEparado,
		BEvoando
	}
	
	public enum BruxinhaLocalizacao {
		Baixo,
		Alto
	}
	
	public enum BrusinhaSom {
        BSBotaoClique,
        BSBotaoTravado,
        BSBotaoFora
	}
	
	/// <summary>
	/// Maps each BrusinhaSom value to its clip through tocarSom, so button sounds never interrupt a
	/// playing sound either.
	/// </summary>
	public void tocarSomProprio(BrusinhaSom b) {
		switch (b) {
			case BrusinhaSom.BSBotaoClique:
				tocarSom(this.somBotaoClique);
				break;
			case BrusinhaSom.BSBotaoTravado:
				tocarSom(this.somBotaoTravado);
				break;
			case BrusinhaSom.BSBotaoFora:
				tocarSom(this.somBotaoFora);
				break;
		}
	}
}
