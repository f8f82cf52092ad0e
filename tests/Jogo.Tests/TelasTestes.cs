// Os trabalhos fora das fases: inicio, menu, configuracoes, mapa, guia e loja, pelo exemplo.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TelasTestes
{
	[Fact]
	public void InicioCarregaOMenuComSuaMusica()
	{
		using (Jogada j = new Jogada())
		{
			// The startup scene needs about a second to hand over to the menu, and the music line
			// is printed during that wait.
			string saida = j.Rodar("wait 1");
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.Contains("audio: musicaMenu (Jogo)", saida);
			Assert.True(j.Desenhou("Button", "menuJogar") && j.Desenhou("Button", "menuSobre") && j.Desenhou("Button", "menuSocialFacebook") && j.Desenhou("Button", "botaoConfig"));
		}
	}

	[Fact]
	public void MenuLevaAoSobreEVoltaAbreORedeSocialEJoga()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuSobre", "wait 1");
			Assert.Equal("sobre", Application.loadedLevelName);
			Assert.Contains("audio: musicaMenu", j.Rodar("click OK", "wait 1"));
			Assert.Equal("menu", Application.loadedLevelName);
			// The social button opens a link, which Host prints as a url: line instead of a scene
			// change.
			Assert.Contains("url: http://www.facebook.com/examplegamepage", j.Rodar("click menuSocialFacebook"));
			j.Rodar("click menuJogar", "wait 1");
			Assert.Equal("mapa", Application.loadedLevelName);
		}
	}

	[Fact]
	public void SomDesligadoFicaSalvoEmudeEVoltaNaProximaPartida()
	{
		// The prefs path is kept outside the first Jogada so the second one reads the same file,
		// acting like the next session of the same player.
		string prefs;
		using (Jogada j = new Jogada())
		{
			prefs = j.Prefs;
			j.Rodar("wait 1", "click botaoConfig", "click botaoJogoSom");
			// The toggle writes tocarSom=0 to the prefs file at once, before any scene change.
			Assert.Contains("tocarSom=0", File.ReadAllText(prefs));
			// While muted, loading the about scene plays no music, so no audio: line is printed at
			// all.
			Assert.DoesNotContain("audio:", j.Rodar("click menuSobre", "wait 1"));
		}
		using (Jogada j = new Jogada(prefs: prefs))
		{
			// Mudo desde o inicio: a musica do menu nao se ouve
			Assert.DoesNotContain("audio:", j.Rodar("wait 1", "click botaoConfig"));
			// The sound button is drawn under its muted name, which shows the saved value was read
			// at startup.
			Assert.True(j.Desenhou("Button", "botaoJogoSomDesligado"));
			j.Rodar("click botaoJogoSomDesligado");
			// Turning sound back on writes tocarSom=1 to the same file.
			Assert.Contains("tocarSom=1", File.ReadAllText(prefs));
		}
	}

	[Fact]
	public void NoMapaOBotaoCasaVoltaAoMenu()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuJogar", "wait 1", "click botaoConfig", "click botaoJogoHome", "wait 1");
			Assert.Equal("menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void MapaMostraSoOPrimeiroMundoLiberado()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuJogar", "wait 1");
			Assert.True(j.Desenhou("Button", "marcador") && j.Desenhou("Button", "botaoGuide") && j.Desenhou("Button", "botaoShop"));
			// Of the three worlds only the first is open, so the other two markers are drawn as
			// travado labels.
			Assert.Equal(2, Host.Gui.Count(r => r.Kind == "Label" && r.Text == "travado"));
			// Clicking a locked marker loads nothing and leaves the map in place.
			j.Rodar("click travado", "wait 1");
			Assert.Equal("mapa", Application.loadedLevelName);
			// O mapa libera o mundo seguinte ao que foi jogado, e so esse
			Estruturas.Mundo[] mundos = GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos;
			mundos[0].Jogado = true;
			// The map checks the played flags on its next frame, which is why one short wait is
			// needed before the check.
			j.Rodar("wait 0.1");
			Assert.True(mundos[1].liberado && !mundos[2].liberado);
		}
	}

	[Fact]
	public void GuiaMostraPoderTempoAlcanceLocalEDicaDaTorre()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuJogar", "wait 1", "click botaoGuide", "wait 1", "click botaoTorre.arco");
			// The four labels are power, reload time, range and which enemies the bow hits.
			Assert.True(j.Desenhou("Label", "10") && j.Desenhou("Label", "3 sec.") && j.Desenhou("Label", "High") && j.Desenhou("Label", "All"));
			Assert.True(j.Desenhou("TextArea", "Cheap and quick; hits flying and walking enemies."));
			j.Rodar("click botaoTorre.canhao");
			// The cannon can only hit enemies on the ground.
			Assert.True(j.Desenhou("Label", "Ground"));
			j.Rodar("click Done", "wait 1");
			Assert.Equal("mapa", Application.loadedLevelName);
		}
	}

	[Fact]
	public void LojaSemEstrelasMostraItemMasNaoDesbloqueia()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 1", "click menuJogar", "wait 1", "click botaoShop", "wait 1", "click item0");
			// The 0 label is the player's star count, and item0 is the tower discount item.
			Assert.True(j.Desenhou("Label", "0") && j.Desenhou("Label", "Towers cost 10% less."));
			Assert.True(j.Desenhou("Label", "Unlock"));
			// With no stars, Unlock is drawn as a plain label, so clicking it below does nothing.
			Assert.False(j.Desenhou("Button", "Unlock"));
			j.Rodar("click Unlock", "click Done", "wait 1");
			Assert.Equal("mapa", Application.loadedLevelName);
			// Going back to the map left every shop item unbought.
			Assert.DoesNotContain(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().items, i => i.Comprado);
		}
	}
}
