// Stand-in replacement for the Perlin noise helper (Perlin and FractalNoise), written for this
// project: 3-D gradient noise on a lattice of fixed pseudo-random gradients, and a hybrid
// multifractal sum of octaves of it. Only the calls the game's scripts make.
using System;
using UnityEngine;

public class Perlin
{
	private const int TAMANHO = 256;
	private const int MASCARA = TAMANHO - 1;

	// Permutation (doubled, so lookups need no wrap) and one unit gradient per lattice hash.
	private readonly int[] perm = new int[TAMANHO * 2];
	private readonly float[] gx = new float[TAMANHO];
	private readonly float[] gy = new float[TAMANHO];
	private readonly float[] gz = new float[TAMANHO];

	public Perlin()
	{
		// A fixed seed: the same noise on every run.
		System.Random rnd = new System.Random(1357);
		for (int i = 0; i < TAMANHO; i++)
		{
			perm[i] = i;

			// Random direction: a point in the unit ball, normalised.
			float x, y, z, len;
			do
			{
				x = (float)(rnd.NextDouble() * 2.0 - 1.0);
				y = (float)(rnd.NextDouble() * 2.0 - 1.0);
				z = (float)(rnd.NextDouble() * 2.0 - 1.0);
				len = x * x + y * y + z * z;
			} while (len > 1f || len < 0.0001f);
			len = (float)Math.Sqrt(len);
			gx[i] = x / len;
			gy[i] = y / len;
			gz[i] = z / len;
		}
		for (int i = TAMANHO - 1; i > 0; i--)
		{
			int j = rnd.Next(i + 1);
			int tmp = perm[i];
			perm[i] = perm[j];
			perm[j] = tmp;
		}
		for (int i = 0; i < TAMANHO; i++)
			perm[TAMANHO + i] = perm[i];
	}

	/// <summary>Smooth noise in about [-1, 1]; zero at every integer lattice point.</summary>
	public float Noise(float x, float y, float z)
	{
		int x0 = (int)Math.Floor(x);
		int y0 = (int)Math.Floor(y);
		int z0 = (int)Math.Floor(z);
		float fx = x - x0;
		float fy = y - y0;
		float fz = z - z0;
		x0 &= MASCARA;
		y0 &= MASCARA;
		z0 &= MASCARA;

		float u = Curva(fx);
		float v = Curva(fy);
		float w = Curva(fz);

		float c000 = Canto(x0, y0, z0, fx, fy, fz);
		float c100 = Canto(x0 + 1, y0, z0, fx - 1f, fy, fz);
		float c010 = Canto(x0, y0 + 1, z0, fx, fy - 1f, fz);
		float c110 = Canto(x0 + 1, y0 + 1, z0, fx - 1f, fy - 1f, fz);
		float c001 = Canto(x0, y0, z0 + 1, fx, fy, fz - 1f);
		float c101 = Canto(x0 + 1, y0, z0 + 1, fx - 1f, fy, fz - 1f);
		float c011 = Canto(x0, y0 + 1, z0 + 1, fx, fy - 1f, fz - 1f);
		float c111 = Canto(x0 + 1, y0 + 1, z0 + 1, fx - 1f, fy - 1f, fz - 1f);

		float a = Mistura(Mistura(c000, c100, u), Mistura(c010, c110, u), v);
		float b = Mistura(Mistura(c001, c101, u), Mistura(c011, c111, u), v);
		// The dot products of unit gradients stay within about +-0.87; scale to about +-1.
		return Mistura(a, b, w) * 1.15f;
	}

	private float Canto(int i, int j, int k, float dx, float dy, float dz)
	{
		int h = perm[perm[perm[i & MASCARA] + (j & MASCARA)] + (k & MASCARA)];
		return gx[h] * dx + gy[h] * dy + gz[h] * dz;
	}

	// 6t^5 - 15t^4 + 10t^3: flat at both ends, so cells join smoothly.
	private static float Curva(float t)
	{
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	private static float Mistura(float a, float b, float t)
	{
		return a + (b - a) * t;
	}
}

/// <summary>
/// Sums octaves of Perlin noise: each octave has lacunarity times the frequency of the last and an
/// amplitude falling by lacunarity^-H. In the hybrid multifractal, each octave is weighted by the
/// running value, so smooth low areas stay smooth and rough areas get rougher.
/// </summary>
public class FractalNoise
{
	private readonly Perlin noise;
	private readonly float lacunaridade;
	private readonly float oitavas;
	private readonly float[] expoentes;

	public FractalNoise(float inH, float inLacunarity, float inOctaves)
	{
		noise = new Perlin();
		lacunaridade = inLacunarity;
		oitavas = inOctaves;

		int n = (int)inOctaves + 2;
		expoentes = new float[n];
		float frequencia = 1f;
		for (int i = 0; i < n; i++)
		{
			expoentes[i] = (float)Math.Pow(frequencia, -inH);
			frequencia *= lacunaridade;
		}
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		int inteiras = (int)oitavas;

		float valor = (noise.Noise(x, y, 0f) + offset) * expoentes[0];
		float peso = valor;
		x *= lacunaridade;
		y *= lacunaridade;

		int i;
		for (i = 1; i < inteiras; i++)
		{
			if (peso > 1f)
				peso = 1f;
			float sinal = (noise.Noise(x, y, 0f) + offset) * expoentes[i];
			valor += peso * sinal;
			peso *= sinal;
			x *= lacunaridade;
			y *= lacunaridade;
		}

		// The fractional part of the octave count adds part of one more octave.
		float resto = oitavas - inteiras;
		if (resto > 0f)
			valor += resto * noise.Noise(x, y, 0f) * expoentes[i];

		return valor;
	}
}
