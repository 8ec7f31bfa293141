using System;
using System.Security.Cryptography;

namespace Polynomial
{
    public static class PolynomialGenerator
    {
        /// <summary>
        /// Slučajni polinom s koeficijentima 0..5, pa su ostaci mod 2 i mod 3 jednako vjerojatni
        /// </summary>
        public static TruncatedPolynomial GenerateRandomPolynomial(int N)
        {
            TruncatedPolynomial polynomial = new TruncatedPolynomial(N);
            for (int i = 0; i < N; i++)
            {
                polynomial.SetValue(Random.Shared.Next(6), i);
            }
            return polynomial;
        }

        /// <summary>
        /// Slučajni polinom iz skupa L(numOnes, numNegOnes): točno numOnes jedinica i numNegOnes minus jedinica
        /// </summary>
        public static TruncatedPolynomial GenerateSmallPolynomial(int numOnes, int numNegOnes, int N)
        {
            TruncatedPolynomial polynomial = new TruncatedPolynomial(N);
            int[] indices = new int[N];
            for (int i = 0; i < N; i++)
            {
                indices[i] = i;
            }
            RandomNumberGenerator.Shuffle(indices.AsSpan());
            for (int i = 0; i < numOnes + numNegOnes; i++)
            {
                polynomial.SetValue(i < numOnes ? 1 : -1, indices[i]);
            }
            return polynomial;
        }
    }
}
