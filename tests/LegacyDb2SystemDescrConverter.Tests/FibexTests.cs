/*
 * Converts Vehicle.xml, a FIBEX file from the test data, after the Fibex helper sets its version,
 * extra root attributes and a leading comment. The tests check that the converter matching the
 * release, the FIBEX version and the maker marks is the one that runs. FIBEX+ files, recognised by
 * their schema location, are first passed to an outside converter.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Xunit;

namespace LegacyDb2SystemDescrConverter.Tests
{
    // FIBEX files of each version and maker, and FIBEX+ files handed to the outside converter.
    public class FibexTests
    {
        internal static Dictionary<string, string> Fibex(string version, string attributes = "", string comment = "")
        {
            // The attributes go in front of VERSION on the same element and the comment in front
            // of <fx:PROJECT, so both edits need those exact texts in Vehicle.xml.
            string text = Tool.Data("Vehicle.xml").Replace("VERSION=\"3.1.0\"", attributes + "VERSION=\"" + version + "\"")
                .Replace("<fx:PROJECT", comment + "<fx:PROJECT");
            return new Dictionary<string, string> { { "Vehicle.xml", text } };
        }

        /// <summary>
        /// Adds an ixvivan namespace declaration to the root element. The rows expecting Ixvivan
        /// pass it.
        /// </summary>
        private const string Ixvivan = "xmlns:ixvivan=\"http://www.example.com/ixvivan\" ";

        /// <summary>
        /// Release 3.x rows expect FRAME elements and 4.0 rows expect CAN-FRAME. Version 2.0.1
        /// appears only with release 31, since release 40 rejects it below.
        /// </summary>
        [Theory]
        [InlineData("31", "2.0.1", "", "", "FRAME", null)]
        [InlineData("31", "2.0.1", Ixvivan, "", "FRAME", "Ixvivan")]
        [InlineData("31", "3.1.0", "", "", "FRAME", null)]
        [InlineData("32", "3.1.0", Ixvivan, "", "FRAME", "Ixvivan")]
        [InlineData("31", "3.0.0", "", "<!-- Audi AG -->", "FRAME", "Telbevo")]
        [InlineData("40", "3.1.0", "", "", "CAN-FRAME", null)]
        [InlineData("40", "4.1.2", "", "", "CAN-FRAME", null)]
        [InlineData("40", "3.1.1", Ixvivan, "", "CAN-FRAME", "Ixvivan")]
        [InlineData("40", "3.0.0", "", "<!-- Audi AG -->", "CAN-FRAME", "Telbevo")]
        public void Fibex_IsConvertedByTheConverterOfItsVersionAndMaker(string release, string version, string attributes, string comment, string frameKind, string company)
        {
            Tool tool = Tool.Run(Fibex(version, attributes, comment), "-r", release, "Vehicle.xml");

            Assert.Equal(0, tool.ExitCode);
            Assert.Contains("Fibex version: " + version, tool.Output);
            XDocument arxml = tool.Arxml("Vehicle.arxml");
            Assert.Equal(new[] { "Body", "Chassis" }, arxml.Names("CAN-CLUSTER"));
            Assert.Contains("Status", arxml.Names(frameKind));
            // When company is null, Company must return null for cluster Body.
            Assert.Equal(company, arxml.Company("Body"));
        }

        [Fact]
        public void UnsupportedVersion_IsNotConverted()
        {
            Tool tool = Tool.Run(Fibex("2.0.1"), "-r", "40", "Vehicle.xml");

            Assert.NotEqual(0, tool.ExitCode);
            Assert.Contains("Fibex version 2.0.1 is not supported", tool.Output);
            Assert.False(tool.Exists("Vehicle.arxml"));
        }

        [Fact]
        public void FibexPlus_IsHandedToTheOutsideConverter_AndSkippedWhenItStaysFibexPlus()
        {
            // No -r is given. The schema location marks the file as FIBEX+, so it is backed up as
            // Vehicle.xml.bak and handed on. Since the result is still FIBEX+, it is skipped and
            // no valid input remains.
            Tool tool = Tool.Run(Fibex("3.1.0", "xsi:schemaLocation=\"http://www.asam.net/xml/fbx fibexplus.xsd\" "), "Vehicle.xml");

            Assert.NotEqual(0, tool.ExitCode);
            Assert.Contains("Converting Fibex+ to Fibex 3.0", tool.Output);
            Assert.True(tool.Exists("Vehicle.xml.bak"));
            Assert.Contains("No valid input file found", tool.Output);
        }
    }
}
