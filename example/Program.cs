/*
 * Command-line entry point that takes a project file or folder and an optional path of
 * DGeoStability.exe, runs StabilityCalculator on them and prints one line per result; it returns 0
 * on success and 1 when no argument is given or the calculation fails.
 */
using System;
using System.Globalization;
using Quarovan.DamMacroStability.Calculator;

namespace Quarovan.DamMacroStability.Example
{
    /// <summary>
    /// Calculates a project file (*.sti) or a folder of projects and prints the safety factor of each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: Quarovan.DamMacroStability.Example.exe <project file (*.sti) or folder> [path of DGeoStability.exe]");
                return 1;
            }

            var calculator = new StabilityCalculator { ProjectName = args[0] };
            if (args.Length > 1)
            {
                calculator.DGeoStabilityExePath = args[1];
            }
            try
            {
                calculator.Calculate();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                // Calculate wraps every failure in an exception whose own message names the
                // project, so the inner message, such as the text of an .err file, carries the
                // actual reason.
                if (e.InnerException != null)
                {
                    Console.Error.WriteLine(e.InnerException.Message);
                }
                return 1;
            }

            // Only zone 1 is printed, so a zone 2 result is not shown; invariant culture keeps a
            // decimal point, so a factor of 1.2 prints as 1.200.
            foreach (var result in calculator.GetResults())
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                    "{0}: safety factor {1:0.000}, slip circle surface points at x = {2:0.000} and x = {3:0.000}",
                    result.CalculationName, result.Zone1.SafetyFactor,
                    result.Zone1.CircleSurfacePointLeftXCoordinate, result.Zone1.CircleSurfacePointRightXCoordinate));
            }
            return 0;
        }
    }
}
