/*
 * Tests a runner that writes an ini file for an external stability executable and then launches it
 * on one .sti project or on a whole folder of them. One runner instance is created per fixture and
 * shared by every test, so the tests that swap its executable path put the old value back in a
 * finally block. The ini tests compare the generated file line by line against expected text
 * files. The run tests delete earlier outputs first and then check that new ones appear.
 */
using System.IO;
using Quarovan.DamMacroStability.Calculator;
using NUnit.Framework;

namespace Quarovan.DamMacroStability.CalculatorTests
{
    [TestFixture]
    public class DGeoStabilityExeRunnerTests
    {
        private const string NormalTestFile = "zuivering Gendt.sti";
        private const string NormalTestFile2 = "zuivering Gendt 2.sti";
        /// <summary>
        /// These relative folders resolve against the working directory of the test process, two
        /// directories above it, so the fixtures depend on where the tests are started from.
        /// </summary>
        private const string TestFolder = @"..\..\Tests\Files";
        private const string TestReadFolder = @"..\..\Tests\Files\ReadFolder";
        private const string RunFolder = @"..\..\Tests\Files\RunFolder";

        /// <summary>
        /// This is created once in FixtureSetup rather than per test, so a property change made by
        /// one test carries over into the tests that run after it.
        /// </summary>
        private DGeoStabilityExeRunner runner;

        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            runner = new DGeoStabilityExeRunner();
        }

        [Test]
        public void TestCreateDGeoStabilityIniFileForSingleInputFile()
        {
            var testFile = Path.Combine(RunFolder, NormalTestFile);

            var iniFile = runner.CreateDGeoStabilityIniFile(testFile);

            Assert.IsTrue(File.Exists(iniFile));
            string[] expectedLines = File.ReadAllLines(Path.Combine(TestFolder, "ExpectedIniFileForSingleInputFile.txt"));
            string[] actualLines = File.ReadAllLines(iniFile);
            // Only as many lines as the expected file holds are compared, so extra lines at the
            // end of the generated ini file are not checked.
            for (int i = 0; i < expectedLines.Length; i++)
            {
                Assert.AreEqual(expectedLines[i], actualLines[i]);
            }
        }

        [Test]
        public void TestCreateDGeoStabilityIniFileForFolder()
        {
            var iniFile = runner.CreateDGeoStabilityIniFile(RunFolder);

            Assert.IsTrue(File.Exists(iniFile));

            string[] expectedLines = File.ReadAllLines(Path.Combine(TestFolder, "ExpectedIniFileForFolder.txt"));
            string[] actualLines = File.ReadAllLines(iniFile);
            for (int i = 0; i < expectedLines.Length; i++)
            {
                Assert.AreEqual(expectedLines[i], actualLines[i]);
            }
        }

        [Test]
        public void TestCreateDGeoStabilityIniFileWithExtraOptions()
        {
            var oldDGeoStabilityPath = runner.DGeoStabilityExePath;
            string iniFilePath;
            try
            {
                // The executable path is the only input that differs from the single-file test, so
                // any difference between this expected file and the single-file one comes from
                // this path.
                runner.DGeoStabilityExePath = Path.Combine(TestFolder, "DGeoStability.exe");

                // Call
                iniFilePath = runner.CreateDGeoStabilityIniFile(Path.Combine(RunFolder, NormalTestFile));
            }
            finally
            {
                // The path is restored even if the call throws, because later tests use the same
                // runner with its default path.
                runner.DGeoStabilityExePath = oldDGeoStabilityPath;
            }
            // Assert
            
            Assert.IsTrue(File.Exists(iniFilePath));

            string[] expectedLines = File.ReadAllLines(Path.Combine(TestFolder, "ExpectedIniFileWithExtraOptions.txt"));
            string[] actualLines = File.ReadAllLines(iniFilePath);
            for (int i = 0; i < expectedLines.Length; i++)
            {
                Assert.AreEqual(expectedLines[i], actualLines[i]);
            }
        }

        [Test]
        public void TestRunDGeoStabilityWithIniFileForSingleInputFile()
        {
            var outputFile = Path.Combine(RunFolder, NormalTestFile);
            // Removing earlier outputs first means the later assertion passes only if this run
            // produced them.
            TestHelper.DeleteOutputFiles(outputFile);
            // The project is passed as an absolute path built from the working directory, while
            // the output checks use the relative form of the same file.
            var testFile = Path.Combine(Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), RunFolder)), NormalTestFile);

            runner.RunDGeoStabilityProject(testFile);

            TestHelper.AssertOutputFiles(outputFile);
        }

        [Test]
        public void TestRunDGeoStabilityIniFileForFolder()
        {
            var outputFile = Path.Combine(RunFolder, NormalTestFile);
            TestHelper.DeleteOutputFiles(outputFile);
            var outputFile2 = Path.Combine(RunFolder, NormalTestFile2);
            TestHelper.DeleteOutputFiles(outputFile2);
            
            // Passing the folder itself makes the runner process the projects inside it, so both
            // test files must produce outputs.
            var testFile = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), RunFolder));

            runner.RunDGeoStabilityProject(testFile);

            TestHelper.AssertOutputFiles(outputFile);
            TestHelper.AssertOutputFiles(outputFile2);
        }

        [Test]
        [ExpectedException(typeof(System.ArgumentException), ExpectedMessage = "Projectnaam ' ' is niet geldig")]
        [SetUICulture("nl-NL")]
        public void TestLanguageNlThrowsExceptionEmptyProject()
        {
            // A name of a single space must be rejected with an ArgumentException whose message
            // follows the UI culture set on the test. The en-US test below expects the English
            // wording of the same message.
            runner.RunDGeoStabilityProject(" ");
        }

        [Test]
        [ExpectedException(typeof(System.ArgumentException), ExpectedMessage = "Project name ' ' is not valid")]
        [SetUICulture("en-US")]
        public void TestLanguageEnThrowsExceptionEmptyProject()
        {
            runner.RunDGeoStabilityProject(" ");
        }

        [Test]
        [ExpectedException(typeof(FileNotFoundException))]
        public void TestThrowsExceptionFileNotFound()
        {
            // A missing .sti path must raise FileNotFoundException.
            runner.RunDGeoStabilityProject(@"C:\NonExistingFile.sti");
        }

        [Test]
        public void TestDoesNotThrowExceptionFileExists()
        {
            runner.RunDGeoStabilityProject(Path.Combine(RunFolder, NormalTestFile));
        }

        [Test]
        [ExpectedException(typeof(FileNotFoundException))]
        public void TestThrowsExceptionFolderNotFound()
        {
            runner.RunDGeoStabilityProject(@"C:\NonExistingFolder");
        }

        [Test]
        public void TestDoesNotThrowExceptionFolderExists()
        {
            // An existing folder passes validation, and the test succeeds as long as no exception
            // escapes.
            runner.RunDGeoStabilityProject(TestReadFolder);
        }

        [Test]
        [ExpectedException(typeof(FileNotFoundException), ExpectedMessage = "Executable voor stabiliteitsberekening niet gevonden op '..\\DGeoStability.exe'")]
        [SetUICulture("nl-NL")]
        public void TestThrowsExecutableNotFound()
        {
            var oldDGeoStabilityPath = runner.DGeoStabilityExePath;
            try
            {
                // The expected message quotes this path exactly as it is assigned, not expanded to
                // a full path.
                runner.DGeoStabilityExePath = @"..\DGeoStability.exe";

                // Call
                runner.RunDGeoStabilityProject(Path.Combine(RunFolder, NormalTestFile));
            }
            finally
            {
                // Restore
                runner.DGeoStabilityExePath = oldDGeoStabilityPath;
            }
        }

        [Test]
        public void TestDoesNotThrowExecutableExists()
        {
            runner.RunDGeoStabilityProject(Path.Combine(RunFolder, NormalTestFile));
        }
    }
}
