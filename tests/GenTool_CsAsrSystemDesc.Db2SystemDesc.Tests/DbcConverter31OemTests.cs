using System;
using System.IO;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;
using Xunit;
using Model = GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.Tests
{
    // The rules the AR 3.x maker converters add over the generic DbcConverter; each value asserted
    // differs from what the generic converter gives for the same database (named in the comments).
    [Collection("Model31")]
    public class DbcConverter31OemTests
    {
        /// <summary>
        /// Runs the shared DbcConverter31Tests conversion on a file from the test data with the
        /// maker's attribute reader and converter. converterOf receives the object that
        /// attributesOf built, which is why the casts in the callers hold.
        /// </summary>
        private static Model.ICanCluster convert(string dataFile, Func<Vector.COMdbLib.IAttributeDefinitionSet, DbcAttributes> attributesOf,
            Func<DbcAttributes, DbcConverter> converterOf)
        {
            string file = DbcConverter31Tests.data(dataFile);
            return DbcConverter31Tests.convert(DbcConverter31Tests.helperFor(file), file, attributesOf, converterOf);
        }

        /// <summary>
        /// An ECU's connector on a cluster is named CN_ plus the cluster's short name, so it can be
        /// found by name alone.
        /// </summary>
        private static Model.ICommunicationConnector connector(Model.ICanCluster cluster, string ecuName)
        {
            return DbcConverter31Tests.system().GetEcuInstance("ECU", ecuName).GetCommunicationConnector("CN_" + cluster.ShortName);
        }

        [Fact]
        public void DBTakesSignalGroupsTimingDiagnosticsNmUserDataAndInvalidValuesFromItsAttributes()
        {
            Model.ICanCluster cluster = convert("DbcConverter31OemDB.dbc", defs => new DbcAttributes4DB(defs, ""), a => new DbcConverter4DB((DbcAttributes4DB)a));
            Model.SystemManager sm = DbcConverter31Tests.system();
            // PDUs and data types of this cluster are looked up by their name plus this suffix.
            string suffix = "__" + cluster.ShortName;

            // generic: no maker
            Assert.Equal(Model.Oem.Daimler, cluster.Oem);

            // signals with the same FlexKomSigName form a signal group, mapped at FlexKomSigStartPos, Intel
            // without FlexKomIsMotorola, and registered with sender and receiver (generic: no group)
            Model.ISystemSignalGroup group = sm.GetSystemSignalGroup("SG_Grp41");
            Assert.True(group.ContainsSystemSignal(sm.GetSystemSignal("Flex41A")));
            Assert.True(group.ContainsSystemSignal(sm.GetSystemSignal("Flex41B")));
            Model.IISignalToIPduMapping groupMapping = sm.GetSignalIPdu("Flex41", suffix).GetISignalToIPduMapping("SG_Grp41");
            Assert.Same(group, groupMapping.Signal.SystemSignal);
            Assert.Equal(0, groupMapping.StartPosition);
            Assert.Equal(Model.ByteOrder.MostSignificantByteLast, groupMapping.PackingByteOrder);
            // Unlike a PDU, the ISignal of a group carries its message's name as well as the
            // cluster suffix.
            Model.IISignal groupSignal = sm.GetISignal("SG_Grp41", "__Flex41" + suffix);
            Assert.Contains(sm.GetEcuInstance("ECU", "Ecu41"), groupSignal.RegisteredEcus);
            Assert.Contains(sm.GetEcuInstance("ECU", "Tester41"), groupSignal.RegisteredEcus);
            // the same in the part PDU of its selector value
            Model.IISignalToIPduMapping partMapping = sm.GetMultiplexedIPdu("MxGrp41", suffix).GetDynamicPartIPdu(1).GetISignalToIPduMapping("SG_GrpMx41");
            Assert.Same(sm.GetSystemSignalGroup("SG_GrpMx41"), partMapping.Signal.SystemSignal);
            // Start 8 here against 0 in the plain message, so the position comes from the group's
            // FlexKomSigStartPos and not from a fixed place.
            Assert.Equal(8, partMapping.StartPosition);
            Assert.Equal(Model.ByteOrder.MostSignificantByteLast, partMapping.PackingByteOrder);
            Assert.Equal(2, sm.GetISignal("SG_GrpMx41", "__MxGrp41" + suffix).RegisteredEcus.Count);

            // GenMsgSendType cyclicX: cycle time; GenSigSendType spontanX: triggered (generic: neither)
            Model.ISignalIPdu cyclic = sm.GetSignalIPdu("Cyc41", suffix);
            Assert.Equal(0.1, cyclic.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value);
            Assert.Equal(Model.TransferProperty.TriggeredWithoutRepetition, cyclic.GetISignalToIPduMapping("Cyc41Spontan").TransferProperty);
            // cyclicWithRepeatOnDemand: GenMsgNrOfRepetition repetitions as they stand (generic: one less)
            Model.IIPduTiming repeated = sm.GetSignalIPdu("Rep41", suffix).IPduTimingSpecification;
            Assert.Equal(3, repeated.EventControlledTiming.NumberOfRepeats);
            Assert.Equal(0.02, repeated.EventControlledTiming.RepetitionPeriod.Value);

            // App-Botschaft makes an application message: PDU without signal mappings (generic: signal message)
            Assert.Null(sm.GetSignalIPdu("App41", suffix).GetISignalToIPduMapping("App41Sig"));

            // invalid value from GenSigSNA, hexadecimal with a trailing h (generic: from a value text SNA only)
            Assert.Equal(254, sm.GetIntegerType("DT_Cyc41Sna").InvalidValue);

            // diagnostics: UDS or ROE, connection name from the D_RQ_/D_RS_ name, connection id from TpTxIndex;
            // a TpTxIndex message is a diagnostic one by its name, a response for the destination TST
            // (generic: plain TP message without protocol or connection)
            Model.IDcmIPdu request = sm.GetDcmIPdu("D_RQ_Ecu41", suffix);
            Assert.Equal(Model.DcmProtocolType.UDS, request.ProtocolType);
            Assert.Equal("Ecu41", request.ConnectionName);
            Model.IDcmIPdu roe = sm.GetDcmIPdu("D_RS_Ecu41_RoE", suffix);
            Assert.Equal(Model.DcmProtocolType.ROE, roe.ProtocolType);
            Assert.Equal("Ecu41", roe.ConnectionName);
            Model.IDcmIPdu indexed = sm.GetDcmIPdu("Tp41_Ecu41_TST", suffix);
            Assert.Equal(Model.DiagnosticDirection.Response, indexed.Direction);
            // 5 is taken from the TpTxIndex attribute of this message.
            Assert.Equal(5, indexed.ConnectionID);

            // multiplexed NM message: bytes 0 to 2 are NM data, its user data go into a wakeup and an awake PDU
            // by selector value 2 and 15 (generic: bytes 0 and 1 only, no user data PDUs)
            Assert.Null(sm.GetSystemSignal("Nm41Ctrl"));
            Assert.NotNull(sm.GetSignalIPdu("Nm41_WAKEUP", suffix).GetISignalToIPduMapping("Nm41Wake"));
            Assert.Null(sm.GetSignalIPdu("Nm41_WAKEUP", suffix).GetISignalToIPduMapping("Nm41Awake"));
            Assert.NotNull(sm.GetSignalIPdu("Nm41_AWAKE", suffix).GetISignalToIPduMapping("Nm41Awake"));
        }

        [Fact]
        public void IxvivanSetsNmAndTpAddressesDiagnosticPdusPerReceiverSafetyPdusAndItsTiming()
        {
            Model.ICanCluster cluster = convert("DbcConverter31OemIxvivan.dbc", defs => new DbcAttributes4IXVIVAN(defs, ""), a => new DbcConverter4IXVIVAN((DbcAttributes4IXVIVAN)a));
            Model.SystemManager sm = DbcConverter31Tests.system();
            string suffix = "__" + cluster.ShortName;

            Assert.Equal(Model.Oem.Ixvivan, cluster.Oem);

            // signal names lose _Sig; XCP messages are application messages (generic: Speed42_Sig, no XCP signals)
            Assert.NotNull(sm.GetSystemSignal("Speed42"));
            Assert.NotNull(sm.GetSystemSignal("Xcp42Sig"));
            // no invalid value from a value text SNA (generic: 254)
            Assert.Null(sm.GetIntegerType("DT_Speed42Sna").InvalidValue);

            // timing: repetitions as GenMsgNrOfRepetition stands, nothing for transmission mode false
            // (generic: one repetition less, the cyclic and repetition timing again for mode false)
            Model.IIPduTiming timing = sm.GetSignalIPdu("Speed42", suffix).IPduTimingSpecification;
            Assert.Equal(0.1, timing.CyclicTiming.RepeatingTime.Value);
            Assert.Equal(3, timing.EventControlledTiming.NumberOfRepeats);
            // TxModeFalse itself is present; only its cyclic and repetition values are left empty.
            Assert.Null(timing.TxModeFalse.CyclicTiming.RepeatingTime.Value);
            Assert.Null(timing.TxModeFalse.EventControlledTiming.NumberOfRepeats);

            // FAHRGESTELLNUMMER and the selector values 30, 31, 32, 34 are safety PDUs: a signal group, for a
            // plain message filled with gap signals whose init value sets all their bits (generic: none)
            Model.ISystemSignalGroup vin = sm.GetSystemSignalGroup("SG_FAHRGESTELLNUMMER");
            Model.ISystemSignal gap = sm.GetSystemSignal("FAHRGESTELLNUMMER_0x08_0x20");
            Assert.True(vin.ContainsSystemSignal(sm.GetSystemSignal("Vin42")));
            Assert.True(vin.ContainsSystemSignal(gap));
            // 0xFFFFFFFF sets 32 bits, the 0x20 at the end of the gap signal's name. A narrower
            // gap would hold fewer ones.
            Assert.Equal(0xFFFFFFFFL, Assert.IsAssignableFrom<Model.IIntegerLiteral>(gap.InitValue).Value);
            Assert.True(sm.GetSystemSignalGroup("SG_Safe42_Mx1E").ContainsSystemSignal(sm.GetSystemSignal("Safe42Data")));

            // NM address = identifier of the NM message sent minus the NM base address;
            // OSEK NM has no user data PDU (generic: no NM address, user data PDU Nm42_NMUD)
            Assert.Equal(0x2A, connector(cluster, "Ecu42").NmAddress);
            Assert.Null(connector(cluster, "Tester42").NmAddress);
            Assert.Null(sm.GetSignalIPdu("Nm42_NMUD", suffix));

            // TP addresses from DiagnoseStationsAdresse, functional address 0xDF (generic: none without TpBaseAddress)
            Assert.True(cluster.HasTpAddresses);
            Assert.Equal(0x42, connector(cluster, "Ecu42").TpAddress);
            Assert.Equal(0xDF, connector(cluster, "Ecu42").FunctionalTpAddress);
            // a physical request is also a functional one: one PDU for all and one per receiver, the response
            // one per receiver, each with its TP addresses (generic: one PDU per message, no addresses)
            Model.IDcmIPdu functional = sm.GetDcmIPdu("Diag42_Func", suffix);
            Assert.Equal(Model.TpCommunicationType.Functional, functional.CommunicationType);
            Assert.Equal(0xF1, functional.SourceTpAddress);
            Assert.Equal(0xDF, functional.TargetTpAddress);
            Model.IDcmIPdu physical = sm.GetDcmIPdu("Diag42_Ecu42_Phys", suffix);
            Assert.Equal(Model.TpCommunicationType.Physical, physical.CommunicationType);
            Assert.Equal(0x42, physical.TargetTpAddress);
            // Assert.Single also checks that the physical PDU for Ecu42 has Ecu42's connector as
            // its only receiver.
            Assert.Same(connector(cluster, "Ecu42"), Assert.Single(physical.RxCommunicationConnectors));
            Model.IDcmIPdu response = sm.GetDcmIPdu("Resp42_Tester42", suffix);
            Assert.Equal(0x42, response.SourceTpAddress);
            Assert.Equal(0xF1, response.TargetTpAddress);
            // CAN TP channels of the functional request, the physical request and its response: extended
            // addressing, padding left open (generic: standard addressing, padding on)
            Model.IPhysicalChannel channel = cluster.PhysicalChannels[0];
            // One channel each for the functional request, the physical request and the response.
            // A count other than 3 means a PDU got no channel or an extra one.
            Assert.Equal(3, channel.CanTpConnectionChannels.Count);
            Assert.All(channel.CanTpConnectionChannels, tp => Assert.Equal(Model.CanTpAddressingFormat.Extended, tp.AddressingFormat));
            Assert.All(channel.CanTpConnectionChannels, tp => Assert.Null(tp.PaddingActivation));
        }

        [Fact]
        public void FordTakesNoNmUserDataNorOvtpMessagesAndItsMessageSendTypesArePeriodic()
        {
            Model.ICanCluster cluster = convert("DbcConverter31OemFord.dbc", defs => new DbcAttributes4Ford(defs, ""), a => new DbcConverter4Ford((DbcAttributes4Ford)a));
            Model.SystemManager sm = DbcConverter31Tests.system();
            string suffix = "__" + cluster.ShortName;

            Assert.Equal(Model.Oem.Ford, cluster.Oem);

            // OSEK NM message: no user data signal, no user data PDU (generic: Nm43User in Nm43_NMUD)
            Assert.NotNull(sm.GetNmPdu("Nm43", suffix));
            Assert.Null(sm.GetSystemSignal("Nm43User"));
            Assert.Null(sm.GetSignalIPdu("Nm43_NMUD", suffix));

            // FixedPeriodic (default) and EventPeriodic (value 5) are cyclic (generic: no cycle)
            Assert.Equal(0.1, sm.GetSignalIPdu("Periodic43", suffix).IPduTimingSpecification.CyclicTiming.RepeatingTime.Value);
            Assert.Equal(0.2, sm.GetSignalIPdu("EventPeriodic43", suffix).IPduTimingSpecification.CyclicTiming.RepeatingTime.Value);

            // OVTP messages, by OvtpPushApplication or by their OVTP identifier, get a frame only
            // (generic: signal messages with PDU and signals)
            Assert.NotNull(sm.GetFrame("Push43", suffix));
            Assert.Null(sm.GetSignalIPdu("Push43", suffix));
            Assert.Null(sm.GetSystemSignal("Push43Sig"));
            Assert.NotNull(sm.GetFrame("OvtpFunc43", suffix));
            Assert.Null(sm.GetSignalIPdu("OvtpFunc43", suffix));
            Assert.Null(sm.GetSystemSignal("OvtpFunc43Sig"));
        }

        [Fact]
        public void GMKnowsGmlanKeepsXcpMessagesTakesNoNmUserDataAndMapsItsSendTypes()
        {
            // Console.Out is process-wide. Redirecting it catches the converter's warnings so the
            // test can check that none is about the NM type.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Declared before try so it can be used after finally. If convert throws, the
            // exception ends the test before cluster is read.
            Model.ICanCluster cluster;
            Console.SetOut(output);
            try
            {
                cluster = convert("DbcConverter31OemGM.dbc", defs => new DbcAttributes4GM(defs, ""), a => new DbcConverter4GM((DbcAttributes4GM)a));
            }
            finally
            {
                // Restored in finally so that a failing conversion does not leave other tests
                // writing into this StringWriter.
                Console.SetOut(console);
            }
            Model.SystemManager sm = DbcConverter31Tests.system();
            string suffix = "__" + cluster.ShortName;

            Assert.Equal(Model.Oem.GM, cluster.Oem);
            // NM type GMLAN is known (generic: warning, NmAsr taken instead)
            Assert.DoesNotContain("unknown NM type", output.ToString());
            // NM message: no user data signal (generic: Nm44User)
            Assert.Null(sm.GetSystemSignal("Nm44User"));
            // XCP messages are application messages (generic: no XCP signals)
            Assert.NotNull(sm.GetSystemSignal("Xcp44Sig"));

            // GenMsgSendType default cyclicX is cyclic; GenSigSendType default OnAnyChange and value 12 (OnDelta)
            // are on change (generic: no cycle, pending)
            Model.ISignalIPdu pdu = sm.GetSignalIPdu("Cyclic44", suffix);
            Assert.Equal(0.1, pdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value);
            Assert.Equal(Model.TransferProperty.TriggeredOnChangeWithoutRepetition, pdu.GetISignalToIPduMapping("Cyclic44Change").TransferProperty);
            Assert.Equal(Model.TransferProperty.TriggeredOnChangeWithoutRepetition, pdu.GetISignalToIPduMapping("Cyclic44Delta").TransferProperty);
        }

        [Fact]
        public void SelrodexAddressesFunctionalRequestsExtended()
        {
            Model.ICanCluster cluster = convert("DbcConverter31OemSelrodex.dbc", defs => new DbcAttributes4Selrodex(defs, ""), a => new DbcConverter4Selrodex((DbcAttributes4Selrodex)a));

            Assert.Equal(Model.Oem.Selrodex, cluster.Oem);
            // generic: standard addressing
            Model.ICanTpConnectionChannel tp = Assert.Single(cluster.PhysicalChannels[0].CanTpConnectionChannels);
            Assert.True(tp.MulticastAddressing);
            Assert.Equal(Model.CanTpAddressingFormat.Extended, tp.AddressingFormat);
        }
    }
}
