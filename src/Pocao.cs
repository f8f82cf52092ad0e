/*
 * Drives a dropped potion. Once the witch comes within 2 units, the potion keeps gliding toward
 * her, while a Temporizador counts down its 15-second life. Past the midpoint, the MeshBlink
 * component is switched on and a coroutine changes its blink duration. When time runs out, the
 * potion is counted in MundoAtual.pocoesPerdidas and destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Estruturas;

public class Pocao : MonoBehaviour
{
	/// <summary>
	/// This class only ever sets it to true, so attraction does not stop once it starts.
	/// </summary>
	public bool atraivel;
	private float smooth = 1f;
	private int segundosParaDestruir = 15;
	private Temporizador temporizador = new Temporizador();
	private void Update()
	{
		Vector3 posicaoBruxinha = GameObject.FindGameObjectWithTag("Bruxinha").transform.position;
		if (!this.atraivel)
		{
			if (Vector3.Distance(posicaoBruxinha, base.transform.position) <= 2f)
			{
				this.atraivel = true;
			}
		}
		else
		{
			// Each frame covers the fraction deltaTime * smooth of the remaining gap, about 1/60
			// at 60 fps, so the potion slows as it nears the witch.
			base.transform.position = Vector3.Lerp(base.transform.position, posicaoBruxinha, Time.deltaTime * this.smooth);
		}
		this.temporizador.Atualizar();
		// 15 / 2 is integer division, so blinking starts when the remaining time drops below 7.
		// Checking enabled makes this fire once, since MeshBlink stays enabled afterwards.
		if (this.temporizador.TempoRestante(this.segundosParaDestruir) < this.segundosParaDestruir / 2 && !base.gameObject.GetComponent<MeshBlink>().enabled)
		{
			base.gameObject.GetComponent<MeshBlink>().enabled = true;
			base.StartCoroutine("IniciarAcelerador");
		}
		if (this.temporizador.TempoRestante(this.segundosParaDestruir) <= 0)
		{
			GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().pocoesPerdidas++;
			UnityEngine.Object.DestroyObject(base.gameObject);
		}
	}

	/// <summary>
	/// Sets the blink duration to 0.12 after 1 s and to 0.25 after 2 more seconds.
	/// </summary>
	private IEnumerator IniciarAcelerador()
	{
		yield return new WaitForSeconds(1f);
		base.gameObject.GetComponent<MeshBlink>().duration = 0.12f;
		yield return new WaitForSeconds(2f);
		base.gameObject.GetComponent<MeshBlink>().duration = 0.25f;
		yield break;
	}
}
