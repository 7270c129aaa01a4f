// Small working replacement of the maker's GenERRChk library, which can't be had:
// only the check that the exporter calls.
using System;

namespace GenERRChk
{
    /// <summary>Checks of conditions that must hold.</summary>
    public static class Assure
    {
        /// <summary>Fails when the given precondition does not hold.</summary>
        public static void Pr(bool condition)
        {
            if (!condition)
                throw new InvalidOperationException("Precondition failed");
        }
    }
}
