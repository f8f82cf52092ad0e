// Os comandos da partida: wait, screen, click, pick, hover, list e key.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Comandos
{
	/// <summary>
	/// Splits off the first word as the command and keeps the rest whole, so "click Play now#2"
	/// yields command click and argument "Play now#2"; a blank line does nothing.
	/// </summary>
	public static void Executar(string linha, TextWriter saida)
	{
		string[] partes = linha.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (partes.Length == 0)
			return;
		string argumento = partes.Length > 1 ? partes[1].Trim() : "";
		switch (partes[0])
		{
			case "wait":
				// Invariant culture makes "0.5" parse the same in any locale; a malformed number
				// throws.
				Host.Wait(float.Parse(argumento, CultureInfo.InvariantCulture));
				break;
			case "screen":
				foreach (GuiRecord r in Host.Gui)
					saida.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" ({2:0.#}, {3:0.#}, {4:0.#}, {5:0.#})", r.Kind, r.Text, r.Rect.x, r.Rect.y, r.Rect.width, r.Rect.height));
				break;
			case "click":
				Clicar(argumento, saida);
				break;
			case "pick":
			case "hover":
				// pick and hover both target the first scene object whose name equals the argument
				// exactly.
				GameObject g = Host.SceneObjects.FirstOrDefault(o => o.name == argumento);
				if (g == null)
					saida.WriteLine("no object " + argumento);
				else if (partes[0] == "pick")
					Host.Pick(g);
				else
					Host.Hover(g);
				break;
			case "list":
				foreach (GameObject o in Host.SceneObjects)
				{
					// An empty argument lists every object; otherwise only objects with that tag
					// are listed.
					if (argumento == "" || o.CompareTag(argumento))
					{
						Vector3 p = o.transform.position;
						saida.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1}] ({2:0.##}, {3:0.##}, {4:0.##})", o.name, o.tag, p.x, p.y, p.z));
					}
				}
				break;
			case "key":
				Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), argumento));
				break;
			default:
				saida.WriteLine("unknown command " + partes[0]);
				break;
		}
	}

	// NOME#2 clica no segundo controle com esse texto ou textura.
	private static void Clicar(string nome, TextWriter saida)
	{
		// The text after the last '#' is a 1-based position: "Play#2" becomes name Play, position
		// 2; with no number after it, or with '#' first, the whole text is the name and position
		// resets to 1, since a failed TryParse leaves 0.
		int ordem = 1;
		int cerquilha = nome.LastIndexOf('#');
		if (cerquilha > 0 && int.TryParse(nome.Substring(cerquilha + 1), out ordem))
			nome = nome.Substring(0, cerquilha);
		else
			ordem = 1;
		GuiRecord[] achados = Host.Gui.Where(r => r.Text == nome).ToArray();
		if (achados.Length < ordem)
		{
			saida.WriteLine("no control " + nome);
			return;
		}
		Rect rect = achados[ordem - 1].Rect;
		// Clicks the center of the matched rect, so (10, 20, 100, 30) gives (60, 35).
		Host.Click(new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2));
	}
}
