/*
 * Runs one placed tower in a Unity tower-defense scene. Instanciar picks the active model set from
 * tipo, destroys the other sets and fixes the fire timing, the experience thresholds and the range
 * scale; Update then runs every frame once nasceu is set. Firing is a two-step cycle that shares
 * tiroPrefab and the pronto, atirando and olharTravar flags: AtirarGerarTiro spawns a shot
 * parented to the emitter and sets pronto, and Atirar configures and releases that shot and
 * schedules the next spawn with Invoke. Experience collects in the BarraEnergia component and
 * aumentarNivel promotes the tower up to NIVEIS. Special upgrades switch Atual to another
 * structure, and sword and ice towers keep soldier objects in soldadoItem.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Estruturas;

public class Torre : MonoBehaviour
{

    /// <summary>
    /// Seconds, as rounded by Mathf.RoundToInt, that a selected tower waits before the level-up
    /// emitter starts. Because the check is "greater than", the rounded value must reach 4, which
    /// happens once the timer reaches 3.5 seconds.
    /// </summary>
    private int TEMPO_PARA_UPAR = 3;
    /// <summary>
    /// Seconds between each +10 experience grant while the level-up emitter runs. Owned shop items
    /// 17 or 18 lower the threshold by 1 or 2 in Update.
    /// </summary>
    private int TEMPO_ENTRE_UPAR = 7;
    /// <summary>
    /// A frozen tower thaws once its rounded frozen time goes above this value, which happens at
    /// about 20.5 seconds.
    /// </summary>
    private int TEMPO_PARA_DESCONGELAR = 20;
    /// <summary>
    /// Idle seconds before a rotatable tower with no target turns toward a random compass
    /// direction. Awake overwrites the initial value with a random integer from 4 to 8.
    /// </summary>
    private int TEMPO_PARA_OLHAR_ALEATORIO = 5;

    /// <summary>
    /// Maximum distance, in world units, between the pending cannon shot and the target. The cannon
    /// fires only inside this range, and Atirar also uses the distance as the cannon shot's speed
    /// when it is within this range.
    /// </summary>
    private float DISTANCIA_TIRO_CANHAO = 2.5f;

    /// <summary>
    /// Primary target. alvo2 and alvo3 are extra targets and are only fired at when MultiplosAlvos
    /// is true, which is only for the raio type.
    /// </summary>
    public GameObject alvo;
    public GameObject alvo2;
    public GameObject alvo3;
    /// <summary>
    /// Shot instance currently waiting at the emitter. AtirarGerarTiro creates it and Atirar
    /// releases it. tiroPrefab1 and tiroPrefab2 are only filled for ice towers with the tipo1
    /// special, which fire two extra shots from the tiro1 and tiro2 emitters.
    /// </summary>
    private GameObject tiroPrefab;
    private GameObject tiroPrefab1;
    private GameObject tiroPrefab2;

    /// <summary>
    /// Delay before Atirou clears atirando. It is set from TempoEsperaEntreTiros in Instanciar, so
    /// it acts as the cooldown between shots.
    /// </summary>
    private float tempoEsperaAposAtirar;
    /// <summary>
    /// Delay after a shot before OlharDestravar lets Olhar rotate the turret again.
    /// </summary>
    private float tempoEsperaTravarOlhar;
    /// <summary>
    /// True when a shot is spawned and waiting to be fired. AtirarGerarTiro sets it, and Atirar
    /// clears it whenever it actually fires. Update will not fire without it.
    /// </summary>
    private bool pronto;
    private bool olharTravar;
    /// <summary>
    /// True from the moment of firing until the Atirou invoke runs, which blocks a new shot during
    /// the cooldown.
    /// </summary>
    private bool atirando;
    private bool alvoEmLinha;
    private float velocidadeRotacaoTorre = 5f;

    /// <summary>
    /// Experience needed to leave each level, indexed by nivel (1 to NIVEIS). The array has NIVEIS
    /// + 2 slots, so index 0 and the last index are never filled by Instanciar. Every entry is zero
    /// until Instanciar runs.
    /// </summary>
    private int[] nivelMaximo;
    /// <summary>
    /// Accumulated seconds for the level-up countdown. It is reset to zero each time experience is
    /// granted and whenever the tower is selected or deselected.
    /// </summary>
    private float timer;
    private float timerCongelada;
    private int segundos;
    private int segundosCongelada;

    private int tirosDisparados;
    /// <summary>
    /// Random shot period for specials, set in Awake to 3 or 4, because Random.Range with integers
    /// excludes its upper bound. A shot is spawned as special whenever tirosDisparados is a
    /// multiple of this value.
    /// </summary>
    private int TIROS_PARA_ESPECIAL;
    /// <summary>
    /// Keeps the global count of max-level towers from being increased more than once by this
    /// tower.
    /// </summary>
    private bool torreMaximoComputado;
    /// <summary>
    /// Set when a soldier slot is cleared. The Timer callbacks only respawn soldiers while this is
    /// true.
    /// </summary>
    private bool temSoldadoParaReviver;

    public TorreEspecial especial;
    public TorreBaseEstrutura torreBase;
    /// <summary>
    /// Model and shot set chosen by Instanciar from tipo. Atual, texture swaps and special unlocks
    /// all read through it, so those members need Instanciar to have run first.
    /// </summary>
    private TorreEstrutura estaTorre = null;
    public TorreEstrutura canhao;
    public TorreEstrutura gelador;
    public TorreEstrutura arco;
    public TorreEstrutura raio;
    public TorreEstrutura espada;
    public TorreEstrutura caldeirao;
    public SoldadoItems soldadoItem;
    public TorreTipo tipo;
    public GameObject arvore;
    public GameObject area;
    public AudioClip levelup;
    public ParticleEmitter upando;
    public bool selecionado;
    public bool nasceu;
    public int nivel;
    public Texture2D torreNivel1, torreNivel2, torreNivel3, torreNivelEspecial;
    public bool congelada;
    public Inimigo.InimigoTipo congeladaPorQuem;
    public GameObject MorteiroCaminho;
    public bool torreNivelVisivel = true;

    /// <summary>
    /// Idle timer for the random look-around. Olhar and Atirar restart it whenever there is a
    /// target, so the random turn only starts after the tower has been idle long enough.
    /// </summary>
    private Estruturas.Temporizador timerParado = new Temporizador();
    /// <summary>
    /// Direction the idle turret turns toward. Olhar also stores the last target direction here, so
    /// a tower that loses its target keeps facing where the target was until a random direction
    /// replaces it.
    /// </summary>
    private Vector3 vetorParado = new Vector3();

    public enum TorreTipo { _invalido, canhao, arco, gelo, raio, espada, caldeirao };
    public enum TorreEspecial { _invalido, tipo1, tipo2 };
    /// <summary>
    /// Highest normal level. It bounds level-ups, hides the energy bar at the top level and sizes
    /// nivelMaximo.
    /// </summary>
    public static int NIVEIS = 3;


    /* Func. Nativas =============== */
    private void Awake()
    {
        // Towers start at level 1, which is the first index of nivelMaximo that Instanciar fills.
        nivel = 1;
        nivelMaximo = new int[NIVEIS + 2];
        TIROS_PARA_ESPECIAL = UnityEngine.Random.Range(3, 5);
        TEMPO_PARA_OLHAR_ALEATORIO = UnityEngine.Random.Range(4, 9);
    }

    // Update is called once per frame
    void Update()
    {


        // Nothing runs until nasceu is set. Before that point nivelMaximo may still be all zero,
        // and the energy check below would then promote the tower at once.
        if (!nasceu)
            return;

        // Promote once the energy bar reaches the threshold for the current level. For example, an
        // arco tower at level 1 with 80 energy moves to level 2, and aumentarNivel resets the
        // energy to 0.
        if (this.gameObject.GetComponent<BarraEnergia>().energia >= nivelMaximo[nivel])
        {
            aumentarNivel();
        }

        // A frozen tower does not turn toward its target.
        if (alvo != null && !congelada)
        {
            Olhar();
        }

        // Invisible enemies and bosses are dropped as targets. The null test comes first because
        // alvoInvisivel reads components from alvo.
        if (alvo != null && alvoInvisivel())
        {
            alvo = null;
        }


        // Olhar aleatoriamente quando estiver parado sem alvo
        if (Rotacionavel && pronto && alvo == null)
        {
            // Every TEMPO_PARA_OLHAR_ALEATORIO idle seconds, pick one of four compass directions.
            // Random.Range(1, 5) returns 1 to 4, so every result matches one of the cases.
            if (timerParado.TempoAtingido(TEMPO_PARA_OLHAR_ALEATORIO))
            {
                timerParado.Reiniciar();
                vetorParado = new Vector3();
                switch (UnityEngine.Random.Range(1, 5))
                {
                    case 1:
                        vetorParado = Vector3.forward;
                        break;
                    case 2:
                        vetorParado = Vector3.right;
                        break;
                    case 3:
                        vetorParado = Vector3.back;
                        break;
                    case 4:
                        vetorParado = Vector3.left;
                        break;
                }
                // Aguardando is false on the frame a new direction is chosen and true while the
                // timer counts down. The timer is then advanced, and OlharParado eases the turret
                // toward vetorParado.
                timerParado.Aguardando = false;
            }
            else
            {
                timerParado.Aguardando = true;
            }
            timerParado.Atualizar();
            OlharParado();
        }


        // Emitter particles follow the shot mode. In Loop mode they always run, in Atirando mode
        // they run only while there is a target, and in any other case they are switched off.
        if (Atual.tiro.modo == Estruturas.TiroEstruturaComum.TiroParticulasGerandoTiro.Loop)
        {
            Atual.tiro.AtivarParticulasGerando();
        }
        else if (Atual.tiro.modo == Estruturas.TiroEstruturaComum.TiroParticulasGerandoTiro.Atirando && this.alvo != null)
        {
            Atual.tiro.AtivarParticulasGerando();
        }
        else
        {
            Atual.tiro.DesativarParticulasGerando();
        }


        if (tipo == TorreTipo.gelo)
        {
            // Ice towers with the second special get the respawn timer. After the first frame the
            // Timer is enabled, so this branch does not subscribe Geladao_OnTimer again while the
            // Timer stays enabled.
            if (especial == TorreEspecial.tipo2 && !this.GetComponent<Timer>().enabled)
            {
                this.GetComponent<Timer>().enabled = true;
                this.GetComponent<Timer>().segundos = 40;
                this.GetComponent<Timer>().OnTimer += new Timer.OnTimerEventHandler(Geladao_OnTimer);
            }
        }


        // Fire only when a shot is spawned (pronto), the cooldown has passed (!atirando), there is
        // a target and the tower is not frozen.
        if (pronto && !atirando && alvo != null && !congelada)
        {
            // The cannon has two extra gates: the target must be within DISTANCIA_TIRO_CANHAO of
            // the pending shot, and the turret must face it within 45 degrees. Until then it only
            // keeps turning.
            if (tipo == TorreTipo.canhao)
            {
                if (AlvoDistanciaAceitavel())
                {
                    if (!OlharEstaAlinhado())
                    {
                        Olhar();
                    }
                    else
                    {
                        Atirar();
                    }
                }
            }
            else
            {
                // The primary shot goes through Atirar(), which counts it in tirosDisparados. For
                // the raio type each extra target first gets a freshly spawned shot, because
                // Atirar releases the current tiroPrefab and the next shot would otherwise only be
                // spawned a second later.
                Atirar();
                if (MultiplosAlvos)
                {
                    if (alvo2 != null)
                    {
                        AtirarGerarTiro();
                        Atirar(alvo2);
                    }
                    if (alvo3 != null)
                    {
                        AtirarGerarTiro();
                        Atirar(alvo3);
                    }
                }
            }


        }

        // Sword towers force every living soldier's pronto flag on each frame.
        if (tipo == TorreTipo.espada  && nasceu)
        {
            // Verificar se o soldado tem de pé ativado, caso contrário ativar.
            foreach (GameObject soldado in soldadoItem.soldados)
            {
                if (soldado != null)
                {
                    if (!soldado.GetComponent<Soldado>().pronto)
                    {
                        soldado.GetComponent<Soldado>().pronto = true;
                    }
                }
            }
        }

        // The upgrade countdown runs only below the top level and only when MundoAtual currently
        // allows this type to reach the next level.
        if (nasceu && nivel < NIVEIS && UpgradeEstaLiberado)
        {
            // Phase one: a selected tower counts up to TEMPO_PARA_UPAR, then starts the level-up
            // emitter and its sound and hides the selector. The timer is not reset here, so phase
            // two carries on from about 3.5 seconds.
            if (!upando.emit && selecionado)
            {
                timer += Time.deltaTime;
                segundos = Mathf.RoundToInt(timer % 60);
                if (segundos > TEMPO_PARA_UPAR)
                {
                    upando.emit = true;
                    upando.GetComponentInChildren<AudioSource>().Play();
                    this.GetComponent<Seletor>().Esconder();
                }
            }

            // Phase two runs whether or not the tower is still selected. Each time the rounded
            // time goes above TEMPO_ENTRE_UPAR minus the shop bonus, the tower gains 10 experience
            // and the timer restarts. With no bonus the first grant comes near 7.5 seconds after
            // selection and later grants every 7.5 seconds.
            if (upando.emit)
            {
                timer += Time.deltaTime;
                segundos = Mathf.RoundToInt(timer % 60);

                // Item 18 is checked after item 17, so owning both gives a bonus of 2, not 3.
                int bonificacaoTempoTorre = 0;
                if (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().checarJogo && GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(17))
                {
                    bonificacaoTempoTorre = 1;
                }
                if (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().checarJogo && GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(18))
                {
                    bonificacaoTempoTorre = 2;
                }

                if (segundos > TEMPO_ENTRE_UPAR - bonificacaoTempoTorre)
                {
                    timer = 0;
                    segundos = 0;
                    aumentarXP();
                }
            }
            
        }


        // A frozen tower thaws about 20.5 seconds after being frozen, and its tint is reset to
        // white.
        if (congelada)
        {
            timerCongelada += Time.deltaTime;
            segundosCongelada = Mathf.RoundToInt(timerCongelada % 60);
            if (segundosCongelada > TEMPO_PARA_DESCONGELAR)
            {
                mudarCor(Color.white);
                congelada = false;
                timerCongelada = 0;
                segundosCongelada = 0;
            }
        }
        else
        {
            // When congelada was cleared outside this method while the count was running, the tint
            // and the counters are still reset here.
            if (segundosCongelada > 0)
            {
                mudarCor(Color.white);
                timerCongelada = 0;
                segundosCongelada = 0;
            }
        }
    }

    /// <summary>
    /// Returns the invisible flag from an Inimigo component, or else from a Chefao component.
    /// Targets with neither component count as visible.
    /// </summary>
    private bool alvoInvisivel()
    {
        if (alvo.GetComponent<Inimigo>() != null)
        {
            return alvo.GetComponent<Inimigo>().invisivel;
        }
        if (alvo.GetComponent<Chefao>() != null)
        {
            return alvo.GetComponent<Chefao>().invisivel;
        }
        return false;
        
    }



    /// <summary>
    /// True when a special is unlocked and the shot count is a multiple of TIROS_PARA_ESPECIAL. A
    /// count of 0 counts as a multiple. AtirarGerarTiro reads this value when it builds a shot,
    /// after Atirar() has already counted the previous shot. With a period of 3, the shot spawned
    /// after the third firing is special.
    /// </summary>
    public bool GerarTiroEspecial
    {
        get
        {
            if (especial == TorreEspecial._invalido)
            {
                return false;
            }

            if (tirosDisparados % TIROS_PARA_ESPECIAL == 0)
            {
                return true;
            }

            return false;
        }
    }


    /// <summary>
    /// Puts the tower in its unselected state: blinking stops, the level-up emitter and its sound
    /// stop, the energy bar is hidden, the upgrade countdown is cleared and the range area is
    /// hidden.
    /// </summary>
    public void Reinicializar()
    {
        this.gameObject.GetComponent<MeshBlink>().ResetColor();
        this.gameObject.GetComponent<MeshBlink>().enabled = false;
        this.upando.emit = false;
        this.upando.GetComponent<AudioSource>().Stop();
        this.gameObject.GetComponent<BarraEnergia>().exibir = false;

        this.timer = 0;
        this.segundos = 0;
        this.selecionado = false;
        this.area.renderer.enabled = false;
        this.area.GetComponent<MeshRotacionador>().enabled = false;
    }


    /// <summary>
    /// Selects the tower: it starts blinking, shows the range area and shows the energy bar only
    /// below the top level. Setting selecionado here is what lets Update start the upgrade
    /// countdown, and the countdown starts from zero.
    /// </summary>
    public void Inicializar()
    {
        this.gameObject.GetComponent<MeshBlink>().enabled = true;
        this.upando.emit = false;
        this.upando.GetComponent<AudioSource>().Stop();
        this.gameObject.GetComponent<BarraEnergia>().exibir = nivel < NIVEIS;

        this.timer = 0;
        this.segundos = 0;
        this.selecionado = true;
        this.area.renderer.enabled = true;
        this.area.GetComponent<MeshRotacionador>().enabled = true;

        this.GetComponent<Seletor>().Esconder();
    }



    /// <summary>
    /// Selection as the blink component sees it. Selecionar and Deselecionar change this without
    /// touching selecionado, which is the flag Update reads.
    /// </summary>
    public bool Selecionado
    {
        get
        {
            return this.gameObject.GetComponent<MeshBlink>().enabled;
        }
    }


    /// <summary>
    /// Fills every empty soldier slot i with a new skeleton soldier. It spawns at
    /// emptyNascimento[i] raised by 0.2 units, is parented to this tower, and guards
    /// emptyGuarda[i]. Both point arrays need at least as many entries as soldadoItem.soldados.
    /// Occupied slots are left alone.
    /// </summary>
    public void GerarSoldado()
    {
        // Verificar se pode gerar soldado
        for (int i = 0; i < soldadoItem.soldados.Length; i++)
        {
            if (soldadoItem.soldados[i] == null)
            {

                GameObject soldadoTmp = (GameObject)UnityEngine.Object.Instantiate(
                    GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().soldadoPrefab,
                    soldadoItem.emptyNascimento[i].transform.position,
                    new Quaternion()
                    );

                soldadoTmp.name = "soldado-" + i;
                soldadoTmp.SetActive(true);

                soldadoTmp.transform.parent = this.transform;
                soldadoTmp.transform.position = soldadoItem.emptyNascimento[i].transform.position + new Vector3(0, 0.2f, 0);
                soldadoTmp.GetComponent<Soldado>().torreMae = this.gameObject;
                soldadoTmp.GetComponent<Soldado>().pontoNascimento = soldadoItem.emptyNascimento[i];
                soldadoTmp.GetComponent<Soldado>().pontoGuarda = soldadoItem.emptyGuarda[i];
                soldadoTmp.GetComponent<Soldado>().tipo = Soldado.SoldadoTipo.Caveira;
                soldadoTmp.GetComponent<Soldado>().Inicializar();

                soldadoItem.soldados[i] = soldadoTmp;
            }
        }

        temSoldadoParaReviver = false;
    }


    /// <summary>
    /// Spawns the ice giant into slot 0 only. Slot 0 of soldadosGuarda is used as both its spawn
    /// and its guard point, it is raised by 1 unit and marked ready straight away. The revive flag
    /// is cleared even when slot 0 was already occupied.
    /// </summary>
    public void GerarGeladao()
    {
        // Verificar se pode gerar soldado
        int i = 0;
        if (soldadoItem.soldados[i] == null)
        {

            GameObject soldadoTmp = (GameObject)UnityEngine.Object.Instantiate(
                GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>().geladaoPrefab,
                soldadoItem.soldadosGuarda[i].transform.position,
                new Quaternion()
            );

            soldadoTmp.name = "geladao-" + i;
            soldadoTmp.SetActive(true);

            soldadoTmp.transform.parent = this.transform;
            soldadoTmp.transform.position = soldadoItem.soldadosGuarda[i].transform.position + new Vector3(0, 1, 0);
            soldadoTmp.GetComponent<Soldado>().torreMae = this.gameObject;
            soldadoTmp.GetComponent<Soldado>().pontoNascimento = soldadoItem.soldadosGuarda[i];
            soldadoTmp.GetComponent<Soldado>().pontoGuarda = soldadoItem.soldadosGuarda[i];
            soldadoTmp.GetComponent<Soldado>().pronto = true;
            soldadoTmp.GetComponent<Soldado>().tipo = Soldado.SoldadoTipo.Geladao;
            soldadoTmp.GetComponent<Soldado>().Inicializar();

            soldadoItem.soldados[i] = soldadoTmp;
        }

        temSoldadoParaReviver = false;
    }


    /// <summary>
    /// Clears the slot that holds g and flags a respawn for the next Timer callback. Only the first
    /// matching slot is cleared, and an object that is not found changes nothing.
    /// </summary>
    public void DestruirSoldado(GameObject g)
    {
        for (int i = 0; i < soldadoItem.soldados.Length; i++)
        {
            if (soldadoItem.soldados[i] != null && soldadoItem.soldados[i].Equals(g))
            {
                temSoldadoParaReviver = true;
                soldadoItem.soldados[i] = null;
                return;
            }
        }
    }

    public void Selecionar()
    {
        if (!this.gameObject.GetComponent<MeshBlink>().enabled)
        {
            this.gameObject.GetComponent<MeshBlink>().enabled = true;
        }
    }

    public void Deselecionar()
    {
        if (this.gameObject.GetComponent<MeshBlink>().enabled)
        {
            this.gameObject.GetComponent<MeshBlink>().ResetColor();
            this.gameObject.GetComponent<MeshBlink>().enabled = false;
        }
    }

    public bool PodeAtirar
    {
        get
        {
            return pronto;
        }
    }


    /// <summary>
    /// Seconds of cooldown per tower type. Instanciar copies this into tempoEsperaAposAtirar. The
    /// _invalido type gets 0.
    /// </summary>
    public float TempoEsperaEntreTiros
    {
        get
        {
            switch (tipo)
            {
                case TorreTipo.arco:
                    return 3f;
                case TorreTipo.caldeirao:
                    return 12f;
                case TorreTipo.canhao:
                    return 6f;
                case TorreTipo.espada:
                    return 15f;
                case TorreTipo.gelo:
                    return 5f;
                case TorreTipo.raio:
                    return 9f;
            }
            return 0f;
        }
    }

    /// <summary>
    /// Range label per type for display. The _invalido type gets an empty string.
    /// </summary>
    public string Range
    {
        get
        {
            switch (this.tipo)
            {
                case TorreTipo.arco:
                    return "High";
                case TorreTipo.caldeirao:
                    return "Low";
                case TorreTipo.canhao:
                    return "Low";
                case TorreTipo.espada:
                    return "Low";
                case TorreTipo.gelo:
                    return "Low";
                case TorreTipo.raio:
                    return "Medium";
            }
            return string.Empty;
        }
    }

    


    /// <summary>
    /// Sets the tower up from tipo and must run before the tower fires or levels up. It hides the
    /// build-site tree, keeps only the matching model set and destroys the other five. It also
    /// fills the level thresholds, scales the range area, sets up shots and textures, and spawns
    /// the first shot after one second.
    /// </summary>
    public void Instanciar()
    {

        // Configurar a Arvore
        this.arvore.SetActive(false);


        // Determinar o tipo de torre
        switch (tipo)
        {
            // arco and canhao keep torreBase, and every other type also destroys it.
            case TorreTipo.arco:
                this.estaTorre = this.arco;
                this.canhao.Destruir();
                this.gelador.Destruir();
                this.raio.Destruir();
                this.espada.Destruir();
                this.caldeirao.Destruir();

                this.tempoEsperaAposAtirar = TempoEsperaEntreTiros; ;
                this.tempoEsperaTravarOlhar = 0.3f;
                // Experience needed to leave levels 1, 2 and 3. These thresholds are read back by
                // index nivel.
                nivelMaximo[1] = 80;
                nivelMaximo[2] = 120;
                nivelMaximo[3] = 200;
                this.DimensionarArea(0.7f);
                break;
            case TorreTipo.caldeirao:
                this.estaTorre = this.caldeirao;
                this.canhao.Destruir();
                this.arco.Destruir();
                this.gelador.Destruir();
                this.raio.Destruir();
                this.espada.Destruir();
                this.torreBase.Destruir();

                this.tempoEsperaAposAtirar = TempoEsperaEntreTiros; ;
                this.tempoEsperaTravarOlhar = 0.3f;
                nivelMaximo[1] = 250;
                nivelMaximo[2] = 300;
                nivelMaximo[3] = 350;
                this.DimensionarArea(0.4f);
                break;
            case TorreTipo.canhao:
                this.estaTorre = this.canhao;
                this.gelador.Destruir();
                this.arco.Destruir();
                this.raio.Destruir();
                this.espada.Destruir();
                this.caldeirao.Destruir();

                this.tempoEsperaAposAtirar = TempoEsperaEntreTiros; ;
                this.tempoEsperaTravarOlhar = 0.2f;
                nivelMaximo[1] = 130;
                nivelMaximo[2] = 150;
                nivelMaximo[3] = 200;
                this.DimensionarArea(0.5f);
                break;
            case TorreTipo.gelo:
                this.estaTorre = this.gelador;
                this.canhao.Destruir();
                this.arco.Destruir();
                this.raio.Destruir();
                this.espada.Destruir();
                this.caldeirao.Destruir();
                this.torreBase.Destruir();

                this.tempoEsperaAposAtirar = TempoEsperaEntreTiros; ;
                this.tempoEsperaTravarOlhar = 0.3f;
                nivelMaximo[1] = 70;
                nivelMaximo[2] = 140;
                nivelMaximo[3] = 190;
                this.DimensionarArea(0.9f);

                // Desativar Empty para quando a torre nasce
                estaTorre.particulasGerandoTiro.SetActive(false);

                // Encolher nascimento e guarda
                for (int i = 0; i < soldadoItem.emptyGuarda.Length; i++)
                {
                    float rate = 0.08f;
                    
                    Funcoes.TransformIncrementarPosicao(
                        soldadoItem.emptyGuarda[i].gameObject,
                        0,
                        rate
                    );

                    Funcoes.TransformIncrementarPosicao(
                        soldadoItem.soldadosGuarda[i].gameObject,
                        0,
                        rate
                    );
                }
                break;
            case TorreTipo.espada:
                this.estaTorre = this.espada;
                this.canhao.Destruir();
                this.arco.Destruir();
                this.gelador.Destruir();
                this.raio.Destruir();
                this.caldeirao.Destruir();
                this.torreBase.Destruir();
                
                this.tempoEsperaAposAtirar = TempoEsperaEntreTiros; ;
                this.tempoEsperaTravarOlhar = 0.3f;
                nivelMaximo[1] = 100;
                nivelMaximo[2] = 120;
                nivelMaximo[3] = 140;
                this.DimensionarArea(0.3f);
                // The Timer calls Espada_OnTimer every 10 seconds, which respawns soldiers only
                // after one has been removed with DestruirSoldado.
                this.GetComponent<TorreNascendo>().enabled = true;
                // Adicionar componente timer, para simular o soldado reaparecer apos morrer
                this.GetComponent<Timer>().enabled = true;
                this.GetComponent<Timer>().segundos = 10;
                this.GetComponent<Timer>().OnTimer += new Timer.OnTimerEventHandler(Espada_OnTimer);
                break;
            case TorreTipo.raio:
                this.estaTorre = this.raio;
                this.canhao.Destruir();
                this.arco.Destruir();
                this.gelador.Destruir();
                this.espada.Destruir();
                this.caldeirao.Destruir();
                this.torreBase.Destruir();

                this.tempoEsperaAposAtirar = TempoEsperaEntreTiros; ;
                this.tempoEsperaTravarOlhar = 0.3f;
                nivelMaximo[1] = 150;
                nivelMaximo[2] = 200;
                nivelMaximo[3] = 250;
                this.DimensionarArea(0.8f);
                break;
            default:
                Debug.LogError("Tipo de Torre: " + tipo + " nao reconhecido , nao sei que tipo de torre eu sou !");
                break;
        }

        // Runs for every type, including the types whose case already enabled it.
        this.GetComponent<TorreNascendo>().enabled = true;
        
        


        // Barra de Energia da torre
        this.gameObject.GetComponent<BarraEnergia>().energiaTotal = nivelMaximo[nivel];
        this.gameObject.GetComponent<BarraEnergia>().energia = 0;
        this.gameObject.GetComponent<BarraEnergia>().enabled = true;




        // Ativar Tiro Normal
        this.Atual.tiro.DesativarEfeitos();

        // Only the normal model set is shown at first. liberarEspecial swaps in a special set
        // later.
        this.estaTorre.normal.Ativar();
        this.estaTorre.especial1.Desativar();
        this.estaTorre.especial2.Desativar();


        // Destruir os soldados, caso nao seja uma espada ou geladao
        if (tipo != TorreTipo.espada && tipo != TorreTipo.gelo)
        {
            foreach (GameObject g in soldadoItem.emptyNascimento)
                Destroy(g);

            foreach (GameObject g in soldadoItem.emptyGuarda)
                Destroy(g);
        }


        // Ajustando Efeitos
        if (Atual.tiro.modo == Estruturas.TiroEstruturaComum.TiroParticulasGerandoTiro.Atirando)
        {
            Atual.tiro.DesativarParticulasGerando();
        }


        // Ajustando Textura
        if (estaTorre.texturas.Length > 0 && estaTorre.texturas[0] != null)
        {
            trocarTextura(Atual.modelo, estaTorre.texturas[0]);
        }
        if (estaTorre.texturas.Length > 0 && torreBase.modelo != null && torreBase.texturas[0] != null)
        {
            trocarTextura(Atual.modeloBase, torreBase.texturas[0]);
        }
        // pronto stays false until this first spawn runs one second later, so the tower cannot
        // fire straight after it is built.
        Invoke("AtirarGerarTiro", 1);
    }

    /// <summary>
    /// Timer callback for sword towers: it refills the empty soldier slots, but only when a soldier
    /// has been removed since the last spawn.
    /// </summary>
    private void Espada_OnTimer()
    {
        if (temSoldadoParaReviver)
        {
            GerarSoldado();
        }
    }

    /// <summary>
    /// Timer callback for the ice tower's second special: it respawns the giant in slot 0 when it
    /// has been removed.
    /// </summary>
    private void Geladao_OnTimer()
    {
        if (temSoldadoParaReviver)
        {
            GerarGeladao();
        }
    }

    /// <summary>
    /// Scales the range area evenly on all three axes.
    /// </summary>
    private void DimensionarArea(float f)
    {
        this.area.transform.localScale = new Vector3(f, f, f);
    }

    /// <summary>
    /// Only arco and canhao (and _invalido) turn toward targets. For the other types Olhar and
    /// OlharParado return at once.
    /// </summary>
    public bool Rotacionavel
    {
        get
        {
            if (tipo == TorreTipo.gelo || tipo == TorreTipo.espada || tipo == TorreTipo.raio || tipo == TorreTipo.caldeirao)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Only raio fires at alvo2 and alvo3 as well as alvo.
    /// </summary>
    public bool MultiplosAlvos
    {
        get
        {
            switch(tipo)
            {
                case TorreTipo.raio:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Eases the turret model toward the target by one Slerp step per call. With
    /// velocidadeRotacaoTorre 5 at 60 frames per second each step covers about 8% of the remaining
    /// angle. Only the yaw is kept, so the turret never tilts. The idle timer restarts even when
    /// the method returns early.
    /// </summary>
    public void Olhar()
    {
        // Reiniciar, por que vai ter alvo
        timerParado.Reiniciar();


        if (olharTravar || alvo == null || Atual.modelo == null)
            return;

        if (!Rotacionavel)
            return;

        var relativePos = alvo.transform.position - Atual.modelo.transform.position;
        // The target direction is stored before the zero check, so the turret keeps facing this
        // way after the target is lost.
        vetorParado = relativePos;


        // LookRotation cannot use a zero vector, so a target at the exact model position is
        // skipped.
        if (relativePos == Vector3.zero)
        {
            return;
        }

        var rotation = Quaternion.LookRotation(relativePos);
        Atual.modelo.transform.rotation = Quaternion.Slerp(Atual.modelo.transform.rotation, rotation, this.velocidadeRotacaoTorre * Time.deltaTime);

        // Manter apenas o angulo de rotacao em Y
        Atual.modelo.transform.eulerAngles = new Vector3(0, Atual.modelo.transform.eulerAngles.y, 0);
    }


    /// <summary>
    /// Idle version of Olhar: it eases the turret toward vetorParado, keeps only the yaw, and does
    /// nothing while a target exists or no direction is set.
    /// </summary>
    private void OlharParado()
    {
        if (!Rotacionavel || alvo != null)
            return;

        if (vetorParado == Vector3.zero)
        {
            return;
        }

        if (Atual.modelo == null)
            return;

        var rotation = Quaternion.LookRotation(vetorParado);
        Atual.modelo.transform.rotation = Quaternion.Slerp(Atual.modelo.transform.rotation, rotation, this.velocidadeRotacaoTorre * Time.deltaTime);
        Atual.modelo.transform.eulerAngles = new Vector3(0, Atual.modelo.transform.eulerAngles.y, 0);

        return;
    }

    /// <summary>
    /// True when the target lies within 45 degrees of the model's forward axis. The angle is
    /// measured in 3D, so height differences also count.
    /// </summary>
    private bool OlharEstaAlinhado()
    {
        float anguloMaximo = 45;
        float angle = Vector3.Angle(Atual.modelo.transform.forward, alvo.transform.position - Atual.modelo.transform.position);
        if (angle > anguloMaximo)
            return false;

        return true;
    }

    /// <summary>
    /// Distance is measured from the pending shot, which sits at the emitter, not from the tower's
    /// origin. Without a pending shot the answer is false.
    /// </summary>
    private bool AlvoDistanciaAceitavel()
    {
        if (alvo == null || tiroPrefab == null)
            return false;

        float distancia = Vector3.Distance(tiroPrefab.transform.position, alvo.transform.position);

        return distancia <= DISTANCIA_TIRO_CANHAO;
    }

    /// <summary>
    /// Counts the shot for GerarTiroEspecial and fires at the primary target. Extra targets go
    /// through Atirar(GameObject) and are not counted.
    /// </summary>
    public void Atirar()
    {
        tirosDisparados++;
        Atirar(alvo);
    }

    /// <summary>
    /// Releases the pending shot toward g. Guards run first: sword towers never shoot, a null
    /// target or a missing pending shot returns, and ice towers skip enemies that are already
    /// frozen. A skip leaves pronto true, so Update tries again next frame. It then sets the speed
    /// per type, locks aiming, activates the shots and schedules the cooldown, the next spawn and
    /// the aim unlock.
    /// </summary>
    public void Atirar(GameObject g)
    {
        float distancia;
        float tiroAltura = 0;
        float velocidade = 1;

        // Reiniciar, pois vai ter alvo
        timerParado.Reiniciar();

        // Torre espada nao ataca
        if (tipo == TorreTipo.espada) return;

        if (g == null)
            return;
            
        if (tiroPrefab == null)
        {
            if(especial != TorreEspecial._invalido)
                Debug.LogError("A torre " + this.name + " perdeu o prefab do tiro " + tipo + " que esta no nivel " + nivel + " e especial " + especial + " ?");
            return;
        }

        if (Atual.tiro.tiro0.modelo == null || Atual.tiro.tiro0.empty == null)
        {
            Debug.LogError("Torre do tipo " + tipo + "(" + Atual.modelo.name + ") com especial do tipo " + especial + " nao pode atirar pois tem tiro " + Atual.tiro.tiro0.modelo + " e empty " + Atual.tiro.tiro0.empty);
            return;
        }

        // Nao atirar no gelo se o alvo ja estiver congelado
        if (tipo == TorreTipo.gelo &&
            g.GetComponent<Inimigo>() != null && g.GetComponent<Inimigo>().congelado)
        {
            return;
        }


        // Speed per type. Arco specials change it to 0.2 or 0.4. Cannon shots use the target
        // distance when it is within range, so a target 1.2 units away gives speed 1.2, and
        // anything farther gives 3. Caldeirao also gets an arc height of 15.
        switch (tipo)
        { 
            case TorreTipo.arco:
                velocidade = 0.25f;
                if (especial == TorreEspecial.tipo1)
                {
                    velocidade = 0.2f;
                }
                if (especial == TorreEspecial.tipo2)
                {
                    velocidade = 0.4f;
                }
                break;
            case TorreTipo.caldeirao:
                velocidade = 8f;
                tiroAltura = 15f;
                break;
            case TorreTipo.canhao:
                velocidade = 3;
                distancia = Vector3.Distance(tiroPrefab.transform.position, g.transform.position);
                if (distancia <= this.DISTANCIA_TIRO_CANHAO)
                {
                    velocidade = distancia;
                }
                break;
            case TorreTipo.gelo:
                velocidade = 0.3f;
                if (especial == TorreEspecial.tipo1)
                {
                    velocidade = 0.2f;
                }
                break;
            case TorreTipo.raio:
                velocidade = 10f;
                break;
        }

        // Mortar-trajectory shots need a height, and only caldeirao sets one. Any other tower
        // whose shot uses that trajectory is logged here.
        if ((tiroAltura == 0) &&
            (tiroPrefab.GetComponent<Tiro>().trajetoria == Tiro.TiroTrajetoria.Morteiro))
        {
            Debug.LogError("Nao existe algura configurada para o tiro " + tiroPrefab.name + " gerado para " + this.name);
        }

       
        // Som de ataque da torre
        tiroPrefab.GetComponent<Tiro>().TocarSom();



        // Atirar
        this.olharTravar = false;
        this.Olhar();

        this.atirando = true;
        this.olharTravar = true;
        this.pronto = false;

        // Iniciar Atirando
        tiroPrefab.GetComponent<Tiro>().velocidade = velocidade;

        if (tiroPrefab1 != null)
        {
            tiroPrefab1.GetComponent<Tiro>().velocidade = velocidade;
        }
        if (tiroPrefab2 != null)
        {
            tiroPrefab2.GetComponent<Tiro>().velocidade = velocidade;
        }

        switch (tipo)
        {
            case TorreTipo.canhao:
                break;
            case TorreTipo.arco:
                tiroPrefab.GetComponent<Tiro>().alvo = g;
                break;
            case TorreTipo.gelo:
                tiroPrefab.GetComponent<Tiro>().alvo = g;

                // Desativar Empty para quando a torre atirar
                estaTorre.particulasGerandoTiro.SetActive(false);
                break;
            // The raio shot gets a weightless, gravity-free Rigidbody that moves straight toward
            // the target at speed 10. The start of its line renderer is pinned to the emitter.
            case TorreTipo.raio:

                // Adicionar a rigidbody
                tiroPrefab.AddComponent<Rigidbody>();
                // Mudar a massa do componente
                tiroPrefab.rigidbody.mass = 0.01f;
                // Olhar para o alvo
                tiroPrefab.transform.LookAt(g.transform);
                // Desativar gravidade do componente
                tiroPrefab.rigidbody.useGravity = false;
                tiroPrefab.rigidbody.velocity = tiroPrefab.transform.forward * velocidade;

                // Tiro para controlar o scrpt de IA
                tiroPrefab.GetComponent<Tiro>().alvo = g;
                tiroPrefab.GetComponent<Tiro>().empty = Atual.tiro.tiro0.empty;

                tiroPrefab.GetComponent<LineRenderer>().SetPosition(0, Atual.tiro.tiro0.empty.transform.position);
                break;
            case TorreTipo.caldeirao:
                // The mortar is given the tower's position as its origin and the primary target
                // before it starts.
                tiroPrefab.GetComponent<Morteiro>().origem = this.transform.position;
                
                tiroPrefab.GetComponent<Morteiro>().alvo = alvo;
                tiroPrefab.GetComponent<Morteiro>().Inicializar();

                break;
            default:
                Debug.LogError("Tipo de torre " + this.tipo + " nao gera um tiro ainda !");
                break;
        }


        // Atualizar o pai do tiro
        if (tiroPrefab != null)
        {
            tiroPrefab.transform.parent = null;
            tiroPrefab.GetComponent<Tiro>().altura = tiroAltura;
            tiroPrefab.GetComponent<Tiro>().Ativar();
        }
        if (tiroPrefab1 != null)
        {
            tiroPrefab1.transform.parent = null;
            tiroPrefab1.GetComponent<Tiro>().altura = tiroAltura;
            tiroPrefab1.GetComponent<Tiro>().Ativar();
        }
        if (tiroPrefab2 != null)
        {
            tiroPrefab2.transform.parent = null;
            tiroPrefab2.GetComponent<Tiro>().altura = tiroAltura;
            tiroPrefab2.GetComponent<Tiro>().Ativar();
        }


        // Agurdar terino do disparo e rotacionar a destino
        Invoke("Atirou", this.tempoEsperaAposAtirar);
        // Um tiro novo por disparo, e nao um por alvo da torre de varios alvos
        if (g == alvo) Invoke("AtirarGerarTiro", 1);
        Invoke("OlharDestravar", this.tempoEsperaTravarOlhar);
        Atual.tiro.AtivarDisparo();
    }

    /// <summary>
    /// Returns the visible model of an Inimigo or Chefao target, or null for other objects.
    /// </summary>
    private GameObject encontrarModeloReal(GameObject g)
    {
        if (g.GetComponent<Inimigo>() != null)
        {
            return g.GetComponent<Inimigo>().modelo;
        }

        if (g.GetComponent<Chefao>() != null)
        {
            return g.GetComponent<Chefao>().modelo;
        }
        
        return null;
    }

    /// <summary>
    /// Puts the texture on the material of every renderer under m, including the renderer on m
    /// itself when it has one.
    /// </summary>
    private void trocarTextura(GameObject m, Texture2D t)
    {
        foreach (Renderer r in m.GetComponentsInChildren<Renderer>())
        {
            r.material.mainTexture = t;
        }
    }


    /// <summary>
    /// Affordability checks compare the wallet's available balance with the matching cost, and
    /// equal amounts pass.
    /// </summary>
    public bool PodeFazerUpgrade
    {
        get
        {
            int custo = CustoUpgrade;
            int saldo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().SaldoDisponivel;
            return (saldo >= custo);
        }
    }


    public bool PodeFazerEspecial1
    {
        get
        {
            int custo = CustoEspecialTipo1;
            int saldo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().SaldoDisponivel;
            return (saldo >= custo);
        }
    }


    public bool PodeFazerEspecial2
    {
        get
        {
            int custo = CustoEspecialTipo2;
            int saldo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().SaldoDisponivel;
            return (saldo >= custo);
        }
    }

    /// <summary>
    /// Base cost of the first special per type, starting at -1 for an unknown type. Shop item 1
    /// sets the bonus to 25 and overrides item 0's 10 when both are owned. The base cost, the bonus
    /// and true are passed to Funcoes.recalcularPercentual.
    /// </summary>
    public int CustoEspecialTipo1
    {
        get {
            // Calcular o custo
            int custo = -1;
            switch (tipo)
            {
                case TorreTipo.arco:
                    custo = 320;
                    break;
                case TorreTipo.caldeirao:
                    custo = 500;
                    break;
                case TorreTipo.canhao:
                    custo = 400;
                    break;
                case TorreTipo.espada:
                    custo = 400;
                    break;
                case TorreTipo.gelo:
                    custo = 600;
                    break;
                case TorreTipo.raio:
                    custo = 800;
                    break;
            }

            int bonusTorres = 0;
            if (GameObject.FindGameObjectWithTag("Jogo") != null)
            {
                if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(0))
                {
                    bonusTorres = 10;
                }

                if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(1))
                {
                    bonusTorres = 25;
                }
            }

            return Funcoes.recalcularPercentual(custo, bonusTorres, true);
        }
    }

    /// <summary>
    /// Second-special version of the same calculation, with its own base prices and the same shop
    /// bonus.
    /// </summary>
    public int CustoEspecialTipo2
    {
        get
        {
            // Calcular o custo
            int custo = -1;
            switch (tipo)
            {
                case TorreTipo.arco:
                    custo = 300;
                    break;
                case TorreTipo.caldeirao:
                    custo = 570;
                    break;
                case TorreTipo.canhao:
                    custo = 450;
                    break;
                case TorreTipo.espada:
                    custo = 440;
                    break;
                case TorreTipo.gelo:
                    custo = 650;
                    break;
                case TorreTipo.raio:
                    custo = 930;
                    break;
            }

            int bonusTorres = 0;
            if (GameObject.FindGameObjectWithTag("Jogo") != null)
            {
                if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(0))
                {
                    bonusTorres = 10;
                }

                if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(1))
                {
                    bonusTorres = 25;
                }
            }

            return Funcoes.recalcularPercentual(custo, bonusTorres, true);
        }
    }

    /// <summary>
    /// Upgrade cost comes from the type and the current level. For example, a canhao at level 1
    /// starts at 100 before the shop bonus is applied.
    /// </summary>
    public int CustoUpgrade
    {
        get
        {
            // Calcular o custo
            int custo = -1;
            switch (tipo)
            {
                case TorreTipo.arco:
                    switch (this.nivel)
                    {
                        case 0:
                            custo = 45;
                            break;
                        case 1:
                            custo = 75;
                            break;
                        case 2:
                            custo = 150;
                            break;
                        case 3:
                            custo = 300;
                            break;
                    }
                    break;
                case TorreTipo.caldeirao:
                    switch (this.nivel)
                    {
                        case 0:
                            custo = 150;
                            break;
                        case 1:
                            custo = 250;
                            break;
                        case 2:
                            custo = 400;
                            break;
                        case 3:
                            custo = 1000;
                            break;
                    }
                    break;
                case TorreTipo.canhao:
                    switch (this.nivel)
                    {
                        case 0:
                            custo = 70;
                            break;
                        case 1:
                            custo = 100;
                            break;
                        case 2:
                            custo = 200;
                            break;
                        case 3:
                            custo = 300;
                            break;
                    }
                    break;
                case TorreTipo.espada:
                    switch (this.nivel)
                    {
                        case 0:
                            custo = 100;
                            break;
                        case 1:
                            custo = 150;
                            break;
                        case 2:
                            custo = 200;
                            break;
                        case 3:
                            custo = 400;
                            break;
                    }
                    break;
                case TorreTipo.gelo:
                    switch (this.nivel)
                    {
                        case 0:
                            custo = 100;
                            break;
                        case 1:
                            custo = 200;
                            break;
                        case 2:
                            custo = 350;
                            break;
                        case 3:
                            custo = 400;
                            break;
                    }
                    break;
                case TorreTipo.raio:
                    switch (this.nivel)
                    {
                        case 0:
                            custo = 200;
                            break;
                        case 1:
                            custo = 350;
                            break;
                        case 2:
                            custo = 500;
                            break;
                        case 3:
                            custo = 700;
                            break;
                    }
                    break;
            }

            int bonusTorres = 0;
            if (GameObject.FindGameObjectWithTag("Jogo") != null)
            {
                if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(0))
                {
                    bonusTorres = 10;
                }

                if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(1))
                {
                    bonusTorres = 25;
                }
            }

            return Funcoes.recalcularPercentual(custo, bonusTorres, true);
        }
    }

    /// <summary>
    /// Invoked after tempoEsperaTravarOlhar so Olhar can turn the turret again.
    /// </summary>
    private void OlharDestravar()
    {
        olharTravar = false;
    }

    /// <summary>
    /// Invoked after the cooldown. Clearing atirando lets Update fire the next shot.
    /// </summary>
    private void Atirou()
    {
        atirando = false;
    }


    /// <summary>
    /// Direction from the main emitter to the primary target, or the model's current forward
    /// direction when there is no target.
    /// </summary>
    private Vector3 calcularDirecao()
    {
        if (alvo != null)
        {
            return alvo.transform.position - Atual.tiro.tiro0.empty.transform.position;
        }
        else
        {
            // Olhar para onde ja esta olhando
            return Atual.modelo.transform.forward;
        }
    }


    /// <summary>
    /// Direction from o to g, or o's forward direction when g is null.
    /// </summary>
    private Vector3 calcularDirecao(GameObject g, GameObject o)
    {
        if (g != null)
        {
            return g.transform.position - o.transform.position;
        }
        else
        {
            // Olhar para onde ja esta olhando
            return o.transform.forward;
        }
    }


    /// <summary>
    /// Spawns the next shot at the emitter of the current structure and marks the tower ready to
    /// fire. It always clears the previous references first, so an unreleased shot stays in the
    /// scene but is no longer tracked. Sword towers spawn soldiers instead of a shot. Ice towers
    /// with the first special also spawn two extra shots. pronto is set even when no shot was
    /// spawned.
    /// </summary>
    private void AtirarGerarTiro()
    {

        // Verificar se o empty nao esta vazio
        if (Atual.tiro.tiro0.empty == null && tipo != TorreTipo.espada)
        {
            Debug.LogError("Nao ha empty configurado para GerarTiro no tipo de torre " + tipo);
            return;
        }

        Quaternion rotacao = new Quaternion();
        Vector3 direcao;
        bool tipoDeTorrePermiteGerarTiro = false;
        // The special decision is made once here and copied onto every shot spawned in this call.
        bool tiroEspecial = this.GerarTiroEspecial;

        tiroPrefab = null;
        tiroPrefab1 = null;
        tiroPrefab2 = null;

        switch (tipo)
        {
            case TorreTipo.canhao:
                tipoDeTorrePermiteGerarTiro = true;

                rotacao = Atual.tiro.tiro0.empty.transform.rotation;

                break;
            case TorreTipo.arco:
                tipoDeTorrePermiteGerarTiro = true;

                rotacao = Atual.tiro.tiro0.empty.transform.rotation;

                direcao = calcularDirecao();

                // Adicionar as rotacoes no Empty para Virar Para o Alvo
                Atual.tiro.tiro0.empty.transform.rotation = Quaternion.Slerp(Atual.tiro.tiro0.empty.transform.rotation, Quaternion.LookRotation(direcao), 1 * Time.deltaTime);
                Atual.tiro.tiro0.empty.transform.eulerAngles = new Vector3(0, Atual.tiro.tiro0.empty.transform.eulerAngles.y, 0);

                break;
            case TorreTipo.gelo:
                tipoDeTorrePermiteGerarTiro = true;

                // Ativar Empty para quando a torre atirar
                estaTorre.particulasGerandoTiro.SetActive(true);
                                

                rotacao = Atual.tiro.tiro0.empty.transform.rotation;

                direcao = calcularDirecao();

                // Adicionar as rotacoes no Empty para Virar Para o Alvo
                Atual.tiro.tiro0.empty.transform.rotation = Quaternion.Slerp(Atual.tiro.tiro0.empty.transform.rotation, Quaternion.LookRotation(direcao), 1 * Time.deltaTime);
                Atual.tiro.tiro0.empty.transform.eulerAngles = new Vector3(0, Atual.tiro.tiro0.empty.transform.eulerAngles.y, 0);


                break;
            case TorreTipo.espada:

                tipoDeTorrePermiteGerarTiro = false;

                GerarSoldado();

                break;
            case TorreTipo.raio:
                tipoDeTorrePermiteGerarTiro = true;

                break;
            case TorreTipo.caldeirao:
                tipoDeTorrePermiteGerarTiro = true;
                break;
            default:
                if(tipo != TorreTipo._invalido)
                {
                    Debug.LogError("Erro ao tentar GerarTiro() para a torre " + this.gameObject.name+" que e do tipo " + tipo);
                }
                break;

        }



        if (tipoDeTorrePermiteGerarTiro &&
            Atual.tiro.tiro0.modelo != null &&
            Atual.tiro.tiro0.empty != null
        )
        {

            // Gerar apenas na torre normal
            if (!tiroEspecial)
            {
                tiroPrefab =
                    (GameObject)UnityEngine.Object.Instantiate(
                        Atual.tiro.tiro0.modelo,
                        Atual.tiro.tiro0.empty.transform.position,
                        rotacao
                    );
            }
            else
            {
                if (especial == TorreEspecial.tipo1)
                {
                    tiroPrefab =
                        (GameObject)UnityEngine.Object.Instantiate(
                            Atual.tiro.tiro0.modelo,
                            Atual.tiro.tiro0.empty.transform.position,
                            rotacao
                        );
                }

                if (especial == TorreEspecial.tipo2)
                {
                    tiroPrefab =
                        (GameObject)UnityEngine.Object.Instantiate(
                            Atual.tiro.tiro0.modelo,
                            Atual.tiro.tiro0.empty.transform.position,
                            rotacao
                        );
                }
            }
            tiroPrefab.name = "w-tiro-" + this.gameObject.name + "-" + Time.time;
            tiroPrefab.GetComponent<Tiro>().empty = Atual.tiro.tiro0.empty;
            tiroPrefab.GetComponent<Tiro>().torreTipo = this.tipo;
            tiroPrefab.GetComponent<Tiro>().torreNivel = this.nivel;
            tiroPrefab.GetComponent<Tiro>().torreEspecial = this.especial;
            tiroPrefab.GetComponent<Tiro>().torreAtirou = this.gameObject;
            // The special flag and the tower's type, level, special and identity travel with the
            // shot so it can act on them.
            tiroPrefab.GetComponent<Tiro>().ETiroEspecial = tiroEspecial;


            // Atualizar o pai do tiro
            tiroPrefab.transform.parent = Atual.tiro.tiro0.empty.transform;

            switch (tipo)
            {
                case TorreTipo.gelo:

                    if (especial == TorreEspecial.tipo1)
                    {

                        rotacao = Atual.tiro.tiro1.empty.transform.rotation;
                        direcao = calcularDirecao(Atual.tiro.tiro1.destino, Atual.tiro.tiro1.empty);
                        tiroPrefab1 =
                            (GameObject)UnityEngine.Object.Instantiate(
                                Atual.tiro.tiro1.modelo,
                                Atual.tiro.tiro1.empty.transform.position,
                                rotacao
                            );
                        tiroPrefab1.name = "w-tiro-" + this.gameObject.name + "-" + Time.time + "-1";
                        tiroPrefab1.GetComponent<Tiro>().empty = Atual.tiro.tiro1.empty;
                        tiroPrefab1.GetComponent<Tiro>().torreTipo = this.tipo;
                        tiroPrefab1.GetComponent<Tiro>().torreNivel = this.nivel;
                        tiroPrefab1.GetComponent<Tiro>().torreEspecial = this.especial;
                        tiroPrefab1.GetComponent<Tiro>().torreAtirou = this.gameObject;
                        tiroPrefab1.GetComponent<Tiro>().ETiroEspecial = tiroEspecial;
                        tiroPrefab1.transform.parent = Atual.tiro.tiro1.empty.transform;

                        rotacao = Atual.tiro.tiro2.empty.transform.rotation;
                        direcao = calcularDirecao(Atual.tiro.tiro2.destino, Atual.tiro.tiro1.empty);
                        tiroPrefab2 =
                            (GameObject)UnityEngine.Object.Instantiate(
                                Atual.tiro.tiro2.modelo,
                                Atual.tiro.tiro2.empty.transform.position,
                                rotacao
                            );
                        tiroPrefab2.name = "w-tiro-" + this.gameObject.name + "-" + Time.time + "-1";
                        tiroPrefab2.GetComponent<Tiro>().empty = Atual.tiro.tiro2.empty;
                        tiroPrefab2.GetComponent<Tiro>().torreTipo = this.tipo;
                        tiroPrefab2.GetComponent<Tiro>().torreNivel = this.nivel;
                        tiroPrefab2.GetComponent<Tiro>().torreEspecial = this.especial;
                        tiroPrefab2.GetComponent<Tiro>().torreAtirou = this.gameObject;
                        tiroPrefab2.GetComponent<Tiro>().ETiroEspecial = tiroEspecial;
                        tiroPrefab2.transform.parent = Atual.tiro.tiro2.empty.transform;

                    }

                    break;
                case TorreTipo.caldeirao:
                    break;
                // The raio shot is detached at once and placed exactly on the emitter, so later
                // turret movement does not carry it.
                case TorreTipo.raio:
                    // Desativar empty para clonar o trem
                    tiroPrefab.transform.parent = null;
                    tiroPrefab.transform.position = Atual.tiro.tiro0.empty.transform.position;
                    break;
            }
        }

        pronto = true;
    }

    /// <summary>
    /// Arco and caldeirao can hit enemies anywhere. The other types only hit Terra enemies. The
    /// _invalido type logs an error and returns false.
    /// </summary>
    public bool PodeAtacarNaLocalizacao(Inimigo.InimigoLocalizacao m)
    {
        switch (tipo)
        {
            case TorreTipo.arco:
                // Arco atinge geral
                return true;
            case TorreTipo.canhao:
                return m == Inimigo.InimigoLocalizacao.Terra;
            case TorreTipo.gelo:
                return m == Inimigo.InimigoLocalizacao.Terra;
            case TorreTipo.espada:
                return m == Inimigo.InimigoLocalizacao.Terra;
            case TorreTipo.raio:
                return m == Inimigo.InimigoLocalizacao.Terra;
            case TorreTipo.caldeirao:
                // Atira na localizacao geral
                return true;
        }

        Debug.LogError("A torre " + this.gameObject.name + " e do tipo " + this.tipo + " e nao tem definicao para localizacao, a localizacao passada foi " + m);

        return false;
    }


    /// <summary>
    /// Matches the six tower types in TorreTipo, leaving out _invalido.
    /// </summary>
    public static int QuantidadeTipos
    {
        get
        {
            return 6;
        }
    }

    /// <summary>
    /// Level 1 asks MundoAtual whether this type may go to level 2, and level 2 asks about level 3.
    /// Level 3 and any other level return false.
    /// </summary>
    public bool UpgradeEstaLiberado
    {
        get
        {
            switch (nivel)
            {

                case 1:
                    return GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().upgradeNivel2.Verificar(tipo);
                case 2:
                    return GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().upgradeNivel3.Verificar(tipo);
                case 3:
                    return false;
            }

            return false;
        }
    }
    

    /// <summary>
    /// Both specials become available only at level 3, and then only if MundoAtual allows them for
    /// this type.
    /// </summary>
    public bool UpgradeEstaLiberadoEspecial1
    {
        get
        {
            if (nivel != 3)
            {
                return false;
            }
            else
            {
                MundoAtual mundo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>();
                return mundo.upgradeEspecial1.Verificar(tipo);
            }
        }
    }

    public bool UpgradeEstaLiberadoEspecial2
    {
        get
        {
            if (nivel != 3)
            {
                return false;
            }
            else
            {
                MundoAtual mundo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>();
                return mundo.upgradeEspecial2.Verificar(tipo);
            }
        }
    }




    /// <summary>
    /// Restores the build-site tree, clears its selection and destroys this tower's GameObject.
    /// </summary>
    public void Destruir()
    {
        this.arvore.SetActive(true);
        this.arvore.GetComponent<Arvore>().Deselecionar();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Adds 10 energy, the amount of one level-up grant. The overload adds any amount. Update
    /// promotes the tower once energy reaches the current threshold.
    /// </summary>
    public void aumentarXP()
    {
        this.gameObject.GetComponent<BarraEnergia>().energia += 10;
    }

    public void aumentarXP(int v)
    {
        this.gameObject.GetComponent<BarraEnergia>().energia += v;
    }


    /// <summary>
    /// Sets the special before anything else so Atual returns the special structure. When that
    /// structure has a model, it is shown, the pending normal shot is destroyed, a new shot is
    /// spawned from the special set and the normal set is hidden. Ice tipo2 spawns its giant at
    /// once, and the tiro1 effect is played once.
    /// </summary>
    public void liberarEspecial(TorreEspecial t)
    {
        bool desativarNormal = false;
        this.especial = t;
        this.aplicarTexturaEspecial();

        // Ativar Tiro Especial
        if (t == TorreEspecial.tipo1)
        {
            if (estaTorre.especial1.modelo != null || estaTorre.especial1.modeloBase != null)
            {
                estaTorre.especial1.Ativar();
                desativarNormal = true;
            }
        }

        if (t == TorreEspecial.tipo2)
        {
            if (estaTorre.especial2.modelo != null || estaTorre.especial2.modeloBase != null)
            {
                estaTorre.especial2.Ativar();
                desativarNormal = true;
            }
        }


        if (desativarNormal)
        {
            // Destruir tiro anterior
            if (tiroPrefab != null)
            {
                Destroy(tiroPrefab);
            }
            
            AtirarGerarTiro();
            estaTorre.normal.Desativar();
        }


        // Gerar tiro especial no final, para as torres terem o par de pernas ou filhotes
        switch (this.tipo)
        {
            case TorreTipo.gelo:
                // Fazer o tipo 2 gerar o geladao, pois eh o respawm do soldado
                if (t == TorreEspecial.tipo2)
                {
                    temSoldadoParaReviver = false;
                    GerarGeladao();
                }
                break;
        }

        // Gerar o efeito do tiro1 ao liberar o especial
        if (Atual.tiro.tiro1.empty != null)
            Instantiate(Atual.tiro.tiro1.modelo, Atual.tiro.tiro1.empty.transform.position, Atual.tiro.tiro1.empty.transform.rotation);
    }

    /// <summary>
    /// Structure in use: especial1 or especial2 when that special is set, otherwise normal. It
    /// returns null before Instanciar or when the chosen structure is null. Much of the class
    /// dereferences it without a check, so those members need Instanciar to have run first.
    /// </summary>
    public TorreEstruturaComum Atual
    {
        get
        {
            if (estaTorre == null)
                return null;

            switch (this.especial)
            {
                    

                case TorreEspecial.tipo1:
                    if (estaTorre.especial1 != null)
                    {
                        return estaTorre.especial1;
                    }
                    break;

                case TorreEspecial.tipo2:
                    if (estaTorre.especial2 != null)
                    {
                        return estaTorre.especial2;
                    }
                    break;

                default:
                    if (estaTorre.normal != null)
                    {
                        return estaTorre.normal;
                    }
                    break;
            }
            return null;
        }
    }

   

    public void aplicarTexturaEspecial()
    {

        // Verificar se esta com especial
        if (especial == TorreEspecial._invalido)
            return;

    }



    /// <summary>
    /// Energy always goes back to zero. Below the top level the tower gains a level, plays the
    /// level-up clip, sets the bar's new goal and switches textures to slot nivel - 1, so texturas
    /// needs three entries. At the top level it only stops the emitter and adds one to MundoAtual's
    /// max-level count, once for the tower's lifetime.
    /// </summary>
    public void aumentarNivel()
    {
        this.gameObject.GetComponent<BarraEnergia>().energia = 0;

        if (nivel < NIVEIS)
        {
            nivel++;
            this.gameObject.GetComponent<AudioSource>().clip = levelup;
            this.gameObject.GetComponent<AudioSource>().Play();
            this.gameObject.GetComponent<BarraEnergia>().energiaTotal = nivelMaximo[nivel];



            if (estaTorre.texturas[nivel - 1] != null)
            {
                this.trocarTextura(Atual.modelo, estaTorre.texturas[nivel-1]);
            }

            if (torreBase.modelo != null &&
                torreBase.texturas[nivel - 1] != null)
            {
                this.trocarTextura(torreBase.modelo, torreBase.texturas[nivel - 1]);
            }

            

            // Only arco grows its range area with level: 0.3 at level 1, 0.5 at level 2 and 0.8 at
            // level 3.
            switch (this.tipo)
            {
                case TorreTipo.arco:
                    float tamanho = 0;
                    switch (nivel)
                    {
                        case 1:
                            tamanho = 0.3f;
                            break;
                        case 2:
                            tamanho = 0.5f;
                            break;
                        case 3:
                            tamanho = 0.8f;
                            break;
                    }
                    this.DimensionarArea(tamanho);
                    break;
            }
        }
        else
        {
            if (!torreMaximoComputado)
            {
                torreMaximoComputado = true;
                upando.emit = false;
                upando.GetComponent<AudioSource>().Stop();
                GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().torresNivelMaximo++;
            }
        }
        this.gameObject.GetComponent<BarraEnergia>().exibir = nivel < NIVEIS;
    }

    /// <summary>
    /// Draws a 24-pixel level badge (or the special badge) at the tower's screen position, and
    /// hides the energy bar while the next upgrade is locked.
    /// </summary>
    void OnGUI()
    {
        if (!nasceu)
            return;

        if (alvo != null)
        {
            int id;
            int.TryParse(this.name.Replace("Torre", String.Empty), out id);
        }

        Vector3 wantedPos = Camera.main.WorldToScreenPoint(this.transform.position);
        // WorldToScreenPoint measures y from the bottom of the screen and GUI measures it from the
        // top, so y is flipped here.
        wantedPos.y = Screen.height - (wantedPos.y + 1);

        if (torreNivelVisivel)
        {
            if (this.especial == TorreEspecial._invalido)
            {
                switch (nivel)
                {
                    case 1:
                        GUI.DrawTexture(new Rect(wantedPos.x, wantedPos.y - 5, 24, 24), torreNivel1);
                        break;
                    case 2:
                        GUI.DrawTexture(new Rect(wantedPos.x, wantedPos.y - 5, 24, 24), torreNivel2);
                        break;
                    case 3:
                        GUI.DrawTexture(new Rect(wantedPos.x, wantedPos.y - 5, 24, 24), torreNivel3);
                        break;
                }
            }
            else
            {
                GUI.DrawTexture(new Rect(wantedPos.x, wantedPos.y - 5, 24, 24), torreNivelEspecial);
            }
        }

        if (UpgradeEstaLiberado)
        {
            if (selecionado && nivel < NIVEIS)
            {
                this.gameObject.GetComponent<BarraEnergia>().exibir = nivel < Torre.NIVEIS;
            }
        }
        else
        {
            this.gameObject.GetComponent<BarraEnergia>().exibir = false;
        }
    }

    /// <summary>
    /// Editor gizmos: a cyan line and cube to the target, yellow cubes at the soldier spawn and
    /// guard points, and arrows along each shot emitter's forward axis.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;

        if (alvo != null)
        {
            Gizmos.DrawCube(alvo.transform.position, new Vector3(0.1f, 0.1f, 0.1f));
            Gizmos.DrawLine(this.gameObject.transform.position, alvo.transform.position);
        }

        Gizmos.color = Color.yellow;
        if (soldadoItem.emptyNascimento != null)
            foreach (GameObject go in soldadoItem.emptyNascimento)
                if(go != null)
                    Gizmos.DrawCube(go.transform.position, new Vector3(0.2f, 0.2f, 0.2f));

        if (soldadoItem.emptyGuarda != null)
            foreach (GameObject go in soldadoItem.emptyGuarda)
                if(go != null)
                    Gizmos.DrawCube(go.transform.position, new Vector3(0.1f, 0.1f, 0.1f));


        if(Atual == null)
            return;


        Gizmos.color = Color.cyan;

        if (Atual.tiro.tiro0.empty != null)
            Funcoes.DesenharSeta(Atual.tiro.tiro0.empty.transform.position, Atual.tiro.tiro0.empty.transform.forward, 0.2f, 45);
        if (Atual.tiro.tiro1.empty != null)
            Funcoes.DesenharSeta(Atual.tiro.tiro1.empty.transform.position, Atual.tiro.tiro1.empty.transform.forward, 0.2f, 45);
        if (Atual.tiro.tiro2.empty != null)
            Funcoes.DesenharSeta(Atual.tiro.tiro2.empty.transform.position, Atual.tiro.tiro2.empty.transform.forward, 0.2f, 45);
    }

    public TorreEstrutura EstaTorre
    {
        get
        {
            return estaTorre;
        }
    }

    // efeito para congelar torre
    public void Congelar(Inimigo.InimigoTipo quem, Color cor)
    {
        mudarCor(cor);
        congelada = true;
    }

    /// <summary>
    /// Gathers this object's renderer and all child renderers, skips null entries, and sets each
    /// material's color.
    /// </summary>
    private void mudarCor(Color cor)
    {
        List<Renderer> lst = new List<Renderer>();

        if (this.gameObject.renderer != null)
            lst.Add(this.gameObject.renderer);

        foreach (Renderer r in this.GetComponentsInChildren<Renderer>())
        {
            lst.Add(r);
        }

        foreach (Renderer r in lst)
        {
            if (r != null)
            {
                r.material.color = cor;
            }
        }
    }
}
