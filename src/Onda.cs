/*
 * Describes one wave of enemies as scene data: the enemy object to spawn, up to three paths,
 * counts, timings, extra energy, coins and items. Awake names the object from indice. Start clears
 * the path on the referenced enemy. Editor gizmos draw the wave marker and a line to the first
 * point of each assigned path.
 */
using UnityEngine;

public class Onda : MonoBehaviour
{
	public enum OndaDisposicaoTipo
	{
		Fila,
		Grupo
	}

	public Inimigo.InimigoTipo tipo;
	public OndaDisposicaoTipo disposicao;
	public GameObject inimigo;
	public GameObject caminho;
	public GameObject caminhoOpcional1;
	public GameObject caminhoOpcional2;
	public bool subonda;
	public int energiaAdicional;
	public int indice;
	public int tempoEntreInimigos = 2;
	public int tempoEntreOndas = 15;
	public int tempoEntreGrupos = 3;
	public int quantidadeInimigos = 10;
	public int quantidadePorGrupo = 5;
	public int moedasAdicionais;
	public bool moedasBloqueadas;
	public Estruturas.InimigoItems[] items;
	
	void Awake()
	{
		// Two waves with the same indice end up with the same name.
		name = "onda-prefab-" + indice;
	}
	
	void Start()
	{
		// This changes the referenced enemy object itself, so any path set on it in the inspector
		// is cleared before copies are made from it.
		inimigo.GetComponent<CaminhoSeguidor>().caminho = null;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow + Color.red;
		Gizmos.DrawCube( transform.position, new Vector3( 0.5f, 0.5f, 0.5f ) );
		
		Gizmos.color = Color.cyan;
		
		// A path is drawn only when it is set and its Caminho has a first point.
		if( caminho != null && caminho.GetComponent<Caminho>().primeiro != null )
		{
			Gizmos.DrawLine( transform.position, caminho.GetComponent<Caminho>().primeiro.transform.position );
			Gizmos.DrawWireCube( caminho.GetComponent<Caminho>().primeiro.transform.position, new Vector3( 0.3f, 0.3f, 0.3f ) );
		}
		
		if( caminhoOpcional1 != null && caminhoOpcional1.GetComponent<Caminho>().primeiro != null )
		{
			Gizmos.DrawLine( transform.position, caminhoOpcional1.GetComponent<Caminho>().primeiro.transform.position );
			Gizmos.DrawWireCube( caminhoOpcional1.GetComponent<Caminho>().primeiro.transform.position, new Vector3( 0.3f, 0.3f, 0.3f ) );
		}
		
		if( caminhoOpcional2 != null && caminhoOpcional2.GetComponent<Caminho>().primeiro != null )
		{
			Gizmos.DrawLine( transform.position, caminhoOpcional2.GetComponent<Caminho>().primeiro.transform.position );
			Gizmos.DrawWireCube( caminhoOpcional2.GetComponent<Caminho>().primeiro.transform.position, new Vector3( 0.3f, 0.3f, 0.3f ) );
		}
	}
}
