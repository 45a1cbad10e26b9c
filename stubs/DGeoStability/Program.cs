// Stand-in for DGeoStability.exe, the external slope-stability program that is not part of this project.
// It lets the library run end to end: it reads the batch file (/b <file>), and for each project (*.sti) it
// computes a plain infinite-slope factor, tan(phi) / |dy/dx| of the steepest surface segment, instead of the
// real program's slip-circle search, and writes <name>.std with empty <name>.wmf and <name>.jpg beside it,
// or <name>.err with the reason when it cannot calculate.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DGeoStability
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2 || args[0] != "/b")
            {
                Console.Error.WriteLine("Usage: DGeoStability.exe /b <batch file>");
                return 1;
            }

            var batch = File.ReadAllLines(args[1]);
            var folder = ReadKey(batch, "Path=");
            var pattern = ReadKey(batch, "Filename=");
            foreach (var project in Directory.GetFiles(folder == "" ? "." : folder, pattern))
            {
                Calculate(project);
            }
            return 0;
        }

        private static string ReadKey(string[] lines, string key)
        {
            return lines.Where(l => l.StartsWith(key)).Select(l => l.Substring(key.Length).Trim()).FirstOrDefault() ?? "";
        }

        private static void Calculate(string project)
        {
            var lines = File.ReadAllLines(project);
            var baseName = Path.Combine(Path.GetDirectoryName(project), Path.GetFileNameWithoutExtension(project));
            var soil = Array.FindIndex(lines, l => l.Trim() == "[SOIL]");
            var phiLine = soil < 0 ? null : lines.Skip(soil).FirstOrDefault(l => l.Trim().StartsWith("SoilPhi="));
            var surface = ReadSurface(lines);

            double slope = 0;
            int steepest = -1;
            for (var i = 0; i + 1 < surface.Count; i++)
            {
                var dx = surface[i + 1][0] - surface[i][0];
                var segmentSlope = dx == 0 ? 0 : Math.Abs((surface[i + 1][1] - surface[i][1]) / dx);
                if (segmentSlope > slope)
                {
                    slope = segmentSlope;
                    steepest = i;
                }
            }

            string error = null;
            if (phiLine == null)
            {
                error = "No SoilPhi found in the first [SOIL] of " + project;
            }
            else if (steepest < 0)
            {
                error = "No sloping surface segment found in " + project;
            }
            if (error != null)
            {
                File.Delete(baseName + ".std");
                File.WriteAllText(baseName + ".err", error);
                return;
            }

            var phi = double.Parse(phiLine.Trim().Substring("SoilPhi=".Length), CultureInfo.InvariantCulture);
            var factor = Math.Tan(phi * Math.PI / 180) / slope;
            var left = Math.Min(surface[steepest][0], surface[steepest + 1][0]);
            var right = Math.Max(surface[steepest][0], surface[steepest + 1][0]);

            var output = new List<string>();
            var model = Array.FindIndex(lines, l => l.Trim() == "[MODEL]");
            var endOfModel = Array.FindIndex(lines, l => l.Trim() == "[END OF MODEL]");
            if (model >= 0 && endOfModel > model)
            {
                output.AddRange(lines.Skip(model).Take(endOfModel - model + 1));
            }
            output.AddRange(new[]
            {
                "[Dumps]", "[Dump]", "[Dump Header]", "[Column Indication]",
                "Stability factor", "X coordinate left surface", "X coordinate right surface", "Zone number", "Dump name",
                "[End of Column Indication]", "[Data]",
                string.Format(CultureInfo.InvariantCulture, "{0,10:0.000} {1,10:0.000} {2,10:0.000}  1  Design level", factor, left, right),
                "[End of Data]", "[End Of Dump Header]"
            });
            File.WriteAllLines(baseName + ".std", output);
            File.WriteAllText(baseName + ".wmf", "");
            File.WriteAllText(baseName + ".jpg", "");
        }

        /// <summary>
        /// The points (x, y) of the curves of the last boundary, in order.
        /// </summary>
        private static List<double[]> ReadSurface(string[] lines)
        {
            var points = ReadRows(lines, "POINTS").ToDictionary(r => r[0], r => new[] { r[1], r[2] });
            var curves = ReadRows(lines, "CURVES").ToDictionary(r => r[0], r => r.Skip(1));
            var lastBoundary = ReadRows(lines, "BOUNDARIES").LastOrDefault();
            if (lastBoundary == null)
            {
                return new List<double[]>();
            }
            return lastBoundary.Skip(1).SelectMany(c => curves[c]).Select(p => points[p]).ToList();
        }

        /// <summary>
        /// The rows of numbers between [NAME] and [END OF NAME].
        /// </summary>
        private static List<double[]> ReadRows(string[] lines, string name)
        {
            var start = Array.FindIndex(lines, l => l.Trim() == "[" + name + "]");
            if (start < 0)
            {
                return new List<double[]>();
            }
            return lines.Skip(start + 1)
                .TakeWhile(l => l.Trim() != "[END OF " + name + "]")
                .Where(l => l.Trim() != "")
                .Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .ToList();
        }
    }
}
