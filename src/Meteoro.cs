/*
 * Handles a meteor's impact. On collision it hides the mesh and trail, plays the impact sound, and
 * raises its damage by a percentage chosen from shop purchases. It then hits the struck enemy or
 * boss directly or, when it lands elsewhere, spreads falling-off damage to ground enemies within
 * 1.5 units. The object is destroyed three seconds later, so the sound and particles have time to
 * play.
 */
using UnityEngine;

public class Meteoro : MonoBehaviour
{
    public AudioClip somImpacto;
    public GameObject particulaImpacto;
    public int dano = 25;
    public GameObject mesh;
    public GameObject particulaRastro;
    public AudioClip somDescendo;
    private bool colidiu;

    private void OnCollisionEnter(Collision collision)
    {
        // Only the first impact counts, though the meteor may still touch the ground or another
        // body; the meteors of one storm touching each other as they fall is no impact.
        if (colidiu || collision.gameObject.GetComponent<Meteoro>() != null) return;
        colidiu = true;
        GameObject alvo = null;

        // Desativa o mesh e a particula do rastro
        Funcoes.DesativarRenderer(mesh);
        Funcoes.DesativarParticulas(particulaRastro);

        if (somImpacto != null)
        {
            gameObject.GetComponent<AudioSource>().clip = somImpacto;
            gameObject.GetComponent<AudioSource>().Play();
        }
        // Altera o dano
        int percentualAplicar = 5;
        bool redutor = false;

        // Verifica se comprou o item da Loja Aprimorar Dano Meteoro
        if (GameObject.FindGameObjectWithTag("Jogo") != null)
        {
			if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>() != null)
			{
				if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(10))
				{
					percentualAplicar = 10;
				}

				if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(11))
				{
					percentualAplicar = 25;
				}

				// Verifica se comprou o item da Loja deixar o alvo em frangalhos
				if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(12))
				{
					redutor = true;
				}
			}
        }
        // Recalcula o dano
        dano = Funcoes.recalcularPercentual(dano, percentualAplicar);

        particulaImpacto.SetActive(true);

        // Verifica o que foi atingido
        if (collision.gameObject.tag.Equals("Chao")) // Chão 
        {
            GameObject chao = (GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().chaoImpactoCanhao, transform.position, new Quaternion());
            chao.name = "meteoro-impacto-chao";
        }
        else if (collision.gameObject.tag.Equals("Inimigo"))
        {
            alvo = collision.gameObject;
            collision.gameObject.GetComponent<Inimigo>().Dano(dano);
            if (redutor) alvo.AddComponent<RedutorVelocidade>();
        }
        else if (collision.gameObject.tag.Equals("Chefao"))
        {
            alvo = collision.gameObject;
            collision.gameObject.GetComponent<Chefao>().Dano(dano);
        }

        // Area damage only runs when no enemy or boss was hit directly, as with a ground impact.
        if (alvo == null)
        {
            //disseminar o dano para area
            foreach (GameObject g in GameObject.FindGameObjectsWithTag("Inimigo"))
            {
                float distancia = Vector3.Distance(g.transform.position, transform.position);
                // Only enemies whose localizacao is Terra are hit, so others nearby are skipped.
                if (distancia <= 1.5f && g.GetComponent<Inimigo>().localizacao == Inimigo.InimigoLocalizacao.Terra)
                {
                    // Bands: up to 0.5 gives full damage, above 0.5 to 1 gives half, and anything else
                    // up to 1.5 gives a quarter; integer division turns 25 into 12 and 6.
                    if (distancia <= 0.5f)
                    {
                        // Regular enemies get their damage adjusted through DanoCorrigido as
                        // cannon damage, while bosses below receive the raw band value.
                        g.GetComponent<Inimigo>().Dano(g.GetComponent<Inimigo>().DanoCorrigido(Torre.TorreTipo.canhao, dano));
                    }
                    else if (distancia > 0.5f && distancia <= 1f)
                    {
                        g.GetComponent<Inimigo>().Dano(g.GetComponent<Inimigo>().DanoCorrigido(Torre.TorreTipo.canhao, dano / 2));
                    }
                    else
                    {
                        g.GetComponent<Inimigo>().Dano(g.GetComponent<Inimigo>().DanoCorrigido(Torre.TorreTipo.canhao, dano / 4));
                    }
                }
            }

            foreach (GameObject g in GameObject.FindGameObjectsWithTag("Chefao"))
            {
                float distancia = Vector3.Distance(g.transform.position, transform.position);
                if (distancia <= 1.5f && g.GetComponent<Chefao>().localizacao == Inimigo.InimigoLocalizacao.Terra)
                {
                    if (distancia <= 0.5f)
                    {
                        g.GetComponent<Chefao>().Dano(dano);
                    }
                    else if (distancia > 0.5f && distancia <= 1f)
                    {
                        g.GetComponent<Chefao>().Dano(dano / 2);
                    }
                    else
                    {
                        g.GetComponent<Chefao>().Dano(dano / 4);
                    }
                }
            }
        }

        Destroy(gameObject, 3f);
    }
}
