/*
 * Runs the stability calculator on sample project files and checks the safety factor, the output
 * files and the error messages it produces. Each success test first deletes the output files next
 * to the project, sets ProjectName, calls Calculate and only then reads GetResults and checks that
 * the outputs exist. ProjectName may point at a single file or at a folder, in which case one
 * result per project file is expected. The two failure tests run under the Dutch UI culture. They
 * match parts of the outer message, which names the project, and of the inner exception, which
 * gives the cause.
 */
using System;
using System.IO;
using System.Linq;
using Quarovan.DamMacroStability.Calculator;
using NUnit.Framework;

namespace Quarovan.DamMacroStability.CalculatorTests
{
    [TestFixture]
    public class StabilityCalculatorTests
    {
        /// <summary>
        /// Resolved against the current directory at run time, so the tests only find their sample
        /// files when the runner's working directory sits two levels below the folder holding
        /// Tests.
        /// </summary>
        private const string TestCalcFolder = @"..\..\Tests\Files\Calc";

        private const string TestFile1D = "Test1D.sti";
        private const string TestFile2D = "Test2D.sti";

        /// <summary>
        /// Single-project run on the 1D sample; the folder test further down expects the same
        /// factor for it.
        /// </summary>
        [Test]
        public void TestCalculateStabilitySafetyFactorGeometry1D()
        {
            // Setup
            var testfile = Path.Combine(Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), TestCalcFolder)), TestFile1D);
            // Clearing earlier outputs first means the existence checks at the end prove the files
            // were written by this run.
            TestHelper.DeleteOutputFiles(testfile);

            var calculator = new StabilityCalculator {ProjectName = testfile};

            // Act
            calculator.Calculate();

            // Assert
            var results = calculator.GetResults();
            Assert.AreEqual(1, results.Count);
            // The delta of 0.001 accepts any factor from 1.485 to 1.487.
            Assert.AreEqual(1.486, results[0].Zone1.SafetyFactor, 0.001);

            TestHelper.AssertOutputFiles(testfile);
        }

        [Test]
        public void TestCalculateStabilitySafetyFactorGeometry2D()
        {
            // Setup
            var testfile = Path.Combine(Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), TestCalcFolder)), TestFile2D);
            TestHelper.DeleteOutputFiles(testfile);
            
            var calculator = new StabilityCalculator { ProjectName = testfile };

            // Act
            calculator.Calculate();

            // Assert
            var results = calculator.GetResults();
            Assert.AreEqual(1, results.Count);
            Assert.AreEqual(1.557, results[0].Zone1.SafetyFactor, 0.001);

            TestHelper.AssertOutputFiles(testfile);
        }
        /// <summary>
        /// With a folder as ProjectName, both samples are calculated in one call and their results
        /// are told apart by CalculationName.
        /// </summary>
        [Test]
        public void TestCalculateStabilitySafetyFactorForFolder()
        {
            // Setup
            var testfolder = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), TestCalcFolder));
            
            // Both sets of outputs are cleared so that each file's assertions below reflect this
            // run.
            var testfile1d = Path.Combine(testfolder, TestFile1D);
            TestHelper.DeleteOutputFiles(testfile1d);

            var testfile2d = Path.Combine(testfolder, TestFile2D);
            TestHelper.DeleteOutputFiles(testfile2d);

            var calculator = new StabilityCalculator { ProjectName = testfolder };
            
            // Act
            calculator.Calculate();

            // Assert
            var results = calculator.GetResults();
            Assert.AreEqual(2, results.Count);
            // The result name is the project file name without its extension; First throws if no
            // result carries that name, which also fails the test.
            Assert.AreEqual(1.486, results.First(r => r.CalculationName == "Test1D").Zone1.SafetyFactor, 0.001);
            Assert.AreEqual(1.557, results.First(r => r.CalculationName == "Test2D").Zone1.SafetyFactor, 0.001);

            TestHelper.AssertOutputFiles(testfile1d);
            TestHelper.AssertOutputFiles(testfile2d);
        }
        [Test]
        [SetUICulture("nl-NL")]
        public void TestRunWithDifferentExePath()
        {
            // Setup
            var testfile = Path.Combine(Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), TestCalcFolder)), TestFile1D);
            
            // Only the executable path differs from the default, so the failure can come only from
            // the executable lookup.
            var calculator = new StabilityCalculator();

            calculator.ProjectName = testfile;
            calculator.DGeoStabilityExePath = ".\\DGeoStabilityNew.exe";

            // Assert.Fail sits outside the try, so its assertion exception is not caught by the
            // catch block and a missing throw fails the test.
            try
            {
                // Act
                calculator.Calculate(); 
            }
            catch (Exception e)
            {
                // Assert
                Assert.IsTrue(e.Message.Contains(string.Format("Er is een fout opgetreden tijdens de berekening van de stabiliteitsfactor voor '{0}'", testfile))); 
                // The cause is expected as an inner exception; if InnerException is null, the test
                // fails with a NullReferenceException instead.
                Assert.IsTrue(e.InnerException.Message.Contains("Executable voor stabiliteitsberekening niet gevonden op '.\\DGeoStabilityNew.exe'"));
                return;
            }
            Assert.Fail("Calculate should have thrown");
        }

        [Test]
        [SetUICulture("nl-NL")]
        public void TestThrowIfSomethingGoesWrongDuringCalculation()
        {
            // Setup
            const string fileName = "NonExistingProject.sti";
            // A bare file name that does not exist, so the calculator must report a missing
            // project rather than a failing executable.
            var calculator = new StabilityCalculator { ProjectName = fileName };

            try
            {
                // Act
                calculator.Calculate();
            }
            catch (Exception e)
            {
                // Assert
                Assert.IsTrue(e.Message.Contains(string.Format("Er is een fout opgetreden tijdens de berekening van de stabiliteitsfactor voor '{0}'", fileName)));
                Assert.IsTrue(e.InnerException.Message.Contains(string.Format("Project '{0}' niet gevonden", fileName)));
                return;
            }
            Assert.Fail("Calculate should have thrown");
        }
    }
}
