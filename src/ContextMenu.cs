/*
 * Opens and closes the tree and tower context menus around the Bruxinha's selection. Each frame,
 * provided the base exists and is alive, a hovered tree or tower becomes the only selected one of
 * its kind. Clicking it enables ArvoreContextMenu or TorreContextMenu with that object as alvo and
 * takes control away from the Bruxinha. While a menu is open a short grace timer runs, and a later
 * click outside the menu box closes it, resets the timer and returns control. Coins are recognised
 * but get no menu.
 */
using UnityEngine;

public class ContextMenu : MonoBehaviour
{
	private float timer;
	private int segundos;
	private bool mapearMouse;

	public AudioClip somMenuLigar;
	public AudioClip somMenuClicar;
	public AudioClip somMenuDesligar;
	public enum selecaoTipo
	{
		_invalido,
		arvore,
		torre,
		moeda
	}

	void Update()
	{
		GameObject selecaoAtual = null;
		// The selection type is read before the base check and reused for the rest of the frame.
		selecaoTipo tipo = tipoSelecao();

		if (GameObject.FindGameObjectWithTag("Base") == null)
		{
			return;
		}
		if (GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().EstaVivo == false)
		{
			return;
		}


		if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao != null)
		{
			selecaoAtual = GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao;
		}

		if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().SobreASelecao)
		{
			// Hovering a tree or tower deselects all others of that kind before selecting it, so
			// only one stays highlighted.
			switch (tipo)
			{
				case ContextMenu.selecaoTipo.arvore:
					if (selecaoAtual.GetComponent<Arvore>().Selecionado == false)
					{
						DeselecionarTodasArvores();
						selecaoAtual.GetComponent<Arvore>().Selecionar();
					}
					break;
				case ContextMenu.selecaoTipo.torre:
					if (selecaoAtual.GetComponent<Torre>().Selecionado == false)
					{
						DeselecionarTodasTorres();
						selecaoAtual.GetComponent<Torre>().Selecionar();
					}
					break;
			}
		}

		//mostrar menu
		// A held button does not open the menu again while one is open; only trees and towers have one
		if (Clicou() && PodeMostrarMenu() && !GetComponent<ArvoreContextMenu>().enabled && !GetComponent<TorreContextMenu>().enabled
			&& (tipo == selecaoTipo.arvore || tipo == selecaoTipo.torre))
		{
			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSom(GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().menuAbrir);

			switch (tipo)
			{
				case selecaoTipo.arvore:
					GetComponent<ArvoreContextMenu>().alvo = selecaoAtual;
					GetComponent<ArvoreContextMenu>().enabled = true;
					GetComponent<TorreContextMenu>().enabled = false;
					// The selection is read again here, so Inicializar runs only if the target is
					// still a tree at this point in the frame.
					if (tipoSelecao() == selecaoTipo.arvore)
					{
						selecaoAtual.GetComponent<Arvore>().Inicializar();
					}
					break;
				case selecaoTipo.torre:
					GetComponent<TorreContextMenu>().alvo = selecaoAtual;
					GetComponent<TorreContextMenu>().enabled = true;
					GetComponent<ArvoreContextMenu>().enabled = false;
					if (tipoSelecao() == selecaoTipo.torre)
					{
						selecaoAtual.GetComponent<Torre>().Inicializar();
					}
					break;
			}

			GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = false;
		}

		//colidir contextmenu com mouse
		if (GetComponent<ArvoreContextMenu>().enabled || GetComponent<TorreContextMenu>().enabled)
		{
			// Grace period before a click can close the menu. Mathf.RoundToInt rounds 0.5 to 0, so
			// segundos becomes 1 just after half a second.
			if (mapearMouse == false)
			{
				timer += Time.deltaTime;
				segundos = Mathf.RoundToInt(timer % 60);

				if (segundos >= 1)
				{
					mapearMouse = true;
				}
			}
		}
		
		//desabilitar menu
		if (Clicou() && GetComponent<ArvoreContextMenu>().enabled)
		{
			if (!GetComponent<ArvoreContextMenu>().MouseDentroBox() && (mapearMouse == true))
			{
				GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSom(GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().menuClicar);
				GetComponent<ArvoreContextMenu>().alvo = null;
				GetComponent<ArvoreContextMenu>().enabled = false;
				GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = true;
				// Resetting the timer gives the next opened menu a fresh grace period.
				timer = 0f;
				segundos = 0;
				mapearMouse = false;
			}
			else
			{
				GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSom(GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().menuFechar);
			}
		}

		// Closing the tower menu also sets torreNivelVisivel on its target; clicks inside the box
		// play no sound here.
		if (Clicou() && GetComponent<TorreContextMenu>().enabled)
		{
			if (!GetComponent<TorreContextMenu>().MouseDentroBox() && (mapearMouse == true))
			{
				GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().tocarSom(GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().menuClicar);
				GetComponent<TorreContextMenu>().alvo.GetComponent<Torre>().torreNivelVisivel = true;
				GetComponent<TorreContextMenu>().alvo = null;
				GetComponent<TorreContextMenu>().enabled = false;
				GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = true;
				timer = 0f;
				segundos = 0;
				mapearMouse = false;
			}
		}
	}

	/// <summary>
	/// True on every frame the left button is held, not only on the frame it is pressed.
	/// </summary>
	public bool Clicou()
	{
		return Input.GetMouseButton(0);
	}

	public bool PodeMostrarMenu()
	{
		return (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().SobreASelecao && GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().SelecaoEHover);
	}

	/// <summary>
	/// Components are checked in order, so an object carrying both Arvore and Torre counts as a
	/// tree.
	/// </summary>
	public selecaoTipo tipoSelecao()
	{
		if (GameObject.FindGameObjectWithTag("Bruxinha") == null)
		{
			return selecaoTipo._invalido;
		}

		if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao == null)
		{
			return selecaoTipo._invalido;
		}
		if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao.GetComponent<Arvore>() != null)
		{
			return selecaoTipo.arvore;
		}
		if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao.GetComponent<Torre>() != null)
		{
			return selecaoTipo.torre;
		}
		if (GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().selecao.GetComponent<Moeda>() != null)
		{
			return selecaoTipo.moeda;
		}

		//default
		return selecaoTipo._invalido;
	}

	/// <summary>
	/// Draws a small red cube at this object's position in the editor.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
	}

	public void DeselecionarTodasArvores()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Arvore");

		foreach (GameObject item in objs)
		{
			item.GetComponent<Arvore>().Reinicializar();
			item.GetComponent<Arvore>().Deselecionar();
		}
	}

	/// <summary>
	/// Unlike the tree version, objects tagged Torre without a Torre component are skipped.
	/// </summary>
	public void DeselecionarTodasTorres()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Torre");

		foreach (GameObject item in objs)
		{
			if (item.GetComponent<Torre>() != null)
			{
				item.GetComponent<Torre>().Reinicializar();
				item.GetComponent<Torre>().Deselecionar();
			}
		}
	}
}
