/*
 * Runs NUnit tests against DGeoStabilityResultReader, which turns stability calculation output
 * into safety factors and X coordinates of the slip circle's surface points. Some tests start from
 * disk. They hand a project file or a folder to ExtractStabilityResults or ExtractStabilityResult,
 * or they load an output file with GetFileContents and pass its text to GetDGeoStabilityResults or
 * ParseZoneResults. Other tests build the output text in memory, one line at a time with
 * Environment.NewLine, so that section markers, column names and data rows sit where the reader
 * looks for them. Tests that expect a message fix their UI culture, because the messages are
 * localized. The tests share no state beyond the constant paths and fixture names.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quarovan.DamMacroStability.Calculator;

namespace Quarovan.DamMacroStability.CalculatorTests
{
    [TestFixture]
    public class DGeoStabilityResultReaderTests
    {

        #region Constants

        /// <summary>
        /// Resolved from the test run's working directory by climbing two levels before
        /// Tests\Files. The backslashes are part of the literal, and TestThrowIfNoResultsFound
        /// compares its message against the empty-folder path character for character.
        /// </summary>
        private const string TestFolder = @"..\..\Tests\Files";
        /// <summary>
        /// Holds the fixtures that TestReadSafetyFactorsFromFolder expects to yield exactly two
        /// results, named TestBishop and TestUpliftVan.
        /// </summary>
        private const string TestReadFolder = @"..\..\Tests\Files\ReadFolder";
        /// <summary>
        /// Must exist but yield no results. Its exact path text appears in the expected message of
        /// TestThrowIfNoResultsFound, so renaming the folder means editing that message too.
        /// </summary>
        private const string TestEmptyFolder = @"..\..\Tests\Files\NoInputFilesInThisFolder";

        /// <summary>
        /// Project input and output that share a base name. TestReadSafetyFactor reads the input
        /// path and TestCanParseFileContentsStability reads the output directly, and both expect
        /// 1.276.
        /// </summary>
        private const string TestFileInput = "result NoUplift.sti";
        private const string TestFileOutput = "result NoUplift.std";
        /// <summary>
        /// Inputs with no matching output. ExtractStabilityResult reports a different message for
        /// the WithErrorFile variant than for the plain one.
        /// </summary>
        private const string TestFileInputNoOutput = "result NoOutput.sti";
        private const string TestFileInputNoOutputWithErrorFile = "result NoOutput WithErrorFile.sti";
        /// <summary>
        /// Output file whose safety factor is checked by TestCorrectionSafetyFactorForUplift.
        /// </summary>
        private const string TestFileUplift = "result Uplift.std";

        /// <summary>
        /// Outputs written with the zone plot option on. The tests expect 1.104 for zone 1 from the
        /// plain one and 1.0514285714285714 from the uplift one.
        /// </summary>
        private const string TestFileWithZonePlot = "damWithZonePlotEnabled.std";
        private const string TestFileWithZonePlotUplift = "damWithZonePlotEnabledUplift.std";

        #endregion

        #region ExtractStabilityResults

        /// <summary>
        /// Passing a single project file path rather than a folder still produces a list, with
        /// exactly one element.
        /// </summary>
        [Test]
        public void TestReadSafetyFactor()
        {
            var results = DGeoStabilityResultReader.ExtractStabilityResults(Path.Combine(TestFolder, TestFileInput));

            Assert.AreEqual(1, results.Count);
            // A delta of 0.001 is the tolerance used for floating-point comparisons throughout, so
            // only three decimals of each expected value matter.
            Assert.AreEqual(1.276, results[0].Zone1.SafetyFactor, 0.001);
        }

        [Test]
        public void TestReadSafetyFactorsFromFolder()
        {
            // Given a folder, the reader returns one result per calculation found there, and each
            // result is told apart by its CalculationName.
            var results = DGeoStabilityResultReader.ExtractStabilityResults(TestReadFolder);

            // Exactly two results are expected, so adding another calculation to ReadFolder
            // changes this count and fails the test.
            Assert.AreEqual(2, results.Count);
            // First throws when no result carries that name, so a missing calculation fails the
            // test before any value is compared.
            Assert.AreEqual(1.276, results.First(r => r.CalculationName == "TestBishop").Zone1.SafetyFactor, 0.001);
            // The expected value has more digits than the 0.001 tolerance needs. A result between
            // about 1.2247 and 1.2267 passes.
            Assert.AreEqual(1.2257142857142855, results.First(r => r.CalculationName == "TestUpliftVan").Zone1.SafetyFactor, 0.001);
        }

        #endregion

        #region String content to safety factor

        /// <summary>
        /// The column list names one header per line, and the data row gives its values in the same
        /// order. Here 'Stability factor' is first, so the first value, 1.276, is expected.
        /// </summary>
        [Test]
        public void TestCanParseStringContentWhenSafetyFactorIsInFirstColumn()
        {
            // Built only from the end of the circle results onward. This is enough text for the
            // reader to find the dump block.
            string safetyFactor = "";
            // A circle-results line comes before the dump block and slice-geometry lines come
            // after it, so the reader must locate the dump sections inside larger text, not at its
            // start.
            safetyFactor += "      28.237         28.850         23.786          2.324   " + Environment.NewLine;
            safetyFactor += "[End of CircleResults]" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dumps]" + Environment.NewLine;
            safetyFactor += "  1 : number of dumps in file" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dump]" + Environment.NewLine;
            safetyFactor += "[Dump Header]" + Environment.NewLine;
            safetyFactor += "[Column Indication]" + Environment.NewLine;
            // Each name sits on its own line between '[Column Indication]' and '[End of Column
            // Indication]'. The position of the name in that list is the position of its value in
            // the data row.
            safetyFactor += "Stability factor" + Environment.NewLine;
            safetyFactor += "Number of slices" + Environment.NewLine;
            safetyFactor += "X-Centrepoint" + Environment.NewLine;
            safetyFactor += "Y-Centrepoint" + Environment.NewLine;
            safetyFactor += "Radius" + Environment.NewLine;
            safetyFactor += "X coordinate left surface" + Environment.NewLine;
            safetyFactor += "X coordinate right surface" + Environment.NewLine;
            safetyFactor += "Dump name" + Environment.NewLine;
            safetyFactor += "[End of Column Indication]" + Environment.NewLine;
            safetyFactor += "[Data]" + Environment.NewLine;
            // Values are separated by runs of spaces. The trailing dump name 'Design level' itself
            // contains a space.
            safetyFactor += "   1.276       35   18.216   21.971   12.907 12.907 17.810  Design level" + Environment.NewLine;
            safetyFactor += "[End of Data]" + Environment.NewLine;
            safetyFactor += "[End Of Dump Header]" + Environment.NewLine;
            safetyFactor += "[SliceGeometry]" + Environment.NewLine;
            safetyFactor += "[Column Indication][MODEL]" + Environment.NewLine;
            safetyFactor += " 1 : Bishop" + Environment.NewLine;

            // GetDGeoStabilityResults takes the content as text, not a path, so these tests need
            // no fixture file.
            var results = DGeoStabilityResultReader.GetDGeoStabilityResults(safetyFactor);
            Assert.AreEqual(1.276, results.Zone1.SafetyFactor, 0.001);
        }

        #endregion

        #region String content to safety factor

        /// <summary>
        /// Same content as the previous test, except that 'Stability factor' moves to fourth place
        /// in the column list while the data row stays the same.
        /// </summary>
        [Test]
        public void TestCanParseStringContentWhenSafetyFactorIsInOtherColumn()
        {
            string safetyFactor = "";
            safetyFactor += "      28.237         28.850         23.786          2.324   " + Environment.NewLine;
            safetyFactor += "[End of CircleResults]" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dumps]" + Environment.NewLine;
            safetyFactor += "  1 : number of dumps in file" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dump]" + Environment.NewLine;
            safetyFactor += "[Dump Header]" + Environment.NewLine;
            safetyFactor += "[Column Indication]" + Environment.NewLine;
            safetyFactor += "Number of slices" + Environment.NewLine;
            safetyFactor += "X-Centrepoint" + Environment.NewLine;
            safetyFactor += "Y-Centrepoint" + Environment.NewLine;
            safetyFactor += "Stability factor" + Environment.NewLine;
            safetyFactor += "Radius" + Environment.NewLine;
            safetyFactor += "X coordinate left surface" + Environment.NewLine;
            safetyFactor += "X coordinate right surface" + Environment.NewLine;
            safetyFactor += "Dump name" + Environment.NewLine;
            safetyFactor += "[End of Column Indication]" + Environment.NewLine;
            safetyFactor += "[Data]" + Environment.NewLine;
            // The fourth value in this row is 21.971. A reader that always took the first value
            // would report 1.276 and fail here.
            safetyFactor += "   1.276       35   18.216   21.971   12.907 12.907 17.810  Design level" + Environment.NewLine;
            safetyFactor += "[End of Data]" + Environment.NewLine;
            safetyFactor += "[End Of Dump Header]" + Environment.NewLine;
            safetyFactor += "[SliceGeometry]" + Environment.NewLine;
            safetyFactor += "[Column Indication][MODEL]" + Environment.NewLine;
            safetyFactor += " 1 : Bishop" + Environment.NewLine;

            var results = DGeoStabilityResultReader.GetDGeoStabilityResults(safetyFactor);
            // Confirms that the column is chosen by the position of its name in the column list,
            // not fixed in advance.
            Assert.AreEqual(21.971, results.Zone1.SafetyFactor, 0.001);
        }

        #endregion

        [Test]
        public void TestCanParseFileContentsStability()
        {
            // GetFileContents loads the whole output file as one string, and
            // GetDGeoStabilityResults then parses that string.
            var fileContents = DGeoStabilityResultReader.GetFileContents(Path.Combine(TestFolder, TestFileOutput));

            var result = DGeoStabilityResultReader.GetDGeoStabilityResults(fileContents);

            Assert.AreEqual(1.276, result.Zone1.SafetyFactor, 0.001);
            // Also checks the right surface X coordinate, which is read from its own named column.
            Assert.AreEqual(26.091, result.Zone1.CircleSurfacePointRightXCoordinate, 0.001);
        }

        [Test]
        public void TestCorrectionSafetyFactorForUplift()
        {
            // Same two-step path as the previous test, applied to an output file from an uplift
            // calculation.
            var fileContents = DGeoStabilityResultReader.GetFileContents(Path.Combine(TestFolder, TestFileUplift));

            var result = DGeoStabilityResultReader.GetDGeoStabilityResults(fileContents);

            // The expected factor differs from the 1.276 read from the no-uplift output, and it is
            // compared to three decimals.
            Assert.AreEqual(1.2152380952380952, result.Zone1.SafetyFactor, 0.001);
        }

        [Test]
        public void TestCorrectionSafetyFactorForUpliftWithZone()
        {
            var fileContents = DGeoStabilityResultReader.GetFileContents(Path.Combine(TestFolder, TestFileWithZonePlotUplift));

            // ParseZoneResults takes the file text and a zone number and returns a nullable
            // single-zone result. Here it is asked for zone 1.
            DGeoStabilityResultReader.DGeoStabilityResultsSingleZone? result =
                DGeoStabilityResultReader.ParseZoneResults(fileContents, 1);

            // A null result would mean the zone was not produced, so HasValue is checked before
            // Value is read.
            Assert.IsTrue(result.HasValue);

            Assert.AreEqual(1.0514285714285714, result.Value.SafetyFactor, 0.001);
        }

        [Test]
        public void TestValidateIfFileContentsHasZonePlotEnabled()
        {
            // ParseHasZonePlotEnabled inspects the content for the zone plot option in the model
            // block. This fixture must report it as set.
            var fileContents = DGeoStabilityResultReader.GetFileContents(Path.Combine(TestFolder, TestFileWithZonePlot));

            Assert.IsTrue(DGeoStabilityResultReader.ParseHasZonePlotEnabled(fileContents));
        }

        [Test]
        public void TestFileContentsHasZonePlotDisabled()
        {
            // The model block lists options as 'number : label'. The zone plot line reads '0 :
            // Zone plot on', and the reader must still report false. So the leading number
            // decides, not the word 'on' in the label.
            string file = "";
            file += "[MODEL]" + Environment.NewLine;
            file += "  1 : Bishop" + Environment.NewLine;
            file += "  1 : C phi" + Environment.NewLine;
            file += "  0 : Probabilistic off" + Environment.NewLine;
            file += "  1 : Mean" + Environment.NewLine;
            file += "  0 : Geotextiles off" + Environment.NewLine;
            file += "  0 : Nails off" + Environment.NewLine;
            file += "  0 : Zone plot on" + Environment.NewLine;
            file += "  0 : Local measurements" + Environment.NewLine;
            file += "[END OF MODEL]" + Environment.NewLine;

            var result = DGeoStabilityResultReader.ParseHasZonePlotEnabled(file);

            Assert.IsFalse(result);
        }

        #region Check Zone1b and Zone2b are present

        [Test]
        public void TestFileContentsHasZonePlotZone1bAndZone2b()
        {
            // The zone plot flag is 1 and two dumps follow. Each dump adds a 'Zone number' column:
            // the first row carries zone 2 and the second carries zone 4.
            string file = "";
            file += "[MODEL]" + Environment.NewLine;
            file += "  1 : Bishop" + Environment.NewLine;
            file += "  1 : C phi" + Environment.NewLine;
            file += "  0 : Probabilistic off" + Environment.NewLine;
            file += "  1 : Mean" + Environment.NewLine;
            file += "  0 : Geotextiles off" + Environment.NewLine;
            file += "  0 : Nails off" + Environment.NewLine;
            file += "  1 : Zone plot on" + Environment.NewLine;
            file += "  0 : Local measurements" + Environment.NewLine;
            file += "[END OF MODEL]" + Environment.NewLine;

            file += "[Dump]" + Environment.NewLine;
            file += "[Dump Header]" + Environment.NewLine;
            file += "[Column Indication]" + Environment.NewLine;
            file += "Stability factor" + Environment.NewLine;
            file += "Number of slices" + Environment.NewLine;
            file += "X-Centrepoint" + Environment.NewLine;
            file += "Y-Centrepoint" + Environment.NewLine;
            file += "Radius" + Environment.NewLine;
            file += "X coordinate left surface" + Environment.NewLine;
            file += "X coordinate right surface" + Environment.NewLine;
            // 'Zone number' is the eighth name, between the right surface X coordinate and the
            // dump name, so its value is the eighth field of each row.
            file += "Zone number" + Environment.NewLine;
            file += "Dump name" + Environment.NewLine;
            file += "[End of Column Indication]" + Environment.NewLine;
            file += "[Data]" + Environment.NewLine;
            // Seventh value 24.310 falls under 'X coordinate right surface' and eighth value 2
            // falls under 'Zone number'.
            file += "   1.234       35   46.429    7.714   11.357   17.810   24.310   2 Design level" + Environment.NewLine;
            file += "[End of Data]" + Environment.NewLine;
            file += "[End Of Dump Header]" + Environment.NewLine;

            file += "[Dump]" + Environment.NewLine;
            file += "[Dump Header]" + Environment.NewLine;
            file += "[Column Indication]" + Environment.NewLine;
            file += "Stability factor" + Environment.NewLine;
            file += "Number of slices" + Environment.NewLine;
            file += "X-Centrepoint" + Environment.NewLine;
            file += "Y-Centrepoint" + Environment.NewLine;
            file += "Radius" + Environment.NewLine;
            file += "X coordinate left surface" + Environment.NewLine;
            file += "X coordinate right surface" + Environment.NewLine;
            file += "Zone number" + Environment.NewLine;
            file += "Dump name" + Environment.NewLine;
            file += "[End of Column Indication]" + Environment.NewLine;
            file += "[Data]" + Environment.NewLine;
            // Same layout as the first dump, with zone 4, a safety factor of 1.345 and a right
            // surface X of 26.310.
            file += "   1.345       35   46.429    7.714   11.357   19.810   26.310   4 Design level" + Environment.NewLine;
            file += "[End of Data]" + Environment.NewLine;
            file += "[End Of Dump Header]" + Environment.NewLine;

            // The zone-2 row must fill Zone1 and the zone-4 row must fill Zone2, as the assertions
            // below check.
            var results = DGeoStabilityResultReader.GetDGeoStabilityResults(file);

            // SafetyFactor and CircleSurfacePointRightXCoordinate are compared below within 0.001.
            // The values 24.31 and 26.31 come from the seventh field of each data row.
            var expectedResult1 = new DGeoStabilityResultReader.DGeoStabilityResultsSingleZone()
                          {
                              SafetyFactor = 1.234,
                              CircleSurfacePointLeftXCoordinate = 17.81,
                              CircleSurfacePointRightXCoordinate = 24.31
                          };

            var expectedResult2 = new DGeoStabilityResultReader.DGeoStabilityResultsSingleZone()
                          {
                              SafetyFactor = 1.345,
                              CircleSurfacePointLeftXCoordinate = 19.81,
                              CircleSurfacePointRightXCoordinate = 26.31
                          };

            Assert.IsNotNull(results);
            Assert.AreEqual(expectedResult1.SafetyFactor, results.Zone1.SafetyFactor, 0.001);
            Assert.AreEqual(expectedResult1.CircleSurfacePointRightXCoordinate, results.Zone1.CircleSurfacePointRightXCoordinate, 0.001);

            // Zone2 is nullable. IsNotNull confirms it holds a value before Zone2.Value is read,
            // since reading Value from an empty nullable throws.
            Assert.IsNotNull(results.Zone2);
            Assert.AreEqual(expectedResult2.SafetyFactor, results.Zone2.Value.SafetyFactor, 0.001);
            Assert.AreEqual(expectedResult2.CircleSurfacePointRightXCoordinate, results.Zone2.Value.CircleSurfacePointRightXCoordinate, 0.001);
        }

        #endregion

        /// <summary>
        /// With the zone plot enabled, GetDGeoStabilityResults still fills Zone1, here with 1.104.
        /// </summary>
        [Test]
        public void TestCanParseFileHasStabilityFactorZone()
        {
            var fileContents = DGeoStabilityResultReader.GetFileContents(Path.Combine(TestFolder, TestFileWithZonePlot));
            var result = DGeoStabilityResultReader.GetDGeoStabilityResults(fileContents);

            Assert.AreEqual(1.104, result.Zone1.SafetyFactor, 0.001);
        }

        [Test]
        public void TestInitStructs()
        {
            // After Init, Zone1 must be all zeros, and Zone2 must hold a value whose fields are
            // also zero rather than being null.
            var results = new DGeoStabilityResultReader.DGeoStabilityResults();
            results.Init();
            DGeoStabilityResultReader.DGeoStabilityResultsSingleZone z1 = results.Zone1;

            Assert.AreEqual(z1.SafetyFactor, 0.00, 0.01);
            Assert.AreEqual(z1.CircleSurfacePointLeftXCoordinate, 0.00, 0.01);
            Assert.AreEqual(z1.CircleSurfacePointRightXCoordinate, 0.00, 0.01);

            // Because Init gives Zone2 a value, code that reads Zone2.Value after Init does not
            // throw.
            Assert.IsTrue(results.Zone2.HasValue);
            DGeoStabilityResultReader.DGeoStabilityResultsSingleZone z2 = results.Zone2.Value;

            Assert.AreEqual(z2.SafetyFactor, 0.00, 0.01);
            Assert.AreEqual(z2.CircleSurfacePointLeftXCoordinate, 0.00, 0.01);
            Assert.AreEqual(z2.CircleSurfacePointRightXCoordinate, 0.00, 0.01);
        }

        #region Exceptions

        /// <summary>
        /// ExpectedException passes only if an ArgumentException is thrown with exactly this
        /// message. SetUICulture fixes the UI culture so that the Dutch text is produced.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ArgumentException), ExpectedMessage = "Uitvoerbestand '' heeft geen inhoud")]
        [SetUICulture("nl-NL")]
        public void TestLanguageNlThrowsExceptionWhenFileHasNoContent()
        {
            DGeoStabilityResultReader.GetDGeoStabilityResults("");
        }

        /// <summary>
        /// Same empty input under the en-US culture, so the English message is expected. Together
        /// the two tests cover both localizations.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ArgumentException), ExpectedMessage = "Output file '' has no content")]
        [SetUICulture("en-US")]
        public void TestLanguageEnThrowsExceptionWhenFileHasNoContent()
        {
            DGeoStabilityResultReader.GetDGeoStabilityResults("");
        }

        /// <summary>
        /// Null content is rejected with ArgumentException, just as empty content is. No message is
        /// checked.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void TestThrowsExceptionWhenFileHasContentIsNull()
        {
            DGeoStabilityResultReader.GetDGeoStabilityResults(null);
        }

        /// <summary>
        /// Content made only of whitespace is treated as having no content.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void TestThrowsExceptionWhenFileContainsOnlySpaces()
        {
            DGeoStabilityResultReader.GetDGeoStabilityResults(" ");
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException))]
        public void TestThrowIfDumpsHeaderNotFoundInContent()
        {
            // Contains ' [Dumps] ' padded with spaces but no '[Dump]' line. 'test' and '[Data]'
            // run together on one line because no newline follows 'test'.
            DGeoStabilityResultReader.GetDGeoStabilityResults(" 8.30 " + Environment.NewLine
                                                             + " [Dumps] " + Environment.NewLine
                                                             + "   test "
                                                             + "[Data]" + Environment.NewLine
                                                             + "     1.276       35   18.216   21.971   12.907 Design level");
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException))]
        public void TestThrowIfDumpHeaderNotFoundInContent()
        {
            // Neither '[Dumps]' nor '[Dump]' appears, only a data marker and a row, so the reader
            // must throw its own exception type instead of returning a value.
            DGeoStabilityResultReader.GetDGeoStabilityResults(" 8.30 " + Environment.NewLine
                                                             + "   test "
                                                             + "[Data]" + Environment.NewLine
                                                             + "     1.276       35   18.216   21.971   12.907 Design level");
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException))]
        public void TestThrowIfDataHeaderNotFoundInContent()
        {
            // '[Dump]' is present but '[Data]' is replaced by '[iets]', so the reader finds no
            // data marker before the row.
            DGeoStabilityResultReader.GetDGeoStabilityResults(" 8.30 " + Environment.NewLine
                                                             + "[Dump]" + Environment.NewLine
                                                             + "   test "
                                                             + "[iets]" + Environment.NewLine
                                                             + "     1.276       35   18.216   21.971   12.907 Design level");
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException))]
        public void TestThrowIfStabilityColumnNotFound()
        {
            // A complete dump block whose column list omits 'Stability factor'. The data row still
            // has values, so only the missing name triggers the failure.
            string safetyFactor = "";
            safetyFactor += "      28.237         28.850         23.786          2.324   " + Environment.NewLine;
            safetyFactor += "[End of CircleResults]" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dumps]" + Environment.NewLine;
            safetyFactor += "  1 : number of dumps in file" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dump]" + Environment.NewLine;
            safetyFactor += "[Dump Header]" + Environment.NewLine;
            safetyFactor += "[Column Indication]" + Environment.NewLine;
            safetyFactor += "Number of slices" + Environment.NewLine;
            safetyFactor += "X-Centrepoint" + Environment.NewLine;
            safetyFactor += "Y-Centrepoint" + Environment.NewLine;
            safetyFactor += "Radius" + Environment.NewLine;
            safetyFactor += "X coordinate left surface" + Environment.NewLine;
            safetyFactor += "X coordinate right surface" + Environment.NewLine;
            safetyFactor += "Dump name" + Environment.NewLine;
            safetyFactor += "[End of Column Indication]" + Environment.NewLine;
            safetyFactor += "[Data]" + Environment.NewLine;
            safetyFactor += "   1.276       35   18.216   21.971   12.907 12.907 17.810 Design level" + Environment.NewLine;
            safetyFactor += "[End of Data]" + Environment.NewLine;
            safetyFactor += "[End Of Dump Header]" + Environment.NewLine;
            safetyFactor += "[SliceGeometry]" + Environment.NewLine;
            safetyFactor += "[Column Indication]";

            DGeoStabilityResultReader.GetDGeoStabilityResults(safetyFactor);
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException))]
        public void TestThrowIfExitPointXCoordinateColumnNotFound()
        {
            // Both 'X coordinate left surface' and 'X coordinate right surface' are missing from
            // the column list, and the data row has one value fewer to match.
            string safetyFactor = "";
            safetyFactor += "      28.237         28.850         23.786          2.324   " + Environment.NewLine;
            safetyFactor += "[End of CircleResults]" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dumps]" + Environment.NewLine;
            safetyFactor += "  1 : number of dumps in file" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dump]" + Environment.NewLine;
            safetyFactor += "[Dump Header]" + Environment.NewLine;
            safetyFactor += "[Column Indication]" + Environment.NewLine;
            safetyFactor += "Stability factor" + Environment.NewLine;
            safetyFactor += "Number of slices" + Environment.NewLine;
            safetyFactor += "X-Centrepoint" + Environment.NewLine;
            safetyFactor += "Y-Centrepoint" + Environment.NewLine;
            safetyFactor += "Radius" + Environment.NewLine;
            safetyFactor += "Dump name" + Environment.NewLine;
            safetyFactor += "[End of Column Indication]" + Environment.NewLine;
            safetyFactor += "[Data]" + Environment.NewLine;
            safetyFactor += "   1.276       35   18.216   21.971   12.907 17.810 Design level" + Environment.NewLine;
            safetyFactor += "[End of Data]" + Environment.NewLine;
            safetyFactor += "[End Of Dump Header]" + Environment.NewLine;
            safetyFactor += "[SliceGeometry]" + Environment.NewLine;
            safetyFactor += "[Column Indication]";
            DGeoStabilityResultReader.GetDGeoStabilityResults(safetyFactor);
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException))]
        public void TestThrowIfStabilityColumnCouldntBeParsed()
        {
            // Column names are packed onto shared lines, and '[End of Column Indication]' sits on
            // the same line as 'Dump name'. This breaks the one-name-per-line layout the passing
            // tests use, so the reader must throw.
            string safetyFactor = "";
            safetyFactor += "      28.237         28.850         23.786          2.324   " + Environment.NewLine;
            safetyFactor += "[End of CircleResults]" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dumps]" + Environment.NewLine;
            safetyFactor += "  1 : number of dumps in file" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dump]" + Environment.NewLine;
            safetyFactor += "[Dump Header]" + Environment.NewLine;
            safetyFactor += "[Column Indication]" + Environment.NewLine;
            safetyFactor += "Stability factor Number of slices X-Centrepoint Y-Centrepoint Radius X coordinate left surface" + Environment.NewLine;
            safetyFactor += "X coordinate right surface" + Environment.NewLine;
            safetyFactor += "Dump name [End of Column Indication]" + Environment.NewLine;
            safetyFactor += "[Data]" + Environment.NewLine;
            safetyFactor += "   1.276       35   18.216   21.971   12.907 12.907 17.810  Design level" + Environment.NewLine;
            safetyFactor += "[End of Data]" + Environment.NewLine;
            safetyFactor += "[End Of Dump Header]" + Environment.NewLine;
            safetyFactor += "[SliceGeometry]" + Environment.NewLine;
            safetyFactor += "[Column Indication]";
            DGeoStabilityResultReader.GetDGeoStabilityResults(safetyFactor);
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException))]
        public void TestThrowIfExitPointXCoordinateColumnCouldntBeParsed()
        {
            // Names are packed onto shared lines as in the previous test. In addition, 'X
            // coordinate left surface' is absent and the data row has one value fewer.
            string safetyFactor = "";
            safetyFactor += "      28.237         28.850         23.786          2.324   " + Environment.NewLine;
            safetyFactor += "[End of CircleResults]" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dumps]" + Environment.NewLine;
            safetyFactor += "  1 : number of dumps in file" + Environment.NewLine;
            safetyFactor += "" + Environment.NewLine;
            safetyFactor += "[Dump]" + Environment.NewLine;
            safetyFactor += "[Dump Header]" + Environment.NewLine;
            safetyFactor += "[Column Indication]" + Environment.NewLine;
            safetyFactor += "Stability factor Number of slices X-Centrepoint Y-Centrepoint Radius X coordinate right surface" + Environment.NewLine;
            safetyFactor += "Dump name [End of Column Indication]" + Environment.NewLine;
            safetyFactor += "[Data]" + Environment.NewLine;
            safetyFactor += "   1.276       35   18.216   21.971   12.907 17.810  Design level" + Environment.NewLine;
            safetyFactor += "[End of Data]" + Environment.NewLine;
            safetyFactor += "[End Of Dump Header]" + Environment.NewLine;
            safetyFactor += "[SliceGeometry]" + Environment.NewLine;
            safetyFactor += "[Column Indication]";
            DGeoStabilityResultReader.GetDGeoStabilityResults(safetyFactor);
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void TestThrowIfOuputFileNameEmpty()
        {
            // GetFileContents rejects an empty, null or whitespace-only file name with
            // ArgumentException rather than FileNotFoundException.
            DGeoStabilityResultReader.GetFileContents("");
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void TestThrowIfOuputFileNameIsNull()
        {
            DGeoStabilityResultReader.GetFileContents(null);
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void TestThrowIfOuputFileNameContainsSpaces()
        {
            DGeoStabilityResultReader.GetFileContents(" ");
        }

        [Test]
        [ExpectedException(typeof(FileNotFoundException))]
        public void TestThrowIfOuputFileNotFoundAtGetFileContents()
        {
            // A well-formed name that does not exist relative to the working directory yields
            // FileNotFoundException, unlike the empty-name cases.
            DGeoStabilityResultReader.GetFileContents("test.std");
        }

        [Test]
        [ExpectedException(typeof(FileNotFoundException))]
        public void TestThrowIfOuputFileNotFoundAtParseResultsFromOutputFile()
        {
            // ParseResultsFromOutputFile throws FileNotFoundException for a missing output file,
            // the same exception type GetFileContents throws.
            DGeoStabilityResultReader.ParseResultsFromOutputFile("test.std");
        }

        [Test]
        [ExpectedException(typeof(DirectoryNotFoundException))]
        public void TestThrowIfFolderDoesNotExist()
        {
            // A folder path that does not exist raises DirectoryNotFoundException instead of
            // producing an empty list.
            DGeoStabilityResultReader.ExtractStabilityResults("NonExistingFolder");
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException), ExpectedMessage = @"Geen resultaten gevonden in '..\..\Tests\Files\NoInputFilesInThisFolder'")]
        [SetUICulture("nl-NL")]
        public void TestThrowIfNoResultsFound()
        {
            // An existing folder that yields no results raises the reader's own exception. The
            // message embeds the folder argument as given, so the expected text must track
            // TestEmptyFolder exactly.
            DGeoStabilityResultReader.ExtractStabilityResults(TestEmptyFolder);
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException), ExpectedMessage = "Stabiliteitszone 1a of 1b zou moeten bestaan")]
        [SetUICulture("nl-NL")]
        public void TestThrowIfZoneResults1DoNotExistInFileContent()
        {
            // The content holds only the zone plot flag, set to 1, and no dumps. The reader must
            // throw a message naming zones 1a and 1b rather than return zeros.
            var fileContents = "  1 : Zone plot on" + Environment.NewLine;
            DGeoStabilityResultReader.GetDGeoStabilityResults(fileContents);
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException), ExpectedMessage = "Kan kolom identificatie niet lezen")]
        [SetUICulture("nl-NL")]
        public void TestThrowIfCouldNotReadColumnIndication()
        {
            // Zone 3 is requested from content that has a '[Dump]' marker but no column list, so
            // the failure must come from reading the column indication.
            var fileContents = "  1 : Zone plot on" + Environment.NewLine + "[Dump]";
            DGeoStabilityResultReader.ParseZoneResults(fileContents, 3);
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException), ExpectedMessage = "Zone nummer of stabiliteitsfactor niet gevonden")]
        [SetUICulture("nl-NL")]
        public void TestThrowIfIndicesWereNotFound()
        {
            // Loads a fixture from TestFolder by literal name, not through a constant, and expects
            // the message for a missing zone number or stability factor.
            var fileContents = DGeoStabilityResultReader.GetFileContents(Path.Combine(TestFolder, "damCorruptFactorsMissing.std"));
            DGeoStabilityResultReader.ParseZoneResults(fileContents, 3);
        }

        [Test]
        [SetUICulture("nl-NL")]
        public void TestThrowIfParsingZoneResultsFails()
        {
            // No ExpectedException is used because the message is only partly known. It includes a
            // fixed Dutch prefix plus further detail, so the test checks Contains instead of an
            // exact match.
            var fileContents = DGeoStabilityResultReader.GetFileContents(Path.Combine(TestFolder, "damCorruptParsingZonePlot.std"));
            try
            {
                DGeoStabilityResultReader.ParseZoneResults(fileContents, 3);
            }
            catch (Exception exception)
            {
                // The catch accepts any exception type, so only the message is checked.
                Assert.IsTrue(exception.Message.Contains("Kan zone results niet inlezen: "));
                // Returning here skips Assert.Fail below, and this is the only way the test
                // passes.
                return;
            }
            // Kept outside the try block so that the AssertionException it throws is not swallowed
            // by the catch above.
            Assert.Fail("ParseZoneResults should have thrown");
        }

        [Test]
        [ExpectedException(typeof(ArgumentException), ExpectedMessage = "Project filenaam '' is niet geldig")]
        [SetUICulture("nl-NL")]
        public void TestThrowsExceptionWhenProjectHasNoValidName()
        {
            // An empty project file name gives ArgumentException with the name quoted inside the
            // message.
            DGeoStabilityResultReader.ExtractStabilityResult("");
        }

        [Test]
        [ExpectedException(typeof(FileNotFoundException), ExpectedMessage = "Projectfile 'NonExistingFile.sti' niet gevonden")]
        [SetUICulture("nl-NL")]
        public void TestThrowsExceptionWhenProjectDoesNotExist()
        {
            // A missing project file gives FileNotFoundException, and the message quotes the name
            // exactly as passed.
            DGeoStabilityResultReader.ExtractStabilityResult("NonExistingFile.sti");
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException), ExpectedMessage = "Kan geen veiligheidsfactor afleiden")]
        [SetUICulture("nl-NL")]
        public void TestThrowsExceptionWhenInputFileExistsButNoOuputFile()
        {
            // The project file exists but its output does not. The reader throws its own exception
            // type with a fixed message, not FileNotFoundException.
            DGeoStabilityResultReader.ExtractStabilityResult(Path.Combine(TestFolder, TestFileInputNoOutput));
        }

        [Test]
        [ExpectedException(typeof(DGeoStabilityResultReaderException), ExpectedMessage = "Een betrouwbaarheidsanalyse in combinatie met model \"Su berekend DOV\" is (nog) niet mogelijk. Selecteer alstublieft een ander schuifspanningsmodel.")]
        [SetUICulture("nl-NL")]
        public void TestThrowsExceptionWhenInputFileExistsButNoOuputFileWithErrorFile()
        {
            // Output is missing here too, but for the WithErrorFile fixture the expected message
            // is a different, specific text. So the message is not the same for every missing
            // output.
            DGeoStabilityResultReader.ExtractStabilityResult(Path.Combine(TestFolder, TestFileInputNoOutputWithErrorFile));
        }

        #endregion
    }
}
