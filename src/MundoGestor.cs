/*
 * Holds the game's worlds, unlocks the first one on Start, and finds a world by exact,
 * case-sensitive name, returning null when there is no match.
 */
using UnityEngine;

public class MundoGestor : MonoBehaviour
{
	public Estruturas.Mundo[] mundos;

	void Start()
	{
		mundos[0].liberado = true;
	}
	
	public Estruturas.Mundo EncontrarMundo( string nome )
	{
		if( nome == null )
			return null;
		
		foreach( Estruturas.Mundo m in mundos )
			if( m.nome.Equals( nome ) )
				return m;
		
		return null;
	}
}
