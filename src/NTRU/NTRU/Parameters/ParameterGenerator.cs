namespace NTRU.Parameters
{
    public static class ParameterGenerator
    {
        /// <summary>
        /// Standardni parametri iz rada NTRU (Hoffstein, Pipher, Silverman, 1998): NTRU-107, NTRU-167, NTRU-503
        /// </summary>
        private static readonly NtruParameters[] standardParameters =
        {
            new NtruParameters(107, 3, 64, 15, 12, 5),
            new NtruParameters(167, 3, 128, 61, 20, 18),
            new NtruParameters(503, 3, 256, 216, 72, 55)
        };

        /// <summary>
        /// Valid indices are 0..2; any other index throws. Callers share the returned instance.
        /// </summary>
        public static NtruParameters GetStandardParameters(int index)
        {
            return standardParameters[index];
        }
    }
}
