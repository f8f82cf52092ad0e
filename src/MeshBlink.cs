using UnityEngine;

/// <summary>
/// Enquanto ligado, pisca o objeto (e os filhos): a cada duration segundos a cor dos renderers
/// troca entre a cor original e a cor de destaque. ResetColor volta as cores originais.
/// </summary>
public class MeshBlink : MonoBehaviour {

	public float duration = 0.5f;
	public Color cor = new Color(1f, 1f, 0.4f, 1f);

	private Renderer[] renderers;
	private Color[] coresOriginais;
	private bool aceso;
	private float timer;

	void Update () {
		// guarda as cores no primeiro quadro que pisca
		if (renderers == null) {
			renderers = GetComponentsInChildren<Renderer>();
			coresOriginais = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers[i] != null && Funcoes.MaterialTemCor(renderers[i])) {
					coresOriginais[i] = renderers[i].material.color;
				}
			}
			aceso = false;
			timer = 0;
		}

		timer += Time.deltaTime;
		if (timer < duration) {
			return;
		}
		timer = 0;

		aceso = !aceso;
		for (int i = 0; i < renderers.Length; i++) {
			if (renderers[i] == null || !Funcoes.MaterialTemCor(renderers[i])) {
				continue;
			}
			if (aceso) {
				renderers[i].material.color = new Color(cor.r, cor.g, cor.b, coresOriginais[i].a);
			} else {
				renderers[i].material.color = coresOriginais[i];
			}
		}
	}

	public void ResetColor () {
		if (renderers != null) {
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers[i] != null && Funcoes.MaterialTemCor(renderers[i])) {
					renderers[i].material.color = coresOriginais[i];
				}
			}
		}
		// as cores sao lidas de novo na proxima vez que piscar
		renderers = null;
		aceso = false;
		timer = 0;
	}
}
