using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// The models' SystemManagers are one instance per run: the tests share them and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GenTool_CsAsrSystemDesc.Exporter.Tests
{
    // Reads a written ARXML file as a map of AUTOSAR paths ("/Package/Element/...") to elements.
    internal class Arxml
    {
        public readonly XDocument Doc;
        public readonly Dictionary<string, XElement> Paths = new Dictionary<string, XElement>();

        public Arxml(string file)
        {
            Doc = XDocument.Load(file);
            foreach (XElement e in Doc.Descendants())
            {
                string path = PathOf(e);
                // The first element found for a path wins, and later ones with the same path are
                // ignored.
                if (path != null && !Paths.ContainsKey(path))
                    Paths.Add(path, e);
            }
        }

        private static string PathOf(XElement e)
        {
            if (ShortName(e) == null)
                return null;
            // Elements without SHORT-NAME, such as the ELEMENTS container, add nothing. Package
            // "Cluster" holding CAN-CLUSTER "Can1" gives "/Cluster/Can1".
            return "/" + string.Join("/", e.AncestorsAndSelf().Reverse().Select(ShortName).Where(n => n != null));
        }

        private static string ShortName(XElement e)
        {
            XElement name = e.Elements().FirstOrDefault(c => c.Name.LocalName == "SHORT-NAME");
            return name == null ? null : name.Value;
        }

        public string Kind(string path)
        {
            XElement e;
            return Paths.TryGetValue(path, out e) ? e.Name.LocalName : null;
        }

        // The reference targets that name no element of the file.
        public List<string> UnresolvedReferences()
        {
            // A reference is a leaf element whose name ends in REF, and its text must equal a path
            // exactly.
            return Doc.Descendants().Where(e => e.Name.LocalName.EndsWith("REF") && !e.HasElements)
                .Select(e => e.Value).Where(v => !Paths.ContainsKey(v)).ToList();
        }

        public static string TempDir()
        {
            // Each call makes a fresh random directory, so tests never overwrite each other's
            // files; the directory is not deleted.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
