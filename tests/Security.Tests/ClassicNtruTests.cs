/*
 * Checks with the NTRU-107 set that a message decrypts under its own key pair, and that a second,
 * independently generated pair does not recover it.
 */
using NTRU.Keys;
using NTRU.NTRUEncrypt;
using NTRU.Parameters;
using Polynomial;
using Xunit;

namespace Security.Tests
{
    public class ClassicNtruTests
    {
        [Fact]
        public void MessagesComeBackOnlyWithTheirOwnKey()
        {
            ClassicNtru ntru = new ClassicNtru();
            ntru.ImportParameters(ParameterGenerator.GetStandardParameters(0));
            PublicKey publicKey;
            PrivateKey privateKey;
            PublicKey otherPublicKey;
            PrivateKey otherPrivateKey;
            ntru.GenerateKeys(out publicKey, out privateKey);
            ntru.GenerateKeys(out otherPublicKey, out otherPrivateKey);

            for (int i = 0; i < 5; i++)
            {
                // Coefficients 0..5, centred mod 3, give a message with coefficients -1, 0 or 1.
                TruncatedPolynomial m = PolynomialGenerator.GenerateRandomPolynomial(107).ModNegPos(3);
                TruncatedPolynomial e = ntru.Encrypt(m, publicKey);

                Assert.True(ntru.Decrypt(e, privateKey).EqualsModP(m, 3));
                Assert.False(ntru.Decrypt(e, otherPrivateKey).EqualsModP(m, 3));
            }
        }
    }
}
