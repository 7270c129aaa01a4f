using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace LegacyDb2SystemDescrConverter.Tests
{
    // One run of the built program in a fresh folder holding copies of its input files.
    internal class Tool
    {
        public readonly string Dir;
        public int ExitCode;
        public string Output;

        private Tool()
        {
            // A new GUID folder per run keeps parallel tests apart. The folders are never deleted.
            Dir = Path.Combine(Path.GetTempPath(), "Db2SystemDesc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
        }

        // Text of a file of Data/.
        public static string Data(string name)
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name));
        }

        // Writes the files (name -> text) and runs the program there with the arguments.
        public static Tool Run(Dictionary<string, string> files, params string[] args)
        {
            // The program runs from the test's build folder. The working directory is the run's
            // folder, so relative file names resolve there.
            return Write(files).Start(AppContext.BaseDirectory, args);
        }

        // Like Run, with a copy of the program's folder in bin/ of the run's folder.
        public static Tool RunCopy(Dictionary<string, string> files, params string[] args)
        {
            Tool tool = Write(files);
            string bin = Path.Combine(tool.Dir, "bin");
            Directory.CreateDirectory(bin);
            // Copies only top-level files, not subfolders.
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory))
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
            return tool.Start(bin, args);
        }

        private static Tool Write(Dictionary<string, string> files)
        {
            Tool tool = new Tool();
            foreach (KeyValuePair<string, string> file in files)
            {
                string path = Path.Combine(tool.Dir, file.Key);
                // Keys may hold a subfolder, like "out/Read.me". For a plain name,
                // GetDirectoryName gives Dir itself.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file.Value);
            }
            return tool;
        }

        private Tool Start(string programDir, string[] args)
        {
            // Uses DOTNET_HOST_PATH when it is set, else "dotnet" found on PATH.
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
            start.ArgumentList.Add(Path.Combine(programDir, "LegacyDb2SystemDescrConverter.dll"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            start.WorkingDirectory = Dir;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                // Reading stderr asynchronously while stdout is read keeps either pipe from
                // filling up and blocking the program.
                var error = process.StandardError.ReadToEndAsync();
                // Stderr text always follows stdout text, so how the two were interleaved is lost.
                Output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                ExitCode = process.ExitCode;
            }
            return this;
        }

        // Runs the program on copies of files of Data/.
        public static Tool RunOn(string[] dataFiles, params string[] args)
        {
            return Run(dataFiles.ToDictionary(f => f, Data), args);
        }

        public bool Exists(string file)
        {
            return File.Exists(Path.Combine(Dir, file));
        }

        // The written ARXML file.
        public XDocument Arxml(string file)
        {
            return XDocument.Load(Path.Combine(Dir, file));
        }

        public string[] Files()
        {
            // Ordinal order puts '.' (0x2E) before '_' (0x5F), so "Body.dbc" sorts before
            // "Body_Engine.arxml".
            return Directory.GetFiles(Dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }
    }

    internal static class ArxmlExtensions
    {
        // The short names of the elements of one kind (local tag name).
        public static List<string> Names(this XDocument doc, string kind)
        {
            // Elements with no direct SHORT-NAME child are dropped. Names come in document order.
            return doc.Descendants().Where(e => e.Name.LocalName == kind)
                .Select(e => e.Elements().FirstOrDefault(c => c.Name.LocalName == "SHORT-NAME"))
                .Where(n => n != null).Select(n => n.Value).ToList();
        }

        // The schema the file names: "<namespace> <xsd file>".
        public static string Schema(this XDocument doc)
        {
            // Throws NullReferenceException if the root has no xsi:schemaLocation.
            return doc.Root.Attribute(XName.Get("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance")).Value;
        }

        // The DV:CompanyName written for a cluster (the maker whose converter made it).
        public static string Company(this XDocument doc, string cluster)
        {
            // Takes the first cluster of any kind with this short name, and throws
            // InvalidOperationException when there is none.
            XElement element = doc.Descendants().First(e => e.Name.LocalName.EndsWith("CLUSTER")
                && e.Elements().Any(c => c.Name.LocalName == "SHORT-NAME" && c.Value == cluster));
            XElement company = element.Descendants().FirstOrDefault(e => (string)e.Attribute("GID") == "DV:CompanyName");
            // Null when no element with GID DV:CompanyName is under the cluster.
            return company == null ? null : company.Value;
        }
    }
}
