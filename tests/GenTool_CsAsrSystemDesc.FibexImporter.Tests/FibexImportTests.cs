/*
 * Imports small FIBEX files from the Data folder next to the test assembly into the shared
 * SystemManager. The tests then check what the import filled in: the version, the flags, the
 * cluster–channel–frame–PDU–signal–coding chain, and the lists of unknown, unresolved and
 * ambiguous elements. Each import adds to the same instance, so the model is cleared before each
 * test and between two imports in one test.
 */
using System;
using System.IO;
using System.Linq;
using GenTool_CsAsrSystemDesc.FibexImporter;
using GenTool_CsAsrSystemDesc.FibexModel;
using Xunit;

namespace GenTool_CsAsrSystemDesc.FibexImporter.Tests
{
    // SystemManager is a singleton: tests touching it never run in parallel.
    [CollectionDefinition("SystemManager", DisableParallelization = true)]
    public class SystemManagerCollection
    {
    }

    [Collection("SystemManager")]
    public class FibexImportTests
    {
        private readonly SystemManager sm = SystemManager.Instance;

        public FibexImportTests()
        {
            // xUnit creates a new object for each test, so this Clear runs before every test and
            // no elements from an earlier import remain.
            sm.Clear();
        }

        private void Import(string file)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Data", file);
            // If Execute returns false, the test fails before any model assertion runs.
            Assert.True(ImportManager.Instance.GetFibexImportCommand(path, sm).Execute());
        }

        [Fact]
        public void Can31FileFillsTheModel()
        {
            Import("Can31.xml");

            Assert.Equal("3.1.0", sm.Version);
            Assert.Empty(sm.UnknownElements);
            Assert.Empty(sm.UnresolvedElements);
            Assert.Empty(sm.AmbiguousElements);

            // Assert.Single checks the count is one and returns the element, so the later
            // Assert.Same calls compare real objects from the model.
            ICluster cluster = Assert.Single(sm.Clusters);
            Assert.True(cluster.CAN);
            Assert.Equal("CAN", cluster.Protocol);
            Assert.Equal(500000, cluster.Speed);
            IChannel channel = Assert.Single(sm.Channels);
            Assert.Same(channel, Assert.Single(cluster.Channels));

            IFrame frame = Assert.Single(sm.Frames);
            IPdu pdu = Assert.Single(sm.Pdus);
            ISignal signal = Assert.Single(sm.Signals);
            ICoding coding = Assert.Single(sm.Codings);

            IFrameTriggering triggering = Assert.Single(channel.FrameTriggerings);
            Assert.Same(frame, triggering.Frame);
            // The repeating time range keeps its ISO 8601 duration text as read: PT0.1S is 0.1 s.
            Assert.Equal("PT0.1S", Assert.Single(triggering.CyclicTimings).RepeatingTimeRange.Value);

            IECU ecu = Assert.Single(sm.ECUs);
            Assert.Equal("Gateway", ecu.ShortName);
            IConnector connector = Assert.Single(ecu.Connectors);
            Assert.Same(Assert.Single(ecu.Controllers), connector.Controller);
            Assert.Same(triggering, Assert.Single(connector.OutputPorts).FrameTriggering);

            Assert.Same(pdu, Assert.Single(frame.PduInstances).Pdu);
            Assert.Same(signal, Assert.Single(pdu.SignalInstances).Signal);
            Assert.Same(coding, signal.Coding);
            Assert.Equal(0.0, signal.DefaultValue);

            Assert.Equal(16, coding.BitLength);
            // Rational coefficients give phys = (n0 + n1·raw) / d0, here (0 + 0.01·raw) / 1, so a
            // raw value of 1234 reads as 12.34.
            ICompuRationalCoeffs coeffs = Assert.Single(Assert.Single(coding.CompuMethods).CompuScales).CompuRationalCoeffs;
            Assert.Equal(new[] { 0.0, 0.01 }, coeffs.CompuNumerator);
            Assert.Equal(new[] { 1.0 }, coeffs.CompuDenominator);
        }

        [Fact]
        public void ReferenceToMissingElementIsUnresolved()
        {
            Import("MissingCoding.xml");

            // The single entry's key carries the ID that was referred to, and its value names the
            // element kind being looked for.
            var unresolved = Assert.Single(sm.UnresolvedElements);
            Assert.Equal("CODING", unresolved.Value);
            Assert.Equal("COD_MISSING", unresolved.Key.ID);
        }

        [Fact]
        public void RootElementSetsVersionAndFlags()
        {
            Import("Can31.xml");
            Assert.False(sm.IXVIVAN);
            Assert.False(sm.TELBEVO);

            // Cleared first, so the second file's version and flags are read into an empty model
            // rather than on top of the first file's.
            sm.Clear();
            Import("Ixvivan.xml");
            Assert.Equal("4.1.1", sm.Version);
            Assert.True(sm.IXVIVAN);
            Assert.True(sm.TELBEVO);
        }
    }
}
