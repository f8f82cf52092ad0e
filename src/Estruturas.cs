using System;
using UnityEngine;

// Importado por Acelerador, Area, Armadilha e ArvoreContextMenu; nao tem tipos
namespace Mundo
{
}

namespace Estruturas
{
	/// <summary>
	/// Conta os segundos de jogo (Time.deltaTime, com a escala de tempo). O tempo so corre enquanto
	/// Aguardando esta ligado, que ja comeca ligado: quem nao mexe nele tem um contador comum, e quem
	/// desliga (OndaGestor entre grupos, Torre ao atingir o tempo) para a contagem ate religar.
	/// </summary>
	[Serializable]
	public class Temporizador
	{
		public bool Aguardando = true;
		private float tempo;

		public void Atualizar()
		{
			if( Aguardando )
				tempo += Time.deltaTime;
		}

		public bool TempoAtingido( int segundos )
		{
			return tempo >= segundos;
		}

		public void Reiniciar()
		{
			tempo = 0;
		}

		// Segundos inteiros ja contados
		public int Segundos
		{
			get { return (int)tempo; }
		}

		// Quanto falta para atingir os segundos; zero ou menos quando ja atingiu
		public float TempoRestante( int segundos )
		{
			return segundos - tempo;
		}
	}

	/// <summary>
	/// Liga ou desliga cada tipo de torre: as torres liberadas de um mundo e os upgrades do MundoAtual.
	/// </summary>
	[Serializable]
	public class TorreLogico
	{
		public bool arco;
		public bool canhao;
		public bool gelo;
		public bool raio;
		public bool espada;
		public bool caldeirao;

		public bool Verificar( Torre.TorreTipo tipo )
		{
			switch( tipo )
			{
				case Torre.TorreTipo.arco: return arco;
				case Torre.TorreTipo.canhao: return canhao;
				case Torre.TorreTipo.gelo: return gelo;
				case Torre.TorreTipo.raio: return raio;
				case Torre.TorreTipo.espada: return espada;
				case Torre.TorreTipo.caldeirao: return caldeirao;
			}
			return false;
		}

		// Copia para esta as torres liberadas do mundo m
		public void Clonar( Mundo m )
		{
			if( m == null || m.torresLiberadas == null )
				return;

			arco = m.torresLiberadas.arco;
			canhao = m.torresLiberadas.canhao;
			gelo = m.torresLiberadas.gelo;
			raio = m.torresLiberadas.raio;
			espada = m.torresLiberadas.espada;
			caldeirao = m.torresLiberadas.caldeirao;
		}

		public override string ToString()
		{
			return "arco=" + arco + " canhao=" + canhao + " gelo=" + gelo + " raio=" + raio + " espada=" + espada + " caldeirao=" + caldeirao;
		}
	}

	[Serializable]
	public class Mundo
	{
		public string nome = "";
		public int Estrelas;
		public bool Jogado;
		public bool liberado;
		public Rect rect;
		// Posicao do botao no mapa
		public float x;
		public float y;
		public int saldoInicial;
		public TorreLogico torresLiberadas = new TorreLogico();
	}

	[Serializable]
	public class LojaItem
	{
		public int indice;
		public int estrelas;
		public Texture2D icone;
		public string descricao;
		// O item so pode ser comprado depois do item anterior
		public bool anteriorPreRequisito;
		public bool Comprado;

		public void Comprar()
		{
			Comprado = true;
		}

		public void Devolver()
		{
			Comprado = false;
		}
	}

	[Serializable]
	public class TutorialItem
	{
		public string mensagem;
		public Texture2D imagem;
		public bool Ativo;
	}

	/// <summary>
	/// Textura que anda na horizontal (as nuvens do menu); ao sair da tela volta pelo outro lado.
	/// </summary>
	[Serializable]
	public class Textura2DAnimada
	{
		public Texture2D textura;
		public Vector2 posicao;
		// Pixels por segundo; negativo anda para a esquerda
		public float velocidade = 10f;

		public void Atualizar()
		{
			posicao.x += velocidade * Time.deltaTime;

			float largura = textura != null ? textura.width : 0;
			if( velocidade > 0 && posicao.x > Screen.width )
				posicao.x = -largura;
			else if( velocidade < 0 && posicao.x < -largura )
				posicao.x = Screen.width;
		}
	}

	[Serializable]
	public class InimigoItems
	{
		// O inimigo deixa uma pocao ao morrer
		public bool pocao;
	}

	[Serializable]
	public class InimigoExplosoes
	{
	}

	[Serializable]
	public class AnimacaoAlternadaItem
	{
		public string nome;
		public float tempoDuracao;

		public void Setup( string nome, float tempoDuracao )
		{
			this.nome = nome;
			this.tempoDuracao = tempoDuracao;
		}
	}

	[Serializable]
	public class ArmadilhaItem
	{
		public GameObject chao;
		public GameObject fumaca;
	}

	[Serializable]
	public class TorreObjetos
	{
		public GameObject gelo;
	}

	[Serializable]
	public class TorreObjetosTexturas
	{
		public Texture2D arco;
		public Texture2D canhao;
		public Texture2D gelo;
		public Texture2D raio;
		public Texture2D espada;
		public Texture2D caldeirao;
	}

	[Serializable]
	public class TorreObjetosTextos
	{
		public string arco;
		public string canhao;
		public string gelo;
		public string raio;
		public string espada;
		public string caldeirao;
	}

	[Serializable]
	public class ParticulasGestorOnamotopeias
	{
		public GameObject banf;
		public GameObject kboom;
	}

	[Serializable]
	public class ParticulasGestorChao
	{
		public GameObject chaoCurando;
		public GameObject chaoInvocando;
		public GameObject chaoInvocando2;
	}

	[Serializable]
	public class ParticulasGestorGenericas
	{
		public GameObject inimigoAcelerando;
		public GameObject inimigoMorrer;
	}

	[Serializable]
	public class ParticulasInimigoTiro
	{
		public GameObject demonita;
	}

	[Serializable]
	public class ParticulasChefaoEfeito
	{
		public GameObject zatoraInvocando;
	}

	/// <summary>
	/// Um ponto de tiro da torre: o empty de onde sai, o prefab do tiro e o destino (tiros 1 e 2).
	/// </summary>
	[Serializable]
	public class TiroEstruturaItem
	{
		public GameObject empty;
		public GameObject modelo;
		public GameObject destino;
	}

	/// <summary>
	/// Os tiros de uma torre e os seus efeitos: as particulas que ficam no cano enquanto o tiro e
	/// gerado (sempre, no modo Loop, ou so com alvo, no modo Atirando) e o efeito de cada disparo.
	/// </summary>
	[Serializable]
	public class TiroEstruturaComum
	{
		public enum TiroParticulasGerandoTiro
		{
			Loop,
			Atirando
		}

		public TiroParticulasGerandoTiro modo;
		public TiroEstruturaItem tiro0 = new TiroEstruturaItem();
		public TiroEstruturaItem tiro1 = new TiroEstruturaItem();
		public TiroEstruturaItem tiro2 = new TiroEstruturaItem();
		public GameObject particulasGerando;
		public GameObject particulasDisparo;

		public void AtivarParticulasGerando()
		{
			if( particulasGerando == null )
				return;

			particulasGerando.SetActive( true );
			Funcoes.AtivarParticulas( particulasGerando );
		}

		public void DesativarParticulasGerando()
		{
			if( particulasGerando != null )
				particulasGerando.SetActive( false );
		}

		// Reinicia o efeito do disparo a cada tiro
		public void AtivarDisparo()
		{
			if( particulasDisparo == null )
				return;

			particulasDisparo.SetActive( true );
			Funcoes.DesativarParticulas( particulasDisparo );
			Funcoes.AtivarParticulas( particulasDisparo );
			Funcoes.AtivarLampadas( particulasDisparo );
		}

		public void DesativarEfeitos()
		{
			DesativarParticulasGerando();

			if( particulasDisparo != null )
			{
				Funcoes.DesativarParticulas( particulasDisparo );
				particulasDisparo.SetActive( false );
			}
		}
	}

	[Serializable]
	public class TorreEstruturaComum
	{
		public GameObject modelo;
		public GameObject modeloBase;
		public TiroEstruturaComum tiro = new TiroEstruturaComum();

		public void Ativar()
		{
			if( modelo != null )
				modelo.SetActive( true );
			if( modeloBase != null )
				modeloBase.SetActive( true );
		}

		public void Desativar()
		{
			if( modelo != null )
				modelo.SetActive( false );
			if( modeloBase != null )
				modeloBase.SetActive( false );
		}
	}

	/// <summary>
	/// Os modelos de um tipo de torre: normal e os dois especiais. Destruir e usado nos tipos que a
	/// torre nao e.
	/// </summary>
	[Serializable]
	public class TorreEstrutura
	{
		public TorreEstruturaComum normal = new TorreEstruturaComum();
		public TorreEstruturaComum especial1 = new TorreEstruturaComum();
		public TorreEstruturaComum especial2 = new TorreEstruturaComum();
		public GameObject particulasGerandoTiro;
		// Uma por nivel
		public Texture2D[] texturas = new Texture2D[0];

		public void Destruir()
		{
			foreach( TorreEstruturaComum t in new TorreEstruturaComum[] { normal, especial1, especial2 } )
			{
				if( t == null )
					continue;

				if( t.modelo != null )
					UnityEngine.Object.Destroy( t.modelo );
				if( t.modeloBase != null )
					UnityEngine.Object.Destroy( t.modeloBase );
				t.modelo = null;
				t.modeloBase = null;
			}

			if( particulasGerandoTiro != null )
				UnityEngine.Object.Destroy( particulasGerandoTiro );
			particulasGerandoTiro = null;
		}
	}

	[Serializable]
	public class TorreBaseEstrutura
	{
		public GameObject modelo;
		// Uma por nivel
		public Texture2D[] texturas = new Texture2D[0];

		public void Destruir()
		{
			if( modelo != null )
				UnityEngine.Object.Destroy( modelo );
			modelo = null;
		}
	}

	[Serializable]
	public class SoldadoItems
	{
		public GameObject[] soldados = new GameObject[0];
		public GameObject[] soldadosGuarda = new GameObject[0];
		public GameObject[] emptyNascimento = new GameObject[0];
		public GameObject[] emptyGuarda = new GameObject[0];
	}
}
