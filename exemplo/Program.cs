// A partida: faz a parte do host (o que a Unity e as cenas fariam): registra as cenas, carrega
// "startup" (ou a cena dada como argumento) e le comandos da entrada padrao, um por linha.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Cenas.Registrar();
		Host.Load(args.Length > 0 ? args[0] : "startup");
		string linha;
		while (!Host.Quit && (linha = Console.ReadLine()) != null)
		{
			Comandos.Executar(linha, Console.Out);
		}
	}
}
