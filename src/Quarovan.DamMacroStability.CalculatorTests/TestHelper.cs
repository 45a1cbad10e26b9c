/*
 * Builds the paths of the three calculation outputs (std, wmf and jpg) that share a project's
 * folder and base name. Tests call the delete method before a calculation and the assert method
 * after it. Because the assert method only checks that the files exist, it proves nothing unless
 * the delete ran first.
 */
using System.IO;
using NUnit.Framework;

namespace Quarovan.DamMacroStability.CalculatorTests
{
    public static class TestHelper
    {
        public static void DeleteOutputFiles(string fileName)
        {
            // Swaps the extension while keeping the folder, so for example C:\Calc\Test1D.sti
            // gives C:\Calc\Test1D, which is then extended to Test1D.std, Test1D.wmf and
            // Test1D.jpg.
            var fileNameWithoutExtension = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
            var stdFileName = fileNameWithoutExtension + ".std";
            var wmfFileName = fileNameWithoutExtension + ".wmf";
            var jpgFileName = fileNameWithoutExtension + ".jpg";

            if (File.Exists(stdFileName))
            {
                File.Delete(stdFileName);
            }
            if (File.Exists(wmfFileName))
            {
                File.Delete(wmfFileName);
            }
            if (File.Exists(jpgFileName))
            {
                File.Delete(jpgFileName);
            }
        }

        /// <summary>
        /// Checks only that each file exists, not what it contains.
        /// </summary>
        public static void AssertOutputFiles(string fileName)
        {
            var fileNameWithoutExtension = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
            var stdFileName = fileNameWithoutExtension + ".std";
            var wmfFileName = fileNameWithoutExtension + ".wmf";
            var jpgFileName = fileNameWithoutExtension + ".jpg";

            Assert.IsTrue(File.Exists(stdFileName));
            Assert.IsTrue(File.Exists(wmfFileName));
            Assert.IsTrue(File.Exists(jpgFileName));
        }
    }
}
