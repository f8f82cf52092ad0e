// Uma partida pelo exemplo: as cenas e os comandos que um jogador usaria, com as configuracoes
// num arquivo temporario e o que o jogo imprime guardado para as verificacoes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Jogada : IDisposable
{
	private readonly StringWriter saida = new StringWriter();
	private readonly string prefs;

	public Jogada(string cena = "startup", string prefs = null)
	{
		this.prefs = prefs ?? Path.GetTempFileName();
		Environment.SetEnvironmentVariable("JOGO_PREFS", this.prefs);
		Host.Reset();
		Host.Out = saida;
		Cenas.Registrar();
		Host.Load(cena);
	}

	public string Prefs { get { return prefs; } }

	// Roda os comandos e devolve o que foi impresso durante eles.
	public string Rodar(params string[] comandos)
	{
		int inicio = saida.GetStringBuilder().Length;
		foreach (string c in comandos)
			Comandos.Executar(c, saida);
		return saida.ToString().Substring(inicio);
	}

	// Tudo o que o jogo imprimiu desde o inicio da partida.
	public string Impresso { get { return saida.ToString(); } }

	// Roda o jogo um passo (meio segundo, se nao dito) por vez ate a condicao valer ou o tempo acabar.
	public bool Esperar(Func<bool> condicao, float segundos, float passo = 0.5f)
	{
		string esperar = "wait " + passo.ToString(System.Globalization.CultureInfo.InvariantCulture);
		for (float t = 0; t < segundos && !condicao(); t += passo)
			Rodar(esperar);
		return condicao();
	}

	public string Tela()
	{
		return Rodar("screen");
	}

	public bool Desenhou(string kind, string texto)
	{
		return Host.Gui.Any(r => r.Kind == kind && r.Text == texto);
	}

	public void Dispose()
	{
		Host.Out = Console.Out;
		Environment.SetEnvironmentVariable("JOGO_PREFS", null);
	}
}
