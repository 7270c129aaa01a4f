/*
 * Runs the built converter on LDF input and checks the ARXML it writes. The checks cover cluster,
 * frame and ECU names, and which maker's branch converted a cluster, read back from the company
 * value written for that cluster. One test checks that an ECU on both a CAN and a LIN network gets
 * a gateway. Each test starts a fresh process in its own new temporary folder, so the tests share
 * no files.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Xunit;

namespace LegacyDb2SystemDescrConverter.Tests
{
    // LDF files, their makers' branches (picked from the file's comment or a Ralretor DBC before them)
    // and the gateway of an ECU on a CAN and a LIN network.
    public class LdfTests
    {
        [Theory]
        [InlineData("31", "FRAME", "DoorStatus__Door")]
        [InlineData("40", "LIN-UNCONDITIONAL-FRAME", "DoorStatus_oDoor")]
        public void Ldf_IsConverted_WithTheClusterNamedFromItsComment(string release, string frameKind, string frame)
        {
            // The release argument changes which element kind holds the frames and the frame's
            // short name, so both are passed in per case.
            Tool tool = Tool.RunOn(new[] { "Door.ldf" }, "-r", release, "Door.ldf");

            Assert.Equal(0, tool.ExitCode);
            XDocument arxml = tool.Arxml("Door.arxml");
            Assert.Equal(new[] { "Door" }, arxml.Names("LIN-CLUSTER"));
            Assert.Contains(frame, arxml.Names(frameKind));
            Assert.Equal(new[] { "DoorLeft", "Gateway" }, arxml.Names("ECU-INSTANCE"));
        }

        [Theory]
        [InlineData("31", "/* Ersteller: Audi AG */", "Telbevo")]
        [InlineData("40", "/* Ersteller: Audi AG */", "Telbevo")]
        [InlineData("40", "/* DaVinci Network Designer */", "TorronixAb")]
        public void MakerNamedInTheComment_PicksItsConverter(string release, string comment, string company)
        {
            // The maker comment is put in front of the normal Door.ldf text as its first line.
            // Only that comment differs between the cases, so it alone decides the company
            // expected for the Door cluster.
            Tool tool = Tool.Run(new Dictionary<string, string> { { "Door.ldf", comment + "\n" + Tool.Data("Door.ldf") } }, "-r", release, "Door.ldf");

            Assert.Equal(0, tool.ExitCode);
            Assert.Equal(company, tool.Arxml("Door.arxml").Company("Door"));
        }

        [Theory]
        [InlineData("31")]
        [InlineData("40")]
        public void LdfAfterARalretorDbc_IsConvertedByTheRalretorConverter(string release)
        {
            // The DBC set built by DbcTests.Dbc is listed before the LDF on the command line. The
            // LDF has no maker comment of its own, so the company for Door must come from the DBC
            // before it.
            Dictionary<string, string> files = DbcTests.Dbc("Ralretor");
            files.Add("Door.ldf", Tool.Data("Door.ldf"));
            Tool tool = Tool.Run(files, "-r", release, "Body.dbc", "Door.ldf");

            Assert.Equal(0, tool.ExitCode);
            // The output is named after the first input, so Body.arxml holds the LIN cluster as
            // well.
            Assert.Equal("Ralretor", tool.Arxml("Body.arxml").Company("Door"));
        }

        [Fact]
        public void EcuOnADbcAndAnLdf_GetsAGateway()
        {
            // No release argument is passed, so this case runs with the program's default release.
            Tool tool = Tool.RunOn(new[] { "Body.dbc", "Door.ldf" }, "Body.dbc", "Door.ldf");

            Assert.Equal(0, tool.ExitCode);
            XDocument arxml = tool.Arxml("Body.arxml");
            Assert.Equal(new[] { "Gateway" }, arxml.Names("GATEWAY"));
            Assert.Equal(new[] { "CAN00" }, arxml.Names("CAN-CLUSTER"));
            Assert.Equal(new[] { "Door" }, arxml.Names("LIN-CLUSTER"));
        }
    }
}
