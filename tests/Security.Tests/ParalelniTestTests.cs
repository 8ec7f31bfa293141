/*
 * Exercises the ParalelniTest jobs and the RSA class with NTRU-107 parameters and small RSA sizes.
 * It checks returned ratios, the brojIteracija counter, the log file and out values.
 */
using System;
using System.IO;
using NTRU.Parameters;
using Org.BouncyCastle.Math;
using Test;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// ParalelniTest drži brojače u statičkim poljima, a test loga mijenja trenutni direktorij: svi poslovi su u jednoj klasi
    /// </summary>
    public class ParalelniTestTests
    {
        [Fact]
        public void TestClassicNtruSucceedsAlmostAlways()
        {
            // The returned ratio must be at least 0.95, tolerating rare results below 1.0.
            Assert.InRange(ParalelniTest.TestClassicNtru(10, 10, ParameterGenerator.GetStandardParameters(0)), 0.95, 1.0);
        }

        [Fact]
        public void TestClassicNtruIOWritesLogInCurrentDirectory()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string current = Environment.CurrentDirectory;
            // The finally block restores the working directory even if the job throws, so later
            // tests do not write into the temporary folder.
            try
            {
                Environment.CurrentDirectory = folder;
                ParalelniTest.TestClassicNtruIO(2, 5, ParameterGenerator.GetStandardParameters(0));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }

            string log = File.ReadAllText(Path.Combine(folder, "log.txt"));
            Assert.Contains("NTRU-107", log);
            Assert.Contains("END LOG", log);
        }

        [Fact]
        public void RsaJobsRunEveryIteration()
        {
            ParalelniTest.RSA_DOTNET(2, 1024);
            // brojIteracija must equal each call's first argument after that call, so it is
            // expected to be reset rather than accumulated across calls.
            Assert.Equal(2, ParalelniTest.brojIteracija);
            ParalelniTest.RSATestiranje(2, 512, 20);
            Assert.Equal(2, ParalelniTest.brojIteracija);
        }

        [Fact]
        public void RsaDecryptsWhatItEncrypts()
        {
            RSA rsa = new RSA(512, 20);
            // BigInteger(256, Random) draws a non-negative value of at most 256 bits.
            BigInteger ulaz = new BigInteger(256, new Random());

            Assert.InRange(rsa.keyLength, 511, 512);
            Assert.Equal(ulaz, rsa.Decrypt(rsa.Encrypt(ulaz)));
        }

        [Fact]
        public void InverseJobsFindCorrectInverses()
        {
            double imaInverza;
            double tocnostInverza;

            // For every job, the first out value must be positive and the second exactly 1.0. The
            // trinary variants take 15 and 14, the df and df - 1 of NTRU-107.
            ParalelniTest.TestInvMod2(107, 50, out imaInverza, out tocnostInverza);
            Assert.True(imaInverza > 0);
            Assert.Equal(1.0, tocnostInverza);
            ParalelniTest.TestInvMod2Trinary(107, 15, 14, 20, out imaInverza, out tocnostInverza);
            Assert.True(imaInverza > 0);
            Assert.Equal(1.0, tocnostInverza);
            ParalelniTest.TestInvMod3(107, 50, out imaInverza, out tocnostInverza);
            Assert.True(imaInverza > 0);
            Assert.Equal(1.0, tocnostInverza);
            ParalelniTest.TestInvMod3Trinary(107, 15, 14, 20, out imaInverza, out tocnostInverza);
            Assert.True(imaInverza > 0);
            Assert.Equal(1.0, tocnostInverza);
        }
    }
}
