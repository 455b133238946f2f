// Part of the stand-ins for Aspose.Words, Aspose.Cells and Aspose.Slides: converts files between formats with
// LibreOffice headless (soffice), for the formats that DocumentFormat.OpenXml and NPOI do not read or write.
using System.Diagnostics;
using System.IO;

namespace Aspose
{
    internal static class Soffice
    {
        // One profile for this process; LibreOffice runs one conversion per profile at a time.
        private static readonly string profile = Path.Combine(Path.GetTempPath(), "nikosh-soffice-" + Process.GetCurrentProcess().Id);

        /// <summary>
        /// Converts file to format (an extension, optionally ":filter") in a new temporary folder
        /// and returns the path of the result. Throws when nothing was written.
        /// </summary>
        internal static string Convert(string file, string format)
        {
            if (!File.Exists(file))
                throw new FileNotFoundException("File not found", file);
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            lock (profile)
            {
                ProcessStartInfo start = new ProcessStartInfo("soffice", "--headless --norestore \"-env:UserInstallation=file://" + profile + "\" --convert-to \"" + format + "\" --outdir \"" + dir + "\" \"" + file + "\"");
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                using (Process p = Process.Start(start))
                {
                    p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }
            }
            string[] made = Directory.GetFiles(dir);
            if (made.Length == 0)
                throw new IOException("LibreOffice could not convert " + file + " to " + format);
            return made[0];
        }

        /// <summary>
        /// Writes data (a file of extension ext) to path in format.
        /// </summary>
        internal static void Save(byte[] data, string ext, string path, string format)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string source = Path.Combine(dir, Path.GetFileNameWithoutExtension(path) + ext);
            File.WriteAllBytes(source, data);
            File.Copy(Convert(source, format), path, true);
        }
    }
}
