/*
 * Entry point that runs the NTRU round-trip test with standard parameter set 0, 10 keys of 10
 * messages each, and prints the success rate.
 */
using Polynomial;
using NTRU.Parameters;
using NTRU.Keys;
using NTRU.NTRUEncrypt;
using System.Security.Cryptography;

namespace Test
{
    class Program
    {
        static void Main(string[] args)
        {
            NTRU.Parameters.NtruParameters param  = NTRU.Parameters.ParameterGenerator.GetStandardParameters(0);
            System.Console.WriteLine(ParalelniTest.TestClassicNtru(10, 10, param));
        }
    }
}
