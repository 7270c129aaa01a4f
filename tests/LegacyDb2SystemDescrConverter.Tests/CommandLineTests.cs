/*
 * Runs the converter through the Tool helper and checks its exit code, its printed output and the
 * files it leaves behind. The cases are help, an unknown option, inputs it cannot use, options
 * read from a config file, and version text picked up from a Components folder beside the program.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace LegacyDb2SystemDescrConverter.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void Help_PrintsTheUsage()
        {
            // -h alone exits with 0 and prints the usage, which lists --release.
            Tool tool = Tool.RunOn(new string[0], "-h");

            Assert.Equal(0, tool.ExitCode);
            Assert.Contains("Usage: LegacyDb2SystemDescrConverter", tool.Output);
            Assert.Contains("--release", tool.Output);
        }

        [Fact]
        public void UnknownOption_PrintsInvalidCommandLineWithTheUsage_AndFails()
        {
            Tool tool = Tool.RunOn(new[] { "Body.dbc" }, "-x", "Body.dbc");

            Assert.NotEqual(0, tool.ExitCode);
            Assert.Contains("Unknown command line option 'x'", tool.Output);
            Assert.Contains("Invalid command line", tool.Output);
            Assert.Contains("Usage: LegacyDb2SystemDescrConverter", tool.Output);
            // The command line is rejected before any conversion, so no ARXML is written for the
            // given input.
            Assert.False(tool.Exists("Body.arxml"));
        }

        [Theory]
        [InlineData("Body.txt", "File Body.txt has unknown format")]
        [InlineData("Missing.dbc", "File Missing.dbc not found")]
        [InlineData(null, "No valid input file found")]
        public void InputOfNoKnownKind_OrNone_Fails(string input, string message)
        {
            // Only Body.txt exists. Missing.dbc is therefore absent, and the null row passes no
            // argument at all.
            Tool tool = Tool.Run(new Dictionary<string, string> { { "Body.txt", "text" } }, input == null ? new string[0] : new[] { input });

            Assert.NotEqual(0, tool.ExitCode);
            Assert.Contains(message, tool.Output);
        }

        [Fact]
        public void OptionsAndInputs_AreReadFromAConfigFileGivenAsFirstArgument()
        {
            // Each line of the config holds one option or input. -r 42 selects the 4.2.1 schema,
            // and -e leads to Body_Engine.arxml beside Body.arxml.
            Tool tool = Tool.Run(new Dictionary<string, string> { { "Body.dbc", Tool.Data("Body.dbc") }, { "Conv.config", "-r 42\n-e\nBody.dbc\n" } },
                "Conv.config");

            Assert.Equal(0, tool.ExitCode);
            Assert.Equal("http://autosar.org/schema/r4.0 AUTOSAR_4-2-1.xsd", tool.Arxml("Body.arxml").Schema());
            Assert.True(tool.Exists("Body_Engine.arxml"));
        }

        [Fact]
        public void VersionInfoInComponentsBesideTheProgramFolder_ShowsInThePrologAndTheArxmlHeader()
        {
            // RunCopy lets a Components folder sit beside the program. Its version text must show
            // both in the console output and in the first XML comment of Body.arxml.
            Tool tool = Tool.RunCopy(new Dictionary<string, string> { { "Body.dbc", Tool.Data("Body.dbc") }, { "Door.ldf", Tool.Data("Door.ldf") },
                { "Components/version.info", Tool.Data("version.info") } }, "-r", "40", "Body.dbc", "Door.ldf");

            Assert.Equal(0, tool.ExitCode);
            Assert.Contains("Licensed for CBD1800042, release D07", tool.Output);
            Assert.Contains("Licensed for CBD1800042, release D07", tool.Arxml("Body.arxml").Nodes().OfType<XComment>().First().Value);
        }
    }
}
