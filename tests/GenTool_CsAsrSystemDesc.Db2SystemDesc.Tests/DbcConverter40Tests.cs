/*
 * Runs test DBC files through the AR 4.0 DBC converter, generic or one per maker, and checks the
 * model it builds. convert replays the converter's calls in a fixed order on a freshly reset
 * Model40.SystemManager singleton, then closes the database and resets the extension manager. The
 * tests then read the converted model through a second CreateInstance40 call with empty arguments.
 * They therefore depend on that call returning the instance newSystem created, not a new one.
 * swPorts and convertFor wrap the same pattern for port creation and for the maker-specific
 * converters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;
using GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40;
using Vector.COMdbLib;
using Xunit;
using DbExt = GenTool_CsAsrSystemDesc.DbExtension;
using Model40 = GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.Tests
{
    // Model40.SystemManager is a process-wide singleton: these tests run in the non-parallel collection and each starts from a fresh one.
    [Collection("Model31")]
    public class DbcConverter40Tests
    {
        /// <summary>
        /// Resolves a test file under the Data folder of the test output directory, so the DBC
        /// files must be copied to the build output.
        /// </summary>
        internal static string data(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Data", name);
        }

        private static Model40.SystemManager newSystem()
        {
            // Clears the private static "instance" field by reflection so the next create call
            // builds a new manager. Without this, clusters, ECUs and PDUs from an earlier test
            // would stay in the singleton and break the Single and exact-sequence assertions.
            typeof(Model40.SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // CreateInstance00043 gives the system that CreateSwPorts fills.
            // CreateSwPortsMakesNothingBeforeRelease41 contrasts this with one made by
            // CreateInstance40.
            return Model40.SystemManager.CreateInstance00043("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
        }

        // the calls Convert40 makes for one DBC file, in its order; extra runs after CreateCanCluster;
        // first names the cluster and runs before CreateDataTypes (else the cluster is named by DBName)
        internal static Model40.IAbstractCanCluster convert(string file, Func<IAttributeDefinitionSet, DbcAttributes> attributesOf,
            Func<DbcAttributes, AR40.DbcConverter> converterOf, Action<AR40.DbcConverter, ICANBus, Model40.IAbstractCanCluster, DbExt.ISystemManager, Model40.SystemManager> extra = null,
            Func<AR40.DbcConverter, DbcAttributes, ICANBus, DbExt.ISystemManager, string> first = null)
        {
            // The helper is given the file list and the file is then opened explicitly. A failed
            // open stops the test here instead of surfacing later as a null network.
            DbHelper dbHelper = new DbHelper(new[] { file }, "");
            Assert.Equal(OpenDatabaseResult.blfOpenDatabaseNoErr, dbHelper.OpenDatabase(file));
            IDBNetwork dbNetwork = dbHelper.GetDBNetwork();
            // The converter steps below take an ICANBus, so a database whose network is not a CAN
            // bus fails the test at this point.
            ICANBus dbCanBus = Assert.IsAssignableFrom<ICANBus>(dbNetwork);
            // The extension manager is shared state; it is reset after the conversion so the next
            // test's DbHelper starts from an empty one.
            DbExt.ISystemManager ecuSystemManager = DbExt.Module.GetSystemManager();
            Model40.SystemManager msr4Manager = newSystem();
            // Callers choose the attribute class, and the converter is built from it, so a maker
            // converter can cast the attributes back to its own attribute type.
            DbcAttributes dbcAttributes = attributesOf(dbHelper.GetAttributeDefinitions());
            AR40.DbcConverter converter = converterOf(dbcAttributes);
            // Without first, the cluster name comes from the bus's DBName made valid as a cluster
            // name. The generic test checks this gives "Body40".
            string clusterName = first != null ? first(converter, dbcAttributes, dbCanBus, ecuSystemManager)
                : AR40.Converter.makeValidClusterName(dbcAttributes.GetValues(dbCanBus).DBName);
            // Data types come first, then system signals, then the cluster. CreateCanCluster needs
            // the signals, and the timing, NM, diagnostic and TP steps all need the cluster it
            // returns.
            converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
            converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
            Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
            Assert.NotNull(canCluster);
            if (extra != null)
                extra(converter, dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            // These setters work on the cluster already built, so they run only after
            // CreateCanCluster and the maker's extra step.
            converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
            converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            // CreateTpConfig runs last, after the diagnostic PDUs exist, because the TP
            // connections refer to them as their SDUs.
            converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
            dbHelper.CloseDatabase();
            // The Model40 singleton is not reset here, so the returned cluster and everything else
            // converted stay readable by the test.
            ecuSystemManager.Reset();
            return canCluster;
        }

        private static Model40.IAbstractCanCluster convertGeneric()
        {
            // The generic path, also used as the default of convertFor, with the "00043" release
            // string that every caller in this file passes.
            return convert(data("DbcConverter40.dbc"), defs => new DbcAttributes(defs, "00043"), a => new AR40.DbcConverter(a));
        }

        private static Model40.ICanTpConnection connection(Model40.SystemManager sm, string name)
        {
            // The TP config is named after the cluster plus "_CAN". Single fails the test if the
            // name matches no connection or more than one.
            return sm.GetCanTpConfig("Body40_CAN").CanTpConnections.Single(c => c.ShortName == name);
        }

        [Fact]
        public void GenericConverterGivesClusterEcusFramesPdusSignalsTimingNmDiagnosticsAndTp()
        {
            Model40.IAbstractCanCluster cluster = convertGeneric();
            Model40.SystemManager sm = Model40.SystemManager.CreateInstance40("", "", "", null, "", "");
            // PDU and frame names are looked up with "_o" plus the cluster name as their suffix.
            const string suffix = "_oBody40";

            // cluster named by DBName, one ECU per node with its connector
            Assert.Equal("Body40", cluster.ShortName);
            Assert.False(cluster.J1939);
            Assert.Null(cluster.Oem);
            // Assert.Equal compares the sequences in order, so this also pins the order in which
            // the converter adds ECUs.
            Assert.Equal(new[] { "Door40", "Gw40", "Tester40" }, sm.EcuInstances.Select(e => e.ShortName));
            Assert.NotNull(sm.GetEcuInstance("Gw40").GetCanCommunicationConnector("CN_Body40"));
            // frame, signal PDU with the cycle time of GenMsgCycleTime, I-signals and system signals
            Assert.Equal(8, sm.GetCanFrame("Speed40", suffix).Length);
            Model40.IISignalIPdu speed = sm.GetISignalIPdu("Speed40", suffix);
            Assert.Equal(0.1, speed.IPduTimingSpecifications.Single().TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value);
            // An I-signal's suffix chains its PDU name and then the cluster name.
            Assert.NotNull(sm.GetISignal("Speed40Value", "_oSpeed40" + suffix));
            Assert.NotNull(sm.GetSystemSignal("Speed40Gear"));
            Assert.NotNull(sm.GetSystemSignalGroup("SG_Speed40Group"));

            // NM: an AUTOSAR CAN NM cluster with the timeout of NmAsrTimeoutTime and the NM nodes of NmAsrNode
            Model40.ICanNmCluster nmCluster = sm.GetNmConfig("NmConfig").CanNmClusters.Single();
            // The NM cluster takes the same "_CAN" name as the TP config.
            Assert.Equal("Body40_CAN", nmCluster.ShortName);
            Assert.Equal(2.0, nmCluster.NmNetworkTimeout);
            Assert.NotNull(sm.GetNmPdu("NmGw40", suffix));
            Assert.Equal(Model40.NmNodeType.CanNm, sm.GetEcuInstance("Door40").GetCanCommunicationConnector("CN_Body40").NmNodeType);
            // Tester40 is not an NM node, so its connector keeps a null node type rather than a
            // default value.
            Assert.Null(sm.GetEcuInstance("Tester40").GetCanCommunicationConnector("CN_Body40").NmNodeType);

            // diagnostics: DiagConnection 0x0F0A gives the TP addresses of request and response
            Model40.IDcmIPdu request = sm.GetDcmIPdu("DiagReq40", suffix);
            Assert.Equal(Model40.DiagPduType.DiagRequest, request.PduType);
            // DiagConnection 0x0F0A splits into high byte 0x0F as the source TP address and low
            // byte 0x0A as the target.
            Assert.Equal(new long?[] { 0x0F, 0x0A }, new[] { request.SourceTpAddress, request.TargetTpAddress });
            Assert.Equal(Model40.TpCommunicationType.Functional, sm.GetDcmIPdu("DiagFunc40", suffix).CommunicationType);

            // TP: physical request and response pair with each other's flow control, functional request to all receivers
            Model40.ICanTpConnection physical = connection(sm, "DiagReq40_oBody40_oTN_0x000A_Door40");
            Assert.Equal(Model40.NetworkTargetAddressType.Physical, physical.TaType);
            Assert.Equal("TN_0x000F_Tester40", physical.Transmitter.ShortName);
            // A physical request uses the response's TP PDU for flow control, and the response
            // uses the request's, as the next lines check.
            Assert.Equal("DiagResp40_Tp", physical.FlowControlPdu.ShortName);
            Model40.ICanTpConnection response = connection(sm, "DiagResp40_oBody40_oTN_0x000F_Tester40");
            Assert.Equal("DiagReq40_Tp", response.FlowControlPdu.ShortName);
            Model40.ICanTpConnection functional = connection(sm, "DiagFunc40_oBody40_oTN_0x000F_Tester40");
            Assert.Equal(Model40.NetworkTargetAddressType.Functional, functional.TaType);
            // The functional request goes to every ECU except its sender Tester40, in this order,
            // to the multicast address shown below.
            Assert.Equal(new[] { "TN_Door40", "TN_Gw40" }, functional.Receivers.Select(r => r.ShortName));
            Assert.Equal("TA_0x0033", functional.Multicast.ShortName);
            // the diagnostic connection of the pair
            Model40.IDiagnosticConnection diagnostic = sm.GetDiagnosticConnection("DC_0x0F0A_oDoor40_oBody40");
            // Assert.Same checks that the diagnostic connection references the very connection
            // objects found above, not copies.
            Assert.Same(physical, diagnostic.PhysicalRequest);
            Assert.Same(response, diagnostic.Response);
        }

        [Fact]
        public void J1939DatabaseGivesJ1939ClusterWithNm()
        {
            // Same generic converter, with a DBC file the converter turns into a J1939 cluster.
            Model40.IAbstractCanCluster cluster = convert(data("DbcConverter40J1939.dbc"), defs => new DbcAttributes(defs, "00043"), a => new AR40.DbcConverter(a));
            Model40.SystemManager sm = Model40.SystemManager.CreateInstance40("", "", "", null, "", "");

            Assert.True(cluster.J1939);
            // A J1939 cluster is listed only among the J1939 clusters, never among the CAN
            // clusters.
            Assert.Same(cluster, sm.J1939Clusters.Single());
            Assert.Empty(sm.CanClusters);
            Assert.NotNull(sm.GetISignalIPdu("EEC1_41", "_oTruck41"));
            // For J1939 the NM cluster name ends in "_J1939" instead of "_CAN".
            Assert.Equal("Truck41_J1939", sm.GetNmConfig("NmConfig").J1939NmClusters.Single().ShortName);
        }

        // as SwcPorts40 does: the ports of the signal messages of a database into a new system
        private static Model40.SystemManager swPorts(string file, Func<Model40.SystemManager> system)
        {
            // The caller supplies the system so a test can choose which create call, and so which
            // release, CreateSwPorts works on.
            Model40.SystemManager sm = system();
            DbHelper dbHelper = new DbHelper(new[] { file }, "");
            Assert.Equal(OpenDatabaseResult.blfOpenDatabaseNoErr, dbHelper.OpenDatabase(file));
            ICANBus dbCanBus = Assert.IsAssignableFrom<ICANBus>(dbHelper.GetDBNetwork());
            // Only CreateSwPorts runs here, with no CreateDataTypes before it. The uint16
            // implementation type checked below must therefore come from CreateSwPorts itself.
            new AR40.DbcConverter(new DbcAttributes(dbHelper.GetAttributeDefinitions(), "00043")).CreateSwPorts(dbCanBus, sm);
            dbHelper.CloseDatabase();
            return sm;
        }

        [Fact]
        public void CreateSwPortsGivesOnePortBlueprintAndInterfacePerSignalMessage()
        {
            Model40.SystemManager sm = swPorts(data("DbcConverter40J1939.dbc"), newSystem);

            Model40.IPortPrototypeBlueprint blueprint = sm.PortPrototypeBlueprints.Single();
            Assert.Equal("PP_EEC1_41", blueprint.ShortName);
            Assert.Same(sm.GetSenderReceiverInterface("PI_EEC1_41"), blueprint.Interface);
            // Sorted before comparing, so the test does not depend on the order in which data
            // elements are added.
            Assert.Equal(new[] { "DE_EngSpeed41", "DE_EngTorque41" }, sm.GetSenderReceiverInterface("PI_EEC1_41").DataElements.Select(d => d.ShortName).OrderBy(n => n));
            Assert.NotNull(sm.GetImplementationDataType("uint16"));
        }

        [Fact]
        public void CreateSwPortsMakesNothingBeforeRelease41()
        {
            Model40.SystemManager sm = swPorts(data("DbcConverter40J1939.dbc"), () =>
            {
                // Same reset as newSystem, but creating the system through CreateInstance40.
                typeof(Model40.SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                return Model40.SystemManager.CreateInstance40("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
            });
            Assert.Empty(sm.PortPrototypeBlueprints);
            Assert.Empty(sm.SenderReceiverInterfaces);
        }

        // the small database through the converter of a maker, as Convert40 picks it
        private static Model40.SystemManager convertFor(string maker)
        {
            string f = data("DbcConverter40.dbc");
            // Each case builds the maker's attribute and converter pair. The cast is needed
            // because convert hands the attributes over typed as DbcAttributes. Any unknown maker
            // name falls back to the generic converter.
            switch (maker)
            {
                case "DB": convert(f, d => new DbcAttributes4DB(d, "00043"), a => new AR40.DbcConverter4DB((DbcAttributes4DB)a)); break;
                case "TELBEVO": convert(f, d => new DbcAttributes4TELBEVO(d, "00043"), a => new AR40.DbcConverter4TELBEVO((DbcAttributes4TELBEVO)a)); break;
                case "IXVIVAN": convert(f, d => new DbcAttributes4IXVIVAN(d, "00043"), a => new AR40.DbcConverter4IXVIVAN((DbcAttributes4IXVIVAN)a)); break;
                case "Pelrenia": convert(f, d => new DbcAttributes4Pelrenia(d, "00043"), a => new AR40.DbcConverter4Pelrenia((DbcAttributes4Pelrenia)a)); break;
                case "SYRIRO": convert(f, d => new DbcAttributes4SYRIRO(d, "00043"), a => new AR40.DbcConverter4SYRIRO((DbcAttributes4SYRIRO)a)); break;
                case "Ralretor": convert(f, d => new DbcAttributes4Ralretor(d, "00043"), a => new AR40.DbcConverter4Ralretor((DbcAttributes4Ralretor)a)); break;
                // This maker's converter adds version PDUs through the extra hook, which runs
                // after CreateCanCluster and before the timing setters.
                case "Ford": convert(f, d => new DbcAttributes4Ford(d, "00043"), a => new AR40.DbcConverter4Ford((DbcAttributes4Ford)a), (c, b, cl, x, s) => ((AR40.DbcConverter4Ford)c).CreateVersionPdus(b, cl, x, s)); break;
                case "GM": convert(f, d => new DbcAttributes4GM(d, "00043"), a => new AR40.DbcConverter4GM((DbcAttributes4GM)a)); break;
                case "Lorvitra": convert(f, d => new DbcAttributes4Lorvitra(d, "00043"), a => new AR40.DbcConverter4Lorvitra((DbcAttributes4Lorvitra)a), (c, b, cl, x, s) => ((AR40.DbcConverter4Lorvitra)c).CreateVersionPdus(b, cl, x, s)); break;
                case "Selrodex": convert(f, d => new DbcAttributes4Selrodex(d, "00043"), a => new AR40.DbcConverter4Selrodex((DbcAttributes4Selrodex)a)); break;
                // Here the extra hook creates trigger signals instead of version PDUs.
                case "Jalberex": convert(f, d => new DbcAttributes4Jalberex(d, "00043"), a => new AR40.DbcConverter4Jalberex((DbcAttributes4Jalberex)a), (c, b, cl, x, s) => ((AR40.DbcConverter4Jalberex)c).CreateTriggerSignals(b, cl, x, s)); break;
                // This attribute class takes a third constructor argument, passed as an empty
                // string.
                case "CALRERA": convert(f, d => new DbcAttributes4CALRERA(d, "00043", ""), a => new AR40.DbcConverter4CALRERA((DbcAttributes4CALRERA)a)); break;
                case "Torronix": convert(f, d => new DbcAttributes4Torronix(d, "00043"), a => new AR40.DbcConverter4Torronix((DbcAttributes4Torronix)a)); break;
                default: convertGeneric(); break;
            }
            // The returned manager is the singleton the conversion filled, not a new empty one.
            return Model40.SystemManager.CreateInstance40("", "", "", null, "", "");
        }

        [Theory]
        [InlineData("Pelrenia", Model40.Oem.Pelrenia)]
        [InlineData("SYRIRO", Model40.Oem.SYRIRO)]
        [InlineData("GM", Model40.Oem.GM)]
        [InlineData("Lorvitra", Model40.Oem.Lorvitra)]
        [InlineData("DB", Model40.Oem.Daimler)]
        public void MakerConvertersMarkTheClusterWithTheirMaker(string maker, Model40.Oem oem)
        {
            // Each maker converter sets its own Oem value on the cluster; the generic converter
            // leaves it null.
            Assert.Equal(oem, convertFor(maker).GetCanCluster("Body40").Oem);
        }

        [Fact]
        public void MakerRulesForDiagnosticMessages()
        {
            const string suffix = "_oBody40";
            // DB, Ralretor and Torronix: UDS for the diagnostic messages of standard identifiers
            Assert.Null(convertFor("generic").GetDcmIPdu("DiagReq40", suffix).ProtocolType);
            Assert.Equal(Model40.DcmProtocolType.UDS, convertFor("DB").GetDcmIPdu("DiagReq40", suffix).ProtocolType);
            Assert.Equal(Model40.DcmProtocolType.UDS, convertFor("Ralretor").GetDcmIPdu("DiagResp40", suffix).ProtocolType);
            Assert.Equal(Model40.DcmProtocolType.UDS, convertFor("Torronix").GetDcmIPdu("DiagFunc40", suffix).ProtocolType);
            // DB, TELBEVO and Ford take no TP addresses from DiagConnection
            Assert.Null(convertFor("TELBEVO").GetDcmIPdu("DiagReq40", suffix).SourceTpAddress);
            // With no TP addresses taken, the cluster reports HasTpAddresses as false.
            Assert.False(convertFor("Ford").GetCanCluster("Body40").HasTpAddresses);
            // IXVIVAN: one physical request PDU per receiving ECU and one functional request PDU
            Model40.SystemManager ixvivan = convertFor("IXVIVAN");
            // The original request name is gone, replaced by per-receiver physical PDUs and one
            // functional PDU.
            Assert.Null(ixvivan.GetDcmIPdu("DiagReq40", suffix));
            Assert.Equal(Model40.TpCommunicationType.Physical, ixvivan.GetDcmIPdu("DiagReq40_Door40_Phys", suffix).CommunicationType);
            Assert.Equal(Model40.TpCommunicationType.Functional, ixvivan.GetDcmIPdu("DiagReq40_Func", suffix).CommunicationType);
            // CALRERA: diagnostic messages are user defined PDUs without CAN TP
            Model40.SystemManager calrera = convertFor("CALRERA");
            Assert.Null(calrera.GetDcmIPdu("DiagReq40", suffix));
            Assert.NotNull(calrera.GetUserDefinedPdu("DiagReq40", suffix));
            // Without CAN TP no TP config is created at all, not even an empty one.
            Assert.Empty(calrera.CanTpConfigs);
        }

        [Fact]
        public void MakerRulesForCanTp()
        {
            // Selrodex: extended functional addressing, one connection per receiver
            Model40.SystemManager selrodex = convertFor("Selrodex");
            // In these connection names the receiver node has no address part, unlike the generic
            // TN_0x000A_Door40.
            Model40.ICanTpConnection door = connection(selrodex, "DiagFunc40_oBody40_oTN_Door40");
            Assert.Equal(Model40.CanTpAddressingFormat.Extended, door.AddressingFormat);
            Assert.Equal(new[] { "TN_Door40" }, door.Receivers.Select(r => r.ShortName));
            Assert.NotNull(connection(selrodex, "DiagFunc40_oBody40_oTN_Gw40"));
            // Ford: half duplex channel instead of the full duplex one
            Assert.Equal(Model40.CanTpChannelMode.FullDuplexMode, convertFor("generic").GetCanTpConfig("Body40_CAN").CanTpChannels.Single().ChannelMode);
            // The converter still builds one channel, only its mode changes.
            Assert.Equal(Model40.CanTpChannelMode.HalfDuplexMode, convertFor("Ford").GetCanTpConfig("Body40_CAN").CanTpChannels.Single().ChannelMode);
        }

        [Fact]
        public void MakerRulesForNm()
        {
            const string suffix = "_oBody40";
            // TELBEVO: NM user data from byte 0 on
            Assert.Equal(6, convertFor("generic").GetNmConfig("NmConfig").CanNmClusters.Single().NmUserDataLength);
            Assert.Equal(8, convertFor("TELBEVO").GetNmConfig("NmConfig").CanNmClusters.Single().NmUserDataLength);
            // Jalberex: NM messages are signal PDUs of an NM state manager without master
            Model40.SystemManager jalberex = convertFor("Jalberex");
            Assert.Null(jalberex.GetNmPdu("NmGw40", suffix));
            // The NM message becomes a signal PDU under the same name and suffix, so no NM PDU of
            // that name exists.
            Assert.NotNull(jalberex.GetISignalIPdu("NmGw40", suffix));
            Model40.ICanCommunicationConnector connector = jalberex.GetEcuInstance("Gw40").GetCanCommunicationConnector("CN_Body40");
            Assert.Equal(Model40.NmNodeType.NmStMgrNoSleep, connector.NmNodeType);
            Assert.Equal(Model40.NmEcuType.NoMaster, connector.NmEcuType);
            // CALRERA: no AUTOSAR NM nodes
            Assert.Null(convertFor("CALRERA").GetEcuInstance("Gw40").GetCanCommunicationConnector("CN_Body40").NmNodeType);
        }

        [Fact]
        public void MakerRulesForRoutingSignatures()
        {
            const string suffix = "_oBody40";
            // The generic converter sets the routing signature to an empty string, not null.
            Assert.Equal("", convertFor("generic").GetISignalIPdu("Speed40", suffix).RoutingSignature);
            // Ralretor: the PDU name; Ford: the identifier and the cluster
            Assert.Equal("Speed40", convertFor("Ralretor").GetISignalIPdu("Speed40", suffix).RoutingSignature);
            // The signature is the message identifier as four hex digits followed by the cluster
            // name.
            Assert.Equal("0100Body40", convertFor("Ford").GetISignalIPdu("Speed40", suffix).RoutingSignature);
        }
    }
}
