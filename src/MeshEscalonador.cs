/*
 * Grows or shrinks the object's scale by velocidade per frame, optionally after a delay, until its
 * magnitude passes escalaPara. It then destroys the object or just turns this component off.
 */
using UnityEngine;

public class MeshEscalonador : MonoBehaviour
{
    public float velocidade = 0.5f;
    public int aguardar;
    public Vector3 escalaPara;
    public bool destruirAoTerminar;//destroy

    private bool crescendo = true;
    private Estruturas.Temporizador temporizador = new Estruturas.Temporizador();

    // Use this for initialization
    private void Start()
    {
        if (escalaPara == Vector3.zero)
        {
            // A zero target would end growth on the first frame, so it is replaced by 0.1 on each
            // axis.
            Debug.LogWarning("Corrigindo o tamanho do cubo para 0.1f para ter magnitude !");
            escalaPara = new Vector3(0.1f, 0.1f, 0.1f);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        temporizador.Atualizar();

        if (aguardar > 0)
        {
            if (!temporizador.TempoAtingido(aguardar))
                return;
        }

        if (velocidade > 0)
        {
            // This is checked before the step below; neither branch returns, so the step still
            // runs in the frame the end is reached.
            if (gameObject.transform.localScale.magnitude > escalaPara.magnitude)
            {
                if (destruirAoTerminar)
                {
                    Destroy(gameObject);
                }
                else
                {
                    enabled = false;
                }
            }
        }
        else
        {
            if (gameObject.transform.localScale.magnitude <= escalaPara.magnitude)
            {
                if (destruirAoTerminar)
                {
                    Destroy(gameObject);
                }
                else
                {
                    enabled = false;
                }
            }
        }

        gameObject.transform.localScale += new Vector3(velocidade, velocidade, velocidade);
    }
}
