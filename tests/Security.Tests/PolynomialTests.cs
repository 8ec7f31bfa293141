/*
 * Tests TruncatedPolynomial and PolynomialOperator on small hand-written polynomials, whose length
 * passed to Of sets N. It also checks the ±1 counts from GenerateSmallPolynomial.
 */
using Polynomial;
using Xunit;

namespace Security.Tests
{
    public class PolynomialTests
    {
        private static TruncatedPolynomial Of(params int[] values)
        {
            TruncatedPolynomial polynomial = new TruncatedPolynomial(values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                polynomial.SetValue(values[i], i);
            }
            return polynomial;
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void InverseMultipliesBackToOne(int p)
        {
            TruncatedPolynomial jedan = Of(1, 0, 0, 0, 0, 0, 0);
            // a is 1 - X + X^2 with N = 7. a(1) = 1 is nonzero mod 2 and mod 3, so X - 1 is not a
            // common factor with X^7 - 1.
            TruncatedPolynomial a = Of(1, -1, 1, 0, 0, 0, 0);
            TruncatedPolynomial inverse;
            bool found = p == 2 ? PolynomialOperator.InvMod2(a, out inverse) : PolynomialOperator.InvMod3(a, out inverse);

            Assert.True(found);
            Assert.True((a * inverse).EqualsModP(jedan, p));
            for (int i = 0; i < inverse.N; i++)
            {
                // InvModPrime builds the result from cofactors already reduced to 0..p-1, so no
                // centred values are expected.
                Assert.InRange(inverse[i], 0, p - 1);
            }
        }

        [Fact]
        public void PolynomialWithoutInverseIsRefused()
        {
            TruncatedPolynomial inverse;
            // a(1) paran, odnosno djeljiv s 3: X - 1 dijeli i a i X^N - 1
            Assert.False(PolynomialOperator.InvMod2(Of(1, 1, 0, 0, 0), out inverse));
            Assert.False(PolynomialOperator.InvMod3(Of(1, 1, 1, 0, 0), out inverse));
            // The zero polynomial skips the Euclidean loop entirely and leaves X^N - 1 as the gcd.
            Assert.False(PolynomialOperator.InvMod3(Of(0, 0, 0, 0, 0), out inverse));
        }

        [Fact]
        public void ReductionsHandleNegativeCoefficients()
        {
            TruncatedPolynomial a = Of(-1, 2, 4, -5, 0);

            // Modulus 1000 makes EqualsModP an exact comparison for these small values; mod 3, -1
            // becomes 2 and -5 becomes 1.
            Assert.True((a % 3).EqualsModP(Of(2, 2, 1, 1, 0), 1000));
            Assert.True((a % 2).EqualsModP(Of(1, 0, 0, 1, 0), 1000));
            Assert.True(a.ModNegPos(3).EqualsModP(Of(-1, -1, 1, 1, 0), 1000));
            Assert.True(Of(33, -32).ModNegPos(64).EqualsModP(Of(-31, 32), 1000));
            // The differences -3, 3, 3, -6 and -3 are all multiples of 3. Changing the last entry
            // to 1 leaves a difference of -1, so the check fails.
            Assert.True(a.EqualsModP(Of(2, -1, 1, 1, 3), 3));
            Assert.False(a.EqualsModP(Of(2, -1, 1, 1, 1), 3));
        }

        [Fact]
        public void SmallPolynomialHasExactCounts()
        {
            TruncatedPolynomial a = PolynomialGenerator.GenerateSmallPolynomial(15, 14, 107);
            int ones = 0;
            int minusOnes = 0;
            for (int i = 0; i < a.N; i++)
            {
                ones += a[i] == 1 ? 1 : 0;
                minusOnes += a[i] == -1 ? 1 : 0;
            }

            // 15 and 14 are the df and df - 1 counts that ClassicNtru uses for f under NTRU-107.
            Assert.Equal(15, ones);
            Assert.Equal(14, minusOnes);
        }
    }
}
