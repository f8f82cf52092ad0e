/*
 * Runs a boss that walks a path and periodically stops to summon enemies. Awake checks the setup,
 * keeps only the child model that matches tipo, and prepares the hand effects. Update drives a
 * state machine. Depending on modoAnimacao, it either waits tempoEspera on temporizador or waits
 * for the current clip to end. Then gerarProximoEstado picks the next estado and gerarEstadoAtual
 * applies its animation, wait and path following. Entering AtacandoLoop starts instanciarInimigos,
 * which spawns enemies one by one through instanciarInimigo. Congelar and Descongelar pause and
 * resume all this, and Dano or a dead base end in Destruir.
 */
using UnityEngine;
using System.Collections;

public class Chefao : MonoBehaviour
{
	public enum ChefaoTipo : int
	{
		_invalido,
		Zatora
	}

	public enum ChefaoEstado : int
	{
		Parado,
		Andando,
		Atacando,
		AtacandoLoop,
		AtacandoVoltando
	}

	public enum ChefaoAnimacao : int
	{
		EsperarTempo,
		AcabarAnimacao
	}

	public enum ChefaoNascimento : int
	{
		EsperarTempo,
		EsperarInimigosMorrerem
	}

	/// <summary>
	/// Clip that Update restarts whenever it stops playing; gerarEstadoAtual sets it for each
	/// state.
	/// </summary>
	private string nomeAnimacao = "parado";
	private ChefaoEstado estado;
	private ChefaoAnimacao modoAnimacao;

	private bool congelado;
	private bool congelarParticulas;
	private bool congelarCaminhoSeguidor;
	/// <summary>
	/// Base freeze length in seconds, to which Congelar adds its extra time: Congelar() thaws after
	/// 1 second and Congelar(3) after 4.
	/// </summary>
	private float tempocongelado = 1;

	/// <summary>
	/// How long EsperarTempo mode waits on temporizador before advancing. Atacando and
	/// AtacandoVoltando set it to 0 because they advance when their clip ends instead.
	/// </summary>
	private int tempoEspera;
	private GameObject particulasNascimento;
	private GameObject particulasChaoInvocando;
	/// <summary>
	/// Live instance of the ground effect created by instanciarInimigos, kept so Destruir can
	/// remove it.
	/// </summary>
	private GameObject particulasChaoInvocandoInstancia;

	private int nascimentoIndice = 0;
	/// <summary>
	/// Set when AtacandoLoop starts a summoning coroutine and cleared by every other state, so each
	/// visit to AtacandoLoop starts at most one batch.
	/// </summary>
	private bool ataqueInvocado;
	private GameObject cubogelo;

	public GameObject modelo;
	public ChefaoTipo tipo;
	public int inimigosParaGerar = 1;
	public int tempoEsperaNascer = 20; //segundos
	public int tempoEntreInimigos = 8; //segundos
	public bool perimetroAtingido;
	public bool invisivel;

	public GameObject particulasMaoEsquerda;
	public GameObject particulasMaoDireita;
	public GameObject particulasBoneMaoEsquerda;
	public GameObject particulasBoneMaoDireita;

	public GameObject inimigoPrefab;
	public Inimigo.InimigoTipo inimigoTipo;
	public GameObject inimigoCaminho;
	public ChefaoNascimento nascimento;
	public AudioClip somNascimento;
	public AudioClip somAtaque;
	public Inimigo.InimigoLocalizacao localizacao;

	private Estruturas.Temporizador temporizador = new Estruturas.Temporizador();
	private bool destruido;
	public GameObject torreAtirou;

	void Awake()
	{
		// Each failed setup check destroys the boss and returns, so nothing below runs on a
		// misconfigured object.
		if (tipo == ChefaoTipo._invalido)
		{
			Debug.Log("Destruindo " + gameObject.name + ", o tipo do chefao nao foi definido !");
			Destroy(gameObject);
			return;
		}

		if (inimigoPrefab == null)
		{
			Debug.LogError("Nao tem prefab de inimigo nesta fase, chefao nao tem nada para fazer !");
			Destroy(gameObject);
			return;
		}
		
		// The boss's y is compared with the object tagged Chao before it is aligned to the ground,
		// so a boss placed below the ground is rejected rather than snapped up.
		if (GameObject.FindGameObjectWithTag("Chao") != null)
		{
			if (transform.position.y < GameObject.FindGameObjectWithTag("Chao").transform.position.y)
			{
				Debug.LogError("Erro de design, o chefao " + gameObject.name + " esta abaixo do chao !!!");
				Destroy(gameObject);
				return;
			}
		}

		Funcoes.AlinharComChao(gameObject);

		modelo = null;
		// Children tagged SubModelo whose name equals tipo, ignoring case, are kept; for Zatora
		// that is a child named "zatora" or "Zatora". All other tagged children are destroyed, and
		// if several match, the last one found becomes modelo.
		foreach (Transform item in transform)
		{
			if (item.CompareTag("SubModelo"))
			{
				if (item.name.ToLower() != tipo.ToString().ToLower())
				{
					Destroy(item.gameObject);
				}
				else
				{
					modelo = item.gameObject;
				}
			}
		}

		if (modelo == null)
		{
			Debug.LogError("Nao tem modelo para chefao do tipo " + tipo + ", verifique !");
			Destroy(gameObject);
			return;
		}

		switch (tipo)
		{
			// Zatora starts with 400 energy and gets two separate instances of the invoking
			// effect, one per hand. The birth and ground effects are stored as prefab references
			// and are only instantiated when enemies are summoned.
			case ChefaoTipo.Zatora:
				gameObject.GetComponent<BarraEnergia>().DefinirEnergiaInicial(400);
				particulasMaoDireita = (GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().chefaoEfeito.zatoraInvocando);
				particulasMaoEsquerda = (GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().chefaoEfeito.zatoraInvocando);
				particulasNascimento = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().onomatopeias.banf;
				particulasChaoInvocando = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().chao.chaoInvocando2;

				break;

			default:
				Debug.LogError("Atencao nao tem energia definida para chefao do tipo " + tipo + ", portanto sera o que estiver definido na property !");
				break;
		}

		// Hand effects start switched off; gerarProximoEstado turns them on when the boss enters
		// Atacando.
		if (particulasMaoDireita != null)
        {
        	Funcoes.DesativarParticulas(particulasMaoDireita);
       	}

		if (particulasMaoEsquerda != null)
        {
        	Funcoes.DesativarParticulas(particulasMaoEsquerda);
       	}
	
		// Parenting each effect to its hand bone at local origin makes it follow the hand during
		// animations; without a bone it stays where it was instantiated.
		if (particulasMaoDireita != null && particulasBoneMaoDireita != null)
        {
			particulasMaoDireita.transform.parent = particulasBoneMaoDireita.transform;
			particulasMaoDireita.transform.localPosition = new Vector3(0, 0, 0);
       	}

		if (particulasMaoEsquerda != null && particulasBoneMaoEsquerda != null)
        {
        	particulasMaoEsquerda.transform.parent = particulasBoneMaoEsquerda.transform;
			particulasMaoEsquerda.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	void Update()
	{
		// While frozen, the animation is stopped every frame, and neither temporizador nor the
		// state machine is updated.
		if (congelado)
		{
			modelo.GetComponent<Animation>().Stop();
			return;
		}

		if (GameObject.FindGameObjectWithTag("Base") != null)
		{
			// When the base dies the boss removes itself without adding to chefoesMortos, which
			// only Dano does.
			if (GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().EstaVivo == false)
			{
				Destruir();
				return;
			}
		}

		// Fields start at estado Parado and modoAnimacao EsperarTempo with tempoEspera 0, so the
		// first transition comes through the timer branch.
		switch (modoAnimacao)
		{
			case ChefaoAnimacao.EsperarTempo:
				temporizador.Atualizar();
				if (temporizador.TempoAtingido(tempoEspera))
				{
					temporizador.Reiniciar();
					gerarProximoEstado();
					gerarEstadoAtual();
				}
				break;
			case ChefaoAnimacao.AcabarAnimacao:
				// This check runs before the replay below, so the next state is chosen in the same
				// frame the clip ends; if the replay ran first, the clip would restart and its end
				// would never be seen.
				if (!modelo.animation.isPlaying)
				{
					gerarProximoEstado();
					gerarEstadoAtual();
				}
				break;
		}

		// Restarting the current clip whenever it is not playing is what keeps states like parado
		// and andando animating continuously.
		if (!modelo.animation.IsPlaying(nomeAnimacao))
		{
			modelo.animation.Play(nomeAnimacao);
		}
	}

	private void gerarProximoEstado()
	{
		// Until perimetroAtingido is set, the boss keeps walking whatever its state. Once set,
		// states cycle Parado, Andando, Atacando, AtacandoLoop, AtacandoVoltando and back to
		// Parado, with the hand effects on from Atacando through AtacandoLoop.
		if (perimetroAtingido == false)
		{
			estado = ChefaoEstado.Andando;
			return;
		}

		switch (estado)
		{
			case ChefaoEstado.Parado:
				estado = ChefaoEstado.Andando;
				break;
			case ChefaoEstado.Andando:
				estado = ChefaoEstado.Atacando;
				if (particulasMaoDireita != null)
				{
					Funcoes.AtivarParticulas(particulasMaoDireita);
				}
				if (particulasMaoEsquerda != null)
				{
					Funcoes.AtivarParticulas(particulasMaoEsquerda);
				}
				break;
			case ChefaoEstado.Atacando:
				estado = ChefaoEstado.AtacandoLoop;
				break;
			case ChefaoEstado.AtacandoLoop:
				estado = ChefaoEstado.AtacandoVoltando;
				if (particulasMaoDireita != null)
				{
					Funcoes.DesativarParticulas(particulasMaoDireita);
				}
				if (particulasMaoEsquerda != null)
				{
					Funcoes.DesativarParticulas(particulasMaoEsquerda);
				}
				break;
			case ChefaoEstado.AtacandoVoltando:
				estado = ChefaoEstado.Parado;
				break;
		}
	}

	private void gerarEstadoAtual()
	{
		// The path follower is enabled only in Andando, so the boss moves only while walking.
		switch (estado)
		{
			case ChefaoEstado.Parado:
				ataqueInvocado = false;
				nomeAnimacao = "parado";
				modoAnimacao = ChefaoAnimacao.EsperarTempo;
				gameObject.GetComponent<CaminhoSeguidor>().enabled = false;
				break;

			case ChefaoEstado.Andando:
				ataqueInvocado = false;
				nomeAnimacao = "andando";
				modoAnimacao = ChefaoAnimacao.EsperarTempo;
				gameObject.GetComponent<CaminhoSeguidor>().enabled = true;
				break;

			case ChefaoEstado.Atacando:
				ataqueInvocado = false;
				nomeAnimacao = "atacando";
				modoAnimacao = ChefaoAnimacao.AcabarAnimacao;
				// With AcabarAnimacao, Atacando and AtacandoVoltando last exactly one playthrough
				// of their clip.
				tempoEspera = 0;
				gameObject.GetComponent<CaminhoSeguidor>().enabled = false;
				break;

			case ChefaoEstado.AtacandoLoop:
				nomeAnimacao = "atacando-loop";
				modoAnimacao = ChefaoAnimacao.EsperarTempo;
				gameObject.GetComponent<CaminhoSeguidor>().enabled = false;
				// The loop lasts as long as the summoning batch: with the defaults, 1 enemy times
				// 8 seconds gives 8.
				tempoEspera = calcularTempoEsperaInvocando();
				if (!ataqueInvocado)
				{
					ataqueInvocado = true;
					StartCoroutine(instanciarInimigos());
				}
				break;

			case ChefaoEstado.AtacandoVoltando:
				ataqueInvocado = false;
				nomeAnimacao = "atacando-voltando";
				modoAnimacao = ChefaoAnimacao.AcabarAnimacao;
				tempoEspera = 0;
				gameObject.GetComponent<CaminhoSeguidor>().enabled = false;
				break;

			default:
				Debug.LogError("Erro ao achar animacao para o estado " + estado);
				nomeAnimacao = "parado";
				modoAnimacao = ChefaoAnimacao.EsperarTempo;
				gameObject.GetComponent<CaminhoSeguidor>().enabled = false;
				break;
		}

		// This runs after the state switch, so these fixed waits override the values set above: a
		// Zatora stands for 7 and walks for 6 before the next transition.
		switch (tipo)
		{
			case ChefaoTipo.Zatora:
				switch (estado)
				{
					case ChefaoEstado.Parado: tempoEspera = 7; break;
					case ChefaoEstado.Andando: tempoEspera = 6; break;
				}
				break;

			default:
				Debug.LogError("Nao ha tempo configuracao de gerarEstadoAtual() para o chefao do tipo " + tipo.ToString());
				break;
		}
	}

	private IEnumerator instanciarInimigos()
	{
		// Nothing is spawned when the count is 0, the enemy type is invalid or the prefab is
		// missing.
		if (inimigosParaGerar == 0)
		{
			yield break;
		}
		if (inimigoTipo == Inimigo.InimigoTipo._invalido)
		{
			Debug.LogError("Inimigo de tipo invalido !");
			yield break;
		}
		if (inimigoPrefab == null)
		{
			Debug.LogError("Prefab do inimigo nao foi encontrado !");
			yield break;
		}

		// One ground effect marks the summoning spot for the whole batch, placed at the point
		// CaminhoSeguidor.EncontrarMaisPerto returns. It is faded out with a 5 argument once the
		// last enemy has been started.
		GameObject pem = (GameObject)Instantiate(particulasChaoInvocando, GetComponent<CaminhoSeguidor>().EncontrarMaisPerto.transform.position, new Quaternion());
		particulasChaoInvocandoInstancia = pem;
		pem.transform.position = Funcoes.ChaoParaParticulas(pem);

		nascimentoIndice = 0;

		// Each enemy gets the next index (1, 2, 3...) and is followed by a wait of
		// tempoEntreInimigos. For example, 3 enemies at 8 seconds take 24 seconds, the same as
		// calcularTempoEsperaInvocando.
		for (int i = 1; i <= inimigosParaGerar; i++)
		{
			nascimentoIndice += 1;
			StartCoroutine(instanciarInimigo());
			yield return new WaitForSeconds(tempoEntreInimigos);
		}

		Funcoes.DesativarParticulas(pem, 5);
		yield return null;
	}

	private IEnumerator instanciarInimigo()
	{
		// An enemy that falls due while the boss is frozen is skipped, not delayed; the batch loop
		// still counts it.
		if (congelado == false)
		{
			GameObject pem = null;
			GameObject posicao = GetComponent<CaminhoSeguidor>().EncontrarMaisPerto;

			if (particulasNascimento != null)
			{
				pem = (GameObject)Instantiate(particulasNascimento, posicao.transform.position, posicao.transform.rotation);
				pem.name = "z-chefao-particulaNascimento";
				Funcoes.AtivarParticulas(pem);
			}

			gameObject.GetComponent<AudioSource>().clip = somNascimento;
			gameObject.GetComponent<AudioSource>().Play();
			// The enemy appears half a second after the birth effect and sound. Its name reads
			// nascimentoIndice after this wait, so it carries its own number only while
			// tempoEntreInimigos is longer than half a second.
			yield return new WaitForSeconds(0.5f);

			// Type and the summoned flag are set before Inicializar, and the path is assigned
			// before AcharCaminhoMaisProximo and activation. Destruir later uses the flag to find
			// these enemies.
			GameObject inimigo = (GameObject)Instantiate(inimigoPrefab, posicao.transform.position, posicao.transform.rotation);
			inimigo.name = "z-sub-inimigo-" + nascimentoIndice;
			inimigo.GetComponent<Inimigo>().tipo = inimigoTipo;
			inimigo.GetComponent<Inimigo>().invocadoPorChefao = true;

			inimigo.GetComponent<Inimigo>().Inicializar();
			inimigo.GetComponent<CaminhoSeguidor>().caminho = inimigoCaminho;
			inimigo.GetComponent<CaminhoSeguidor>().enabled = true;
			inimigo.GetComponent<Inimigo>().AcharCaminhoMaisProximo();
			inimigo.SetActive(true);
		}
		yield return null;
	}

	private IEnumerator AnimarAguardar(float f)
	{
		yield return new WaitForSeconds(f);
	}

	public void Congelar()
	{
		Congelar(0);
	}

	public void Congelar(int tempoAdicional)
	{
		// Records whether the path follower was running and whether either hand effect was active,
		// so that Descongelar restores exactly those.
		congelado = true;
		congelarParticulas = false;
		congelarCaminhoSeguidor = GetComponent<CaminhoSeguidor>().enabled;
		GetComponent<CaminhoSeguidor>().enabled = false;
		if (particulasMaoDireita != null)
		{
			if (Funcoes.ParticulasEstaoAtivas(particulasMaoDireita))
			{
				congelarParticulas = true;
			}
			Funcoes.DesativarParticulas(particulasMaoDireita);
		}
		if (particulasMaoEsquerda != null)
		{
			if (Funcoes.ParticulasEstaoAtivas(particulasMaoEsquerda))
			{
				congelarParticulas = true;
			}
			Funcoes.DesativarParticulas(particulasMaoEsquerda);
		}
	
		if (gameObject.GetComponentInChildren<Animation>() != null)
		{
			modelo.GetComponent<Animation>().Stop();
		}

		// Any earlier ice cube is removed first, so a repeated freeze leaves only one. The new
		// cube is one unit larger than the model on each axis, e.g. scale (2,2,2) gives (3,3,3),
		// and is parented to the boss so it goes when the boss is destroyed.
		Destroy(cubogelo);
		cubogelo = (GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().modeloImpacto.gelo, modelo.transform.position, gameObject.transform.localRotation);
		cubogelo.transform.localScale = modelo.transform.localScale + new Vector3(1, 1, 1);
		cubogelo.name = "z-cubogelo-" + name;
		cubogelo.transform.parent = transform;

		// Descongelar is called by name after the combined delay.
		Invoke("Descongelar", tempocongelado + tempoAdicional);
	}

	public void Descongelar()
	{
		Destroy(cubogelo);
		if (congelarCaminhoSeguidor)
		{
			GetComponent<CaminhoSeguidor>().enabled = true;
		}
		if (gameObject.GetComponentInChildren<Animation>() != null)
		{
			modelo.GetComponent<Animation>().Play();
		}
		if (particulasMaoEsquerda != null && congelarParticulas)
		{
			Funcoes.AtivarParticulas(particulasMaoEsquerda);
		}
		if (particulasMaoDireita != null && congelarParticulas)
		{
			Funcoes.AtivarParticulas(particulasMaoDireita);
		}
		congelado = false;
		congelarCaminhoSeguidor = false;
		congelarParticulas = false;

	}

	public void Dano(int fator)
	{
		// The destruido flag stops hits that arrive after the killing one from counting the boss
		// twice in chefoesMortos before the object is gone.
		if (destruido)
		{
			return;
		}
		gameObject.GetComponent<BarraEnergia>().energia -= fator;

		if (gameObject.GetComponent<BarraEnergia>().EstaVivo == false)
		{
			GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().chefoesMortos += 1;
			Destruir();
		}
	}

	private void Destruir()
	{
		destruido = true;
		
		if (particulasChaoInvocandoInstancia != null)
		{
			Destroy(particulasChaoInvocandoInstancia);
		}

		// Kills every tagged enemy whose invocadoPorChefao is set, including any summoned by other
		// bosses, and then the boss itself.
		GameObject[] inimigos = GameObject.FindGameObjectsWithTag("Inimigo");

		foreach (GameObject item in inimigos)
		{
			if (item.GetComponent<Inimigo>().invocadoPorChefao == true)
			{
				item.GetComponent<Inimigo>().Matar();
			}
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Total length of a summoning batch in seconds, matching the waits in instanciarInimigos.
	/// </summary>
	private int calcularTempoEsperaInvocando()
	{
		return inimigosParaGerar * tempoEntreInimigos;
	}
}
