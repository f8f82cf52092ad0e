// As fases mundo0 (o tutorial), mundo1 e mundo2. Um so construtor monta o que toda fase tem e os
// scripts procuram (o objeto MundoAtual com os seus componentes, Chao, camera, seletor, Base,
// Bruxinha, arvores e os prefabs); cada mundo da os seus dados: arvores, caminhos e ondas.
// Modelos e particulas sao objetos vazios; as coordenadas sao do plano x-z (y e a altura).
using UnityEngine;

public static partial class Cenas
{
	// O inimigo que as ondas da fase em construcao instanciam
	private static GameObject inimigoDaFase;

	private static void RegistrarFases()
	{
		Host.RegisterScene("mundo0", () =>
		{
			// A arvore2, a que o tutorial sugere, fica junto a curva do caminho, ao alcance do arco
			GameObject mundo = Fase(MundoAtual.HorarioTipo.Manha, "", 2, V(8, 0), V(-4, 3), V(-1, 1.2f), V(4, 3), V(-2, -3), V(2, -3));
			GameObject caminho = NovoCaminho("caminho1", V(-8, 0), V(0, -1), V(8, 0));
			// Os primeiros lobos vem com um quarto da energia, para que a torre de nivel 1 do tutorial
			// os derrube e se vejam as moedas e a pocao
			Onda primeira = NovaOnda(0, Inimigo.InimigoTipo.Lobinha, 3, caminho);
			primeira.items = new[] { new Estruturas.InimigoItems { pocao = true } };
			primeira.energiaAdicional = -75;
			NovaOnda(1, Inimigo.InimigoTipo.Aranha, 3, caminho);
			// Os passos do Tutorial: arvore selecionada, primeira torre, tres torres, primeira moeda
			Arte.Com<Tutorial>(mundo).items = new[] {
				Mensagem("Welcome, little witch! Pick a tree and the witch will fly to it"),
				Mensagem("The witch is over the tree and it glows: click it again to open its menu and buy an arrow tower"),
				Mensagem("The enemies are coming down the path! Build two more towers to hold them back"),
				Mensagem("Great defence! Defeated enemies drop coins and potions, so keep the witch near the fight"),
				Mensagem("A coin! Fly the witch close to it to collect it, and spend potions on the meteor and ice storm buttons"),
			};
		});
		Host.RegisterScene("mundo1", () =>
		{
			// As arvores ficam a menos de 2,5 dos caminhos, a 1 e a 6 entre os dois, ao alcance do arco
			Fase(MundoAtual.HorarioTipo.Tarde, "The road splits in two: guard both paths to the castle!", 3, V(8, 0),
				V(-3, 0), V(-6, -2.5f), V(-6, 2.5f), V(4, -2), V(4, 2), V(0, 0));
			GameObject norte = NovoCaminho("caminho1", V(-10, -6), V(-2, -2), V(8, 0));
			GameObject sul = NovoCaminho("caminho2", V(-10, 6), V(-2, 2), V(8, 0));
			// As ondas vem com menos energia, para que as torres de nivel 1 e 2 as derrubem
			Onda borgos = NovaOnda(0, Inimigo.InimigoTipo.Borgo, 4, norte);
			borgos.items = new[] { null, new Estruturas.InimigoItems { pocao = true } };
			borgos.energiaAdicional = -75;
			Onda grupos = NovaOnda(1, Inimigo.InimigoTipo.Lobinha, 6, norte);
			grupos.caminhoOpcional1 = sul;
			grupos.disposicao = Onda.OndaDisposicaoTipo.Grupo;
			grupos.quantidadePorGrupo = 3;
			grupos.tempoEntreGrupos = 4;
			grupos.tempoEntreInimigos = 0;
			grupos.energiaAdicional = -50;
			NovaOnda(2, Inimigo.InimigoTipo.Ceifador, 5, sul).energiaAdicional = -75;
			// Sem torres, as ondas somam 114 de ataque: a base cai no segundo barbaro
			Onda barbaros = NovaOnda(3, Inimigo.InimigoTipo.Barbaro, 3, sul);
			barbaros.caminhoOpcional1 = norte;
			barbaros.energiaAdicional = -75;
		});
		Host.RegisterScene("mundo2", () =>
		{
			// As arvores ficam a 1,5 do caminho, ao alcance de todas as torres; a 2 e a 4 ficam ao sul
			// dele, onde a guarda dos soldados da espada cai sobre o caminho; a 5 fica a 1,75, fora da
			// zona do fim do perimetro, que a Bruxinha sobre ela tomaria pela arvore
			Fase(MundoAtual.HorarioTipo.Noite, "The reapers march tonight: do not let them reach the castle!", 4, V(8, 0),
				V(-7.8f, -0.9f), V(-3.2f, -1.7f), V(2.4f, 3), V(3.6f, -0.5f), V(6.4f, 2.2f));
			Especiais();
			// As ondas vem com metade da energia; a fase de teste as tem inteiras
			foreach (Onda o in Object.FindObjectsOfType<Onda>())
				o.energiaAdicional = -50;
		});
	}

	// niveis: 2 libera o nivel 2 das torres, 3 tambem o nivel 3 e 4 tambem os especiais
	private static GameObject Fase(MundoAtual.HorarioTipo horario, string texto, int niveis, Vector3 posicaoBase, params Vector3[] arvores)
	{
		GameObject mundo = Arte.Objeto("MundoAtual", "MundoAtual", new Vector3(0, -10, 0));
		MundoAtual m = Arte.Com<MundoAtual>(mundo);
		m.horario = horario;
		m.textoAoCarregar = texto;
		m.upgradeNivel2 = Upgrades(niveis >= 2);
		m.upgradeNivel3 = Upgrades(niveis >= 3);
		m.upgradeEspecial1 = Upgrades(niveis >= 4);
		m.upgradeEspecial2 = Upgrades(niveis >= 4);
		m.moeda = Coletavel("moeda", "Moeda", g => { g.AddComponent<MeshRotacionador>(); g.AddComponent<Moeda>(); });
		m.pocao = Coletavel("pocao", "Pocao", g => g.AddComponent<Pocao>());
		m.inimigoImpactoArco = Particula("inimigoImpactoArco");
		m.inimigoImpactoCanhao = Particula("inimigoImpactoCanhao");
		m.chaoImpactoCanhao = Particula("chaoImpactoCanhao");
		m.particulaCurador = Particula("particulaCurador");
		m.particulaTeletransporte = Particula("particulaTeletransporte");
		m.particulaAtachada = PrefabParticulaAtachada();
		m.armadilha = PrefabArmadilha();
		m.modeloImpacto = new Estruturas.TorreObjetos { gelo = Particula("cuboGelo") };

		Arte.Com<OndaGestor>(mundo).indicadorCaminho = Prefab(Novo("indicadorCaminho", "Untagged"), g => Arte.Com<CaminhoSeguidor>(g).velocidade = 2);
		TorreGestor torres = Arte.Com<TorreGestor>(mundo);
		torres.torrePrefab = PrefabTorre();
		torres.soldadoPrefab = PrefabSoldado("soldado");
		torres.geladaoPrefab = PrefabSoldado("geladao");
		ParticulasGestor particulas = Arte.Com<ParticulasGestor>(mundo);
		particulas.onomatopeias = new Estruturas.ParticulasGestorOnamotopeias { banf = Particula("banf"), kboom = Particula("kboom") };
		particulas.chao = new Estruturas.ParticulasGestorChao { chaoCurando = Particula("chaoCurando"), chaoInvocando = Particula("chaoInvocando"), chaoInvocando2 = Particula("chaoInvocando2") };
		particulas.genericas = new Estruturas.ParticulasGestorGenericas { inimigoAcelerando = Particula("inimigoAcelerando"), inimigoMorrer = Particula("inimigoMorrer") };
		particulas.inimigo = new Estruturas.ParticulasInimigoTiro { demonita = Particula("demonita") };
		particulas.chefaoEfeito = new Estruturas.ParticulasChefaoEfeito { zatoraInvocando = Particula("zatoraInvocando") };
		Arte.Com<Carteira>(mundo);
		Arte.Com<Hud>(mundo);
		Arte.Com<HudNewWave>(mundo);
		Arte.Com<Placar>(mundo);
		Arte.Com<JanelaModal>(mundo);
		Arte.Com<Popup>(mundo).imagem = null;
		AtaqueEspecial especial = Arte.Com<AtaqueEspecial>(mundo);
		especial.meteoro = PrefabMeteoro();
		especial.cubogelo = Particula("cubogelo");
		Arte.Com<ContextMenu>(mundo);
		// Os botoes trazem o tipo no nome da textura (TorreGestor.StringToTorreTipo), tambem os
		// desabilitados, para que clicar num deles nao compre nada
		ArvoreContextMenu menuArvore = Arte.Com<ArvoreContextMenu>(mundo);
		menuArvore.contextMenuItems = Texturas("arco", "canhao", "gelo", "raio", "esp", "caldeirao");
		menuArvore.contextMenuItemsDisabled = Texturas("context-menu-item-arrow", "context-menu-item-fire", "context-menu-item-gelo",
			"context-menu-item-raio", "context-menu-item-esp", "context-menu-item-cald");
		menuArvore.enabled = false;
		Arte.Com<TorreContextMenu>(mundo).enabled = false;
		mundo.AddComponent<AudioSource>();

		GameObject chao = Arte.Objeto("Chao", "Chao", Vector3.zero);
		chao.AddComponent<MeshRenderer>();
		Caixa(chao, new Vector3(0, -0.5f, 0), new Vector3(80, 1, 60), false);
		Arte.Com<Seletor>(chao);
		// A camera segue a Bruxinha de 15 unidades ao norte: o que ela sobrevoa fica na parte de
		// baixo da tela, e o menu da arvore se abre acima dela
		Camera().transform.position = new Vector3(0, 20, 15);
		Arte.Objeto("Seletor", "Seletor", mundo.transform.position);

		GameObject castelo = Arte.Objeto("Base", "Base", posicaoBase + new Vector3(0, 0.5f, 0));
		Base b = Arte.Com<Base>(castelo);
		b.particulaImpacto = Particula("particulaImpacto");
		b.particulaExplodir = Particula("particulaExplodir");
		Caixa(castelo, Vector3.zero, new Vector3(2, 1.2f, 2), true);
		GameObject modelo = Arte.Filho(castelo, "castelo", Vector3.zero);
		modelo.tag = "Modelo";
		// A Base tinge de vermelho o que ela desenha quando e atingida
		modelo.AddComponent<MeshRenderer>();
		GameObject ruina = Arte.Filho(castelo, "ruina", Vector3.zero);
		ruina.tag = "SubModelo";
		ruina.SetActive(false);

		// A Bruxinha comeca na origem (o seu Awake a poe la) e a camera a segue
		GameObject bruxinha = Arte.Objeto("Bruxinha", "Bruxinha", new Vector3(0, 1.7f, 0));
		Bruxinha bruxa = Arte.Com<Bruxinha>(bruxinha);
		bruxa.modeloReal = Arte.Filho(bruxinha, "modelo", Vector3.zero);
		bruxa.modeloReal.AddComponent<Animation>();
		bruxa.efeitos = Arte.Filho(bruxinha, "efeitos", Vector3.zero);
		bruxa.efeitos.AddComponent<ParticleEmitter>();
		bruxinha.AddComponent<AudioSource>();
		Esfera(bruxinha, 0.5f, true);
		Corpo(bruxinha);

		for (int i = 0; i < arvores.Length; i++)
			NovaArvore("arvore" + (i + 1), arvores[i], (Arvore.ArvoreTipo)(i % 3));

		inimigoDaFase = PrefabInimigo();
		return mundo;
	}

	private static Vector3 V(float x, float z)
	{
		return new Vector3(x, 0, z);
	}

	private static Estruturas.TorreLogico Upgrades(bool todas)
	{
		return Liberadas(todas, todas, todas, todas, todas, todas);
	}

	private static Estruturas.TutorialItem Mensagem(string texto)
	{
		return new Estruturas.TutorialItem { mensagem = texto };
	}

	private static Texture2D[] Texturas(params string[] nomes)
	{
		return System.Array.ConvertAll(nomes, Arte.Textura);
	}

	private static GameObject Novo(string nome, string tag)
	{
		return Arte.Objeto(nome, tag, Vector3.zero);
	}

	// Guarda o objeto como prefab (fora da cena) depois de montado
	private static GameObject Prefab(GameObject g, System.Action<GameObject> montar = null)
	{
		if (montar != null)
			montar(g);
		Host.Prefab(g);
		return g;
	}

	private static GameObject Particula(string nome)
	{
		return Prefab(Novo(nome, "Untagged"), g => g.AddComponent<ParticleSystem>());
	}

	private static void Caixa(GameObject g, Vector3 centro, Vector3 tamanho, bool gatilho)
	{
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.center = centro;
		c.size = tamanho;
		c.isTrigger = gatilho;
	}

	private static void Esfera(GameObject g, float raio, bool gatilho)
	{
		SphereCollider c = g.AddComponent<SphereCollider>();
		c.radius = raio;
		c.isTrigger = gatilho;
	}

	private static void Corpo(GameObject g)
	{
		Rigidbody r = g.AddComponent<Rigidbody>();
		r.isKinematic = true;
		r.useGravity = false;
	}

	// Uma arvore com os tres modelos; o Awake da Arvore fica com o do seu tipo
	private static void NovaArvore(string nome, Vector3 posicao, Arvore.ArvoreTipo tipo)
	{
		GameObject g = Arte.Objeto(nome, "Arvore", posicao);
		Arte.Com<Arvore>(g).tipo = tipo;
		Arte.Com<MeshBlink>(g).enabled = false;
		Arte.Com<Seletor>(g);
		Caixa(g, new Vector3(0, 1, 0), new Vector3(1.5f, 3, 1.5f), false);
		Arte.Filho(g, "luz", new Vector3(0, 3, 0)).AddComponent<Light>().enabled = false;
		foreach (string modelo in new[] { "pinheiro", "bolha", "seca" })
			SubModelo(g, modelo);
	}

	private static GameObject SubModelo(GameObject pai, string nome)
	{
		GameObject g = Arte.Filho(pai, nome, Vector3.zero);
		g.tag = "SubModelo";
		g.AddComponent<Animation>();
		return g;
	}

	// Um caminho pelos pontos dados, cada um um CaminhoNo ligado ao seguinte
	private static GameObject NovoCaminho(string nome, params Vector3[] pontos)
	{
		GameObject g = Arte.Objeto(nome, "Untagged", pontos[0]);
		Caminho caminho = Arte.Com<Caminho>(g);
		CaminhoNo anterior = null;
		for (int i = 0; i < pontos.Length; i++)
		{
			CaminhoNo no = Arte.Com<CaminhoNo>(Arte.Filho(g, nome + "-no" + i, pontos[i] - pontos[0]));
			if (anterior == null)
				caminho.primeiro = no.gameObject;
			else
				anterior.proximo = no.gameObject;
			anterior = no;
		}
		caminho.ultimo = anterior.gameObject;
		return g;
	}

	private static Onda NovaOnda(int indice, Inimigo.InimigoTipo tipo, int quantidade, GameObject caminho)
	{
		Onda o = Arte.Com<Onda>(Novo("onda" + indice, "Onda"));
		o.indice = indice;
		o.tipo = tipo;
		o.inimigo = inimigoDaFase;
		o.caminho = caminho;
		o.quantidadeInimigos = quantidade;
		o.tempoEntreOndas = 5;
		return o;
	}

	// O inimigo das ondas: um SubModelo por tipo (Inimigo.Inicializar fica com o da onda)
	private static GameObject PrefabInimigo()
	{
		GameObject g = Novo("inimigo", "Inimigo");
		Arte.Com<Inimigo>(g).textoDano = Prefab(Novo("textoDano", "TextoDano"), t => { t.AddComponent<TextoDano>(); t.AddComponent<TextMesh>(); });
		Arte.Com<CaminhoSeguidor>(g);
		Arte.Com<BarraEnergia>(g);
		// O intervalo entre os golpes do inimigo num soldado (Inimigo.OnTimer)
		Arte.Com<Timer>(g).segundos = 2;
		g.AddComponent<AudioSource>();
		Caixa(g, Vector3.zero, new Vector3(0.4f, 1, 0.4f), false);
		Corpo(g);
		foreach (Inimigo.InimigoTipo tipo in System.Enum.GetValues(typeof(Inimigo.InimigoTipo)))
			if (tipo != Inimigo.InimigoTipo._invalido)
				SubModelo(g, tipo.ToString());
		return Prefab(g);
	}

	// Moedas e pocoes: a Bruxinha as coleta pelo gatilho
	private static GameObject Coletavel(string nome, string tag, System.Action<GameObject> montar)
	{
		GameObject g = Novo(nome, tag);
		Arte.Com<MeshBlink>(g).enabled = false;
		Esfera(g, 0.3f, true);
		return Prefab(g, montar);
	}

	// A torre que nasce no lugar da arvore: um conjunto de modelos e tiros por tipo; Torre.Instanciar
	// destroi os dos outros tipos
	private static GameObject PrefabTorre()
	{
		GameObject g = Novo("torre", "Torre");
		Torre t = Arte.Com<Torre>(g);
		TorreNascendo nascendo = Arte.Com<TorreNascendo>(g);
		nascendo.particulas = Arte.Filho(g, "nascendo", Vector3.zero);
		nascendo.particulas.AddComponent<ParticleEmitter>();
		nascendo.enabled = false;
		Arte.Com<MeshBlink>(g).enabled = false;
		Arte.Com<BarraEnergia>(g).exibir = false;
		Arte.Com<Seletor>(g);
		Arte.Com<Timer>(g);
		g.AddComponent<AudioSource>();
		Caixa(g, new Vector3(0, 1, 0), new Vector3(1.5f, 3, 1.5f), false);

		// O alcance: Torre.DimensionarArea escala a esfera por tipo (0.7 no arco: 3.5 unidades)
		t.area = Arte.Filho(g, "area", Vector3.zero);
		t.area.tag = "Area";
		Arte.Com<Area>(t.area);
		t.area.AddComponent<MeshRenderer>().enabled = false;
		t.area.AddComponent<MeshRotacionador>().enabled = false;
		Esfera(t.area, 5, true);
		t.upando = Arte.Filho(g, "upando", Vector3.zero).AddComponent<ParticleEmitter>();
		t.upando.emit = false;
		t.upando.gameObject.AddComponent<AudioSource>();

		t.torreBase = new Estruturas.TorreBaseEstrutura { modelo = Arte.Filho(g, "base", Vector3.zero), texturas = new Texture2D[3] };
		t.arco = Estrutura(g, "arco", PrefabTiro("flecha", Tiro.TiroTrajetoria.Projetil));
		t.canhao = Estrutura(g, "canhao", PrefabTiro("bala", Tiro.TiroTrajetoria.Granada));
		t.gelador = Estrutura(g, "gelo", PrefabTiro("gelo", Tiro.TiroTrajetoria.Projetil));
		t.raio = Estrutura(g, "raio", PrefabTiro("raio", Tiro.TiroTrajetoria.ZigZag));
		t.espada = Estrutura(g, "espada", null);
		t.caldeirao = Estrutura(g, "caldeirao", PrefabTiro("pocaoFervente", Tiro.TiroTrajetoria.Morteiro));

		// Onde os soldados da espada (e o geladao do gelo) nascem e montam guarda
		t.soldadoItem = new Estruturas.SoldadoItems {
			soldados = new GameObject[2],
			emptyNascimento = new[] { Arte.Filho(g, "nascimento1", new Vector3(-0.3f, 0, 0.5f)), Arte.Filho(g, "nascimento2", new Vector3(0.3f, 0, 0.5f)) },
			emptyGuarda = new[] { Arte.Filho(g, "guarda1", new Vector3(-0.5f, 0, 2.2f)), Arte.Filho(g, "guarda2", new Vector3(0.5f, 0, 2.2f)) },
			soldadosGuarda = new[] { Arte.Filho(g, "geladao1", new Vector3(0, 1, 0)), Arte.Filho(g, "geladao2", new Vector3(0, 1, 0)) },
		};
		return Prefab(g);
	}

	private static Estruturas.TorreEstrutura Estrutura(GameObject torre, string nome, GameObject tiro)
	{
		Estruturas.TorreEstrutura e = new Estruturas.TorreEstrutura();
		e.texturas = new Texture2D[3];
		e.particulasGerandoTiro = Arte.Filho(torre, nome + "-gerando", new Vector3(0, 1.5f, 0));
		Modelo(torre, e.normal, nome, tiro);
		Modelo(torre, e.especial1, nome + "-especial1", tiro);
		Modelo(torre, e.especial2, nome + "-especial2", tiro);
		if (nome == "gelo")
		{
			// O especial 1 do gelo atira tambem pelos lados (Torre.AtirarGerarTiro)
			foreach (Estruturas.TiroEstruturaItem lado in new[] { e.especial1.tiro.tiro1, e.especial1.tiro.tiro2 })
			{
				float x = lado == e.especial1.tiro.tiro1 ? -1 : 1;
				lado.empty = Arte.Filho(e.especial1.modelo, "empty", new Vector3(x * 0.4f, 1.5f, 0));
				lado.destino = Arte.Filho(e.especial1.modelo, "destino", new Vector3(x * 3, 0, 2));
				lado.modelo = tiro;
			}
		}
		return e;
	}

	private static void Modelo(GameObject torre, Estruturas.TorreEstruturaComum c, string nome, GameObject tiro)
	{
		c.modelo = Arte.Filho(torre, nome, Vector3.zero);
		c.tiro.tiro0.empty = Arte.Filho(c.modelo, "empty", new Vector3(0, 1.5f, 0.3f));
		c.tiro.tiro0.modelo = tiro;
	}

	private static GameObject PrefabTiro(string nome, Tiro.TiroTrajetoria trajetoria)
	{
		GameObject g = Novo(nome, "Tiro");
		Tiro t = Arte.Com<Tiro>(g);
		t.trajetoria = trajetoria;
		t.particulaImpacto = Arte.Filho(g, "impacto", Vector3.zero);
		g.AddComponent<AudioSource>();
		Esfera(g, 0.2f, false);
		if (trajetoria == Tiro.TiroTrajetoria.ZigZag)
			g.AddComponent<LineRenderer>();
		// O tiro do caldeirao e guardado inativo: espera apagado na torre e o Tiro.Ativar o acende
		// ao disparar, depois de mirado (o Morteiro so anda depois do Inicializar)
		if (trajetoria == Tiro.TiroTrajetoria.Morteiro)
		{
			g.AddComponent<Morteiro>();
			g.SetActive(false);
		}
		return Prefab(g);
	}

	private static GameObject PrefabSoldado(string nome)
	{
		GameObject g = Novo(nome, "Soldado");
		Soldado s = Arte.Com<Soldado>(g);
		s.destino = Arte.Filho(g, "destino", Vector3.zero);
		s.modelo = Arte.Filho(g, "modelo", Vector3.zero);
		s.modelo.AddComponent<Animation>();
		Arte.Com<BarraEnergia>(g);
		Esfera(g, 0.5f, true);
		return Prefab(g);
	}

	private static GameObject PrefabMeteoro()
	{
		GameObject g = Novo("meteoro", "Untagged");
		Meteoro m = Arte.Com<Meteoro>(g);
		m.mesh = Arte.Filho(g, "mesh", Vector3.zero);
		m.particulaRastro = Arte.Filho(g, "rastro", Vector3.zero);
		m.particulaImpacto = Arte.Filho(g, "impacto", Vector3.zero);
		g.AddComponent<AudioSource>();
		Esfera(g, 0.5f, false);
		g.AddComponent<Rigidbody>().useGravity = true;
		return Prefab(g);
	}

	private static GameObject PrefabParticulaAtachada()
	{
		GameObject g = Novo("particulaAtachada", "Untagged");
		ParticulaAtachada p = Arte.Com<ParticulaAtachada>(g);
		p.particulasFogo = Arte.Filho(g, "fogo", Vector3.zero);
		p.particulasFogo.AddComponent<ParticleSystem>();
		p.particulasVeneno = Arte.Filho(g, "veneno", Vector3.zero);
		p.particulasVeneno.AddComponent<ParticleSystem>();
		return Prefab(g);
	}

	private static GameObject PrefabArmadilha()
	{
		GameObject g = Novo("armadilha", "Untagged");
		Armadilha a = Arte.Com<Armadilha>(g);
		a.veneno = new Estruturas.ArmadilhaItem { chao = Arte.Filho(g, "venenoChao", Vector3.zero), fumaca = Arte.Filho(g, "venenoFumaca", Vector3.zero) };
		a.lava = new Estruturas.ArmadilhaItem { chao = Arte.Filho(g, "lavaChao", Vector3.zero), fumaca = Arte.Filho(g, "lavaFumaca", Vector3.zero) };
		Esfera(g, 1, true);
		return Prefab(g);
	}

	// mundo2 (e a fase de teste): ondas com as habilidades dos inimigos, as zonas de Utility ao
	// longo do caminho, uma armadilha na entrada e o chefao, que a OndaGestor acorda depois da
	// ultima onda
	private static void Especiais()
	{
		GameObject caminho = NovoCaminho("caminho1", V(-10, -4), V(-5, -1), V(0, 2), V(4, 1), V(8, 0));
		GameObject normal = inimigoDaFase;
		// O AnaoZumbi fica invisivel ao primeiro dano (a armadilha de fogo da entrada)
		NovaOnda(0, Inimigo.InimigoTipo.AnaoZumbi, 2, caminho);
		NovaOnda(1, Inimigo.InimigoTipo.Arpixa, 1, caminho);
		inimigoDaFase = Variante(OssoDaDemonita);
		NovaOnda(2, Inimigo.InimigoTipo.Demonita, 2, caminho).tempoEntreInimigos = 1;
		// Ninguem acrescenta o Acelerador nos scripts: o prefab destes o traz (5 s mais rapidos)
		inimigoDaFase = Variante(g => g.AddComponent<Acelerador>());
		NovaOnda(3, Inimigo.InimigoTipo.Ceifador, 3, caminho).tempoEntreInimigos = 1;
		inimigoDaFase = Variante(g => g.GetComponent<Inimigo>().teletransportavel = true);
		NovaOnda(4, Inimigo.InimigoTipo.Lobinha, 3, caminho);
		// A explosao da MelecaDentuca fica guardada no inimigo ate ele morrer
		inimigoDaFase = Variante(g =>
		{
			GameObject explosao = Arte.Filho(g, "explosaoMeleca", Vector3.zero);
			Arte.Com<InimigoExplosao>(explosao);
			explosao.SetActive(false);
			g.GetComponent<Inimigo>().inimigoExplosaoMeleca = explosao;
		});
		// A ultima onda leva mais de 4 s para nascer: a OndaGestor mostra o caminho dela por 4 s
		NovaOnda(5, Inimigo.InimigoTipo.MelecaDentuca, 2, caminho).tempoEntreInimigos = 3;
		inimigoDaFase = normal;

		// Zonas de 2 x 2: invisiveis de x -4 a -1, fumaca de 1.5 a 3.5, perimetro de -9.3 a 6.5
		Zona(Utility.UtilityTipo.PerimetroInicio, V(-8.3f, -3));
		Zona(Utility.UtilityTipo.InvisivelInicio, V(-3, 0.2f));
		Zona(Utility.UtilityTipo.InvisivelFim, V(0, 2));
		Zona(Utility.UtilityTipo.Fumaca, V(2.5f, 1.4f));
		Zona(Utility.UtilityTipo.PerimetroFim, V(5.5f, 0.6f));
		// Uma armadilha de fogo na entrada: a Armadilha se desfaz 10 s depois de acordar
		GameObject armadilha = (GameObject)Object.Instantiate(PrefabArmadilha(), V(-10, -4), Quaternion.identity);
		armadilha.name = "armadilha";
		armadilha.GetComponent<Armadilha>().tipo = ParticulaAtachada.ParticulaAtachadaTipo.Fogo;

		// O chefao: so o modelo do seu tipo fica; ataca (invoca) dentro do perimetro
		GameObject chefao = Arte.Objeto("chefao", "Chefao", V(-10, -4));
		Chefao c = Arte.Com<Chefao>(chefao);
		c.tipo = Chefao.ChefaoTipo.Zatora;
		c.inimigoPrefab = normal;
		c.inimigoTipo = Inimigo.InimigoTipo.Lobinha;
		c.inimigoCaminho = caminho;
		c.inimigosParaGerar = 2;
		c.tempoEntreInimigos = 3;
		c.particulasBoneMaoEsquerda = Arte.Filho(chefao, "maoEsquerda", new Vector3(-0.5f, 0.5f, 0));
		c.particulasBoneMaoDireita = Arte.Filho(chefao, "maoDireita", new Vector3(0.5f, 0.5f, 0));
		Animation animacao = SubModelo(chefao, "zatora").GetComponent<Animation>();
		Host.Clip(animacao, "atacando", 1);
		Host.Clip(animacao, "atacando-voltando", 1);
		Arte.Com<CaminhoSeguidor>(chefao).caminho = caminho;
		chefao.GetComponent<CaminhoSeguidor>().velocidade = 0.4f;
		Arte.Com<BarraEnergia>(chefao);
		chefao.AddComponent<AudioSource>();
		// 1.1 de altura: alinhado ao chao, fica na altura dos nos do caminho
		Caixa(chefao, Vector3.zero, new Vector3(1, 1.1f, 1), false);
		Corpo(chefao);
	}

	// Um prefab de inimigo com algo a mais
	private static GameObject Variante(System.Action<GameObject> montar)
	{
		GameObject g = PrefabInimigo();
		montar(g);
		return Prefab(g);
	}

	// O modelo da Demonita tem o osso Armature/Empty que leva a sua particula (Inimigo.particulaVirarFilhaEmpty)
	private static void OssoDaDemonita(GameObject g)
	{
		foreach (Transform t in g.transform)
			if (t.name == Inimigo.InimigoTipo.Demonita.ToString())
				Arte.Filho(Arte.Filho(t.gameObject, "Armature", Vector3.zero), "Empty", new Vector3(0, 0.5f, 0));
	}

	private static void Zona(Utility.UtilityTipo tipo, Vector3 posicao)
	{
		GameObject g = Arte.Objeto("zona" + tipo, "Untagged", posicao);
		Arte.Com<Utility>(g).tipo = tipo;
		g.AddComponent<MeshRenderer>();
		Caixa(g, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
	}
}
