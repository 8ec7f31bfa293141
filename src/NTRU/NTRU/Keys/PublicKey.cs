/*
 * Holds the public polynomial h that Encrypt multiplies by the random r.
 */
using Polynomial;

namespace NTRU.Keys
{
    public class PublicKey
    {
        public readonly TruncatedPolynomial h;

        public PublicKey(TruncatedPolynomial h)
        {
            this.h = h;
        }
    }
}
