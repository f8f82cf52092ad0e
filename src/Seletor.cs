/*
 * Handles hover and click selection for trees, towers and ground. The selection state lives on the
 * witch, in Bruxinha.hover and selecao. One marker object tagged Seletor is moved under the
 * hovered object at ground height, and is hidden by moving it to MundoAtual's position. Input is
 * ignored once the witch object is gone, and while a modal window reports it is showing.
 */
using System;
using UnityEngine;

public class Seletor : MonoBehaviour
{
	private bool clicado;
	private bool chao;
	public ParticleEmitter particulas;
	private bool habilitado = true;
	private void Update()
	{
		// Once the witch is gone, input stays off until JanelaSendoExibida turns it back on.
		if (this.habilitado && GameObject.FindGameObjectWithTag("Bruxinha") == null)
		{
			this.habilitado = false;
			return;
		}
	}

	private void OnMouseDown()
	{
		if (!this.habilitado)
		{
			return;
		}
		// chao was set by the OnMouseEnter that came before this click.
		if (this.chao)
		{
			Debug.Log("Anulando selecao da bruxinha");
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao = null;
			// Every object tagged Arvore must carry an Arvore component.
			foreach (GameObject arvore in GameObject.FindGameObjectsWithTag("Arvore"))
			{
				arvore.GetComponent<Arvore>().Reinicializar();
			}
		}
		else
		{
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao = base.gameObject;
		}
	}

	private void OnMouseUp()
	{
		if (!this.habilitado)
		{
			return;
		}
		// Each release flips clicado, so a second click on the same object clears it.
		this.clicado = !this.clicado;
		if (this.clicado)
		{
			if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao != base.gameObject)
			{
				// Every object tagged Arvore or Torre must carry a Seletor, or GetComponent
				// returns null and the call throws.
				foreach (GameObject arvore in GameObject.FindGameObjectsWithTag("Arvore"))
				{
					arvore.GetComponent<Seletor>().Desativar();
				}
				foreach (GameObject torre in GameObject.FindGameObjectsWithTag("Torre"))
				{
					torre.GetComponent<Seletor>().Desativar();
				}
			}
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao = base.gameObject;
		}
	}

	private void OnMouseEnter()
	{
		if (!this.habilitado)
		{
			return;
		}
		this.chao = base.gameObject.CompareTag("Chao");
		// Hovering the ground clears the hover; any other object becomes the hover.
		GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().hover = ((!this.chao) ? base.gameObject : null);
		if (this.chao)
		{
			this.Esconder();
		}
		else if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().hover.Equals(base.gameObject))
		{
			this.Exibir();
		}
	}

	private void OnMouseExit()
	{
		// Checks for the witch first, because she may already be destroyed when the mouse leaves.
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
		Vector3 position = base.transform.position;
		if (GameObject.FindGameObjectWithTag("Chao") != null)
		{
			// The marker sits 0.3 above the ground. With no Chao object, it keeps this object's
			// own height.
			position.y = GameObject.FindGameObjectWithTag("Chao").transform.position.y + 0.3f;
		}
		GameObject.FindGameObjectWithTag("Seletor").transform.position = position;
	}

	public void Esconder()
	{
		GameObject.FindGameObjectWithTag("Seletor").transform.position = GameObject.FindGameObjectWithTag("MundoAtual").transform.position;
	}

	public void JanelaSendoExibida(JanelaModal.JanelaDialogoEstado x)
	{
		Debug.Log("O seletor " + base.gameObject.name + " recebeu a mensagem " + x);
		// While a window is showing, selection is switched off. Any other state hides the marker
		// and turns selection back on.
		if (x == JanelaModal.JanelaDialogoEstado.exibindo)
		{
			this.habilitado = false;
		}
		else
		{
			this.Esconder();
			this.habilitado = true;
		}
	}
}
