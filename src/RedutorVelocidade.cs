/*
 * A temporary slow-down added as a component. On Start it scales the CaminhoSeguidor speed and
 * every animation state's speed to percentual percent of their current values, saving the
 * originals. Update counts elapsed time. Once the whole seconds reach tempoDuracao, it puts the
 * saved speeds back and removes only this component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RedutorVelocidade : MonoBehaviour
{
	/// <summary>
	/// This is the share of speed kept, not the share removed. For example, 30 turns a speed of 5
	/// into 1.5.
	/// </summary>
	public int percentual = 30;
	public int tempoDuracao = 1;
	private float timerDuracao;
	private int segundosDuracao;
	private float velocidadeOriginalCaminhoSeguidor;
	/// <summary>
	/// Original speeds are saved in enumeration order, and Update restores them by index in that
	/// same order.
	/// </summary>
	private List<float> animacoes = new List<float>();
	private void Start()
	{
		this.velocidadeOriginalCaminhoSeguidor = base.gameObject.GetComponent<CaminhoSeguidor>().velocidade;
		base.gameObject.GetComponent<CaminhoSeguidor>().velocidade = this.CalcularReducao(this.velocidadeOriginalCaminhoSeguidor);
		foreach (AnimationState animationState in base.gameObject.GetComponentInChildren<Animation>())
		{
			this.animacoes.Add(animationState.speed);
			animationState.speed = this.CalcularReducao(animationState.speed);
		}
	}

	private void Update()
	{
		this.timerDuracao += Time.deltaTime;
		// Whole seconds elapsed, so with tempoDuracao 1 the effect ends once a full second has passed.
		this.segundosDuracao = (int)this.timerDuracao;
		if (this.segundosDuracao >= this.tempoDuracao)
		{
			base.gameObject.GetComponent<CaminhoSeguidor>().velocidade = this.velocidadeOriginalCaminhoSeguidor;
			int indice = 0;
			foreach (AnimationState animationState in base.gameObject.GetComponentInChildren<Animation>())
			{
				animationState.speed = this.animacoes[indice];
				indice++;
			}
			// Destroys this component only; the slowed object stays.
			UnityEngine.Object.Destroy(this);
		}
	}

	private float CalcularReducao(float atualf)
	{
		return (float)((double)atualf * this.percentual / 100.0);
	}
}
