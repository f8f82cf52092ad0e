/*
 * Gives the same hover and click selection as Seletor, but from a child object. Everything it
 * selects, hovers or marks is the parent. It has no habilitado flag, so it reacts to every mouse
 * event.
 */
using System;
using UnityEngine;

public class SeletorSeta : MonoBehaviour
{
	private bool clicado;
	private bool chao;
	public ParticleEmitter particulas;
	private void OnMouseDown()
	{
		if (this.chao)
		{
			Debug.Log("Anulando selecao da bruxinha");
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao = null;
			foreach (GameObject arvore in GameObject.FindGameObjectsWithTag("Arvore"))
			{
				arvore.GetComponent<Arvore>().Reinicializar();
			}
		}
		else
		{
			// The parent, not this child, becomes the witch's selection.
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao = base.transform.parent.gameObject;
		}
	}

	private void OnMouseUp()
	{
		this.clicado = !this.clicado;
		if (this.clicado)
		{
			// Clears clicado on the Seletor components of trees and towers, not on SeletorSeta
			// components.
			if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao != base.transform.parent.gameObject)
			{
				foreach (GameObject arvore in GameObject.FindGameObjectsWithTag("Arvore"))
				{
					arvore.GetComponent<Seletor>().Desativar();
				}
				foreach (GameObject torre in GameObject.FindGameObjectsWithTag("Torre"))
				{
					torre.GetComponent<Seletor>().Desativar();
				}
			}
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao = base.transform.parent.gameObject;
		}
	}

	private void OnMouseEnter()
	{
		this.chao = base.gameObject.CompareTag("Chao");
		// The parent becomes the hover unless this object is tagged Chao.
		GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().hover = ((!this.chao) ? base.transform.parent.gameObject : null);
		if (this.chao)
		{
			this.Esconder();
		}
		else if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().hover.Equals(base.transform.parent.gameObject) && GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao == base.transform.parent.gameObject)
		{
			this.Exibir();
		}
		else
		{
			this.Exibir();
		}
	}

	private void OnMouseExit()
	{
		if (GameObject.FindGameObjectWithTag("Bruxinha") != null)
		{
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().hover = null;
		}
		this.Esconder();
	}

	public void Desativar()
	{
		this.clicado = false;
	}

	public void Ativar()
	{
		this.clicado = true;
	}

	public void Exibir()
	{
		// The marker is placed under the parent's position, lifted to 0.3 above the ground when a
		// Chao object exists.
		Vector3 position = base.transform.parent.position;
		if (GameObject.FindGameObjectWithTag("Chao") != null)
		{
			position.y = GameObject.FindGameObjectWithTag("Chao").transform.position.y + 0.3f;
		}
		GameObject.FindGameObjectWithTag("Seletor").transform.position = position;
	}

	public void Esconder()
	{
		GameObject.FindGameObjectWithTag("Seletor").transform.position = GameObject.FindGameObjectWithTag("MundoAtual").transform.position;
	}
}
