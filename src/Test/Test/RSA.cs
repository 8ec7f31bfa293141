/*
 * Textbook RSA over BouncyCastle big integers, with no padding: Encrypt and Decrypt are bare
 * modular exponentiation with e and d modulo n. Keys come from fresh probable primes, from
 * hex-encoded primes, or from a ready n, e and d given as hex strings or bytes. Every constructor
 * ends with keyLength equal to the bit length of n and block lengths derived from it.
 */
using System;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace Test
{
    class RSA
    {
        #region Public fields
        
        public int keyLength;
        public int inBlockLength;
        public int outBlockLength;
        #endregion

        #region Private fields
        
        private BigInteger p;
        private BigInteger q;
        public BigInteger n;
        private BigInteger fi;
        public BigInteger e;
        public BigInteger d;
        #endregion

        public RSA(int _keyLength, int confidence)
        {
            keyLength = _keyLength;
            GenBlockLength();
            KeyGeneration(confidence);
        }

        public RSA(string _p, string _q)
        {
            p = new BigInteger(_p, 16);
            q = new BigInteger(_q, 16);
            n = p.Multiply(q);
            fi = (p.Subtract(BigInteger.One)).Multiply(q.Subtract(BigInteger.One));
            keyLength = n.BitLength;
            GenBlockLength();

            // A random e of half the key length is stepped up by one until gcd(e, fi) is 1, so
            // ModInverse then has a result.
            e = new BigInteger(keyLength / 2, new Random());
            while (true)
            {
                if (e.Gcd(fi).Equals(BigInteger.One))
                {
                    break;
                }
                e = e.Add(BigInteger.One);
            }

            d = e.ModInverse(fi);
        }

        public RSA(string _n, string _e, string _d)
        {
            n = new BigInteger(_n, 16);
            e = new BigInteger(_e, 16);
            d = new BigInteger(_d, 16);
            keyLength = n.BitLength;
            GenBlockLength();
        }

        public RSA(byte[] _n, byte[] _e, byte[] _d)
        {
            // The byte arrays are read as big-endian two's-complement values, so a leading byte of
            // 0x80 or more gives a negative number.
            n = new BigInteger(_n);
            e = new BigInteger(_e);
            d = new BigInteger(_d);
            keyLength = n.BitLength;
            GenBlockLength();
        }

        private void KeyGeneration(int confidence)
        {
            // Two probable primes of keyLength/2 bits each, whose product can be one bit short, so
            // keyLength and the block lengths are recomputed from n. With e fixed at 65537,
            // ModInverse throws when fi shares a factor with e.
            p = new BigInteger(keyLength / 2, confidence, new SecureRandom());
            q = new BigInteger(keyLength / 2, confidence, new SecureRandom());
            n = p.Multiply(q);
            fi = (p.Subtract(BigInteger.One)).Multiply(q.Subtract(BigInteger.One));
            keyLength = n.BitLength;
            GenBlockLength();

            e = new BigInteger("65537", 10);
            
            d = e.ModInverse(fi);
        }

        /// <summary>
        /// For a multiple of 8, e.g. 1024, inBlockLength is 1016 and outBlockLength 1024. Otherwise
        /// the in length rounds down and the out length rounds up to whole bytes, e.g. 1023 gives
        /// 1016 and 1024.
        /// </summary>
        private void GenBlockLength()
        {
            if (keyLength % 8 == 0)
            {
                inBlockLength = keyLength - 8;
                outBlockLength = keyLength;
            }
            else
            {
                inBlockLength = keyLength - (keyLength % 8);
                outBlockLength = keyLength + (8 - (keyLength % 8));
            }
        }

        public BigInteger Encrypt(BigInteger input)
        {
            return input.ModPow(e, n);
        }

        public BigInteger Decrypt(BigInteger input)
        {
            return input.ModPow(d, n);
        }
    }
}
