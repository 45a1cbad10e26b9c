using System;

namespace Quarovan.DamMacroStability.Calculator
{
    /// <summary>
    /// Thrown when the output of DGeoStability.exe is missing, reports an error or cannot be read.
    /// </summary>
    public class DGeoStabilityResultReaderException : Exception
    {
        public DGeoStabilityResultReaderException(string message) : base(message)
        {
        }

        public DGeoStabilityResultReaderException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
