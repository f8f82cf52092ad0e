/*
 * A coin worth valor that spins at a random extra speed and flies toward the object tagged
 * Bruxinha once that object comes within 2 units. It starts blinking after about half its life and
 * destroys itself after about fifteen seconds, counting itself as lost.
 */
using System.Collections;
using UnityEngine;

public class Moeda : MonoBehaviour
{
    public int valor = 0;
    public bool atraivel = false;//quando o personagem estiver perto ativa
    private float smooth = 1;
    private float timer = 0.0f;
    private float timerPisca = 0.0f;
    private int segundos = 0;
    private int segundosPisca = 0;
    private int segundosParaDestruir = 15;
    private int tempoRestante;

    public static int ValorPadrao
    {
        get { return 5; }
    }

    private void Awake()
    {
        // Zero means unset, so the coin falls back to ValorPadrao.
        if (valor == 0)
        {
            valor = ValorPadrao;
        }
        Vector3 rotacao = new Vector3(0, Random.Range(2f, 4f), 0);

        gameObject.GetComponent<MeshRotacionador>().rotacao += rotacao;
    }

    private void Update()
    {
        //se moeda for diferente de zero esta disponivel
        if (valor > 0)
        {
            //posição central onde a moeda vai	
            Vector3 referencia = GameObject.FindGameObjectWithTag("Bruxinha").transform.position;

            //se a bruxa estiver perto preparar para desprender e seguir
            if (!atraivel)
            {
                if (Vector3.Distance(referencia, transform.position) <= 2)
                {
                    atraivel = true;
                }
            }
            else
            {
                // A lerp factor of deltaTime times smooth closes a fraction of the remaining gap
                // each frame, so the coin slows as it nears.
                transform.position = Vector3.Lerp(transform.position, referencia, Time.deltaTime * smooth);
            }


        }

        //pisca se estiver acabando o tempo
        timer += Time.deltaTime;
        segundos = Mathf.RoundToInt(timer % 60);
        tempoRestante = segundosParaDestruir - segundos;
        // Integer half of 15 is 7, so blinking starts once the rounded elapsed seconds pass 8,
        // just after 8.5 seconds.
        if (tempoRestante < (segundosParaDestruir / 2))
        {
            // The enabled check makes this branch run once, so the accelerator coroutine is not
            // restarted every frame.
            if (!GetComponent<MeshBlink>().enabled)
            {
                GetComponent<MeshBlink>().enabled = true;//ativa o componente
                StartCoroutine("IniciarAcelerador");
            }
        }
        if (tempoRestante <= 0)
        {
            //Destroi o objeto caso o tempo acabe
            GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().moedasPerdidas++;
            Destroy(gameObject);//destroi o objeto atual
        }
    }

    //reduz o tempo do piscar da moeda
    private IEnumerator IniciarAcelerador()
    {
        // Blinks fast for two seconds, then settles at 0.25 for the rest of the coin's life.
        yield return new WaitForSeconds(1);
        GetComponent<MeshBlink>().duration = 0.12f;
        yield return new WaitForSeconds(2);
        GetComponent<MeshBlink>().duration = 0.25f;
    }
}
