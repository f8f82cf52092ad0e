// As regras em que os trabalhos se apoiam.
using UnityEngine;
using Xunit;

public class RegrasTestes
{
	[Fact]
	public void RecalcularPercentualAumentaOuReduz()
	{
		// 25% of 100 is added when the flag is absent and taken away when it is true; 10% of 50
		// taken away gives 45, and 0% leaves 300 unchanged.
		Assert.Equal(125, Funcoes.recalcularPercentual(100, 25));
		Assert.Equal(75, Funcoes.recalcularPercentual(100, 25, true));
		Assert.Equal(45, Funcoes.recalcularPercentual(50, 10, true));
		Assert.Equal(300, Funcoes.recalcularPercentual(300, 0, true));
	}

	[Fact]
	public void LojaCompradoForaDosItensEFalsoEDentroSegueACompra()
	{
		using (Jogada j = new Jogada())
		{
			j.Rodar("wait 0.1");
			Loja loja = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>();
			loja.items[0].Comprar();
			Assert.True(loja.Comprado(0));
			// Indexes outside items, below zero or equal to its length, answer false rather than
			// failing.
			Assert.False(loja.Comprado(-1));
			Assert.False(loja.Comprado(loja.items.Length));
			// Resetar undoes the purchase made through the item itself, so Comprado(0) is false
			// again.
			loja.Resetar();
			Assert.False(loja.Comprado(0));
		}
	}

	[Fact]
	public void TemporizadorContaOTempoDoJogoEReinicia()
	{
		using (Jogada j = new Jogada("loja"))
		{
			Estruturas.Temporizador t = new Estruturas.Temporizador();
			// Time.timeScale 2 makes each frame count double, so fourteen frames stay short of one
			// second of game time while two more reach it; the same frame counts back the timer
			// test below.
			Time.timeScale = 2;
			for (int i = 0; i < 14; i++)
			{
				Host.Frame();
				t.Atualizar();
			}
			Assert.False(t.TempoAtingido(1));
			// The two extra frames push the total past one second, so TempoAtingido(1) flips to
			// true and Segundos reads 1.
			for (int i = 0; i < 2; i++)
			{
				Host.Frame();
				t.Atualizar();
			}
			Assert.True(t.TempoAtingido(1));
			Assert.Equal(1, t.Segundos);
			// Reiniciar zeroes the count, so the same one-second check is false again right away.
			t.Reiniciar();
			Assert.False(t.TempoAtingido(1));
		}
	}

	[Fact]
	public void TimerDisparaAoCompletarOsSegundosMesmoAcimaDeUmMinuto()
	{
		using (Jogada j = new Jogada("loja"))
		{
			Timer timer = new GameObject("timer").AddComponent<Timer>();
			int disparos = 0;
			timer.OnTimer += () => disparos++;
			timer.segundos = 1;
			for (int i = 0; i < 28; i++)
				Host.Frame();
			Assert.Equal(0, disparos);
			for (int i = 0; i < 4; i++)
				Host.Frame();
			Assert.Equal(1, disparos);
			// Raising segundos past a minute and waiting 61 s gives exactly one more firing.
			timer.segundos = 60;
			j.Rodar("wait 61");
			Assert.Equal(2, disparos);
		}
	}
}
