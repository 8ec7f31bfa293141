/*
 * Computes inverses in (Z/p)[X]/(X^N - 1) for p = 2 and 3, and lifts the mod 2 inverse to a power
 * of two. InvModPrime runs the extended Euclidean algorithm on plain int arrays, with Degree,
 * InverseModP and SubtractShifted as its arithmetic. InvModPowerOf2 starts from InvMod2 and then
 * uses TruncatedPolynomial operators. Every method returns false with a null inverse when no
 * inverse exists.
 */
namespace Polynomial
{
    public static class PolynomialOperator
    {
        public static bool InvMod2(TruncatedPolynomial a, out TruncatedPolynomial inverse)
        {
            return InvModPrime(a, 2, out inverse);
        }

        public static bool InvMod3(TruncatedPolynomial a, out TruncatedPolynomial inverse)
        {
            return InvModPrime(a, 3, out inverse);
        }

        /// <summary>
        /// Inverz mod q = 2^k: inverz mod 2 podignut do q koracima b = b * (2 - a * b) mod q
        /// </summary>
        public static bool InvModPowerOf2(TruncatedPolynomial a, int q, out TruncatedPolynomial inverse)
        {
            if (!InvMod2(a, out inverse))
            {
                return false;
            }
            // Each pass turns a correct inverse mod precision into one mod precision squared. For
            // q = 64, passes run at 2, 4 and 16, ending correct mod 256 and therefore mod 64.
            for (int precision = 2; precision < q; precision *= precision)
            {
                TruncatedPolynomial correction = (-1 * (a * inverse)) % q;
                // Adding 2 to the constant term gives 2 - a * inverse. That constant may reach q
                // or q + 1, which the following % q reduces.
                correction.SetValue(correction[0] + 2, 0);
                inverse = inverse * correction % q;
            }
            return true;
        }

        /// <summary>
        /// Inverz u (Z/p)[X]/(X^N - 1) za prosti p, proširenim Euklidovim algoritmom s X^N - 1
        /// </summary>
        private static bool InvModPrime(TruncatedPolynomial a, int p, out TruncatedPolynomial inverse)
        {
            int N = a.N;
            TruncatedPolynomial reduced = a % p;
            // r0 = t0 * a i r1 = t1 * a (mod X^N - 1); ostaci r imaju stupanj do N, t se računa ciklički
            int[] r0 = new int[N + 1];
            int[] r1 = new int[N + 1];
            int[] t0 = new int[N];
            int[] t1 = new int[N];
            // r0 is X^N + (p - 1), that is X^N - 1 mod p, which is zero in the ring. Its cofactor
            // t0 therefore starts at zero, while a's cofactor t1 starts at 1.
            r0[0] = p - 1;
            r0[N] = 1;
            for (int i = 0; i < N; i++)
            {
                r1[i] = reduced[i];
            }
            t1[0] = 1;

            for (int d1 = Degree(r1); d1 >= 0; d1 = Degree(r1))
            {
                int leadInverse = InverseModP(r1[d1], p);
                for (int d0 = Degree(r0); d0 >= d1; d0 = Degree(r0))
                {
                    // factor cancels the leading term, so Degree(r0) strictly falls and the inner
                    // loop ends. Repeating the step on t keeps r ≡ t * a.
                    int factor = r0[d0] * leadInverse % p;
                    SubtractShifted(r0, r1, factor, d0 - d1, p);
                    SubtractShifted(t0, t1, factor, d0 - d1, p);
                }
                (r0, r1) = (r1, r0);
                (t0, t1) = (t1, t0);
            }

            inverse = null;
            // Once r1 is zero, r0 is the gcd, and a nonzero constant means a is invertible. If a ≡
            // 0 mod p, the outer loop never runs and r0 keeps degree N.
            if (Degree(r0) != 0)
            {
                return false;
            }
            int constantInverse = InverseModP(r0[0], p);
            inverse = new TruncatedPolynomial(N);
            for (int i = 0; i < N; i++)
            {
                inverse.SetValue(t0[i] * constantInverse % p, i);
            }
            return true;
        }

        private static int Degree(int[] coefficients)
        {
            int degree = coefficients.Length - 1;
            while (degree >= 0 && coefficients[degree] == 0)
            {
                degree--;
            }
            return degree;
        }

        private static int InverseModP(int value, int p)
        {
            // value must be nonzero mod p. For value 2 and p 3 the search stops at 2, since 4 % 3
            // = 1.
            int inverse = 1;
            while (inverse * value % p != 1)
            {
                inverse++;
            }
            return inverse;
        }

        /// <summary>
        /// target -= factor * X^shift * source (mod p), s indeksima mod duljina od target
        /// </summary>
        private static void SubtractShifted(int[] target, int[] source, int factor, int shift, int p)
        {
            for (int i = 0; i < source.Length; i++)
            {
                if (source[i] != 0)
                {
                    // For r, nonzero entries never pass index d0 ≤ N, so no wrap occurs. For t, of
                    // length N, the wrap is multiplication by X^N = 1.
                    int index = (i + shift) % target.Length;
                    target[index] = ((target[index] - factor * source[i]) % p + p) % p;
                }
            }
        }
    }
}
