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
        private static string data(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Data", name);
        }

        private static Model40.SystemManager newSystem()
        {
            typeof(Model40.SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return Model40.SystemManager.CreateInstance00043("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
        }

        // the calls Convert40 makes for one DBC file, in its order; extra runs after CreateCanCluster
        private static Model40.IAbstractCanCluster convert(string file, Func<IAttributeDefinitionSet, DbcAttributes> attributesOf,
            Func<DbcAttributes, AR40.DbcConverter> converterOf, Action<AR40.DbcConverter, ICANBus, Model40.IAbstractCanCluster, DbExt.ISystemManager, Model40.SystemManager> extra = null)
        {
            DbHelper dbHelper = new DbHelper(new[] { file }, "");
            Assert.Equal(OpenDatabaseResult.blfOpenDatabaseNoErr, dbHelper.OpenDatabase(file));
            IDBNetwork dbNetwork = dbHelper.GetDBNetwork();
            ICANBus dbCanBus = Assert.IsAssignableFrom<ICANBus>(dbNetwork);
            DbExt.ISystemManager ecuSystemManager = DbExt.Module.GetSystemManager();
            Model40.SystemManager msr4Manager = newSystem();
            DbcAttributes dbcAttributes = attributesOf(dbHelper.GetAttributeDefinitions());
            AR40.DbcConverter converter = converterOf(dbcAttributes);
            string clusterName = AR40.Converter.makeValidClusterName(dbcAttributes.GetValues(dbCanBus).DBName);
            converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
            converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
            Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
            Assert.NotNull(canCluster);
            if (extra != null)
                extra(converter, dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
            converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
            dbHelper.CloseDatabase();
            ecuSystemManager.Reset();
            return canCluster;
        }

        private static Model40.IAbstractCanCluster convertGeneric()
        {
            return convert(data("DbcConverter40.dbc"), defs => new DbcAttributes(defs, "00043"), a => new AR40.DbcConverter(a));
        }

        private static Model40.ICanTpConnection connection(Model40.SystemManager sm, string name)
        {
            return sm.GetCanTpConfig("Body40_CAN").CanTpConnections.Single(c => c.ShortName == name);
        }

        [Fact]
        public void GenericConverterGivesClusterEcusFramesPdusSignalsTimingNmDiagnosticsAndTp()
        {
            Model40.IAbstractCanCluster cluster = convertGeneric();
            Model40.SystemManager sm = Model40.SystemManager.CreateInstance40("", "", "", null, "", "");
            const string suffix = "_oBody40";

            // cluster named by DBName, one ECU per node with its connector
            Assert.Equal("Body40", cluster.ShortName);
            Assert.False(cluster.J1939);
            Assert.Null(cluster.Oem);
            Assert.Equal(new[] { "Door40", "Gw40", "Tester40" }, sm.EcuInstances.Select(e => e.ShortName));
            Assert.NotNull(sm.GetEcuInstance("Gw40").GetCanCommunicationConnector("CN_Body40"));
            // frame, signal PDU with the cycle time of GenMsgCycleTime, I-signals and system signals
            Assert.Equal(8, sm.GetCanFrame("Speed40", suffix).Length);
            Model40.IISignalIPdu speed = sm.GetISignalIPdu("Speed40", suffix);
            Assert.Equal(0.1, speed.IPduTimingSpecifications.Single().TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value);
            Assert.NotNull(sm.GetISignal("Speed40Value", "_oSpeed40" + suffix));
            Assert.NotNull(sm.GetSystemSignal("Speed40Gear"));
            Assert.NotNull(sm.GetSystemSignalGroup("SG_Speed40Group"));

            // NM: an AUTOSAR CAN NM cluster with the timeout of NmAsrTimeoutTime and the NM nodes of NmAsrNode
            Model40.ICanNmCluster nmCluster = sm.GetNmConfig("NmConfig").CanNmClusters.Single();
            Assert.Equal("Body40_CAN", nmCluster.ShortName);
            Assert.Equal(2.0, nmCluster.NmNetworkTimeout);
            Assert.NotNull(sm.GetNmPdu("NmGw40", suffix));
            Assert.Equal(Model40.NmNodeType.CanNm, sm.GetEcuInstance("Door40").GetCanCommunicationConnector("CN_Body40").NmNodeType);
            Assert.Null(sm.GetEcuInstance("Tester40").GetCanCommunicationConnector("CN_Body40").NmNodeType);

            // diagnostics: DiagConnection 0x0F0A gives the TP addresses of request and response
            Model40.IDcmIPdu request = sm.GetDcmIPdu("DiagReq40", suffix);
            Assert.Equal(Model40.DiagPduType.DiagRequest, request.PduType);
            Assert.Equal(new long?[] { 0x0F, 0x0A }, new[] { request.SourceTpAddress, request.TargetTpAddress });
            Assert.Equal(Model40.TpCommunicationType.Functional, sm.GetDcmIPdu("DiagFunc40", suffix).CommunicationType);

            // TP: physical request and response pair with each other's flow control, functional request to all receivers
            Model40.ICanTpConnection physical = connection(sm, "DiagReq40_oBody40_oTN_0x000A_Door40");
            Assert.Equal(Model40.NetworkTargetAddressType.Physical, physical.TaType);
            Assert.Equal("TN_0x000F_Tester40", physical.Transmitter.ShortName);
            Assert.Equal("DiagResp40_Tp", physical.FlowControlPdu.ShortName);
            Model40.ICanTpConnection response = connection(sm, "DiagResp40_oBody40_oTN_0x000F_Tester40");
            Assert.Equal("DiagReq40_Tp", response.FlowControlPdu.ShortName);
            Model40.ICanTpConnection functional = connection(sm, "DiagFunc40_oBody40_oTN_0x000F_Tester40");
            Assert.Equal(Model40.NetworkTargetAddressType.Functional, functional.TaType);
            Assert.Equal(new[] { "TN_Door40", "TN_Gw40" }, functional.Receivers.Select(r => r.ShortName));
            Assert.Equal("TA_0x0033", functional.Multicast.ShortName);
            // the diagnostic connection of the pair
            Model40.IDiagnosticConnection diagnostic = sm.GetDiagnosticConnection("DC_0x0F0A_oDoor40_oBody40");
            Assert.Same(physical, diagnostic.PhysicalRequest);
            Assert.Same(response, diagnostic.Response);
        }

        [Fact]
        public void J1939DatabaseGivesJ1939ClusterWithNm()
        {
            Model40.IAbstractCanCluster cluster = convert(data("DbcConverter40J1939.dbc"), defs => new DbcAttributes(defs, "00043"), a => new AR40.DbcConverter(a));
            Model40.SystemManager sm = Model40.SystemManager.CreateInstance40("", "", "", null, "", "");

            Assert.True(cluster.J1939);
            Assert.Same(cluster, sm.J1939Clusters.Single());
            Assert.Empty(sm.CanClusters);
            Assert.NotNull(sm.GetISignalIPdu("EEC1_41", "_oTruck41"));
            Assert.Equal("Truck41_J1939", sm.GetNmConfig("NmConfig").J1939NmClusters.Single().ShortName);
        }

        // as SwcPorts40 does: the ports of the signal messages of a database into a new system
        private static Model40.SystemManager swPorts(string file, Func<Model40.SystemManager> system)
        {
            Model40.SystemManager sm = system();
            DbHelper dbHelper = new DbHelper(new[] { file }, "");
            Assert.Equal(OpenDatabaseResult.blfOpenDatabaseNoErr, dbHelper.OpenDatabase(file));
            ICANBus dbCanBus = Assert.IsAssignableFrom<ICANBus>(dbHelper.GetDBNetwork());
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
            Assert.Equal(new[] { "DE_EngSpeed41", "DE_EngTorque41" }, sm.GetSenderReceiverInterface("PI_EEC1_41").DataElements.Select(d => d.ShortName).OrderBy(n => n));
            Assert.NotNull(sm.GetImplementationDataType("uint16"));
        }

        [Fact]
        public void CreateSwPortsMakesNothingBeforeRelease41()
        {
            Model40.SystemManager sm = swPorts(data("DbcConverter40J1939.dbc"), () =>
            {
                typeof(Model40.SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                return Model40.SystemManager.CreateInstance40("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
            });
            Assert.Empty(sm.PortPrototypeBlueprints);
            Assert.Empty(sm.SenderReceiverInterfaces);
        }
    }
}
