// Os trabalhos de uma fase jogada a partir do mapa: inicio, bruxinha, construcao, ondas,
// vitoria, derrota e a barra de configuracoes, pelo exemplo.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FasesTestes
{
	private static readonly string[] abrirMundo0 = { "wait 1", "click menuJogar", "wait 1", "click marcador", "wait 2" };
	private static readonly string[] construirArco = { "click botaoFechar", "wait 0.5", "pick arvore2", "wait 2", "pick arvore2", "wait 0.5", "click arco", "wait 3" };

	private static Carteira Carteira()
	{
		return GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>();
	}

	private static Estruturas.Mundo Mundo(int i)
	{
		return GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos[i];
	}

	[Fact]
	public void FaseComecaComPopupDoTutorialEHud()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar(abrirMundo0);
			Assert.Equal("mundo0", Application.loadedLevelName);
			Assert.True(j.Desenhou("Label", "Welcome, little witch! Pick a tree and the witch will fly to it"));
			Assert.True(j.Desenhou("Label", "0") && j.Desenhou("Label", "300") && j.Desenhou("Label", "1 - 2"));
			Assert.Equal(0f, Time.timeScale);
			j.Rodar("click botaoFechar", "wait 0.5");
			Assert.Equal(1f, Time.timeScale);
			// Com o popup fechado, o Escape nao tem o que fechar
			Assert.DoesNotContain("O popup foi fechado", j.Rodar("key Escape"));
		}
	}

	[Fact]
	public void BruxinhaVoaAteAArvoreEOMenuDelaConstroiUmaTorre()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar(abrirMundo0);
			j.Rodar("click botaoFechar", "wait 0.5", "pick arvore2", "wait 0.3");
			float z = GameObject.FindGameObjectWithTag("Bruxinha").transform.position.z;
			Assert.InRange(z, 0.01f, 2.99f);
			j.Rodar("wait 2", "pick arvore2", "wait 0.5");
			Assert.True(j.Desenhou("Button", "arco") && j.Desenhou("Label", "50") && j.Desenhou("Label", "100"));
			Assert.Equal(4, Host.Gui.Count(r => r.Text == "contextMenuItemLocked"));
			j.Rodar("click arco", "wait 3");
			Assert.Equal(250, Carteira().SaldoDisponivel);
			Assert.Contains("Torre-1 [Torre] (-1,", j.Rodar("list Torre"));
			Assert.True(j.Desenhou("Label", "The enemies are coming down the path! Build two more towers to hold them back"));
		}
	}

	[Fact]
	public void OndasTrazemInimigosPeloCaminhoAteABase()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar(abrirMundo0);
			j.Rodar(construirArco);
			Assert.Contains("Inicio da onda 0", j.Rodar("click botaoFechar", "wait 1"));
			Assert.True(j.Esperar(() => GameObject.FindGameObjectWithTag("Inimigo") != null, 10));
			GameObject inimigo = GameObject.FindGameObjectWithTag("Inimigo");
			float x = inimigo.transform.position.x;
			j.Rodar("wait 1");
			Assert.True(inimigo.transform.position.x > x);
			int energia = GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().energia;
			// A torre de arco derruba os primeiros lobos; o ultimo chega a base, que fica vermelha por 2,5 s
			Renderer castelo = GameObject.Find("castelo").GetComponent<Renderer>();
			Assert.True(j.Esperar(() => castelo.material.color.Equals(Color.red), 30, 0.1f));
			Assert.True(GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().energia < energia);
			Assert.True(j.Esperar(() => castelo.material.color.Equals(Color.white), 3, 0.1f));
			Assert.True(Carteira().SaldoDisponivel > 250);
		}
	}

	[Fact]
	public void VitoriaDaEstrelasLiberaOProximoMundoEAsEstrelasCompramNaLoja()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar(abrirMundo0);
			j.Rodar(construirArco);
			j.Rodar("click botaoFechar");
			Assert.True(j.Esperar(() => j.Desenhou("DrawTexture", "placarFundo"), 60));
			Assert.True(j.Esperar(() => Application.loadedLevelName == "mapa", 20));
			// O mapa se desenha no quadro seguinte ao da carga
			j.Rodar("wait 0.1");
			Assert.True(Mundo(0).Jogado && Mundo(1).liberado && !Mundo(2).liberado);
			Assert.InRange(Mundo(0).Estrelas, 1, 3);
			Assert.True(j.Desenhou("Button", "marcador" + Mundo(0).Estrelas) && j.Desenhou("Button", "marcador"));
			j.Rodar("click botaoShop", "wait 1", "click item1");
			Assert.True(j.Desenhou("Label", "Unlock"));
			j.Rodar("click item0", "click Unlock");
			Assert.True(j.Desenhou("Label", (Mundo(0).Estrelas - 1).ToString()));
			j.Rodar("click Undo");
			Assert.True(j.Desenhou("Label", Mundo(0).Estrelas.ToString()));
		}
	}

	[Fact]
	public void DerrotaPerguntaSeTentaDeNovo()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuJogar", "wait 1");
			Mundo(1).liberado = true;
			j.Rodar("wait 0.1", "click marcador#2", "wait 2", "click botaoFechar", "wait 0.5", "click Start", "wait 1",
				"click botaoConfig", "click botaoAcelerar", "click botaoAcelerar2x");
			Assert.True(j.Esperar(() => j.Desenhou("ModalWindow", "Game Over"), 60));
			Assert.True(j.Desenhou("Label", "Do you want to try again ?"));
			j.Rodar("click Yes", "wait 2");
			Assert.Equal("mundo1", Application.loadedLevelName);
			Assert.Equal(100, GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().energia);
		}
	}

	[Fact]
	public void BarraDaFaseAceleraReiniciaEVoltaAoMapa()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar(abrirMundo0);
			j.Rodar("click botaoFechar", "click botaoConfig", "click botaoAcelerar");
			Assert.Equal(2f, Time.timeScale);
			j.Rodar("click botaoAcelerar2x", "click botaoAcelerar3x");
			Assert.Equal(1f, Time.timeScale);
			j.Rodar("click botaoJogoRestart", "wait 0.5");
			Assert.True(j.Desenhou("Label", "Do you really want to restart this level ?"));
			j.Rodar("click No", "wait 0.5", "click botaoJogoHome", "wait 0.5", "click Yes", "wait 1");
			Assert.Equal("mapa", Application.loadedLevelName);
		}
	}

	[Fact]
	public void VencerOUltimoMundoMostraOPlacar()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuJogar", "wait 1");
			Mundo(2).liberado = true;
			j.Rodar("wait 0.1", "click marcador#2", "wait 2", "click botaoFechar", "wait 0.5", "click Start");
			Assert.Equal("mundo2", Application.loadedLevelName);
			Assert.True(j.Esperar(() =>
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("Inimigo"))
					g.GetComponent<Inimigo>().Dano(100000);
				// mundo2 termina com o chefao, que acorda depois da ultima onda
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("Chefao"))
					g.GetComponent<Chefao>().Dano(100000);
				return j.Desenhou("DrawTexture", "placarFundo");
			}, 120));
			Assert.True(Mundo(2).Jogado);
		}
	}

	// As tres linhas printf do exemplo do README que vence os tres mundos, cada uma em comandos
	private static string[][] PartidaDoReadme()
	{
		DirectoryInfo pasta = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(pasta.FullName, "README.md")))
			pasta = pasta.Parent;
		string readme = File.ReadAllText(Path.Combine(pasta.FullName, "README.md"));
		string bloco = readme.Substring(readme.IndexOf("    { printf"));
		bloco = bloco.Substring(0, bloco.IndexOf("dotnet run"));
		return Regex.Matches(bloco, "printf '([^']*)'").Select(m => m.Groups[1].Value.Split(new[] { "\\n" }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
	}

	[Fact]
	public void OExemploDoReadmeVenceOsTresMundosComOChefao()
	{
		string[][] partida = PartidaDoReadme();
		Assert.Equal(3, partida.Length);
		using (Jogada j = new Jogada())
		{
			j.Rodar(partida[0]);
			Assert.Contains("adicionarEstrelas definiu o mundo mundo1", j.Rodar(partida[1]));
			// No mapa o mundo2 fica liberado, com o seu marcador no lugar do travado
			Assert.Equal("mapa", Application.loadedLevelName);
			Assert.True(Mundo(2).liberado && j.Desenhou("Button", "marcador") && !j.Desenhou("Label", "travado"));
			string mundo2 = j.Rodar(partida[2]);
			Assert.Contains("Ativando chefao", mundo2);
			Assert.Contains("somNascimento (chefao)", mundo2);
			Assert.Contains("adicionarEstrelas definiu o mundo mundo2", mundo2);
			Assert.Equal("mapa", Application.loadedLevelName);
			Assert.True(Mundo(0).Jogado && Mundo(1).Jogado && Mundo(2).Jogado);
			Assert.DoesNotContain("exception", j.Impresso);
			Assert.DoesNotContain("error:", j.Impresso);
		}
	}

	// Pontos na tela da camera do exemplo: 10 pixels por unidade em volta dela, y de baixo para cima
	private static Vector2 NaTela(Vector3 p)
	{
		Vector3 c = Camera.main.transform.position;
		return new Vector2(400 + (p.x - c.x) * 10, 300 + (p.z - c.z) * 10);
	}

	[Fact]
	public void HudSoApontaOQueEstaForaDaTela()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar(abrirMundo0);
			j.Rodar(construirArco);
			j.Rodar("click botaoFechar");
			// O primeiro lobo morre perto da torre e deixa moedas e a pocao, tudo a vista
			Assert.True(j.Esperar(() => GameObject.FindGameObjectWithTag("Pocao") != null, 30, 0.1f));
			Assert.NotNull(GameObject.FindGameObjectWithTag("Moeda"));
			Assert.NotNull(GameObject.FindGameObjectWithTag("Inimigo"));
			Assert.False(j.Desenhou("DrawTexture", "setasInimigos") || j.Desenhou("DrawTexture", "setasMoeda") || j.Desenhou("DrawTexture", "setasPocao"));

			// Fora da tela, a direita e acima do centro: a seta fica na borda direita, na reta do centro ate ele
			GameObject pocao = GameObject.FindGameObjectWithTag("Pocao");
			pocao.transform.position = Camera.main.transform.position + new Vector3(60, 0, 10);
			j.Rodar("wait 0.04");
			Vector2 p = NaTela(pocao.transform.position);
			float y = (p.y - 300) / (p.x - 400) * (784 - 400) + 300;
			GuiRecord seta = Host.Gui.Single(r => r.Text == "setasPocao");
			Assert.Equal(784, seta.Rect.x, 1);
			Assert.Equal(600 - y, seta.Rect.y, 1);
		}
	}

	[Fact]
	public void SeguidorDoCaminhoDesviaParaOLadoDoSeuFator()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar(abrirMundo0);
			GameObject caminho = GameObject.Find("caminho1");
			CaminhoSeguidor[] seguidores = new CaminhoSeguidor[2];
			for (int i = 0; i < 2; i++)
			{
				seguidores[i] = new GameObject("seguidor" + i).AddComponent<CaminhoSeguidor>();
				seguidores[i].transform.position = caminho.transform.position;
				seguidores[i].caminho = caminho;
				seguidores[i].fatorLateral = i == 0 ? 4 : -4;
				seguidores[i].enabled = true;
			}
			j.Rodar("click botaoFechar", "wait 2");
			// O caminho vai para +x, um pouco para -z: o fator positivo puxa para a direita (+x) e endireita
			// o rumo, o negativo puxa para a esquerda e o desvia mais para -z
			Assert.True(seguidores[1].transform.position.z < seguidores[0].transform.position.z - 0.2f);
		}
	}

	// Os caminhos que os inimigos da primeira onda do mundo1 tomaram, na ordem em que nasceram
	private static string[] CaminhosDaOnda(Jogada j, Action<Onda> ajustar, int quantidade)
	{
		j.Rodar("wait 1", "click menuJogar", "wait 1");
		Mundo(1).liberado = true;
		j.Rodar("wait 0.1", "click marcador#2", "wait 2", "click botaoFechar", "wait 0.5");
		Onda onda = GameObject.Find("onda-prefab-0").GetComponent<Onda>();
		ajustar(onda);
		onda.quantidadeInimigos = quantidade;
		string[] caminhos = new string[quantidade];
		j.Rodar("click Start");
		Assert.True(j.Esperar(() =>
		{
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Inimigo"))
			{
				int i = int.Parse(g.name.Substring(g.name.LastIndexOf('-') + 1));
				if (g.name.StartsWith("z-Onda-0-") && caminhos[i] == null)
					caminhos[i] = g.GetComponent<CaminhoSeguidor>().caminho.name;
			}
			return caminhos.All(c => c != null);
		}, 40, 0.1f));
		return caminhos;
	}

	[Fact]
	public void OndaRevezaOsCaminhosPorInimigoEPorGrupo()
	{
		// Em fila, pelos tres caminhos e de volta ao primeiro
		using (Jogada j = new Jogada())
		{
			string[] caminhos = CaminhosDaOnda(j, o =>
			{
				o.caminhoOpcional1 = GameObject.Find("caminho2");
				o.caminhoOpcional2 = GameObject.Find("caminho1");
				o.tempoEntreInimigos = 1;
			}, 5);
			Assert.Equal(new[] { "caminho1", "caminho2", "caminho1", "caminho1", "caminho2" }, caminhos);
		}
		// Em grupos, um caminho por grupo, mesmo quando o primeiro inimigo do grupo demora a nascer
		using (Jogada j = new Jogada())
		{
			string[] caminhos = CaminhosDaOnda(j, o =>
			{
				o.caminhoOpcional1 = GameObject.Find("caminho2");
				o.disposicao = Onda.OndaDisposicaoTipo.Grupo;
				o.quantidadePorGrupo = 2;
				o.tempoEntreGrupos = 1;
				o.tempoEntreInimigos = 2;
			}, 6);
			Assert.Equal(new[] { "caminho1", "caminho1", "caminho2", "caminho2", "caminho1", "caminho1" }, caminhos);
		}
	}
}
