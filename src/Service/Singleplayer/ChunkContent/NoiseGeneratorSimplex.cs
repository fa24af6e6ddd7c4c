/*
 * Generates 2D simplex noise from a permutation table and two random coordinate offsets, both
 * drawn from one random source at construction. func_151605_a evaluates one point directly, and
 * func_151606_a fills a rectangular grid, adding scaled noise into a caller-owned array. Both
 * methods skew the input into a triangular lattice and hash the three corners of the containing
 * triangle through the same table to pick gradients. Each corner adds a falloff-weighted dot
 * product, and the sum is scaled by 70.
 */
using System;
using UnityEngine;

namespace Planet.Service.Singleplayer.ChunkContent
{
    public class NoiseGeneratorSimplex
    {
    	/// <summary>
    	/// Holds 512 entries whose upper half mirrors the lower half, so lookups such as j1 + 1 +
    	/// permutations[k1 + 1] (at most 256 + 255 = 511) stay in range without a second wrap.
    	/// </summary>
    	private int[] permutations;
        public NoiseGeneratorSimplex() : this(new System.Random()) { }

    	public NoiseGeneratorSimplex(System.Random random)
    	{
    		permutations = new int[512];
    		// Offsets lie in [0, 256) and are added only by the grid method; the single-point
    		// method ignores them.
    		offsetX = (float)(random.NextDouble() * 256.0);
    		offsetY = (float)(random.NextDouble() * 256.0);

    		int i;

    		// Fills slots 0..255 with the identity permutation before shuffling.
    		for (i = 0; i < 256; permutations[i] = i++) { }

    		int j;
    		int k;

    		for (i = 0; i < 256; ++i)
    		{
    			// Fisher–Yates shuffle: j is drawn from [i, 255], and later iterations only touch
    			// indices above i, so slot i is final here and can be mirrored into slot i + 256
    			// on the next line.
    			j = random.Next(256 - i) + i;
    			k = permutations[i];
    			permutations[i] = permutations[j];
    			permutations[j] = k;
    			permutations[i + 256] = permutations[i];
    		}
    	}

    	private static int Floor(float value)
    	{
    		// Truncates positive input; zero and negative input are truncated and then reduced by
    		// one, so -1.5 gives -2 and 0 gives -1.
    		return value > 0.0F ? (int)value : (int)value - 1;
    	}

    	private static float Dot(int[] gradient, float x, float y)
    	{
    		// Reads only the first two components, so gradients 4–7 act as (±1, 0) and gradients
    		// 8–11 act as (0, ±1).
    		return (float)gradient[0] * x + (float)gradient[1] * y;
    	}

    	/// <summary>
    	/// Example: for (1.2, 0.3) the skew is 1.5 × 0.366 ≈ 0.549, giving cell (1, 0); the
    	/// unskewed origin is (0.789, -0.211), so the local offset is (0.411, 0.511) and the upper
    	/// triangle is chosen.
    	/// </summary>
    	public float func_151605_a(float p_151605_1_, float p_151605_3_)
    	{
    		float f2 = 0.5f * (field_151614_a - 1.0F);
    		float f3 = (p_151605_1_ + p_151605_3_) * f2;
    		int i = Floor(p_151605_1_ + f3);
    		int j = Floor(p_151605_3_ + f3);
    		float f4 = (3.0F - field_151614_a) / 6.0F;
    		float f5 = (float)(i + j) * f4;
    		float f6 = (float)i - f5;
    		float f7 = (float)j - f5;
    		float f8 = p_151605_1_ - f6;
    		float f9 = p_151605_3_ - f7;
    		int l;
    		int i1;

    		// The larger local offset decides which triangle of the skewed square holds the point,
    		// and so which middle corner (1,0) or (0,1) is used.
    		if (f8 > f9)
    		{
    			l = 1;
    			i1 = 0;
    		}
    		else
    		{
    			l = 0;
    			i1 = 1;
    		}

    		float f10 = f8 - (float)l + f4;
    		float f11 = f9 - (float)i1 + f4;
    		float f12 = f8 - 1.0F + 2.0F * f4;
    		float f13 = f9 - 1.0F + 2.0F * f4;
    		// Masking wraps cell coordinates into 0..255, including negative ones (-1 & 255 =
    		// 255), so the noise repeats every 256 cells.
    		int j1 = i & 255;
    		int k1 = j & 255;
    		int l1 = permutations[j1 + permutations[k1]] % 12;
    		int i2 = permutations[j1 + l + permutations[k1 + i1]] % 12;
    		int j2 = permutations[j1 + 1 + permutations[k1 + 1]] % 12;
    		// A corner contributes only while its squared distance is below 0.5, weighted by (0.5
    		// − d²)⁴.
    		float f14 = 0.5F - f8 * f8 - f9 * f9;
    		float f15;

    		if (f14 < 0.0F)
    		{
    			f15 = 0.0F;
    		}
    		else
    		{
    			f14 *= f14;
    			f15 = f14 * f14 * Dot(Gradients[l1], f8, f9);
    		}

    		float f16 = 0.5F - f10 * f10 - f11 * f11;
    		float f17;

    		if (f16 < 0.0F)
    		{
    			f17 = 0.0F;
    		}
    		else
    		{
    			f16 *= f16;
    			f17 = f16 * f16 * Dot(Gradients[i2], f10, f11);
    		}

    		float f18 = 0.5F - f12 * f12 - f13 * f13;
    		float f19;

    		if (f18 < 0.0F)
    		{
    			f19 = 0.0F;
    		}
    		else
    		{
    			f18 *= f18;
    			f19 = f18 * f18 * Dot(Gradients[j2], f12, f13);
    		}

    		// The factor 70 brings the sum of the three corner terms to roughly the range −1..1.
    		return 70.0F * (f15 + f17 + f19);
    	}

    	/// <summary>
    	/// Writes row-major into the array (index = row × width + column, with width p_151606_6_
    	/// and p_151606_7_ rows), so the array needs at least width × rows entries. It adds noise ×
    	/// p_151606_12_ to existing values instead of replacing them.
    	/// </summary>
    	public void func_151606_a(float[] p_151606_1_, float p_151606_2_, float p_151606_4_, int p_151606_6_, int p_151606_7_, float p_151606_8_, float p_151606_10_, float p_151606_12_)
    	{
    		int i1 = 0;

    		for (int j1 = 0; j1 < p_151606_7_; ++j1)
    		{
    			// The row coordinate depends only on j1, so it is computed once per row.
    			float d4 = (p_151606_4_ + (float)j1) * p_151606_10_ + offsetY;

    			for (int k1 = 0; k1 < p_151606_6_; ++k1)
    			{
    				float d3 = (p_151606_2_ + (float)k1) * p_151606_8_ + offsetX;
    				float f3 = (d3 + d4) * SkewFactor;
    				int l = Floor(d3 + f3);
    				int i1_4 = Floor(d4 + f3);
    				float f4 = (float)(l + i1_4) * UnskewFactor;
    				float f5 = (float)l - f4;
    				float f6 = (float)i1_4 - f4;
    				float f7 = d3 - f5;
    				float f8 = d4 - f6;
    				int i;
    				int j;

    				if (f7 > f8)
    				{
    					i = 1;
    					j = 0;
    				}
    				else
    				{
    					i = 0;
    					j = 1;
    				}

    				float f9 = f7 - (float)i + UnskewFactor;
    				float f10 = f8 - (float)j + UnskewFactor;
    				float f11 = f7 - 1.0F + 2.0F * UnskewFactor;
    				float f12 = f8 - 1.0F + 2.0F * UnskewFactor;
    				int k = l & 255;
    				int l1 = i1_4 & 255;
    				int i2 = permutations[k + permutations[l1]] % 12;
    				int j2 = permutations[k + i + permutations[l1 + j]] % 12;
    				int k2 = permutations[k + 1 + permutations[l1 + 1]] % 12;
    				float f13 = 0.5F - f7 * f7 - f8 * f8;
    				float f14;

    				if (f13 < 0.0F)
    				{
    					f14 = 0.0F;
    				}
    				else
    				{
    					f13 *= f13;
    					f14 = f13 * f13 * Dot(Gradients[i2], f7, f8);
    				}

    				float f15 = 0.5F - f9 * f9 - f10 * f10;
    				float f16;

    				if (f15 < 0.0F)
    				{
    					f16 = 0.0F;
    				}
    				else
    				{
    					f15 *= f15;
    					f16 = f15 * f15 * Dot(Gradients[j2], f9, f10);
    				}

    				float f17 = 0.5F - f11 * f11 - f12 * f12;
    				float f18;

    				if (f17 < 0.0F)
    				{
    					f18 = 0.0F;
    				}
    				else
    				{
    					f17 *= f17;
    					f18 = f17 * f17 * Dot(Gradients[k2], f11, f12);
    				}

    				// Post-increment walks the output array in the same order as the nested loops.
    				int l2 = i1++;
    				p_151606_1_[l2] += 70.0F * (f14 + f16 + f18) * p_151606_12_;
    			}
    		}
    	}

    	private static int[][] Gradients = new int[][] {new int[] {1, 1, 0}, new int[] { -1, 1, 0}, new int[] {1, -1, 0}, new int[] { -1, -1, 0}, new int[] {1, 0, 1}, new int[] { -1, 0, 1}, new int[] {1, 0, -1}, new int[] { -1, 0, -1}, new int[] {0, 1, 1}, new int[] {0, -1, 1}, new int[] {0, 1, -1}, new int[] {0, -1, -1}};
		/// <summary>
		/// Static initializers run in textual order; SkewFactor and UnskewFactor read this value,
		/// so it must stay declared above them.
		/// </summary>
		public static float field_151614_a = MathU.Sqrt(3.0F);
		private static float SkewFactor = 0.5F * (field_151614_a - 1.0F);
		private static float UnskewFactor = (3.0F - field_151614_a) / 6.0F;
		private float offsetX;
		private float offsetY;
	}
}
