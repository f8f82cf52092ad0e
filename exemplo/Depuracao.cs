// As cenas de depuracao: zInimigo (a vitrine dos tipos de inimigo, com os seus numeros) e
// "teste", a fase com zTeste (o nome com "teste" faz a Carteira se creditar): as ondas, zonas e
// chefao do mundo2, com o objeto Jogo desligado que o zTeste liga, para abrir direto pelo exemplo.
using System.Linq;
using UnityEngine;

public static partial class Cenas
{
	private static void RegistrarDepuracao()
	{
		Host.RegisterScene("zInimigo", () =>
		{
			Camera();
			// Inimigo.Inicializar pega as particulas da Demonita no MundoAtual, e o Aeropopo cria o seu campo de forca
			Arte.Com<ParticulasGestor>(Novo("MundoAtual", "MundoAtual")).inimigo = new Estruturas.ParticulasInimigoTiro { demonita = Particula("demonita") };
			GameObject campo = Prefab(Novo("campoForca", "CampoForca"), g => Arte.Com<CampoForca>(g));
			Arte.Com<zInimigo>(Novo("zInimigo", "Untagged")).inimigoPrefab = Variante(g =>
			{
				OssoDaDemonita(g);
				g.GetComponent<Inimigo>().campoForcaPrefab = campo;
			});
		});
		Host.RegisterScene("teste", () =>
		{
			Startup();
			GameObject jogo = Host.SceneObjects.Last(g => g.CompareTag("Jogo"));
			jogo.SetActive(false);
			// O mundo da fase, com todas as torres liberadas; reiniciar a recarrega
			Estruturas.Mundo mundo = Mundo(0, 0, 0, Liberadas(true, true, true, true, true, true));
			mundo.nome = "teste";
			jogo.GetComponent<Jogo>().mundoAtual = mundo;
			// A primeira arvore fica junto ao caminho, no trecho invisivel: uma torre ali fica ao alcance
			// da explosao de um inimigo
			Fase(MundoAtual.HorarioTipo.Noite, "", 4, V(8, 0), V(-2, 2.1f), V(-6, 2), V(2, 5), V(4, -3), V(6, 3))
				.GetComponent<MundoAtual>().checarJogo = false;
			Especiais();
			zTeste teste = Arte.Com<zTeste>(Novo("zTeste", "Untagged"));
			teste.jJogo = jogo;
			teste.resetarEnergiaBase = true;
		});
	}
}
