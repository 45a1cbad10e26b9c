using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Quarovan.DamMacroStability.Calculator.Properties;

namespace Quarovan.DamMacroStability.Calculator
{
    /// <summary>
    /// Runs DGeoStability.exe on a project file (*.sti) or on all projects of a folder.
    /// </summary>
    public class DGeoStabilityExeRunner
    {
        private const string BatchFileName = "DGeoStabilityBatch.ini";

        public DGeoStabilityExeRunner()
        {
            DGeoStabilityExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DGeoStability.exe");
        }

        public string DGeoStabilityExePath { get; set; }

        /// <summary>
        /// Writes the batch file that names the project file, or all projects of the folder, followed by
        /// the lines of the extra-options file (the executable's name with extension .ini) when it exists.
        /// </summary>
        /// <returns>The path of the batch file.</returns>
        public string CreateDGeoStabilityIniFile(string projectName)
        {
            var lines = new List<string> { "[Batch]" };
            if (Directory.Exists(projectName))
            {
                lines.Add("Path=" + projectName);
                lines.Add("Filename=*.sti");
            }
            else
            {
                lines.Add("Path=" + Path.GetDirectoryName(projectName));
                lines.Add("Filename=" + Path.GetFileName(projectName));
            }

            var extraOptionsFile = Path.ChangeExtension(DGeoStabilityExePath, ".ini");
            if (File.Exists(extraOptionsFile))
            {
                lines.AddRange(File.ReadAllLines(extraOptionsFile));
            }

            var iniFile = Path.Combine(Path.GetTempPath(), BatchFileName);
            File.WriteAllLines(iniFile, lines);
            return iniFile;
        }

        public void RunDGeoStabilityProject(string projectName)
        {
            if (string.IsNullOrWhiteSpace(projectName))
            {
                throw new ArgumentException(string.Format(Resources.ProjectNameNotValid, projectName));
            }
            if (!File.Exists(projectName) && !Directory.Exists(projectName))
            {
                throw new FileNotFoundException(string.Format(Resources.ProjectNotFound, projectName), projectName);
            }
            if (!File.Exists(DGeoStabilityExePath))
            {
                throw new FileNotFoundException(string.Format(Resources.ExecutableNotFound, DGeoStabilityExePath), DGeoStabilityExePath);
            }

            var iniFile = CreateDGeoStabilityIniFile(projectName);
            var startInfo = new ProcessStartInfo(DGeoStabilityExePath, "/b \"" + iniFile + "\"")
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
            }
        }
    }
}
