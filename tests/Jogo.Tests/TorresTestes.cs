// Os trabalhos 11 e 12 pelas fases do exemplo: as torres construidas lutam, os inimigos mortos deixam
// moedas e pocoes, e o menu da torre sobe de nivel, da os especiais e vende.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TorresTestes
{
	// O tutorial (mundo0) com uma torre de arco na arvore2, junto a curva do caminho
	private static Jogada TutorialComArco()
	{
		Jogada j = new Jogada();
		j.Rodar("wait 1", "click menuJogar", "wait 1", "click marcador", "wait 2", "click botaoFechar", "wait 0.5",
			"pick arvore2", "wait 2", "pick arvore2", "wait 0.5", "click arco", "wait 3", "click botaoFechar");
		return j;
	}

	// Um mundo (o mundo2 se nao dito), liberado pelo MundoGestor do Jogo como se o anterior tivesse
	// sido vencido, com a carteira acrescida do que o teste pede e uma torre do tipo dado na arvore
	private static Jogada FaseComTorre(string tipo, string arvore, int credito = 0, int itemDaLoja = -1, int mundo = 2)
	{
		Jogada j = new Jogada();
		j.Rodar("wait 1", "click menuJogar", "wait 1");
		if (itemDaLoja >= 0)
			GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().items[itemDaLoja].Comprar();
		foreach (Estruturas.Mundo m in GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos)
			m.liberado = true;
		j.Rodar("wait 0.1", "click marcador#" + (mundo + 1), "wait 2", "click botaoFechar");
		Carteira().Creditar(credito);
		j.Rodar("pick " + arvore, "wait 4", "pick " + arvore, "wait 0.5", "click " + tipo, "wait 8");
		return j;
	}

	private static Carteira Carteira()
	{
		return GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>();
	}

	private static Torre Torre(string nome = "Torre-1")
	{
		return GameObject.Find(nome).GetComponent<Torre>();
	}

	private static Inimigo[] Inimigos()
	{
		return UnityEngine.Object.FindObjectsOfType<Inimigo>();
	}

	// Roda o jogo de 0,1 em 0,1 segundo ate a condicao valer, que tem de valer antes do tempo acabar
	private static void Ate(Jogada j, Func<bool> condicao, float segundos)
	{
		Assert.True(j.Esperar(condicao, segundos, 0.1f));
	}

	[Fact]
	public void ArcoMiraOInimigoNoAlcanceGiraAtiraEMostraODano()
	{
		using (Jogada j = TutorialComArco())
		{
			Torre arco = Torre();
			Ate(j, () => arco.alvo != null, 15);
			Assert.Equal("z-Onda-0-Inimigo-0", arco.alvo.name);
			// Os lobos do tutorial vem com 10 de energia; a flecha de nivel 1 tira 10, metade num lobo
			Inimigo lobo = arco.alvo.GetComponent<Inimigo>();
			Ate(j, () => lobo.GetComponent<BarraEnergia>().energia < 10, 5);
			Assert.Equal(5, lobo.GetComponent<BarraEnergia>().energia);
			j.Rodar("wait 0.1");
			Assert.Contains(lobo.GetComponentsInChildren<TextMesh>(), t => t.text == "-5");
			Assert.NotEqual(0, Mathf.Round(arco.Atual.modelo.transform.eulerAngles.y));
		}
	}

	[Fact]
	public void InimigoMortoSomeContaEDeixaMoedasEPocaoQueABruxaColeta()
	{
		using (Jogada j = TutorialComArco())
		{
			MundoAtual mundo = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>();
			Ate(j, () => mundo.inimigosMortos == 1, 20);
			Assert.Null(GameObject.Find("z-Onda-0-Inimigo-0"));
			Assert.NotNull(GameObject.Find("z-pocao-z-Onda-0-Inimigo-0"));
			// As moedas caem ao lado da Bruxinha, que esta sobre a torre, e vao ate ela: 5 de 5
			j.Rodar("wait 3");
			Assert.Equal(275, Carteira().SaldoDisponivel);
			Assert.True(j.Desenhou("Label", "275"));
			// A pocao ficou no caminho: a Bruxinha a coleta voando ate a arvore4
			j.Rodar("pick arvore4", "wait 4");
			Assert.Equal(1, Carteira().PocoesDisponiveis);
			Assert.True(j.Desenhou("Label", "1"));
		}
	}

	[Fact]
	public void GeloCongelaOInimigoQueAtinge()
	{
		using (Jogada j = FaseComTorre("gelo", "arvore1"))
		{
			j.Rodar("click Start");
			Ate(j, () => Inimigos().Any(i => i.congelado), 40);
			Inimigo congelado = Inimigos().First(i => i.congelado);
			Assert.False(congelado.GetComponent<CaminhoSeguidor>().enabled);
			Assert.NotNull(GameObject.Find("z-cubogelo-" + congelado.name));
		}
	}

	[Fact]
	public void CanhaoAtingeOsInimigosPertoDoImpactoNoChao()
	{
		using (Jogada j = FaseComTorre("canhao", "arvore4"))
		{
			j.Rodar("click Start");
			int inicio = j.Impresso.Length;
			Ate(j, () => j.Impresso.IndexOf("colidiu com Chao", inicio) >= 0, 60);
		}
	}

	[Fact]
	public void RaioAtingeAteTresAlvos()
	{
		using (Jogada j = FaseComTorre("raio", "arvore4", 50))
		{
			Torre raio = Torre();
			j.Rodar("click Start");
			Ate(j, () => raio.alvo != null && raio.alvo2 != null && raio.alvo3 != null, 60);
			Ate(j, () => Inimigos().Count(i => i.GetComponent<BarraEnergia>().energia < 200) >= 3, 15);
			// Depois de cada disparo fica um so raio novo a espera na torre
			Assert.True(UnityEngine.Object.FindObjectsOfType<Tiro>().Count(t => t.GetComponent<Rigidbody>() == null) <= 1);
		}
	}

	[Fact]
	public void CaldeiraoLancaAPocaoPeloAltoSobreOInimigo()
	{
		using (Jogada j = FaseComTorre("caldeirao", "arvore3", 100))
		{
			j.Rodar("click Start");
			float altura = 0;
			// A pocao sai a 1,5 de altura (o empty do modelo) e sobe antes de cair no caminho
			Ate(j, () =>
			{
				foreach (Morteiro m in UnityEngine.Object.FindObjectsOfType<Morteiro>())
					altura = Mathf.Max(altura, m.transform.position.y);
				return altura > 2.5f;
			}, 60);
		}
	}

	[Fact]
	public void EspadaPoeSoldadosNoCaminhoQueLutamEVoltamDepoisDeMorrer()
	{
		using (Jogada j = FaseComTorre("esp", "arvore2"))
		{
			Torre espada = Torre();
			Assert.Equal(2, espada.soldadoItem.soldados.Count(s => s != null));
			j.Rodar("click Start");
			Ate(j, () => Inimigos().Any(i => i.soldado != null && i.GetComponent<BarraEnergia>().energia < 200), 40);
			Ate(j, () => espada.soldadoItem.soldados.Any(s => s == null), 40);
			Ate(j, () => espada.soldadoItem.soldados.All(s => s != null), 15);
		}
	}

	[Fact]
	public void NoNivel3OMenuDaTorreDaOsEspeciaisDoSeuTipo()
	{
		using (Jogada j = FaseComTorre("arco", "arvore4", 600))
		{
			j.Rodar("pick arvore3", "wait 3", "pick Torre-1", "wait 3", "pick Torre-1", "wait 0.3");
			Assert.True(j.Desenhou("Button", "contextMenuSell") && j.Desenhou("Button", "contextMenuUpgrade2") && j.Desenhou("Label", "75"));
			j.Rodar("click contextMenuUpgrade2", "wait 1", "pick Torre-1", "wait 0.3", "pick Torre-1", "wait 0.3");
			Assert.Equal(2, Torre().nivel);
			Assert.True(j.Desenhou("Button", "contextMenuUpgrade3") && j.Desenhou("Label", "150"));
			j.Rodar("click contextMenuUpgrade3", "wait 1", "pick Torre-1", "wait 0.3", "pick Torre-1", "wait 0.3");
			Assert.Equal(3, Torre().nivel);
			Assert.True(j.Desenhou("Button", "botaoEspecialTipo1.arco") && j.Desenhou("Button", "botaoEspecialTipo2.arco"));
			Assert.True(j.Desenhou("Label", "320") && j.Desenhou("Label", "300"));
			int saldo = Carteira().SaldoDisponivel;
			j.Rodar("click botaoEspecialTipo1.arco", "wait 1");
			Assert.Equal(global::Torre.TorreEspecial.tipo1, Torre().especial);
			Assert.Equal(saldo - 320, Carteira().SaldoDisponivel);
			// Cada flecha especial que acerta envenena o inimigo uma vez
			Func<Inimigo, int> venenos = i => i.GetComponentsInChildren<ParticulaAtachada>().Count(p => p.tipo == ParticulaAtachada.ParticulaAtachadaTipo.Veneno);
			j.Rodar("click Start");
			Ate(j, () => Inimigos().Any(i => venenos(i) > 0), 60);
			Assert.Equal(1, Inimigos().Max(venenos));
		}
	}

	[Fact]
	public void OMenuDeOutraTorreAbreSemVenderATorre()
	{
		// O clique abre o menu pelo corpo da torre, acima do botao de vender que o menu desenha
		using (Jogada j = new Jogada("teste"))
		{
			j.Rodar("wait 1", "pick arvore1", "wait 3", "pick arvore1", "wait 0.5", "click arco", "wait 2",
				"pick arvore4", "wait 5", "pick arvore4", "wait 0.5", "click arco", "wait 3",
				"pick Torre-1", "wait 5", "pick Torre-1", "wait 0.5", "click contextMenuUpgrade2", "wait 1",
				"pick Torre-2", "wait 5", "pick Torre-2", "wait 0.5", "click contextMenuUpgrade2", "wait 1");
			Assert.Equal(2, Torre("Torre-2").nivel);
			Assert.Equal(13000 - 50 - 50 - 75 - 75, Carteira().SaldoDisponivel);
			Assert.DoesNotContain("exception", j.Impresso);
		}
	}

	[Fact]
	public void NoMundo1OsEspeciaisFicamTravados()
	{
		using (Jogada j = FaseComTorre("arco", "arvore4", mundo: 1))
		{
			Assert.Equal("mundo1", Application.loadedLevelName);
			j.Rodar("pick arvore5", "wait 3", "pick Torre-1", "wait 3", "pick Torre-1", "wait 0.3", "click contextMenuUpgrade2", "wait 1",
				"pick Torre-1", "wait 0.3", "pick Torre-1", "wait 0.3", "click contextMenuUpgrade3", "wait 1", "pick Torre-1", "wait 0.3", "pick Torre-1", "wait 0.3");
			Assert.Equal(3, Torre().nivel);
			Assert.Equal(2, Host.Gui.Count(r => r.Kind == "Button" && r.Text == "contextMenuItemLocked"));
			Assert.False(j.Desenhou("Button", "botaoEspecialTipo1.arco"));
		}
	}

	[Fact]
	public void VenderTiraATorreDevolveAArvoreEDeixaMoedasDe70PorCento()
	{
		using (Jogada j = FaseComTorre("canhao", "arvore4"))
		{
			j.Rodar("pick arvore3", "wait 3", "pick Torre-1", "wait 3", "pick Torre-1", "wait 0.3", "click contextMenuSell", "wait 0.2");
			Assert.Null(GameObject.Find("Torre-1"));
			Assert.NotNull(GameObject.Find("arvore4"));
			// 70 dos 100 do canhao, em moedas de 5
			Assert.Equal(14, UnityEngine.Object.FindObjectsOfType<Moeda>().Count(m => m.name.EndsWith("-Torre-1")));
			Assert.Equal(14 * 5, UnityEngine.Object.FindObjectsOfType<Moeda>().Sum(m => m.valor));
		}
	}

	[Fact]
	public void TorreSelecionadaGanhaXPESobeAteONivel3()
	{
		using (Jogada j = FaseComTorre("arco", "arvore4"))
		{
			Torre arco = Torre();
			j.Rodar("pick arvore3", "wait 3", "pick Torre-1", "wait 3");
			Assert.True(arco.selecionado);
			j.Rodar("wait 50");
			Assert.Equal(1, arco.nivel);
			j.Rodar("wait 15");
			Assert.Equal(2, arco.nivel);
			Assert.True(j.Desenhou("DrawTexture", "torreNivel2"));
			j.Rodar("wait 100");
			Assert.Equal(3, arco.nivel);
			Assert.True(j.Desenhou("DrawTexture", "torreNivel3"));
		}
	}

	[Fact]
	public void ItemDaLojaDeUpgradeMuitoRapidoSobeATorreMaisCedo()
	{
		// Com o item 18 o XP vem a cada 5,5 segundos em vez de 7,5: o nivel 2 chega antes dos 50
		using (Jogada j = FaseComTorre("arco", "arvore4", itemDaLoja: 18))
		{
			j.Rodar("pick arvore3", "wait 3", "pick Torre-1", "wait 50");
			Assert.Equal(2, Torre().nivel);
		}
	}

	[Fact]
	public void NoTutorialOUpgradeParaNoNivel2()
	{
		using (Jogada j = TutorialComArco())
		{
			j.Rodar("wait 8", "pick arvore1", "wait 2", "pick Torre-1", "wait 2", "pick Torre-1", "wait 0.3", "click contextMenuUpgrade2", "wait 1", "pick Torre-1", "wait 0.3", "pick Torre-1", "wait 0.3");
			Assert.Equal(2, Torre().nivel);
			Assert.True(j.Desenhou("Button", "contextMenuItemLocked"));
			Assert.False(j.Desenhou("Button", "contextMenuUpgrade3"));
			j.Rodar("click contextMenuItemLocked", "wait 1");
			Assert.Equal(2, Torre().nivel);
		}
	}

	[Fact]
	public void DanoDoTiroPorTipoENivel()
	{
		using (Jogada j = new Jogada("loja"))
		{
			Tiro tiro = new GameObject("tiro").AddComponent<Tiro>();
			int[][] esperado = {
				new[] { 10, 15, 20 }, new[] { 20, 25, 30 }, new[] { 5, 10, 15 }, new[] { 40, 50, 60 }, new[] { 20, 30, 50 },
			};
			global::Torre.TorreTipo[] tipos = { global::Torre.TorreTipo.arco, global::Torre.TorreTipo.canhao, global::Torre.TorreTipo.gelo, global::Torre.TorreTipo.raio, global::Torre.TorreTipo.caldeirao };
			for (int t = 0; t < tipos.Length; t++)
			{
				for (int nivel = 1; nivel <= 3; nivel++)
				{
					tiro.torreTipo = tipos[t];
					tiro.torreNivel = nivel;
					Assert.Equal(esperado[t][nivel - 1], tiro.DanoDoTiro());
				}
			}
		}
	}

	[Fact]
	public void ResistenciaDoInimigoReduzODano()
	{
		using (Jogada j = new Jogada("loja"))
		{
			GameObject g = new GameObject("ceifador");
			g.AddComponent<CaminhoSeguidor>();
			Inimigo ceifador = g.AddComponent<Inimigo>();
			ceifador.tipo = Inimigo.InimigoTipo.Ceifador;
			Assert.Equal(5, ceifador.DanoCorrigido(global::Torre.TorreTipo.arco, 10));
			Assert.Equal(6, ceifador.DanoCorrigido(global::Torre.TorreTipo.canhao, 20));
			Assert.Equal(3, ceifador.DanoCorrigido(global::Torre.TorreTipo.espada, 15));
			Assert.Equal(0, ceifador.DanoCorrigido(global::Torre.TorreTipo.gelo, 5));
			Assert.Equal(20, ceifador.DanoCorrigido(global::Torre.TorreTipo.caldeirao, 20));
		}
	}

	[Fact]
	public void CustoDaTorreComOsDescontosDaLoja()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuJogar", "wait 1", "click marcador", "wait 1");
			TorreGestor torres = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreGestor>();
			Loja loja = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>();
			Assert.Equal(50, torres.CustoTorre(global::Torre.TorreTipo.arco));
			Assert.Equal(100, torres.CustoTorre("canhao"));
			Assert.Equal(torres.CUSTO_NAO_IDENTIFICADO, torres.CustoTorre(global::Torre.TorreTipo._invalido));
			loja.items[0].Comprar();
			Assert.Equal(45, torres.CustoTorre(global::Torre.TorreTipo.arco));
			Assert.Equal(450, torres.CustoTorre(global::Torre.TorreTipo.caldeirao));
			// O item 1 vale por cima do 0: 25% a menos, com os centavos cortados
			loja.items[1].Comprar();
			Assert.Equal(37, torres.CustoTorre(global::Torre.TorreTipo.arco));
			Assert.Equal(337, torres.CustoTorre(global::Torre.TorreTipo.raio));
		}
	}

	// Um inimigo ou chefao de mentira, inativo (sem Awake nem Update), so para os gatilhos da Area
	private static Collider Falso(string nome, string tag, bool invisivel = false)
	{
		GameObject g = new GameObject(nome);
		g.SetActive(false);
		g.tag = tag;
		if (tag == "Chefao")
			g.AddComponent<Chefao>();
		else
			g.AddComponent<Inimigo>().invisivel = invisivel;
		return g.AddComponent<BoxCollider>();
	}

	[Fact]
	public void AlvoDaTorrePrefereOChefaoEDeixaOInvisivel()
	{
		using (Jogada j = FaseComTorre("arco", "arvore4"))
		{
			Torre arco = Torre();
			GameObject area = arco.area;
			Collider a = Falso("a", "Inimigo"), chefao = Falso("chefao", "Chefao"), invisivel = Falso("invisivel", "Inimigo", true);
			area.SendMessage("OnTriggerEnter", a, SendMessageOptions.RequireReceiver);
			Assert.Same(a.gameObject, arco.alvo);
			area.SendMessage("OnTriggerEnter", chefao, SendMessageOptions.RequireReceiver);
			Assert.Same(chefao.gameObject, arco.alvo);
			// O chefao sai do alcance e o outro inimigo, ainda dentro, volta a ser o alvo
			area.SendMessage("OnTriggerExit", chefao, SendMessageOptions.RequireReceiver);
			Assert.Same(a.gameObject, arco.alvo);
			area.SendMessage("OnTriggerExit", a, SendMessageOptions.RequireReceiver);
			Assert.Null(arco.alvo);
			area.SendMessage("OnTriggerEnter", invisivel, SendMessageOptions.RequireReceiver);
			Assert.Null(arco.alvo);
		}
	}

	[Fact]
	public void AlvosDaTorreDeVariosAlvosEDoGelo()
	{
		// O raio mira tres inimigos; o segundo sai do alcance e deixa de ser alvo
		using (Jogada j = FaseComTorre("raio", "arvore4", 50))
		{
			Torre raio = Torre();
			Collider a = Falso("a", "Inimigo"), b = Falso("b", "Inimigo"), c = Falso("c", "Inimigo");
			foreach (Collider x in new[] { a, b, c })
				raio.area.SendMessage("OnTriggerEnter", x, SendMessageOptions.RequireReceiver);
			Assert.True(raio.alvo2 == b.gameObject && raio.alvo3 == c.gameObject);
			raio.area.SendMessage("OnTriggerExit", b, SendMessageOptions.RequireReceiver);
			Assert.Null(raio.alvo2);
			Assert.Same(c.gameObject, raio.alvo3);
		}
		// O gelo fica com o seu alvo quando outro entra, e mira e atira no chefao, que nao tem Inimigo
		using (Jogada j = FaseComTorre("gelo", "arvore4"))
		{
			Torre gelo = Torre();
			Collider a = Falso("a", "Inimigo"), b = Falso("b", "Inimigo"), chefao = Falso("chefao", "Chefao");
			chefao.GetComponent<Chefao>().modelo = chefao.gameObject;
			gelo.area.SendMessage("OnTriggerEnter", a, SendMessageOptions.RequireReceiver);
			gelo.area.SendMessage("OnTriggerEnter", b, SendMessageOptions.RequireReceiver);
			Assert.Same(a.gameObject, gelo.alvo);
			int inicio = j.Impresso.Length;
			gelo.area.SendMessage("OnTriggerEnter", chefao, SendMessageOptions.RequireReceiver);
			Assert.Same(chefao.gameObject, gelo.alvo);
			j.Rodar("wait 5");
			Assert.DoesNotContain("exception", j.Impresso.Substring(inicio));
		}
	}

	[Fact]
	public void OEspecial1DoGeloAtiraDosSeusTresEmpties()
	{
		using (Jogada j = FaseComTorre("gelo", "arvore1"))
		{
			Torre gelo = Torre();
			gelo.aumentarNivel();
			gelo.aumentarNivel();
			gelo.liberarEspecial(global::Torre.TorreEspecial.tipo1);
			Estruturas.TiroEstruturaComum tiro = gelo.Atual.tiro;
			foreach (GameObject empty in new[] { tiro.tiro0.empty, tiro.tiro1.empty, tiro.tiro2.empty })
				Assert.Same(empty, empty.GetComponentInChildren<Tiro>().empty);
		}
	}

	[Fact]
	public void TorreCongeladaVoltaAoBrancoAoDescongelar()
	{
		using (Jogada j = FaseComTorre("arco", "arvore4"))
		{
			Torre arco = Torre();
			Renderer r = arco.area.GetComponent<Renderer>();
			arco.Congelar(Inimigo.InimigoTipo.MelecaDentuca, Color.green);
			Assert.Equal(Color.green, r.material.color);
			// Os 20 s congelada contam depois de ela terminar de nascer; entao volta ao branco
			j.Rodar("wait 25");
			Assert.False(arco.congelada);
			Assert.Equal(Color.white, r.material.color);
		}
	}

	[Fact]
	public void EscapeFechaOMenuDaTorre()
	{
		using (Jogada j = FaseComTorre("arco", "arvore4"))
		{
			j.Rodar("pick arvore3", "wait 3", "pick Torre-1", "wait 3", "pick Torre-1", "wait 0.3");
			Assert.True(j.Desenhou("Button", "contextMenuSell"));
			j.Rodar("key Escape", "wait 0.1");
			Assert.False(j.Desenhou("Button", "contextMenuSell"));
			// Fechado como pelos seus botoes: um clique depois nao o reabre
			Assert.False(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<TorreContextMenu>().enabled);
			Assert.True(GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel);
		}
	}

	[Fact]
	public void MorteiroDoTiroSaiDeOndeOTiroEsta()
	{
		using (Jogada j = FaseComTorre("arco", "arvore4"))
		{
			GameObject alvo = new GameObject("alvo");
			alvo.transform.position = new Vector3(6, 0, 3);
			GameObject g = new GameObject("morteiro");
			g.transform.position = new Vector3(3, 1.5f, 3);
			Tiro tiro = g.AddComponent<Tiro>();
			tiro.trajetoria = Tiro.TiroTrajetoria.Morteiro;
			tiro.velocidade = 8;
			tiro.alvo = alvo;
			tiro.Ativar();
			j.Rodar("wait 0.1");
			Assert.InRange(Vector2.Distance(new Vector2(g.transform.position.x, g.transform.position.z), new Vector2(3, 3)), 0, 1);
		}
	}
}
