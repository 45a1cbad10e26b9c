using System;
using System.Collections.Generic;
using Quarovan.DamMacroStability.Calculator.Properties;

namespace Quarovan.DamMacroStability.Calculator
{
    /// <summary>
    /// Calculates the safety factors of a project file (*.sti) or of all projects of a folder with DGeoStability.exe.
    /// </summary>
    public class StabilityCalculator
    {
        private List<DGeoStabilityResultReader.DGeoStabilityResults> results;

        public string ProjectName { get; set; }

        /// <summary>
        /// The executable to run; when not set, the runner's default is used.
        /// </summary>
        public string DGeoStabilityExePath { get; set; }

        public void Calculate()
        {
            try
            {
                var runner = new DGeoStabilityExeRunner();
                if (!string.IsNullOrEmpty(DGeoStabilityExePath))
                {
                    runner.DGeoStabilityExePath = DGeoStabilityExePath;
                }
                runner.RunDGeoStabilityProject(ProjectName);
                results = DGeoStabilityResultReader.ExtractStabilityResults(ProjectName);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format(Resources.CalculationError, ProjectName), e);
            }
        }

        public List<DGeoStabilityResultReader.DGeoStabilityResults> GetResults()
        {
            return results;
        }
    }
}
