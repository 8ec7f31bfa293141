/*
 * Benchmarks and success-rate tests, all run in parallel with Parallel.For. The two RSA methods
 * time key generation, encryption and decryption for the .NET provider and for the local RSA
 * class, adding elapsed ticks into the shared static totals. The NTRU methods count how often an
 * encrypt–decrypt round trip returns the original message. The InvMod methods measure how often
 * random polynomials have an inverse modulo 2 or 3, and whether that inverse checks out. Loop
 * bodies share counters only through Interlocked calls or a lock. The RSA totals are reset by
 * ClearData at the start of each RSA run and read by the caller afterwards, while the other
 * methods return results directly or through out parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using Polynomial;
using Org.BouncyCastle.Math;

namespace Test
{
    public static class ParalelniTest
    {
        #region Fields
        /// <summary>
        /// Running totals in DateTime ticks (100 ns each), summed over all iterations of the last
        /// RSA run; divide by brojIteracija for a per-iteration average, e.g. 50 000 000 ticks over
        /// 10 iterations is 0.5 s each.
        /// </summary>
        public static long generiranjeKljuceva = 0;
        public static long kriptiranje = 0;
        public static long dekriptiranje = 0;
        /// <summary>
        /// Number of iterations that finished all three timed steps; each RSA loop body raises it
        /// by one as its last step.
        /// </summary>
        public static int brojIteracija = 0;
        #endregion

        /// <summary>
        /// Zeros all four totals so a run does not add onto the previous one; the fields are static
        /// and shared by both RSA methods and every caller.
        /// </summary>
        private static void ClearData()
        {
            generiranjeKljuceva = 0;
            kriptiranje = 0;
            dekriptiranje = 0;
            brojIteracija = 0;
        }
        #region NCrypto
        #region Paralelno testiranje
        #region .net paralelizam
        /// <summary>
        /// Times the platform RSACryptoServiceProvider, with each parallel iteration building its
        /// own provider of keyLength bits and printing its own timings. Elapsed ticks are added
        /// with Interlocked.Add because iterations run on several threads at once and a plain +=
        /// could lose updates.
        /// </summary>
        public static void RSA_DOTNET(int iteracije, int keyLength)
        {
            ClearData();
            Parallel.For(0, iteracije, i =>
                {
                    DateTime pocetak = System.DateTime.Now;
                    // Key generation time is measured around this constructor alone.
                    var rsa = new System.Security.Cryptography.RSACryptoServiceProvider(keyLength);
                    DateTime kraj = System.DateTime.Now;
                    System.Console.WriteLine("Generiranje kljuceva: " + (kraj - pocetak).Ticks.ToString());
                    Interlocked.Add(ref generiranjeKljuceva, (kraj - pocetak).Ticks);

                    // Plaintext is keyLength/16 bytes, e.g. 64 bytes for a 1024-bit key, which is
                    // under the 117-byte limit of PKCS#1 v1.5 padding (false selects it over OAEP)
                    // for that key size.
                    byte[] ulaz = new byte[keyLength / 16];
                    var rng = System.Security.Cryptography.RandomNumberGenerator.Create();
                    rng.GetBytes(ulaz);

                    pocetak = System.DateTime.Now;
                    byte[] izlaz = rsa.Encrypt(ulaz, false);
                    kraj = System.DateTime.Now;
                    System.Console.WriteLine("Kriptiranje {0}: {1}", i, (kraj - pocetak).Ticks.ToString());
                    Interlocked.Add(ref kriptiranje, (kraj - pocetak).Ticks);

                    pocetak = System.DateTime.Now;
                    // Decryption uses the same provider, so it works with the private half of the
                    // key generated above.
                    ulaz = rsa.Decrypt(izlaz, false);
                    kraj = System.DateTime.Now;
                    System.Console.WriteLine("Dekriptiranje {0}: {1}", i, (kraj - pocetak).Ticks.ToString());
                    Interlocked.Add(ref dekriptiranje, (kraj - pocetak).Ticks);

                    Interlocked.Add(ref brojIteracija, 1);
                });

        }


        /// <summary>
        /// Same measurement as RSA_DOTNET, but using the local RSA class; miller is passed on as
        /// the prime-test confidence used while generating p and q. Nothing is printed, so results
        /// are only in the static totals.
        /// </summary>
        public static void RSATestiranje(int iteracije, int keyLength, int miller)
        {
            ClearData();
            Parallel.For(0, iteracije, i =>
                {
                //Generiranje kljuceva
                DateTime pocetak = System.DateTime.Now;
                RSA rsa = new RSA(keyLength, miller);
                DateTime kraj = System.DateTime.Now;
                Interlocked.Add(ref generiranjeKljuceva, (kraj - pocetak).Ticks);



                //Generiranje ulaza
                BigInteger ulaz = new BigInteger(keyLength / 2, new Random());
                
                //enkripcija
                pocetak = System.DateTime.Now;
                // The input was drawn as a random number of keyLength/2 bits, e.g. below 2^512 for
                // a 1024-bit key, so it is smaller than n and the modular round trip can give it
                // back.
                BigInteger izlaz = rsa.Encrypt(ulaz);
                kraj = System.DateTime.Now;
                Interlocked.Add(ref kriptiranje, (kraj - pocetak).Ticks);

                //dekripcija
                pocetak = System.DateTime.Now;
                ulaz = rsa.Decrypt(izlaz);
                kraj = System.DateTime.Now;
                Interlocked.Add(ref dekriptiranje, (kraj - pocetak).Ticks);

                Interlocked.Add(ref brojIteracija, 1);
            });
        }
        #endregion

        #endregion
        #region NTRU
        /// <summary>
        /// Pararelno testira NTRU kriptosustav u svrhu određivanja uspješnosti
        /// </summary>
        /// <param name="brojKljuceva">Broj različitih ključeva s kojim se bude testiralo</param>
        /// <param name="brojTestovaKljuca">Broj ostvarenih testova koji se bude testiralo s istim ključevima</param>
        /// <param name="param">Parametri NTRU kriptosustava testa</param>
        public static double TestClassicNtru(int brojKljuceva, int brojTestovaKljuca, NTRU.Parameters.NtruParameters param)
        {
            long brojUspjesnih = 0;
            // One ClassicNtru instance, configured once with param, is shared by all iterations,
            // and each iteration generates its own key pair with it.
            NTRU.NTRUEncrypt.ClassicNtru ntru = new NTRU.NTRUEncrypt.ClassicNtru();
            ntru.ImportParameters(param);

            // Each iteration owns one key pair and tests brojTestovaKljuca random messages with
            // it, counting successes locally and adding them to the shared total once, so there is
            // one Interlocked call per key.
            Parallel.For(0, brojKljuceva, i =>
                {
                    int brojUspjesniTrenutni = 0;
                    NTRU.Keys.PublicKey publicKey;
                    NTRU.Keys.PrivateKey privateKey;

                    ntru.GenerateKeys(out publicKey, out privateKey);
                    for (int j = 0; j < brojTestovaKljuca; j++)
                    {
                        // The message is a random polynomial of N coefficients passed through
                        // ModNegPos(3); a round trip counts as a success when the decrypted
                        // polynomial equals it modulo 3.
                        Polynomial.TruncatedPolynomial uzorak = Polynomial.PolynomialGenerator.GenerateRandomPolynomial(param.N).ModNegPos(3);

                        Polynomial.TruncatedPolynomial izlaz = ntru.Encrypt(uzorak, publicKey);
                        Polynomial.TruncatedPolynomial uzorakDek = ntru.Decrypt(izlaz, privateKey);
                        if (uzorak.EqualsModP(uzorakDek, 3))
                        {
                            brojUspjesniTrenutni++;
                        }

                    }

                    Interlocked.Add(ref brojUspjesnih, brojUspjesniTrenutni);
                });

            // Success rate over all round trips, e.g. 97 successes with 10 keys and 10 tests each
            // gives 97/100 = 0.97; casting the first factor to double makes the product and the
            // division floating-point.
            return brojUspjesnih / ((double)brojKljuceva * brojTestovaKljuca);
        }

        /// <summary>
        /// Pararelno testira NTRU kriptosustav i zapisuje tok testiranja u log tekstualnu datoteku koja se nalazi u trenutnom direktoriju
        /// </summary>
        /// <param name="brojKljuceva">Broj različitih ključeva s kojim se bude testiralo</param>
        /// <param name="brojTestovaKljuca">Broj ostvarenih testova koji se bude testiralo s istim ključevima</param>
        /// <param name="param">Parametri NTRU kriptosustava testa</param>
        public static void TestClassicNtruIO(int brojKljuceva, int brojTestovaKljuca, NTRU.Parameters.NtruParameters param)
        {
            long brojUspjesnih = 0;
            NTRU.NTRUEncrypt.ClassicNtru ntru = new NTRU.NTRUEncrypt.ClassicNtru();
            ntru.ImportParameters(param);
            string log = Path.Combine(System.Environment.CurrentDirectory, "log.txt");
            // Opening with FileMode.Append creates log.txt when it is absent, and the stream is
            // closed at once so the StreamWriter below can open the same file for appending.
            FileStream fs = new FileStream(log, FileMode.Append, FileAccess.Write, FileShare.Write);
            fs.Close();
            string unos = "";
            StreamWriter sw = new StreamWriter(log, true, System.Text.Encoding.UTF8);

            sw.WriteLine("-----------------------------------------------------");

            unos = "BEGIN LOG <" + System.DateTime.Now.ToString() + ">";
            sw.WriteLine(unos);

            unos = "  NTRU-" + param.N.ToString() + " sa " + brojTestovaKljuca.ToString()
                + " testova ključa.";
            sw.WriteLine(unos);
            Console.WriteLine(unos);

            // Per-key result lines are buffered here and written as one block after the loop; List
            // is not thread-safe, hence the lock around Add. Lines appear in the order iterations
            // finished, not by index.
            List<string> retci = new List<string>();

            Parallel.For(0, brojKljuceva, i =>
                {
                    int brojUspjesniTrenutni = 0;
                    NTRU.Keys.PublicKey publicKey;
                    NTRU.Keys.PrivateKey privateKey;

                    ntru.GenerateKeys(out publicKey, out privateKey);
                    for (int j = 0; j < brojTestovaKljuca; j++)
                    {
                        Polynomial.TruncatedPolynomial uzorak = Polynomial.PolynomialGenerator.GenerateRandomPolynomial(param.N).ModNegPos(3);

                        Polynomial.TruncatedPolynomial izlaz = ntru.Encrypt(uzorak, publicKey);
                        Polynomial.TruncatedPolynomial uzorakDek = ntru.Decrypt(izlaz, privateKey);
                        if (uzorak.EqualsModP(uzorakDek, 3))
                        {
                            brojUspjesniTrenutni++;
                        }

                    }
                    // Per-key success rate, e.g. 9 of 10 messages gives 0.9.
                    double uspješnostIteracije = (double)brojUspjesniTrenutni / brojTestovaKljuca;
                    Interlocked.Add(ref brojUspjesnih, brojUspjesniTrenutni);
                    Console.WriteLine("Uspješnost iteracije {0} = {1}", i.ToString(), uspješnostIteracije.ToString());
                    lock (retci)
                    {
                        retci.Add("     Uspješnost iteracije " + i.ToString() + " = " + uspješnostIteracije.ToString());
                    }
                });

            double uspješnostKriptosustava = brojUspjesnih / ((double)brojKljuceva * brojTestovaKljuca);
            Console.WriteLine("Uspješnost kriptosustava = {0}",uspješnostKriptosustava);
            for (int i = 0; i < retci.Count; i++)
            {
                sw.WriteLine(retci[i]);
            }


            // The logged error is 1 minus the overall success rate, e.g. 0.97 success gives 0.03.
            unos = "  Ukupna pogreška NTRU-" + param.N.ToString() + " kriptosustava = "
                + (1d - uspješnostKriptosustava).ToString();
            sw.WriteLine(unos);
            Console.WriteLine(unos);
            Console.WriteLine();
            unos = "END LOG <" + System.DateTime.Now.ToString() + ">";
            sw.WriteLine(unos);
            sw.WriteLine("-----------------------------------------------------");
            // Flush and Close push out buffered text and release log.txt.
            sw.Flush();
            sw.Close();

        } 

        /// <summary>
        /// Estimates, for random polynomials of duljinaPolinoma coefficients reduced modulo 2, the
        /// share InvMod2 finds invertible (imaInverza) and, among those, the share whose inverse
        /// times the polynomial equals 1 modulo 2 (tocnostInverza). Example: 1000 iterations with
        /// 600 inverses found, all 600 correct, gives 0.6 and 1.0; with no inverse found,
        /// tocnostInverza is 0/0, which in double is NaN.
        /// </summary>
        public static void TestInvMod2(int duljinaPolinoma, int brojIteracija,
            out double imaInverza, out double tocnostInverza)
        {

            int brojTocnih = 0;
            int brojUspjesnih = 0;
            // jedan is the polynomial 1, the expected product of a polynomial and its inverse.
            TruncatedPolynomial jedan = new TruncatedPolynomial(duljinaPolinoma);
            jedan.SetValue(1, 0);

            Parallel.For(0, brojIteracija, i =>
                {
                    TruncatedPolynomial test = PolynomialGenerator.GenerateRandomPolynomial(duljinaPolinoma) % 2;
                    TruncatedPolynomial inv;
                    if (PolynomialOperator.InvMod2(test, out inv))
                    {
                        // The counters are locals captured by the lambda and shared by all
                        // threads, so they change only through Interlocked.Increment.
                        Interlocked.Increment(ref brojUspjesnih);
                        if ((inv * test).EqualsModP(jedan, 2))
                        {
                            Interlocked.Increment(ref brojTocnih);
                        }
                    }
                });

            imaInverza = (double)brojUspjesnih / brojIteracija;
            tocnostInverza = (double)brojTocnih / brojUspjesnih;

        }

        /// <summary>
        /// Like TestInvMod2, but the test polynomials come from GenerateSmallPolynomial with
        /// numOnes, numNegOnes and duljinaPolinoma as its arguments.
        /// </summary>
        public static void TestInvMod2Trinary(int duljinaPolinoma, int numOnes, int numNegOnes, int brojIteracija,
            out double imaInverza, out double tocnostInverza)
        {

            int brojTocnih = 0;
            int brojUspjesnih = 0;
            TruncatedPolynomial jedan = new TruncatedPolynomial(duljinaPolinoma);
            jedan.SetValue(1, 0);

            Parallel.For(0, brojIteracija, i =>
            {
                TruncatedPolynomial test = PolynomialGenerator.GenerateSmallPolynomial(numOnes, numNegOnes, duljinaPolinoma);
                TruncatedPolynomial inv;
                // Only the modulo-2 reduction is passed to InvMod2, while the check below
                // multiplies by the unreduced polynomial. Because that check compares modulo 2,
                // coefficients congruent mod 2 give the same verdict.
                if (PolynomialOperator.InvMod2(test % 2, out inv))
                {
                    Interlocked.Increment(ref brojUspjesnih);
                    if ((inv * test).EqualsModP(jedan, 2))
                    {
                        Interlocked.Increment(ref brojTocnih);
                    }
                }
            });

            imaInverza = (double)brojUspjesnih / brojIteracija;
            tocnostInverza = (double)brojTocnih / brojUspjesnih;

        }

        /// <summary>
        /// Modulo-3 counterpart of TestInvMod2: polynomials are reduced with % 3, inverted with
        /// InvMod3 and checked against 1 modulo 3, and both ratios are formed the same way,
        /// including NaN when no inverse is found.
        /// </summary>
        public static void TestInvMod3(int duljinaPolinoma, int brojIteracija,
            out double imaInverza, out double tocnostInverza)
        {

            int brojTocnih = 0;
            int brojUspjesnih = 0;
            TruncatedPolynomial jedan = new TruncatedPolynomial(duljinaPolinoma);
            jedan.SetValue(1, 0);

            Parallel.For(0, brojIteracija, i =>
            {
                TruncatedPolynomial test = PolynomialGenerator.GenerateRandomPolynomial(duljinaPolinoma) % 3;
                TruncatedPolynomial inv;
                if (PolynomialOperator.InvMod3(test, out inv))
                {
                    Interlocked.Increment(ref brojUspjesnih);
                    if ((inv * test).EqualsModP(jedan, 3))
                    {
                        Interlocked.Increment(ref brojTocnih);
                    }
                }
            });

            imaInverza = (double)brojUspjesnih / brojIteracija;
            tocnostInverza = (double)brojTocnih / brojUspjesnih;

        }

        /// <summary>
        /// Combines the small-polynomial sampling of TestInvMod2Trinary with the modulo-3 inversion
        /// of TestInvMod3; here the unreduced polynomial itself is passed to InvMod3.
        /// </summary>
        public static void TestInvMod3Trinary(int duljinaPolinoma, int numOnes, int numNegOnes, int brojIteracija,
            out double imaInverza, out double tocnostInverza)
        {

            int brojTocnih = 0;
            int brojUspjesnih = 0;
            TruncatedPolynomial jedan = new TruncatedPolynomial(duljinaPolinoma);
            jedan.SetValue(1, 0);

            Parallel.For(0, brojIteracija, i =>
            {
                TruncatedPolynomial test = PolynomialGenerator.GenerateSmallPolynomial(numOnes, numNegOnes, duljinaPolinoma);
                TruncatedPolynomial inv;
                if (PolynomialOperator.InvMod3(test, out inv))
                {
                    Interlocked.Increment(ref brojUspjesnih);
                    if ((inv * test).EqualsModP(jedan, 3))
                    {
                        Interlocked.Increment(ref brojTocnih);
                    }
                }
            });

            imaInverza = (double)brojUspjesnih / brojIteracija;
            tocnostInverza = (double)brojTocnih / brojUspjesnih;

        }
        #endregion
        #endregion
    }


}
