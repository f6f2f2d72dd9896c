/*
 * Runs SetVideoInput.exe under mono against a copy of stubs/registry in a temporary folder that
 * MONO_REGISTRY_PATH points at. It then checks the copied values.xml files: VideoInput must be int
 * 3 under device 0001 of the media class key and device 0000 of the image class key, and missing
 * from the other device of each.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Vision6.Tests
{
    public class SetVideoInputTests
    {
        /// <summary>
        /// Walks up from the test binaries' folder, one parent at a time, until it finds the folder
        /// holding Vision6.sln; internal, so other test classes in this assembly can call it.
        /// </summary>
        internal static string RepoRoot()
        {
            var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Vision6.sln"))) dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>
        /// Returns the VideoInput value of one registry key folder as "type=value", for example
        /// "int=3", or null when the key has none; SingleOrDefault throws if the name occurs twice.
        /// </summary>
        static string VideoInput(string key)
        {
            var values = XDocument.Load(Path.Combine(key, "settings", "commonproperties", "values.xml"));
            return values.Root.Elements("value").Where(v => (string)v.Attribute("name") == "VideoInput")
                .Select(v => v.Attribute("type").Value + "=" + v.Value).SingleOrDefault();
        }

        [Fact]
        public void WritesVideoInputUnderTheMatchingDeviceOfBothClassKeysOnly()
        {
            string root = RepoRoot();
            string registry = Path.Combine(Path.GetTempPath(), "v6reg" + Path.GetRandomFileName());
            foreach (string file in Directory.GetFiles(Path.Combine(root, "stubs", "registry"), "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to stubs/registry, so the copy has the same key
                // tree under the temporary folder.
                string target = registry + file.Substring(Path.Combine(root, "stubs", "registry").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var start = new ProcessStartInfo("mono", Path.Combine(root, "001_SetVideoInput", "bin", "Debug", "net48", "SetVideoInput.exe"))
            { RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["MONO_REGISTRY_PATH"] = registry;
            // MONO_IOMAP=all lets mono match paths regardless of case and separator, which the
            // registry folder names depend on.
            start.Environment["MONO_IOMAP"] = "all";
            using var process = Process.Start(start);
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // The program prints a line for each device it changes and "done." at the end.
            Assert.Contains("Device: 1", output);
            Assert.Contains("Device: 0", output);
            Assert.Contains("done.", output);
            string classes = Path.Combine(registry, "LocalMachine", "system", "currentcontrolset", "control", "class");
            // These are the Windows device setup class GUIDs for media devices and imaging
            // devices.
            string media = Path.Combine(classes, "{4d36e96c-e325-11ce-bfc1-08002be10318}");
            string image = Path.Combine(classes, "{6bdd1fc6-810f-11d0-bec7-08002be2092f}");
            Assert.Equal("int=3", VideoInput(Path.Combine(media, "0001")));
            Assert.Equal("int=3", VideoInput(Path.Combine(image, "0000")));
            Assert.Null(VideoInput(Path.Combine(media, "0000")));
            Assert.Null(VideoInput(Path.Combine(image, "0001")));
            // The temporary copy is only deleted when every assert above passes.
            Directory.Delete(registry, true);
        }
    }
}
