/*
 * Stores a polynomial of Z[X]/(X^N - 1) as N ints. N is fixed by the constructor, and coefficients
 * stay zero until SetValue changes them. The operators build new objects and reduce exponents
 * cyclically. % and ModNegPos bring coefficients into the non-negative and centred ranges that the
 * NTRU code works in.
 */
namespace Polynomial
{
    /// <summary>
    /// Polinom prstena Z[X]/(X^N - 1) s N cjelobrojnih koeficijenata
    /// </summary>
    public class TruncatedPolynomial
    {
        #region Fields
        private readonly int[] coefficients;
        #endregion

        public TruncatedPolynomial(int N)
        {
            coefficients = new int[N];
        }

        public int N
        {
            get { return coefficients.Length; }
        }

        public int this[int index]
        {
            get { return coefficients[index]; }
        }

        public void SetValue(int value, int index)
        {
            coefficients[index] = value;
        }

        #region Operators
        /// <summary>
        /// Ciklička konvolucija: c_k je zbroj a_i * b_j za i + j = k (mod N)
        /// </summary>
        public static TruncatedPolynomial operator *(TruncatedPolynomial a, TruncatedPolynomial b)
        {
            // Length comes from a alone: b must have at least a.N coefficients, and any beyond
            // that are ignored.
            int N = a.N;
            TruncatedPolynomial c = new TruncatedPolynomial(N);
            for (int i = 0; i < N; i++)
            {
                // Skipping zero coefficients of a saves whole rows when a is a sparse ±1
                // polynomial such as r or f.
                if (a.coefficients[i] == 0)
                {
                    continue;
                }
                for (int j = 0; j < N; j++)
                {
                    // Example with N = 3: X^2 * X lands at (2 + 1) % 3 = 0, so X^3 becomes 1.
                    c.coefficients[(i + j) % N] += a.coefficients[i] * b.coefficients[j];
                }
            }
            return c;
        }

        public static TruncatedPolynomial operator *(int k, TruncatedPolynomial a)
        {
            TruncatedPolynomial c = new TruncatedPolynomial(a.N);
            for (int i = 0; i < a.N; i++)
            {
                c.coefficients[i] = k * a.coefficients[i];
            }
            return c;
        }

        public static TruncatedPolynomial operator +(TruncatedPolynomial a, TruncatedPolynomial b)
        {
            TruncatedPolynomial c = new TruncatedPolynomial(a.N);
            for (int i = 0; i < a.N; i++)
            {
                c.coefficients[i] = a.coefficients[i] + b.coefficients[i];
            }
            return c;
        }

        /// <summary>
        /// Svodi koeficijente u raspon 0..p-1
        /// </summary>
        public static TruncatedPolynomial operator %(TruncatedPolynomial a, int p)
        {
            TruncatedPolynomial c = new TruncatedPolynomial(a.N);
            for (int i = 0; i < a.N; i++)
            {
                // C# % keeps the sign of the dividend, so -5 % 3 is -2; adding p and reducing
                // again gives 1.
                c.coefficients[i] = ((a.coefficients[i] % p) + p) % p;
            }
            return c;
        }
        #endregion

        /// <summary>
        /// Svodi koeficijente u raspon -p/2 < c <= p/2
        /// </summary>
        public TruncatedPolynomial ModNegPos(int p)
        {
            TruncatedPolynomial c = this % p;
            for (int i = 0; i < N; i++)
            {
                // For even p, the value p/2 stays positive: with p = 64, 33 becomes -31 while 32
                // is kept.
                if (c.coefficients[i] > p / 2)
                {
                    c.coefficients[i] -= p;
                }
            }
            return c;
        }

        public bool EqualsModP(TruncatedPolynomial other, int p)
        {
            for (int i = 0; i < N; i++)
            {
                // Only a zero remainder is tested, so negative differences need no normalising.
                // other must have at least N coefficients.
                if ((coefficients[i] - other.coefficients[i]) % p != 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
