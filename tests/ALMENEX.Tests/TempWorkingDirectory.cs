using System;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    /// <summary>
    /// The save classes take Directory.GetCurrentDirectory() when they are built, so tests that
    /// save run one at a time.
    /// </summary>
    [CollectionDefinition("WorkingDirectory", DisableParallelization = true)]
    public class WorkingDirectoryCollection
    {
    }

    /// <summary>
    /// Makes a fresh temporary folder the working directory until disposed.
    /// </summary>
    public sealed class TempWorkingDirectory : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();

        public string Path { get; } = Directory.CreateTempSubdirectory("almenex").FullName;

        public TempWorkingDirectory()
        {
            Directory.SetCurrentDirectory(Path);
        }

        /// <summary>
        /// Reads back an .xls workbook at the path string the save class built.
        /// </summary>
        public static IWorkbook ReadWorkbook(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new HSSFWorkbook(stream);
            }
        }

        /// <summary>
        /// Reads back the one workbook a save class wrote under SaveData\DecodeData\&lt;folder&gt;.
        /// </summary>
        public IWorkbook ReadSaved(string folder)
        {
            string pattern = System.IO.Path.GetFileName(Path) + @"\SaveData\DecodeData\" + folder + @"\*.xls";
            return ReadWorkbook(Directory.GetFiles(System.IO.Path.GetDirectoryName(Path), pattern).Single());
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            // The saved files lie beside the folder, under names that begin with its path.
            string parent = System.IO.Path.GetDirectoryName(Path);
            foreach (string entry in Directory.GetFileSystemEntries(parent, System.IO.Path.GetFileName(Path) + "*"))
            {
                if (Directory.Exists(entry))
                    Directory.Delete(entry, true);
                else
                    File.Delete(entry);
            }
        }
    }
}
