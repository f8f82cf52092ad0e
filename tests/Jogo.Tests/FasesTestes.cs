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
			// A torre de arco derruba os primeiros lobos; o ultimo chega a base
			j.Rodar("wait 30");
			Assert.True(GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().energia < energia);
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
}
