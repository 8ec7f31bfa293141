/*
 * Holds one immutable NTRU parameter set: ring size N, moduli p and q, and the counts of ones that
 * ClassicNtru uses when it draws f, g and r.
 */
namespace NTRU.Parameters
{
    /// <summary>
    /// Parametri klasičnog NTRU kriptosustava
    /// </summary>
    public class NtruParameters
    {
        #region Public fields
        public readonly int N;
        public readonly int p;
        public readonly int q;
        public readonly int df;
        public readonly int dg;
        public readonly int dr;
        #endregion

        public NtruParameters(int N, int p, int q, int df, int dg, int dr)
        {
            this.N = N;
            this.p = p;
            this.q = q;
            this.df = df;
            this.dg = dg;
            this.dr = dr;
        }
    }
}
