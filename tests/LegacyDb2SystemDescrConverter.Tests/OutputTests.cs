/*
 * Checks three output modes of the converter. An extension file passed among the inputs renames
 * clusters and ECUs. The -e switch writes one extract file per flagged ECU next to the combined
 * file. The -p switch writes a port interface catalog to a path derived from -o, in place of the
 * normal ARXML.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Xunit;

namespace LegacyDb2SystemDescrConverter.Tests
{
    // The extension file, ECU extracts and the port catalog.
    public class OutputTests
    {
        [Fact]
        public void ExtensionFile_RenamesClustersAndEcus_AndFiltersFibexChannels()
        {
            // The extension file is passed as an ordinary input after the networks it edits. The
            // result still goes to Vehicle.arxml, named after the first input.
            Tool tool = Tool.RunOn(new[] { "Vehicle.xml", "Body.dbc", "Extension.vsde" }, "Vehicle.xml", "Body.dbc", "Extension.vsde");

            Assert.Equal(0, tool.ExitCode);
            XDocument arxml = tool.Arxml("Vehicle.arxml");
            Assert.Equal(new[] { "Body", "Powertrain" }, arxml.Names("CAN-CLUSTER"));
            Assert.Contains("Motor", arxml.Names("ECU-INSTANCE"));
            Assert.DoesNotContain("Engine", arxml.Names("ECU-INSTANCE"));
        }

        [Theory]
        [InlineData("31")]
        [InlineData("40")]
        public void Extract_WritesOneFilePerEcuFlaggedForExtraction(string release)
        {
            Tool tool = Tool.RunOn(new[] { "Body.dbc", "Door.ldf" }, "-e", "-r", release, "Body.dbc", "Door.ldf");

            Assert.Equal(0, tool.ExitCode);
            // Files lists only top-level files, sorted ordinally. The inputs and the combined file
            // remain, and each extract is named after the first input plus an underscore and the
            // ECU name.
            Assert.Equal(new[] { "Body.arxml", "Body.dbc", "Body_Engine.arxml", "Body_Gateway.arxml", "Door.ldf" }, tool.Files());
            Assert.Contains("Engine", tool.Arxml("Body_Engine.arxml").Names("ECU-INSTANCE"));
        }

        [Fact]
        public void Ports_WritesTheJ1939PortInterfaceCatalog()
        {
            // The empty out/Read.me only makes the out folder exist before the run, because Write
            // creates the parent folders of every file.
            Tool tool = Tool.Run(new Dictionary<string, string> { { "Body.dbc", Tool.Data("Body.dbc") }, { "out/Read.me", "" } },
                "-p", "-r", "00043", "-o", "out/Catalog.arxml", "Body.dbc");

            Assert.Equal(0, tool.ExitCode);
            // With -p no Body.arxml is written. The catalog name is the -o path with .ports
            // inserted before the extension.
            Assert.False(tool.Exists("Body.arxml"));
            XDocument arxml = tool.Arxml("out/Catalog.ports.arxml");
            Assert.Equal(new[] { "PP_EngineStatus", "PP_GatewayCmd" }, arxml.Names("PORT-PROTOTYPE-BLUEPRINT"));
            Assert.Equal(new[] { "PI_EngineStatus", "PI_GatewayCmd" }, arxml.Names("SENDER-RECEIVER-INTERFACE"));
        }
    }
}
