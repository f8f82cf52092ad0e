// As cenas que o host registra, com so o que os scripts procuram: startup (o objeto Jogo, que
// sobrevive as trocas de cena), menu, sobre, mapa, guia e loja. As fases estao em Fases.cs.
using UnityEngine;

public static partial class Cenas
{
	/// <summary>
	/// Each scene name is paired with a builder delegate that Host runs to fill that scene; menu,
	/// sobre, mapa and guia get a camera plus one screen object through Tela, while loja gets only
	/// the camera.
	/// </summary>
	public static void Registrar()
	{
		Host.RegisterScene("startup", Startup);
		// The menu gets two clouds, one at (40, 60) with velocity 0.5 and one at (500, 120) with
		// velocity -0.3.
		Host.RegisterScene("menu", () => Tela<Menu>("Menu").nuvens = new[] { Nuvem(40, 60, 0.5f), Nuvem(500, 120, -0.3f) });
		Host.RegisterScene("sobre", () => Tela<Sobre>("Sobre"));
		Host.RegisterScene("mapa", () => Tela<Mapa>("Mapa").gameObject.AddComponent<AudioSource>());
		Host.RegisterScene("guia", Guia);
		Host.RegisterScene("loja", () => Camera());
		RegistrarFases();
		RegistrarDepuracao();
	}

	/// <summary>
	/// Builds the object tagged Jogo and stacks the game-wide components on it; each Arte.Com call
	/// also fills that component's missing textures, clips and skins.
	/// </summary>
	private static void Startup()
	{
		GameObject jogo = Arte.Objeto("Jogo", "Jogo", Vector3.zero);
		Arte.Com<Jogo>(jogo);
		// O mundo2 comeca com 800 moedas: os arcos e os seus upgrades antes do Start
		Arte.Com<MundoGestor>(jogo).mundos = new[] {
			Mundo(150, 250, 300, Liberadas(true, true, false, false, false, false)),
			Mundo(350, 180, 350, Liberadas(true, true, true, true, false, false)),
			Mundo(550, 260, 800, Liberadas(true, true, true, true, true, true)),
		};
		Arte.Com<Loja>(jogo).items = ItensDaLoja();
		Arte.Com<EfeitoMusical>(jogo);
		Arte.Com<EfeitoSonoro>(jogo);
		jogo.AddComponent<AudioSource>();
	}

	/// <summary>
	/// The world name is left empty here; the teste scene overwrites it with its own name.
	/// </summary>
	private static Estruturas.Mundo Mundo(float x, float y, int saldoInicial, Estruturas.TorreLogico torres)
	{
		Estruturas.Mundo m = new Estruturas.Mundo();
		m.nome = "";
		m.x = x;
		m.y = y;
		m.saldoInicial = saldoInicial;
		m.torresLiberadas = torres;
		return m;
	}

	/// <summary>
	/// Flags follow the fixed tower order arco, canhao, gelo, raio, espada, caldeirao, so
	/// Liberadas(true, true, false, false, false, false) unlocks only the first two.
	/// </summary>
	private static Estruturas.TorreLogico Liberadas(bool arco, bool canhao, bool gelo, bool raio, bool espada, bool caldeirao)
	{
		Estruturas.TorreLogico t = new Estruturas.TorreLogico();
		t.arco = arco;
		t.canhao = canhao;
		t.gelo = gelo;
		t.raio = raio;
		t.espada = espada;
		t.caldeirao = caldeirao;
		return t;
	}

	// Os indices sao os que os scripts consultam em Loja.Comprado.
	private static Estruturas.LojaItem[] ItensDaLoja()
	{
		string[] descricoes = {
			"Towers cost 10% less.",
			"Towers cost 25% less and levels start with 25% more coins.",
			"Start each level with 10% more coins.",
			"Coming soon.",
			"Fallen enemies drop 25% more coins.",
			"Coming soon.",
			"Coming soon.",
			"Coming soon.",
			"Coming soon.",
			"Coming soon.",
			"Meteors hit 10% harder.",
			"Meteors hit 25% harder.",
			"Meteors leave their targets in tatters.",
			"The ice storm lasts 6 seconds.",
			"The ice storm lasts 8 seconds.",
			"The witch flies faster.",
			"The witch flies much faster.",
			"Towers level up faster.",
			"Towers level up much faster.",
		};
		// The item count follows the description count, so each new description adds an item at
		// the next index.
		Estruturas.LojaItem[] items = new Estruturas.LojaItem[descricoes.Length];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = new Estruturas.LojaItem();
			items[i].descricao = descricoes[i];
			// Stars cycle through 1, 2, 3 by index: item 0 gets 1, item 4 gets 2, item 18 gets 1.
			items[i].estrelas = 1 + i % 3;
			items[i].icone = Arte.Textura("item" + i);
			// O segundo de cada par so pode ser comprado depois do primeiro.
			items[i].anteriorPreRequisito = i == 1 || i == 11 || i == 12 || i == 14 || i == 16 || i == 18;
		}
		return items;
	}

	private static GameObject Camera()
	{
		// The camera is tagged MainCamera and placed 20 units up; Fase later moves the one it
		// creates to z 15.
		GameObject camera = Arte.Objeto("Main Camera", "MainCamera", new Vector3(0, 20, 0));
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		return camera;
	}

	private static T Tela<T>(string nome) where T : Component
	{
		// A new camera is created on every call, before the screen object that carries T.
		Camera();
		return Arte.Com<T>(Arte.Objeto(nome, "Untagged", Vector3.zero));
	}

	private static Estruturas.Textura2DAnimada Nuvem(float x, float y, float velocidade)
	{
		Estruturas.Textura2DAnimada n = new Estruturas.Textura2DAnimada();
		n.textura = Arte.Textura("nuvem");
		n.posicao = new Vector2(x, y);
		n.velocidade = velocidade;
		return n;
	}

	private static void Guia()
	{
		// The tower hints are written after Tela returns, onto the dicaTorre structure of the Guia
		// component it added.
		Guia guia = Tela<Guia>("Guia");
		guia.dicaTorre.arco = "Cheap and quick; hits flying and walking enemies.";
		guia.dicaTorre.canhao = "Slow, but its blast hurts every enemy near the impact.";
		guia.dicaTorre.gelo = "Slows the enemies it hits and can freeze them.";
		guia.dicaTorre.raio = "Its lightning jumps to several enemies at once.";
		guia.dicaTorre.espada = "Sends soldiers to block the path.";
		guia.dicaTorre.caldeirao = "Lobs boiling potions on those who walk by.";
	}
}
