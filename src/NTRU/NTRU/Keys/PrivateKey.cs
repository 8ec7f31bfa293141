/*
 * Holds the private key: f, and Fp, which GenerateKeys computes as the inverse of f modulo 3.
 */
using Polynomial;

namespace NTRU.Keys
{
    public class PrivateKey
    {
        public readonly TruncatedPolynomial f;
        public readonly TruncatedPolynomial Fp;

        public PrivateKey(TruncatedPolynomial f, TruncatedPolynomial Fp)
        {
            this.f = f;
            this.Fp = Fp;
        }
    }
}
