/*
 * Checks SystemManager behaviour through its public factories: the release flags each
 * CreateInstance variant sets, that later creations reuse the first manager, that a repeated name
 * is refused on create, case-insensitive ECU lookup, how RegisterEcu spreads to referenced types,
 * gateway derivation and the default bytes of an IPdu mapping. The singleton is the only shared
 * state, so every test first goes through Reset, usually via Create. The Channel helper builds the
 * controller, connector and CAN channel that the PDU triggerings hang on.
 */
using System;
using System.Reflection;
using GenTool_CsAsrSystemDesc.Model40;
using Xunit;

namespace GenTool_CsAsrSystemDesc.Model40.Tests
{
    // SystemManager is a process-wide singleton; every test starts from a fresh one.
    public class SystemManagerTests
    {
        private static void Reset()
        {
            // Clears the private static field so the next CreateInstance builds a new manager;
            // without this every test would get the first manager ever made. If the field were
            // renamed, GetField would return null and this line would throw.
            typeof(SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Any release string not matched below, "00043" included, falls to the 00043 factory.
        /// </summary>
        private static SystemManager Create(string release)
        {
            Reset();
            switch (release)
            {
                case "40": return SystemManager.CreateInstance40("System", "Sys", "", 0, "Tool", "1.0");
                case "41": return SystemManager.CreateInstance41("System", "Sys", "", 0, "Tool", "1.0");
                case "42": return SystemManager.CreateInstance42("System", "Sys", "", 0, "Tool", "1.0");
                case "00042": return SystemManager.CreateInstance00042("System", "Sys", "", 0, "Tool", "1.0");
                default: return SystemManager.CreateInstance00043("System", "Sys", "", 0, "Tool", "1.0");
            }
        }

        /// <summary>
        /// The last two flags are the range flags: per the rows, AR41_00043 is set for 41 and every
        /// later release, AR42_00043 for 42 and later.
        /// </summary>
        [Theory]
        [InlineData("40", true, false, false, false, false, false, false)]
        [InlineData("41", false, true, false, false, false, true, false)]
        [InlineData("42", false, false, true, false, false, true, true)]
        [InlineData("00042", false, false, false, true, false, true, true)]
        [InlineData("00043", false, false, false, false, true, true, true)]
        public void CreateInstanceSetsTheReleaseFlags(string release, bool ar40, bool ar41, bool ar42, bool ar00042, bool ar00043, bool ar41_00043, bool ar42_00043)
        {
            SystemManager sm = Create(release);
            // Comparing two arrays makes a failure report all seven flags at once, not just the
            // first mismatch.
            Assert.Equal(new[] { ar40, ar41, ar42, ar00042, ar00043, ar41_00043, ar42_00043 },
                new[] { sm.AR40, sm.AR41, sm.AR42, sm.AR00042, sm.AR00043, sm.AR41_00043, sm.AR42_00043 });
        }

        [Fact]
        public void ASecondCreateInstanceKeepsTheFirstRelease()
        {
            SystemManager first = Create("40");
            // Different names and release are passed, yet the existing manager comes back
            // unchanged and keeps its release 40 flags.
            SystemManager second = SystemManager.CreateInstance42("Other", "Other", "", 1, "T", "2");
            Assert.Same(first, second);
            Assert.True(second.AR40);
            Assert.False(second.AR42_00043);
        }

        [Fact]
        public void CreateRefusesAKnownNameAndFramesAreToldApartBySuffix()
        {
            SystemManager sm = Create("41");
            ICanFrame a = sm.CreateCanFrame("Frames", "F", "_A", "", 8);
            Assert.NotNull(a);
            // Same name and suffix a second time returns null instead of a second frame.
            Assert.Null(sm.CreateCanFrame("Frames", "F", "_A", "", 8));
            ICanFrame b = sm.CreateCanFrame("Frames", "F", "_B", "", 8);
            Assert.NotNull(b);
            Assert.Same(b, sm.GetCanFrame("F", "_B"));
            // Only "_A" and "_B" exist, so lookup with an empty suffix finds nothing; the suffix
            // is part of the key.
            Assert.Null(sm.GetCanFrame("F", ""));
            Assert.NotNull(sm.CreateCanCluster("Clusters", "Can", ""));
            // Unlike frames, a cluster with a known name is refused even with a different suffix.
            Assert.Null(sm.CreateCanCluster("Clusters", "Can", "other"));
        }

        [Fact]
        public void EcuInstancesIgnoreCaseAndFallBackToAddedOnes()
        {
            SystemManager sm = Create("40");
            IEcuInstance ecu = sm.CreateEcuInstance("ECUs", "Ecu", "");
            // "ECU" differs from "Ecu" only in case and is still refused.
            Assert.Null(sm.CreateEcuInstance("ECUs", "ECU", ""));
            Assert.Same(ecu, sm.GetEcuInstance("ecu"));

            // After Reset, sm stays usable as an ordinary object while other becomes the new
            // singleton, which lets these ECUs come from another manager.
            Reset();
            SystemManager other = SystemManager.CreateInstance40("x", "x", "", 0, "", "");
            IEcuInstance foreign = other.CreateEcuInstance("ECUs", "Remote", "");
            IEcuInstance shadow = other.CreateEcuInstance("ECUs", "Ecu", "");
            sm.AddEcuInstance("Remote", foreign);
            sm.AddEcuInstance("Ecu", shadow);
            // An added ECU is found by name, again ignoring case.
            Assert.Same(foreign, sm.GetEcuInstance("REMOTE"));
            // The ECU created in sm wins over the added one with the same name, and EcuInstances
            // below lists only created ECUs.
            Assert.Same(ecu, sm.GetEcuInstance("Ecu"));
            Assert.Single(sm.EcuInstances);
        }

        [Fact]
        public void RegisterEcuOnASignalReachesItsTypesOnce()
        {
            SystemManager sm = Create("42");
            IEcuInstance ecu = sm.CreateEcuInstance("ECUs", "Ecu", "");
            IPhysicalDimension dim = sm.CreatePhysicalDimension("Dims", "Speed", "", 1, null, -1, null, null, null, null);
            IUnit unit = sm.CreateUnit("Units", "Kmh", "", "km/h", 1, 0, dim);
            ICompuMethod cm = sm.CreateCompuMethod("Cms", "CmSpeed", "", unit);
            ISwBaseType baseType = sm.CreateSwBaseType("Types", "UInt8", "", 8, null, null);
            ISystemSignal sysSig = sm.CreateSystemSignal("Signals", "Speed", "", false, cm, null, unit);
            IISignal sig = sm.CreateISignal("ISignals", "Speed", "", "", DataTypePolicy.Legacy, 0, null, 8, baseType, cm, null, unit, sysSig);

            // The second call must not add a duplicate; each type the signal refers to (base type,
            // compu method, unit, system signal) is expected to receive the ECU once too.
            sig.RegisterEcu(ecu);
            sig.RegisterEcu(ecu);

            Assert.Equal(new[] { ecu }, sig.RegisteredEcus);
            Assert.Equal(new[] { ecu }, baseType.RegisteredEcus);
            Assert.Equal(new[] { ecu }, cm.RegisteredEcus);
            Assert.Equal(new[] { ecu }, unit.RegisteredEcus);
            Assert.Equal(new[] { ecu }, sysSig.RegisteredEcus);
        }

        [Fact]
        public void DeriveGatewayMapsARoutedPduFromTheReceivingToTheSendingChannel()
        {
            SystemManager sm = Create("40");
            IEcuInstance ecu = sm.CreateEcuInstance("ECUs", "Gw", "");
            IISignalIPdu pdu = sm.CreateISignalIPdu("Pdus", "P", "", "", 8, 0);
            // Both triggerings below reference this one PDU.
            pdu.RoutingSignature = "P";
            IPduTriggering rx = Channel(sm, ecu, "A").CreatePduTriggering("P_A", "", pdu);
            IPduTriggering tx = Channel(sm, ecu, "B").CreatePduTriggering("P_B", "", pdu);
            // The connectors exist because Channel created "Conn" + name on the same ECU.
            rx.AddIPduPort(ecu.GetCanCommunicationConnector("ConnA").CreateIPduPort("In", "", CommunicationDirection.In));
            tx.AddIPduPort(ecu.GetCanCommunicationConnector("ConnB").CreateIPduPort("Out", "", CommunicationDirection.Out));

            IGateway gateway = sm.CreateGateway("Gateway", "Gw", "", ecu);
            // The expected single mapping runs from the triggering with the In port to the one
            // with the Out port.
            ecu.DeriveGateway(gateway);

            IIPduMapping mapping = Assert.Single(gateway.IPduMappings);
            Assert.Same(rx, mapping.SourceIPdu);
            Assert.Same(tx, mapping.TargetIPdu);
        }

        [Fact]
        public void IPduMappingDefaultValueHoldsTheInitValuesOfMotorolaAndIntelSignals()
        {
            SystemManager sm = Create("40");
            IEcuInstance ecu = sm.CreateEcuInstance("ECUs", "Gw", "");
            // Six bytes, one for each expected value below.
            IISignalIPdu pdu = sm.CreateISignalIPdu("Pdus", "P", "", "", 6, 0);
            IPduTriggering triggering = Channel(sm, ecu, "A").CreatePduTriggering("P_A", "", pdu);
            // Motorola: the start position is the most significant bit, 0x0102 fills bytes 0 and 1
            IISignal motorola = sm.CreateISignal("ISignals", "M", "", "", DataTypePolicy.Legacy, 0x0102, null, 16, null, null, null, null, sm.CreateSystemSignal("Signals", "M", "", false, null, null, null));
            pdu.CreateISignalToIPduMapping("M", "", motorola, ByteOrder.MostSignificantByteFirst, 7, null);
            IISignal intel = sm.CreateISignal("ISignals", "I", "", "", DataTypePolicy.Legacy, 0x0304, null, 16, null, null, null, null, sm.CreateSystemSignal("Signals", "I", "", false, null, null, null));
            pdu.CreateISignalToIPduMapping("I", "", intel, ByteOrder.MostSignificantByteLast, 16, null);
            // -2 in 4 bits is 1110, in byte 4 (Intel) and byte 5 (Motorola); the bits above the signals' length stay 0
            IISignal negativeIntel = sm.CreateISignal("ISignals", "NI", "", "", DataTypePolicy.Legacy, -2, null, 4, null, null, null, null, sm.CreateSystemSignal("Signals", "NI", "", false, null, null, null));
            pdu.CreateISignalToIPduMapping("NI", "", negativeIntel, ByteOrder.MostSignificantByteLast, 32, null);
            IISignal negativeMotorola = sm.CreateISignal("ISignals", "NM", "", "", DataTypePolicy.Legacy, -2, null, 4, null, null, null, null, sm.CreateSystemSignal("Signals", "NM", "", false, null, null, null));
            pdu.CreateISignalToIPduMapping("NM", "", negativeMotorola, ByteOrder.MostSignificantByteFirst, 47, null);

            // Source and target are the same triggering here; only the computed default bytes are
            // checked.
            IIPduMapping mapping = sm.CreateGateway("Gateway", "Gw", "", ecu).CreateIPduMapping(triggering, triggering, true);

            // Intel 0x0304 starting at bit 16 puts its low byte first: byte 2 is 0x04, byte 3 is
            // 0x03. Motorola -2 starting at bit 47, the top bit of byte 5, fills bits 47 to 44,
            // the upper nibble, giving 0xE0.
            Assert.Equal(new[] { 0x01, 0x02, 0x04, 0x03, 0x0E, 0xE0 }, mapping.TargetDefaultValue);
        }

        /// <summary>
        /// Each call needs a distinct name: a cluster with a known name makes CreateCanCluster
        /// return null, and the chained calls would then throw.
        /// </summary>
        private static ICanPhysicalChannel Channel(SystemManager sm, IEcuInstance ecu, string name)
        {
            ICanCommunicationController controller = ecu.CreateCanCommunicationController("Ctrl" + name, "");
            ecu.CreateCanCommunicationConnector("Conn" + name, "", controller);
            return sm.CreateCanCluster("Clusters", "Can" + name, "").CreateCanClusterVariant("CAN", "").CreateCanPhysicalChannel("Ch" + name, "");
        }
    }
}
