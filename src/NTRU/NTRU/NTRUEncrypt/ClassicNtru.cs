/*
 * Runs classic NTRU on TruncatedPolynomial values. ImportParameters must be called first, because
 * key generation, encryption and decryption all read the stored parameters. Keys tie f to h
 * through f * h ≡ p * g (mod q), since f * Fq ≡ 1 (mod q).
 */
using NTRU.Keys;
using NTRU.Parameters;
using Polynomial;

namespace NTRU.NTRUEncrypt
{
    /// <summary>
    /// Klasični NTRU kriptosustav; jedna instanca smije se dijeliti među dretvama
    /// </summary>
    public class ClassicNtru
    {
        private NtruParameters param;

        public void ImportParameters(NtruParameters param)
        {
            this.param = param;
        }

        public void GenerateKeys(out PublicKey publicKey, out PrivateKey privateKey)
        {
            TruncatedPolynomial f;
            TruncatedPolynomial Fp;
            TruncatedPolynomial Fq;
            do
            {
                // f has df ones and df - 1 minus ones, so f(1) = 1. An f with f(1) ≡ 0 mod 2 or 3
                // would share the factor X - 1 with X^N - 1 and have no inverse.
                f = PolynomialGenerator.GenerateSmallPolynomial(param.df, param.df - 1, param.N);
            }
            while (!PolynomialOperator.InvMod3(f, out Fp) || !PolynomialOperator.InvModPowerOf2(f, param.q, out Fq));

            TruncatedPolynomial g = PolynomialGenerator.GenerateSmallPolynomial(param.dg, param.dg, param.N);
            publicKey = new PublicKey(param.p * Fq * g % param.q);
            privateKey = new PrivateKey(f, Fp);
        }

        public TruncatedPolynomial Encrypt(TruncatedPolynomial m, PublicKey publicKey)
        {
            TruncatedPolynomial r = PolynomialGenerator.GenerateSmallPolynomial(param.dr, param.dr, param.N);
            return (r * publicKey.h + m) % param.q;
        }

        public TruncatedPolynomial Decrypt(TruncatedPolynomial e, PrivateKey privateKey)
        {
            // f * e ≡ p * r * g + f * m (mod q). Centring recovers this sum exactly only while
            // every coefficient lies in (-q/2, q/2], and Fp then strips f modulo p.
            TruncatedPolynomial a = (privateKey.f * e).ModNegPos(param.q);
            return (privateKey.Fp * a).ModNegPos(param.p);
        }
    }
}
