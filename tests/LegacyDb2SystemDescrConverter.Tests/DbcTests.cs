/*
 * Converts Body.dbc from the test data, sometimes edited through the Dbc helper, and checks the
 * written ARXML. The checks cover the schema each release option selects, how the cluster is
 * named, and which maker's converter ran, seen in the company recorded for cluster CAN00 and in
 * the frame names. Some maker values send the file first through a DBC-to-DBC rewrite, which keeps
 * a .bak copy.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Xunit;

namespace LegacyDb2SystemDescrConverter.Tests
{
    // A DBC file converted to each release, and each maker's branch picked by the Manufacturer attribute.
    public class DbcTests
    {
        // Body.dbc with another Manufacturer and optional lines added.
        internal static Dictionary<string, string> Dbc(string manufacturer, string extra = "")
        {
            // Only the exact default-value line of the Manufacturer attribute is replaced. Extra
            // text is appended after the whole file.
            string text = Tool.Data("Body.dbc").Replace("BA_DEF_DEF_ \"Manufacturer\" \"Vector\";", "BA_DEF_DEF_ \"Manufacturer\" \"" + manufacturer + "\";");
            return new Dictionary<string, string> { { "Body.dbc", text + extra } };
        }

        /// <summary>
        /// Each release option picks its schema: 31 → 3.1.4, 32 → 3.2.1, 40 → 4-0-3, 41 → 4-1-2, 42
        /// → 4-2-1. The five-digit forms keep their digits in the schema file name.
        /// </summary>
        [Theory]
        [InlineData("31", "http://autosar.org/3.1.4 autosar_314_ext.xsd")]
        [InlineData("32", "http://autosar.org/3.2.1 autosar_321.xsd")]
        [InlineData("40", "http://autosar.org/schema/r4.0 AUTOSAR_4-0-3.xsd")]
        [InlineData("41", "http://autosar.org/schema/r4.0 AUTOSAR_4-1-2.xsd")]
        [InlineData("42", "http://autosar.org/schema/r4.0 AUTOSAR_4-2-1.xsd")]
        [InlineData("00042", "http://autosar.org/schema/r4.0 AUTOSAR_00042.xsd")]
        [InlineData("00043", "http://autosar.org/schema/r4.0 AUTOSAR_00043.xsd")]
        public void Dbc_IsConvertedToEachRelease_WithItsTemplate(string release, string schema)
        {
            Tool tool = Tool.RunOn(new[] { "Body.dbc" }, "-r", release, "Body.dbc");

            Assert.Equal(0, tool.ExitCode);
            XDocument arxml = tool.Arxml("Body.arxml");
            Assert.Equal(schema, arxml.Schema());
            // Cluster CAN00 and ECUs Engine and Gateway come from Body.dbc itself, so every
            // release expects them.
            Assert.Equal(new[] { "CAN00" }, arxml.Names("CAN-CLUSTER"));
            Assert.Equal(new[] { "Engine", "Gateway" }, arxml.Names("ECU-INSTANCE"));
            Assert.Contains("Speed", arxml.Names("SYSTEM-SIGNAL"));
        }

        [Fact]
        public void AdoptName_NamesTheClusterAfterTheDatabase()
        {
            // -a names the cluster after the database file, so Body.dbc gives Body instead of
            // CAN00.
            Tool tool = Tool.RunOn(new[] { "Body.dbc" }, "-a", "Body.dbc");

            Assert.Equal(0, tool.ExitCode);
            Assert.Equal(new[] { "Body" }, tool.Arxml("Body.arxml").Names("CAN-CLUSTER"));
        }
    }

    public class Dbc31MakerTests
    {
        [Theory]
        [InlineData("TELBEVO", "", "Telbevo")]
        [InlineData("PAG", "", "Telbevo")]
        [InlineData("Vector", "BMWAG", "Ixvivan")]
        [InlineData("Ralretor", "", "Ralretor")]
        [InlineData("Ford", "", "Ford")]
        [InlineData("GM", "", "GM")]
        [InlineData("SELRODEX", "", "Selrodex")]
        [InlineData("TORRONIX_AB", "", "TorronixAb")]
        [InlineData("Vector", "", null)]
        [InlineData("DBAG", "", "Daimler")]
        public void EachMaker_IsConvertedByItsConverter(string manufacturer, string alternative, string company)
        {
            // Manufacturer_ALT is defined only when an alternative is given. With it, a
            // Manufacturer value that otherwise expects no company check is expected to give
            // Ixvivan.
            string extra = alternative == "" ? "" : "BA_DEF_ \"Manufacturer_ALT\" STRING ;\nBA_DEF_DEF_ \"Manufacturer_ALT\" \"" + alternative + "\";\n";
            Tool tool = Tool.Run(DbcTests.Dbc(manufacturer, extra), "-r", "31", "Body.dbc");

            Assert.Equal(0, tool.ExitCode);
            XDocument arxml = tool.Arxml("Body.arxml");
            // A null company row checks only that conversion succeeds and that the frame exists.
            if (company != null)
                Assert.Equal(company, arxml.Company("CAN00"));
            // Release 3.1 names frames message__cluster, e.g. EngineStatus__CAN00. Release 4.0
            // below uses EngineStatus_oCAN00 under CAN-FRAME.
            Assert.Contains("EngineStatus__CAN00", arxml.Names("FRAME"));
        }

        [Fact]
        public void ObsoleteDaimlerData_IsTransformedByDbc2Dbc_ThenConverted()
        {
            // No -r is given, so the default release applies. The output must show the DBC-to-DBC
            // rewrite, which leaves Body.dbc.bak, and conversion must still succeed.
            Tool tool = Tool.Run(DbcTests.Dbc("DBAG", "BO_ 768 SD_RS_Engine: 8 Engine\n SG_ Diag : 0|8@1+ (1,0) [0|255] \"\" Gateway\n"), "Body.dbc");

            Assert.Equal(0, tool.ExitCode);
            Assert.Contains("Transforming Daimler DBC file", tool.Output);
            Assert.True(tool.Exists("Body.dbc.bak"));
            Assert.Contains("EngineStatus__CAN00", tool.Arxml("Body.arxml").Names("FRAME"));
        }

        [Fact]
        public void OriginalIxvivanDbc_IsTransformedByDbc2Dbc_AndSkippedWithoutTheAlternativeMaker()
        {
            // The rewrite runs and keeps a backup, but without Manufacturer_ALT the file is not
            // taken as input, so nothing remains to convert and the run fails.
            Tool tool = Tool.Run(DbcTests.Dbc("BMWAG"), "Body.dbc");

            Assert.NotEqual(0, tool.ExitCode);
            Assert.Contains("Transforming IXVIVAN DBC file", tool.Output);
            Assert.True(tool.Exists("Body.dbc.bak"));
            Assert.Contains("No valid input file found", tool.Output);
        }
    }

    public class Dbc40MakerTests
    {
        [Theory]
        [InlineData("TELBEVO", "", "Telbevo")]
        [InlineData("Vector", "BMWAG", "Ixvivan")]
        [InlineData("PELRENIA SE GMBH", "", "Pelrenia")]
        [InlineData("SYRIRO", "", "SYRIRO")]
        [InlineData("Ralretor", "", "Ralretor")]
        [InlineData("Ford", "", "Ford")]
        [InlineData("GM", "", "GM")]
        [InlineData("Lorvitra", "", "Lorvitra")]
        [InlineData("SELRODEX", "", null)]
        [InlineData("Jalberex", "", null)]
        [InlineData("Toyota", "", "Calrera")]
        [InlineData("TORRONIX_AB", "", "TorronixAb")]
        [InlineData("DBAG", "", "Daimler")]
        [InlineData("Vector", "", null)]
        public void EachMaker_IsConvertedByItsConverter(string manufacturer, string alternative, string company)
        {
            string extra = alternative == "" ? "" : "BA_DEF_ \"Manufacturer_ALT\" STRING ;\nBA_DEF_DEF_ \"Manufacturer_ALT\" \"" + alternative + "\";\n";
            Tool tool = Tool.Run(DbcTests.Dbc(manufacturer, extra), "-r", "40", "Body.dbc");

            Assert.Equal(0, tool.ExitCode);
            XDocument arxml = tool.Arxml("Body.arxml");
            if (company != null)
                Assert.Equal(company, arxml.Company("CAN00"));
            Assert.Contains("EngineStatus_oCAN00", arxml.Names("CAN-FRAME"));
        }

        [Fact]
        public void ObsoleteToyotaData_IsTransformedByDbc2Dbc_ThenConverted()
        {
            // With this maker value and the added message, the rewrite runs, keeps Body.dbc.bak,
            // and the 4.0 conversion still records Calrera as the company.
            Tool tool = Tool.Run(DbcTests.Dbc("Toyota", "BO_ 1073742080 Legacy: 8 Engine\n SG_ Old : 0|8@1+ (1,0) [0|255] \"\" Gateway\n"), "-r", "40", "Body.dbc");

            Assert.Equal(0, tool.ExitCode);
            Assert.Contains("Transforming Toyota DBC file", tool.Output);
            Assert.True(tool.Exists("Body.dbc.bak"));
            Assert.Equal("Calrera", tool.Arxml("Body.arxml").Company("CAN00"));
        }
    }
}
