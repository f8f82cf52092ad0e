/*
 * Holds five groups of particle settings as public fields and has no behaviour of its own.
 */
using UnityEngine;

public class ParticulasGestor : MonoBehaviour 
{	
	public Estruturas.ParticulasGestorOnamotopeias onomatopeias;
	public Estruturas.ParticulasGestorChao chao;
	public Estruturas.ParticulasGestorGenericas genericas;
	public Estruturas.ParticulasInimigoTiro inimigo;
	public Estruturas.ParticulasChefaoEfeito chefaoEfeito;
}
