/*
 * Turns the text output that DGeoStability.exe leaves beside each project into safety factors and
 * surface x coordinates. ExtractStabilityResults takes a file or a folder and hands each project
 * to ExtractStabilityResult, which reads the .std output or, failing that, raises the .err text.
 * The output text then goes to GetDGeoStabilityResults, which chooses between the per-zone dumps
 * and the first dump. All parsing works on the text split into lines: sections are found by
 * trimmed marker lines, and a dump's column names give the positions of the fields in the one line
 * after its [Data] marker. Any part that cannot be read raises DGeoStabilityResultReaderException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Quarovan.DamMacroStability.Calculator.Properties;

namespace Quarovan.DamMacroStability.Calculator
{
    /// <summary>
    /// Reads the safety factors from the output files (*.std) that DGeoStability.exe writes beside each project.
    /// </summary>
    public static class DGeoStabilityResultReader
    {
        /// <summary>
        /// Column names are compared exactly with the trimmed column lines, and case matters; a
        /// dump that spells them otherwise fails in ReadValue.
        /// </summary>
        private const string StabilityFactorColumn = "Stability factor";
        private const string LeftSurfaceColumn = "X coordinate left surface";
        private const string RightSurfaceColumn = "X coordinate right surface";
        private const string ZoneNumberColumn = "Zone number";

        /// <summary>
        /// Uplift-Van factors are divided by this correction.
        /// </summary>
        private const double UpliftVanCorrection = 1.05;

        /// <summary>
        /// One dump's result: the factor, already corrected for Uplift-Van, and the values of the
        /// left and right surface x-coordinate columns.
        /// </summary>
        public struct DGeoStabilityResultsSingleZone
        {
            public double SafetyFactor;
            public double CircleSurfacePointLeftXCoordinate;
            public double CircleSurfacePointRightXCoordinate;
        }

        public struct DGeoStabilityResults
        {
            public string CalculationName;
            public DGeoStabilityResultsSingleZone Zone1;
            /// <summary>
            /// Null when the zone plot is off or no dump carries zone number 3 or 4.
            /// </summary>
            public DGeoStabilityResultsSingleZone? Zone2;

            /// <summary>
            /// Unlike a default instance, which has Zone2 null, after Init Zone2 holds a zeroed
            /// value.
            /// </summary>
            public void Init()
            {
                Zone1 = new DGeoStabilityResultsSingleZone();
                Zone2 = new DGeoStabilityResultsSingleZone();
            }
        }

        /// <summary>
        /// Reads the results of a project file, or of every project (*.sti) of a folder.
        /// </summary>
        public static List<DGeoStabilityResults> ExtractStabilityResults(string projectName)
        {
            // A path that is an existing file is taken as a single project whatever its extension;
            // only a folder is searched for *.sti.
            if (File.Exists(projectName))
            {
                return new List<DGeoStabilityResults> { ExtractStabilityResult(projectName) };
            }
            if (!Directory.Exists(projectName))
            {
                throw new DirectoryNotFoundException(string.Format(Resources.ProjectNotFound, projectName));
            }

            // Projects are read in turn, so the first one whose output is missing or unreadable
            // throws and no results of the folder are returned.
            var results = Directory.GetFiles(projectName, "*.sti").Select(ExtractStabilityResult).ToList();
            // A folder without any *.sti is an error rather than an empty list.
            if (results.Count == 0)
            {
                throw new DGeoStabilityResultReaderException(string.Format(Resources.NoResultsFound, projectName));
            }
            return results;
        }

        /// <summary>
        /// Reads the results of a project from its output file; without it, the error file's text is the error.
        /// </summary>
        public static DGeoStabilityResults ExtractStabilityResult(string projectFileName)
        {
            if (string.IsNullOrWhiteSpace(projectFileName))
            {
                throw new ArgumentException(string.Format(Resources.ProjectFileNameNotValid, projectFileName));
            }
            if (!File.Exists(projectFileName))
            {
                throw new FileNotFoundException(string.Format(Resources.ProjectFileNotFound, projectFileName), projectFileName);
            }

            // The output sits beside the project under the same name: work\dike.sti is read from
            // work\dike.std and the result is named dike.
            var outputFile = Path.ChangeExtension(projectFileName, ".std");
            // An output file wins over an error file when both exist.
            if (File.Exists(outputFile))
            {
                var results = ParseResultsFromOutputFile(outputFile);
                results.CalculationName = Path.GetFileNameWithoutExtension(projectFileName);
                return results;
            }

            var errorFile = Path.ChangeExtension(projectFileName, ".err");
            if (File.Exists(errorFile))
            {
                // The trimmed error text becomes the message, so the reason written there reaches
                // the caller.
                throw new DGeoStabilityResultReaderException(File.ReadAllText(errorFile).Trim());
            }
            throw new DGeoStabilityResultReaderException(Resources.NoSafetyFactor);
        }

        public static DGeoStabilityResults ParseResultsFromOutputFile(string outputFileName)
        {
            return GetDGeoStabilityResults(GetFileContents(outputFileName));
        }

        public static string GetFileContents(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException(string.Format(Resources.OutputFileNameNotValid, fileName));
            }
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(string.Format(Resources.OutputFileNotFound, fileName), fileName);
            }
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// Parses the contents of an output file: with the zone plot on, the results of zones 1 and 2;
        /// otherwise the result of the first dump.
        /// </summary>
        public static DGeoStabilityResults GetDGeoStabilityResults(string fileContents)
        {
            if (string.IsNullOrWhiteSpace(fileContents))
            {
                throw new ArgumentException(string.Format(Resources.OutputFileHasNoContent, fileContents));
            }

            var results = new DGeoStabilityResults();
            // With the zone plot on, zone 1 must be found but zone 2 may be absent.
            if (ParseHasZonePlotEnabled(fileContents))
            {
                var zone1 = ParseZoneResults(fileContents, 1);
                if (zone1 == null)
                {
                    throw new DGeoStabilityResultReaderException(Resources.StabilityZone1Missing);
                }
                results.Zone1 = zone1.Value;
                results.Zone2 = ParseZoneResults(fileContents, 2);
                return results;
            }

            // Without the zone plot only the first [Dump] counts, and Zone2 stays null.
            var lines = SplitLines(fileContents);
            var dump = FindLine(lines, 0, "[Dump]");
            if (dump < 0)
            {
                throw new DGeoStabilityResultReaderException(string.Format(Resources.SectionNotFound, "[Dump]"));
            }
            var columns = ReadColumnNames(lines, dump);
            if (columns == null)
            {
                throw new DGeoStabilityResultReaderException(Resources.ColumnIndicationNotRead);
            }
            // No zone-number column is needed on this path; the row is the line after the first
            // [Data] at or after this dump.
            results.Zone1 = ReadZone(ReadDataRow(lines, dump), columns, IsUpliftVan(lines));
            return results;
        }

        /// <summary>
        /// The zone plot is on when the line that names it starts with 1.
        /// </summary>
        public static bool ParseHasZonePlotEnabled(string fileContents)
        {
            // Only the first line mentioning Zone plot is checked: "  1 : Zone plot" trims to a
            // line starting with 1 and gives true, "0 : Zone plot" gives false, and no such line
            // gives false.
            var line = SplitLines(fileContents).FirstOrDefault(l => l.Contains("Zone plot"));
            return line != null && line.Trim().StartsWith("1");
        }

        /// <summary>
        /// Gives the result of the first dump of zone a (number 2 * zone - 1) or b (number 2 * zone), or null when there is none.
        /// </summary>
        public static DGeoStabilityResultsSingleZone? ParseZoneResults(string fileContents, int zone)
        {
            var lines = SplitLines(fileContents);
            var upliftVan = IsUpliftVan(lines);
            // Walks every [Dump] in file order; each search starts one line past the previous dump
            // so that it moves on.
            for (var dump = FindLine(lines, 0, "[Dump]"); dump >= 0; dump = FindLine(lines, dump + 1, "[Dump]"))
            {
                var columns = ReadColumnNames(lines, dump);
                if (columns == null)
                {
                    throw new DGeoStabilityResultReaderException(Resources.ColumnIndicationNotRead);
                }
                // Every dump up to the match must have both columns, or the whole parse fails even
                // where a later dump would match.
                if (!columns.Contains(ZoneNumberColumn) || !columns.Contains(StabilityFactorColumn))
                {
                    throw new DGeoStabilityResultReaderException(Resources.ZoneNumberOrFactorNotFound);
                }

                double zoneNumber;
                DGeoStabilityResultsSingleZone result;
                try
                {
                    var row = ReadDataRow(lines, dump);
                    zoneNumber = ReadValue(row, columns, ZoneNumberColumn);
                    result = ReadZone(row, columns, upliftVan);
                }
                catch (DGeoStabilityResultReaderException e)
                {
                    // Read failures get a note about zone results in front of their message and
                    // keep the original as inner exception.
                    throw new DGeoStabilityResultReaderException(Resources.ZoneResultsNotRead + " " + e.Message, e);
                }
                // Zone 1 takes zone numbers 1 or 2, zone 2 takes 3 or 4; the first dump in the
                // file with such a number wins, and its row must parse even if it does not match.
                if (zoneNumber == 2 * zone - 1 || zoneNumber == 2 * zone)
                {
                    return result;
                }
            }
            return null;
        }

        private static string[] SplitLines(string text)
        {
            // Empty lines are kept so that indices stay line positions, which FindLine and the
            // line-after-marker reads rely on.
            return text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// Gives the first line at or after start, the start line included, that equals the marker
        /// once trimmed, or -1.
        /// </summary>
        private static int FindLine(string[] lines, int start, string marker)
        {
            for (var i = start; i < lines.Length; i++)
            {
                if (lines[i].Trim() == marker)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The first line after [MODEL] names the model.
        /// </summary>
        private static bool IsUpliftVan(string[] lines)
        {
            // Only the first line containing [MODEL] is used, and the model name is a substring
            // test on the line after it.
            var model = Array.FindIndex(lines, l => l.Contains("[MODEL]"));
            return model >= 0 && model + 1 < lines.Length && lines[model + 1].Contains("Uplift Van");
        }

        /// <summary>
        /// The column names of the dump, one per line; null when the dump has no column indication.
        /// </summary>
        private static List<string> ReadColumnNames(string[] lines, int dump)
        {
            // The search begins at the dump line, so it finds the first [Column Indication] at or
            // after it.
            var start = FindLine(lines, dump, "[Column Indication]");
            var end = start < 0 ? -1 : FindLine(lines, start, "[End of Column Indication]");
            if (end < 0)
            {
                return null;
            }
            // A name's place in this list is its field index in the data row: with Stability
            // factor listed first, index 0 of the row holds the factor.
            return lines.Skip(start + 1).Take(end - start - 1).Select(l => l.Trim()).ToList();
        }

        private static string[] ReadDataRow(string[] lines, int dump)
        {
            var data = FindLine(lines, dump, "[Data]");
            if (data < 0 || data + 1 >= lines.Length)
            {
                throw new DGeoStabilityResultReaderException(string.Format(Resources.SectionNotFound, "[Data]"));
            }
            // Fields split on spaces and tabs with empty entries dropped, so "  1.234  10.000
            // 25.000  1" gives four fields with 1.234 at index 0.
            return lines[data + 1].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// An Uplift-Van factor is divided by 1.05 (a dump value of 1.260 gives 1.200); the x
        /// coordinates are taken as read.
        /// </summary>
        private static DGeoStabilityResultsSingleZone ReadZone(string[] row, List<string> columns, bool upliftVan)
        {
            var safetyFactor = ReadValue(row, columns, StabilityFactorColumn);
            return new DGeoStabilityResultsSingleZone
            {
                SafetyFactor = upliftVan ? safetyFactor / UpliftVanCorrection : safetyFactor,
                CircleSurfacePointLeftXCoordinate = ReadValue(row, columns, LeftSurfaceColumn),
                CircleSurfacePointRightXCoordinate = ReadValue(row, columns, RightSurfaceColumn)
            };
        }

        private static double ReadValue(string[] row, List<string> columns, string column)
        {
            var index = columns.IndexOf(column);
            if (index < 0)
            {
                throw new DGeoStabilityResultReaderException(string.Format(Resources.ColumnNotFound, column));
            }
            double value;
            // Float with invariant culture accepts a sign, a decimal point, an exponent and
            // surrounding white space but no thousands separators, whatever the machine's
            // settings; a row shorter than the column's index also fails here.
            if (index >= row.Length || !double.TryParse(row[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new DGeoStabilityResultReaderException(string.Format(Resources.ValueNotRead, column));
            }
            return value;
        }
    }
}
