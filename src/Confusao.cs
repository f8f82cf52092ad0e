/*
 * Reverses the sibling CaminhoSeguidor for a while, then restores it and removes itself. Without a
 * CaminhoSeguidor it removes itself at once.
 */
using UnityEngine;

public class Confusao : MonoBehaviour
{
	private float timerDuracao;
	private int segundosDuracao;

	public int tempoDuracao = 7;	
	
	void Start ()
    {
		if (GetComponent<CaminhoSeguidor>() == null)
		{
			Destroy(this);
		}
		else
		{
			GetComponent<CaminhoSeguidor>().reverso = true;
		}
	}

	void Update ()
	{
		timerDuracao += Time.deltaTime;
		segundosDuracao = Mathf.RoundToInt(timerDuracao % 60);

		// With tempoDuracao 7, the effect ends once the rounded seconds reach 8, about 7.5 seconds
		// in.
		if (segundosDuracao > tempoDuracao)
		{
			GetComponent<CaminhoSeguidor>().reverso = false;
			Destroy(this);
		}
    }
}
