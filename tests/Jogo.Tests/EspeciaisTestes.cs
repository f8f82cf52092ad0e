// Os especiais da HUD, as habilidades dos inimigos, o chefao do mundo2 e as cenas de depuracao
// (zInimigo e a fase "teste" com zTeste), pelo exemplo.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EspeciaisTestes
{
	private static GameObject MundoAtual()
	{
		return GameObject.FindGameObjectWithTag("MundoAtual");
	}

	private static Inimigo[] Inimigos(Inimigo.InimigoTipo tipo)
	{
		return GameObject.FindGameObjectsWithTag("Inimigo").Select(g => g.GetComponent<Inimigo>()).Where(i => i.tipo == tipo).ToArray();
	}

	private static int Energia(Component c)
	{
		return c.GetComponent<BarraEnergia>().energia;
	}

	private static void AbrirMundo2(Jogada j)
	{
		j.Rodar("wait 1", "click menuJogar", "wait 1");
		GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos[2].liberado = true;
		j.Rodar("wait 0.1", "click marcador#2", "wait 2", "click botaoFechar", "wait 0.5");
		Assert.Equal("mundo2", Application.loadedLevelName);
	}

	[Fact]
	public void MeteoroEChuvaDeGeloPelosBotoesDaHud()
	{
		// Sem pocoes, os dois botoes mostram a textura desabilitada
		using (Jogada j = new Jogada())
		{
			AbrirMundo2(j);
			Assert.True(j.Desenhou("Label", "botaoEspecial1D") && j.Desenhou("Label", "botaoEspecial2D"));
			Assert.False(j.Desenhou("Button", "botaoEspecial1") || j.Desenhou("Button", "botaoEspecial2"));
		}
		// A fase de teste comeca com 50 pocoes
		using (Jogada j = new Jogada("teste"))
		{
			j.Rodar("wait 0.5", "click Start", "wait 14");
			Inimigo[] alvos = GameObject.FindGameObjectsWithTag("Inimigo").Select(g => g.GetComponent<Inimigo>()).ToArray();
			Assert.NotEmpty(alvos);
			int[] antes = alvos.Select(Energia).ToArray();
			j.Rodar("click botaoEspecial1");
			Assert.Equal(45, MundoAtual().GetComponent<Carteira>().PocoesDisponiveis);
			Assert.Equal(GameObject.FindGameObjectsWithTag("Inimigo").Length, Host.SceneObjects.Count(g => g.name == "meteoro(Clone)"));
			j.Rodar("wait 2");
			Assert.Contains(alvos, i => i == null || Energia(i) < antes[Array.IndexOf(alvos, i)]);
			// O dano de 25 sobe 5% so no primeiro impacto, mesmo que o meteoro ainda toque o chao depois
			Assert.All(UnityEngine.Object.FindObjectsOfType<Meteoro>(), m => Assert.Equal(26, m.dano));

			j.Rodar("click botaoEspecial2", "wait 0.5");
			Assert.True(j.Desenhou("Label", "38") && j.Desenhou("DrawTexture", "EfeitoGelo"));
			Inimigo[] gelados = GameObject.FindGameObjectsWithTag("Inimigo").Select(g => g.GetComponent<Inimigo>()).ToArray();
			Assert.All(gelados, i => Assert.True(i.congelado && !i.GetComponent<CaminhoSeguidor>().enabled));
			j.Rodar("wait 9");
			Assert.True(j.Desenhou("DrawTexture", "EfeitoGelo"));
			j.Rodar("wait 1");
			Assert.False(j.Desenhou("DrawTexture", "EfeitoGelo"));
			j.Rodar("wait 1");
			Assert.All(gelados.Where(i => i != null), i => Assert.False(i.congelado));
		}
	}

	[Fact]
	public void MeteoroComOItemDaLojaDeixaOInimigoAtingidoLento()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 0.1");
			GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().items[12].Comprar();
			AbrirMundo2(j);
			for (int i = 0; i < 5; i++)
				MundoAtual().GetComponent<Carteira>().AdicionarPocao();
			j.Rodar("click Start");
			Assert.True(j.Esperar(() => GameObject.FindGameObjectWithTag("Inimigo") != null, 15));
			j.Rodar("wait 0.1", "click botaoEspecial1");
			bool lento = false;
			for (int f = 0; f < 90 && !lento; f++)
			{
				Host.Frame();
				lento = UnityEngine.Object.FindObjectsOfType<RedutorVelocidade>().Length > 0;
			}
			Assert.True(lento);
		}
	}

	[Fact]
	public void ChefaoAcordaDepoisDaUltimaOndaInvocaEVenceAFaseAoMorrer()
	{
		using (Jogada j = new Jogada())
		{
			AbrirMundo2(j);
			j.Rodar("click Start", "wait 1", "click botaoConfig", "click botaoAcelerar", "click botaoAcelerar2x");
			Assert.Null(GameObject.FindGameObjectWithTag("Chefao"));
			// As ondas passam (mortas ao chegar); o chefao dorme 10 s depois da ultima
			Assert.True(j.Esperar(() =>
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("Inimigo"))
					g.GetComponent<Inimigo>().Dano(100000);
				return GameObject.FindGameObjectWithTag("Chefao") != null;
			}, 60));
			Chefao chefao = GameObject.FindGameObjectWithTag("Chefao").GetComponent<Chefao>();
			float x = chefao.transform.position.x;
			// Dentro do perimetro ele para e invoca os seus inimigos
			Assert.True(j.Esperar(() => GameObject.FindGameObjectsWithTag("Inimigo").Any(g => g.GetComponent<Inimigo>().invocadoPorChefao), 20));
			Assert.True(chefao.perimetroAtingido && chefao.transform.position.x > x);
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Inimigo"))
				g.GetComponent<Inimigo>().Dano(100000);
			j.Rodar("wait 1");
			Assert.False(j.Desenhou("DrawTexture", "placarFundo"));
			chefao.Dano(100);
			Assert.Equal(300, Energia(chefao));
			chefao.Dano(300);
			Assert.True(j.Esperar(() => j.Desenhou("DrawTexture", "placarFundo"), 10));
			Assert.Equal(1, MundoAtual().GetComponent<MundoAtual>().chefoesMortos);
			// Ao morrer ele leva a particula de chao que criou ao invocar, e nao o prefab dela
			Assert.DoesNotContain(Host.SceneObjects, g => g.name == "chaoInvocando2(Clone)");
			Assert.DoesNotContain("error: Destroying assets", j.Impresso);
		}
	}

	[Fact]
	public void VitrineDosInimigosEFaseDeTeste()
	{
		using (Jogada j = new Jogada("zInimigo"))
		{
			j.Rodar("wait 0.5");
			Assert.All(Enum.GetNames(typeof(Inimigo.InimigoTipo)), n => Assert.True(j.Desenhou("Button", n)));
			j.Rodar("click Demonita", "wait 0.5");
			Assert.True(j.Desenhou("Label", "Inimigo : Demonita") && j.Desenhou("Label", "Ataque : 4") && j.Desenhou("Label", "Curador : PorAlvo"));
			Assert.Contains("Demonita [SubModelo] (0, 0.5, -6)", j.Rodar("list SubModelo"));
		}
		using (Jogada j = new Jogada("teste"))
		{
			j.Rodar("wait 0.5");
			// A Carteira se credita numa fase de teste (3000) e o zTeste da mais 10000
			Assert.True(j.Desenhou("Label", "13000") && j.Desenhou("Label", "50"));
			Assert.NotNull(GameObject.FindGameObjectWithTag("Jogo"));
			Assert.False(MundoAtual().GetComponent<MundoAtual>().checarJogo);
			Base castelo = GameObject.FindGameObjectWithTag("Base").GetComponent<Base>();
			j.Rodar("click Start");
			Assert.True(j.Esperar(() => MundoAtual().GetComponent<MundoAtual>().inimigosVivos > 0, 60));
			j.Rodar("wait 0.5");
			Assert.Equal(100, castelo.energia);
			Host.SceneObjects.First(g => g.name == "zTeste").GetComponent<zTeste>().resetarEnergiaBase = false;
			Assert.True(j.Esperar(() => castelo.energia < 100, 30));
		}
	}

	[Fact]
	public void InimigosGanhamEPerdemHabilidadesPelasZonas()
	{
		using (Jogada j = new Jogada("teste"))
		{
			// Start logo (a armadilha da entrada se desfaz 10 s depois de a fase abrir), e uma torre
			// junto ao trecho invisivel do caminho
			j.Rodar("wait 0.5", "click Start", "pick arvore1", "wait 3", "pick arvore1", "wait 0.5", "click arco", "wait 3");
			Torre torre = GameObject.FindGameObjectWithTag("Torre").GetComponent<Torre>();

			// O AnaoZumbi nasce sobre a armadilha de fogo: ela o fere, e ao primeiro dano ele fica invisivel
			Assert.True(j.Esperar(() => Inimigos(Inimigo.InimigoTipo.AnaoZumbi).Length > 0, 5));
			Inimigo anao = Inimigos(Inimigo.InimigoTipo.AnaoZumbi)[0];
			Assert.NotNull(anao.GetComponentInChildren<ParticulaAtachada>());
			Assert.True(j.Esperar(() => Energia(anao) < 120, 8));
			Assert.True(anao.invisivel);

			// A Arpixa para no perimetro e invoca morcegos
			Assert.True(j.Esperar(() => Inimigos(Inimigo.InimigoTipo.Morcego).Any(i => i.invocado), 25));
			Inimigo arpixa = Inimigos(Inimigo.InimigoTipo.Arpixa)[0];
			Assert.True(arpixa.GetComponent<Invocador>() != null && arpixa.GetComponent<CaminhoSeguidor>().pausado);

			// A Demonita vira curadora no perimetro e cura os feridos perto dela; o Ceifador anda 50%
			// mais rapido por 5 s (Acelerador) e depois volta ao normal
			Assert.True(j.Esperar(() => Inimigos(Inimigo.InimigoTipo.Demonita).Any(i => i.GetComponent<Curador>() != null), 15));
			System.Collections.Generic.Dictionary<Inimigo, int> energias = new System.Collections.Generic.Dictionary<Inimigo, int>();
			System.Collections.Generic.HashSet<Inimigo> acelerados = new System.Collections.Generic.HashSet<Inimigo>();
			bool curou = false, voltou = false;
			Assert.True(j.Esperar(() =>
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("Inimigo"))
				{
					Inimigo i = g.GetComponent<Inimigo>();
					int antes;
					curou |= energias.TryGetValue(i, out antes) && Energia(i) > antes;
					energias[i] = Energia(i);
					float velocidade = g.GetComponent<CaminhoSeguidor>().velocidade;
					if (i.tipo == Inimigo.InimigoTipo.Ceifador && Math.Abs(velocidade - 0.75f) < 0.001f)
						acelerados.Add(i);
					voltou |= acelerados.Contains(i) && Math.Abs(velocidade - 0.5f) < 0.001f;
				}
				return curou && voltou;
			}, 20));

			// Invisivel entre as zonas de inicio e fim, e de novo na fumaca; a torre nao mira os invisiveis
			Func<Inimigo, bool> noTrechoInvisivel = i => i.transform.position.x > -1.8f && i.transform.position.x < -1.3f;
			Func<Inimigo, bool> naFumaca = i => i.transform.position.x > 2 && i.transform.position.x < 3;
			Func<Inimigo, bool> depoisDaFumaca = i => i.transform.position.x > 4 && i.transform.position.x < 5;
			// O Lobinha teleportavel salta do perimetro para o no seguinte e depois segue a pe
			Vector3 no2 = GameObject.Find("caminho1-no2").transform.position;
			bool[] visto = new bool[5];
			Assert.True(j.Esperar(() =>
			{
				foreach (Inimigo i in Inimigos(Inimigo.InimigoTipo.Ceifador))
				{
					visto[0] |= noTrechoInvisivel(i) && i.invisivel;
					visto[1] |= naFumaca(i) && i.invisivel;
					visto[2] |= depoisDaFumaca(i) && !i.invisivel;
					Assert.False(noTrechoInvisivel(i) && !i.invisivel);
				}
				foreach (Inimigo i in Inimigos(Inimigo.InimigoTipo.Lobinha))
				{
					visto[3] |= i.GetComponent<Teleportador>() != null && Vector3.Distance(i.transform.position, no2) < 0.5f;
					visto[4] |= visto[3] && i.GetComponent<Teleportador>() == null && i.transform.position.x > 1;
				}
				Assert.True(torre.alvo == null || !torre.alvo.GetComponent<Inimigo>().invisivel);
				return visto.All(v => v);
			}, 40));

			// A MelecaDentuca explode ao morrer e congela a torre ao seu lado
			Assert.False(torre.congelada);
			Assert.True(j.Esperar(() => Inimigos(Inimigo.InimigoTipo.MelecaDentuca).Any(i => Vector3.Distance(i.transform.position, torre.transform.position) < 1.3f), 40));
			Inimigos(Inimigo.InimigoTipo.MelecaDentuca).First(i => Vector3.Distance(i.transform.position, torre.transform.position) < 1.3f).Dano(1000);
			j.Rodar("wait 0.5");
			Assert.True(torre.congelada);
		}
	}

	[Fact]
	public void CampoDeForcaAtingidoFicaMaisTransparente()
	{
		using (Jogada j = new Jogada("zInimigo"))
		{
			GameObject g = new GameObject("campo");
			Renderer r = g.AddComponent<MeshRenderer>();
			g.AddComponent<CampoForca>().Dano(10);
			Assert.Equal(0.9f, r.material.color.a, 3);
		}
	}

	[Fact]
	public void TeleporteParaTrasJuntoAoInicioDoCaminho()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuJogar", "wait 1");
			GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos[1].liberado = true;
			j.Rodar("wait 0.1", "click marcador#2", "wait 2", "click botaoFechar", "wait 0.5", "click Start");
			// Recem-nascido, a menos de 1 do primeiro no e sem no antes dele: nao ha para onde voltar
			Assert.True(j.Esperar(() => GameObject.FindGameObjectWithTag("Inimigo") != null, 15, 0.1f));
			GameObject.FindGameObjectWithTag("Inimigo").AddComponent<Teleportador>().direcao = Teleportador.TeleportadorDirecao.Tras;
			string saida = j.Rodar("wait 0.5");
			Assert.Contains("Nao foi possivel forcar o no 'Tras'", saida);
			Assert.DoesNotContain("exception", saida);
		}
	}

	[Fact]
	public void AnimacaoAlternadaDuraOTempoDeCadaItem()
	{
		using (Jogada j = new Jogada("zInimigo"))
		{
			GameObject g = new GameObject("voador");
			Animation animacao = g.AddComponent<Animation>();
			AnimacaoAlternada alternada = g.AddComponent<AnimacaoAlternada>();
			alternada.animacao1.Setup("andando", 2);
			alternada.animacao2.Setup("planando", 1);
			j.Rodar("wait 2.1");
			Assert.True(animacao.IsPlaying("planando"));
			j.Rodar("wait 1");
			Assert.True(animacao.IsPlaying("andando"));
		}
	}
}
