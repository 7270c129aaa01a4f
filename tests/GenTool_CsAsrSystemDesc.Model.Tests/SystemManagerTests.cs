/*
 * Calls the release 3.x SystemManager directly and checks several behaviours. The first system is
 * returned on later create calls, and names clash by name plus suffix and case-insensitively for
 * ECUs. Registering an ECU spreads to the element's dependencies. A gateway is derived from an
 * ECU's ports, and a PDU mapping's default bytes come from its signals' init values. Every test
 * gets the same instance, and a repeated name makes a create call return null, so each test uses
 * names no other test uses (F1, EcuReg, CanGw and so on).
 */
using GenTool_CsAsrSystemDesc.Model;
using Xunit;

namespace GenTool_CsAsrSystemDesc.Model.Tests
{
    // SystemManager is one instance per run: every test asks for it the way Convert31 does.
    public class SystemManagerTests
    {
        /// <summary>
        /// After the first call in a run, these arguments no longer matter, since the existing
        /// system comes back.
        /// </summary>
        private static SystemManager System31()
        {
            return SystemManager.CreateInstance31("VehicleProject", "Sys", "", null, "tool", "1.0");
        }

        [Fact]
        public void CreateInstanceReturnsTheFirstSystemOnLaterCalls()
        {
            SystemManager first = System31();
            // A 3.2 request with other names still yields the first system, which is still flagged
            // as 3.1.
            SystemManager second = SystemManager.CreateInstance32("Other", "Other", "", null, "tool", "1.0");

            Assert.Same(first, second);
            Assert.True(second.AR31);
            Assert.False(second.AR32);
        }

        [Fact]
        public void CreateOfAnExistingNameReturnsNullAndGetReturnsTheFirst()
        {
            SystemManager sm = System31();
            IFrame frame = sm.CreateFrame("Frame", "F1", "_A", "", 8);

            // Same name and suffix, so the create returns null and the first frame, with length 8,
            // stays in place.
            Assert.Null(sm.CreateFrame("Frame", "F1", "_A", "", 4));
            Assert.Same(frame, sm.GetFrame("F1", "_A"));
            Assert.Equal(8, sm.GetFrame("F1", "_A").Length);
            // the suffix is part of the name
            Assert.NotNull(sm.CreateFrame("Frame", "F1", "_B", "", 8));
        }

        [Fact]
        public void EcuNamesCompareCaseInsensitively()
        {
            SystemManager sm = System31();
            IEcuInstance ecu = sm.CreateEcuInstance("ECU", "EcuCase", "");

            // Differs only in case, so it counts as the same ECU name and nothing is created.
            Assert.Null(sm.CreateEcuInstance("ECU", "ECUCASE", ""));
            Assert.Same(ecu, sm.GetEcuInstance("ECU", "ecucase"));
        }

        [Fact]
        public void RegisterEcuReachesWhatTheElementDependsOnOnce()
        {
            SystemManager sm = System31();
            IEcuInstance ecu = sm.CreateEcuInstance("ECU", "EcuReg", "");
            ICompuInternalToPhys compu = sm.CreateCompuInternalToPhys("DataType", "CmReg", "", null);
            IIntegerType type = sm.CreateIntegerType("DataType", "TReg", "", compu, null, 0, 255);
            ISystemSignal systemSignal = sm.CreateSystemSignal("Signal", "SReg", "", type, null, 8);
            IISignal iSignal = sm.CreateISignal("ISignal", "SReg", "", "", systemSignal);

            // The second call must not add a duplicate. The registration also walks from the
            // I-signal to its system signal, integer type and compu method, and each lists the ECU
            // once.
            iSignal.RegisterEcu(ecu);
            iSignal.RegisterEcu(ecu);

            Assert.Equal(new[] { ecu }, iSignal.RegisteredEcus);
            Assert.Equal(new[] { ecu }, systemSignal.RegisteredEcus);
            Assert.Equal(new[] { ecu }, type.RegisteredEcus);
            Assert.Equal(new[] { ecu }, compu.RegisteredEcus);
        }

        [Fact]
        public void DeriveGatewayMapsWhatTheEcuReceivesOnOneChannelAndSendsOnAnother()
        {
            SystemManager sm = System31();
            ICanCluster cluster = sm.CreateCanCluster("Cluster", "CanGw", "", 8, "CAN", "2.0", 500000);
            IPhysicalChannel rxChannel = cluster.CreatePhysicalChannel("Rx", "");
            IPhysicalChannel txChannel = cluster.CreatePhysicalChannel("Tx", "");
            IEcuInstance ecu = sm.CreateEcuInstance("ECU", "EcuGw", "");
            ICommunicationConnector rxConnector = ecu.CreateCommunicationConnector("RxConn", "", rxChannel, null);
            ICommunicationConnector txConnector = ecu.CreateCommunicationConnector("TxConn", "", txChannel, null);

            // Same name with suffixes _Rx and _Tx gives two distinct PDUs. The equal
            // RoutingSignature pairs them.
            ISignalIPdu rxPdu = sm.CreateSignalIPdu("PDU", "PduGw", "_Rx", "", 8, false);
            ISignalIPdu txPdu = sm.CreateSignalIPdu("PDU", "PduGw", "_Tx", "", 8, false);
            rxPdu.RoutingSignature = txPdu.RoutingSignature = "PduGw";
            // The PDU arrives on rxChannel through an In port and leaves on txChannel through an
            // Out port, both on connectors of the one ECU.
            rxChannel.CreateIPduTriggering("PduGw", "", rxPdu).AddIPduPort(rxConnector.CreateIPduPort("PduIn", "", CommunicationDirection.In));
            txChannel.CreateIPduTriggering("PduGw", "", txPdu).AddIPduPort(txConnector.CreateIPduPort("PduOut", "", CommunicationDirection.Out));

            IISignal rxSignal = sm.CreateISignal("ISignal", "SigGw", "_Rx", "", null);
            IISignal txSignal = sm.CreateISignal("ISignal", "SigGw", "_Tx", "", null);
            rxSignal.RoutingSignature = txSignal.RoutingSignature = "SigGw";
            rxChannel.CreateISignalTriggering("SigGw", "", rxSignal).AddSignalPort(rxConnector.CreateSignalPort("SigIn", "", CommunicationDirection.In));
            txChannel.CreateISignalTriggering("SigGw", "", txSignal).AddSignalPort(txConnector.CreateSignalPort("SigOut", "", CommunicationDirection.Out));

            IGateway gateway = sm.CreateGateway("Gateway", "Gw", "", ecu);
            // From those ports the ECU yields exactly one PDU mapping and one signal mapping, each
            // from the In side to the Out side.
            ecu.DeriveGateway(gateway);

            IIPduMapping pduMapping = Assert.Single(gateway.IPduMappings);
            Assert.Same(rxPdu, pduMapping.SourceIPdu.IPdu);
            Assert.Same(txPdu, pduMapping.TargetIPdu.IPdu);
            ISignalMapping signalMapping = Assert.Single(gateway.SignalMappings);
            Assert.Same(rxSignal, signalMapping.SourceSignal.ISignal);
            Assert.Same(txSignal, signalMapping.TargetSignal.ISignal);
        }

        [Fact]
        public void IPduMappingDefaultValueHoldsTheInitValuesOfMotorolaAndIntelSignals()
        {
            SystemManager sm = System31();
            ICanCluster cluster = sm.CreateCanCluster("Cluster", "CanDef", "", 8, "CAN", "2.0", 500000);
            IPhysicalChannel channel = cluster.CreatePhysicalChannel("Def", "");
            ISignalIPdu pdu = sm.CreateSignalIPdu("PDU", "PduDef", "", "", 32, false);
            IIPduTriggering triggering = channel.CreateIPduTriggering("PduDef", "", pdu);
            IIntegerType type = sm.CreateIntegerType("DataType", "TDef", "", null, null, 0, 65535);
            // Motorola: the start position is the most significant bit, 0x0102 fills bytes 0 and 1
            ISystemSignal motorola = sm.CreateSystemSignal("Signal", "SDefM", "", type, sm.CreateIntegerLiteral("Constant", "CDefM", "", type, 0x0102), 16);
            pdu.CreateISignalToIPduMapping("SDefM", "", ByteOrder.MostSignificantByteFirst, sm.CreateISignal("ISignal", "SDefM", "", "", motorola), 7, null);
            ISystemSignal intel = sm.CreateSystemSignal("Signal", "SDefI", "", type, sm.CreateIntegerLiteral("Constant", "CDefI", "", type, 0x0304), 16);
            // The Intel signal at bit 16 is laid out least significant byte first, so 0x0304 puts
            // 0x04 in byte 2 and 0x03 in byte 3, next to the Motorola bytes 0x01, 0x02.
            pdu.CreateISignalToIPduMapping("SDefI", "", ByteOrder.MostSignificantByteLast, sm.CreateISignal("ISignal", "SDefI", "", "", intel), 16, null);

            IIPduMapping mapping = sm.CreateGateway("Gateway", "GwDef", "", sm.CreateEcuInstance("ECU", "EcuDef", "")).CreateIPduMapping(triggering, false, triggering, true);

            Assert.Equal(new[] { 0x01, 0x02, 0x04, 0x03 }, mapping.TargetDefaultValue);
        }
    }
}
