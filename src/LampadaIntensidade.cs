using UnityEngine;

/// <summary>
/// Apaga aos poucos a luz do objeto: a intensidade cai da inicial ate zero em tempoDuracao
/// segundos. Com autoDestruir, a luz e este componente sao removidos ao final.
/// </summary>
public class LampadaIntensidade : MonoBehaviour {

	public float tempoDuracao = 1f;
	public bool autoDestruir;

	private Light lampada;
	private float intensidadeInicial;
	private float timer;

	void Start () {
		lampada = GetComponentInChildren<Light>();
		if (lampada != null) {
			intensidadeInicial = lampada.intensity;
			// luz recem criada sem intensidade: comeca acesa
			if (intensidadeInicial <= 0) {
				intensidadeInicial = 1f;
			}
		}
	}

	void Update () {
		if (lampada == null) {
			return;
		}

		timer += Time.deltaTime;

		float fator = 0;
		if (tempoDuracao > 0 && timer < tempoDuracao) {
			fator = 1f - timer / tempoDuracao;
		}
		lampada.intensity = intensidadeInicial * fator;

		if (timer >= tempoDuracao) {
			if (autoDestruir) {
				Destroy(lampada);
				Destroy(this);
			} else {
				enabled = false;
			}
		}
	}
}
