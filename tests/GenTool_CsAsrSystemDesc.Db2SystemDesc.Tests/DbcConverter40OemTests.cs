using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;
using Vector.COMdbLib;
using Xunit;
using AR40 = GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40;
using DbExt = GenTool_CsAsrSystemDesc.DbExtension;
using Model40 = GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.Tests
{
    // The rules of the AR 4.x maker converters that need attributes of their own, each database run through
    // DbcConverter40Tests.convert as Convert40 runs it for that maker.
    [Collection("Model31")]
    public class DbcConverter40OemTests
    {
        private static Model40.SystemManager system()
        {
            return Model40.SystemManager.CreateInstance40("", "", "", null, "", "");
        }

        private static Model40.ICanCommunicationConnector connector(Model40.SystemManager sm, string ecu, string cluster)
        {
            return sm.GetEcuInstance(ecu).GetCanCommunicationConnector("CN_" + cluster);
        }

        private static bool inGroup(Model40.SystemManager sm, string group, Model40.IIPdu pdu)
        {
            Model40.IISignalIPduGroup g = sm.GetISignalIPduGroup(group);
            return g != null && g.ISignalIPduRefConditionals.Any(r => r.ISignalIPdu == pdu);
        }

        // FileVersion from the bus attributes VersionYear/Month/Day/Number as BCD bytes, received by every ECU
        private static void assertFileVersion(Model40.SystemManager sm)
        {
            Model40.IISignalIPdu fileVersion = sm.GetISignalIPdu("FileVersion", "_oBody45");
            Assert.Equal(4, fileVersion.Length);
            Assert.True(fileVersion.PduRRoutingPathIgnore);
            Assert.Equal(new[] { 0x24, 0x11, 0x05, 0x23 }, new[] { "Year", "Month", "Day", "Number" }
                .Select(n => (int)sm.GetISignal("FileVersion" + n, "_oFileVersion_oBody45").InitValue.Value));
            Assert.Equal(new long?[] { 0, 8, 16, 24 }, fileVersion.ISignalToIPduMappings.Select(m => m.StartPosition));
            foreach (string ecu in new[] { "Gw45", "Door45" })
            {
                Assert.NotNull(connector(sm, ecu, "Body45").GetIPduPort("PP_FileVersion_Rx"));
                Assert.NotNull(connector(sm, ecu, "Body45").GetISignalPort("SP_FileVersionDay_oFileVersion_Rx"));
                Assert.True(inGroup(sm, ecu + "_oBody45_Rx", fileVersion));
            }
        }

        [Fact]
        public void DBTakesSignalGroupsTimingDiagnosticsAndInvalidValuesFromItsAttributes()
        {
            Model40.IAbstractCanCluster cluster = DbcConverter40Tests.convert(DbcConverter40Tests.data("DbcConverter40OemDB.dbc"),
                d => new DbcAttributes4DB(d, "00043"), a => new AR40.DbcConverter4DB((DbcAttributes4DB)a));
            Model40.SystemManager sm = system();
            const string suffix = "_oBody48";

            // signals with the same FlexKomSigName form the signal group SG_<name>, mapped into their PDU and
            // triggered with a signal port at sender and receiver
            Assert.Equal(new[] { "Flex48A", "Flex48B" }, sm.GetSystemSignalGroup("SG_Grp48").SystemSignals.Select(s => s.ShortName));
            Model40.IISignalGroup group = sm.GetISignalGroup("SG_Grp48", "_oFlex48" + suffix);
            Assert.Equal(new[] { "Flex48A", "Flex48B" }, group.ISignals.Select(s => s.ShortName));
            Model40.IISignalToIPduMapping groupMapping = sm.GetISignalIPdu("Flex48", suffix).GetISignalToIPduMapping("SG_Grp48");
            Assert.Same(group, groupMapping.ISignalGroup);
            Assert.Equal(Model40.TransferProperty.Pending, groupMapping.TransferProperty);
            Model40.IISignalTriggering triggering = cluster.AbstractCanClusterVariants[0].CanPhysicalChannels[0].GetISignalTriggering("ST_SG_Grp48_oFlex48");
            Assert.Same(group, triggering.ISignalGroup);
            Assert.Equal(new[] { connector(sm, "Ecu48", "Body48").GetISignalPort("SP_SG_Grp48_oFlex48_Tx"), connector(sm, "Tester48", "Body48").GetISignalPort("SP_SG_Grp48_oFlex48_Rx") },
                triggering.ISignalPorts);
            Assert.Equal(new[] { Model40.CommunicationDirection.Out, Model40.CommunicationDirection.In }, triggering.ISignalPorts.Select(p => p.Direction));

            // a message without GenMsgSendType takes its timing from its signals' GenSigSendType: a cyclicX and a
            // spontanX signal make it cyclic with the cycle time of the cyclic one; the spontanX signal is triggered
            Model40.IISignalIPdu sig = sm.GetISignalIPdu("Sig48", suffix);
            Assert.Equal(0.05, sig.IPduTimingSpecifications.Single().TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value);
            Assert.Equal(Model40.TransferProperty.Pending, sig.GetISignalToIPduMapping("Sig48Cyc").TransferProperty);
            Assert.Equal(Model40.TransferProperty.TriggeredWithoutRepetition, sig.GetISignalToIPduMapping("Sig48Spon").TransferProperty);
            // the invalid value from GenSigSNA, hexadecimal with a trailing h
            Assert.Equal(0xFE, sm.GetISignal("Sig48Spon", "_oSig48" + suffix).NetworkRepresentationProps.SwDataDefPropsVariants.Single().InvalidValue);

            // diagnostic PDUs: UDS, ROE for DiagRoeResponse, unique connections named after D_RQ_/D_RS_
            Model40.IDcmIPdu request = sm.GetDcmIPdu("D_RQ_Ecu48", suffix);
            Model40.IDcmIPdu roe = sm.GetDcmIPdu("D_RS_Ecu48_RoE", suffix);
            Assert.Equal(new Model40.DcmProtocolType?[] { Model40.DcmProtocolType.UDS, Model40.DcmProtocolType.ROE }, new[] { request.ProtocolType, roe.ProtocolType });
            Assert.True(request.ConnectionUnique);
            Assert.Equal(new[] { "Ecu48", "Ecu48" }, new[] { request.ConnectionName, roe.ConnectionName });
        }

        [Fact]
        public void DBSetsGenSigTimeoutTimeOfTheReceiverOnGroupAndSignalPortsOfMultiplexedMessages()
        {
            DbcConverter40Tests.convert(DbcConverter40Tests.data("DbcConverter40OemDB.dbc"),
                d => new DbcAttributes4DB(d, "00043"), a => new AR40.DbcConverter4DB((DbcAttributes4DB)a));
            Model40.ICanCommunicationConnector tester = connector(system(), "Tester48", "Body48");

            // the group port is named after the frame, the port of a plain signal after its multiplexed part
            Assert.Equal(0.2, tester.GetISignalPort("SP_SG_GrpMx48_oMxGrp48_Rx").Timeout);
            Assert.Equal(0.3, tester.GetISignalPort("SP_MxGrp48C_oMxGrp48_Mx01_Rx").Timeout);
        }

        [Fact]
        public void FordCreatesVersionPdusAndTxConditionGroups()
        {
            string file = DbcConverter40Tests.data("DbcConverter40OemVersion.dbc");
            FieldInfo subProject = typeof(LicenseInfo).GetField("subProjectNumber", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo sip = typeof(LicenseInfo).GetField("sipNumber", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo delivery = typeof(LicenseInfo).GetField("deliveryNumber", BindingFlags.NonPublic | BindingFlags.Static);
            Model40.SystemManager sm;
            try
            {
                // a SIP licence of subproject CBD1234567, SIP 78.90.12, delivery 3
                subProject.SetValue(null, 1234567L);
                sip.SetValue(null, 789012L);
                delivery.SetValue(null, 3L);
                DbcConverter40Tests.convert(file, d => new DbcAttributes4Ford(d, "00043"), a => new AR40.DbcConverter4Ford((DbcAttributes4Ford)a),
                    (c, b, cl, x, s) => ((AR40.DbcConverter4Ford)c).CreateVersionPdus(b, cl, x, s));
                sm = system();
            }
            finally
            {
                subProject.SetValue(null, 0L);
                sip.SetValue(null, 0L);
                delivery.SetValue(null, 0L);
            }

            assertFileVersion(sm);
            // DeliveryVersion from the licence: SIP and subproject number as BCD, the delivery number as it is
            Model40.IISignalIPdu deliveryVersion = sm.GetISignalIPdu("DeliveryVersion", "_oBody45");
            Assert.Equal(10, deliveryVersion.Length);
            Assert.Equal(new double[] { 0x789012, 0x1234567, 3, 0 }, new[] { "DeliverySipNumber", "DeliverySubProjectNumber", "DeliveryNumber", "DeliveryIdle" }
                .Select(n => sm.GetISignal(n, "_oDeliveryVersion_oBody45").InitValue.Value));
            Assert.True(inGroup(sm, "Door45_oBody45_Rx", deliveryVersion));

            // GenMsgTxConditionIg1On: the PDU also joins the Ig1On group of sender and receiver
            Model40.IISignalIPdu speed = sm.GetISignalIPdu("Speed45", "_oBody45");
            Assert.True(inGroup(sm, "Gw45_oBody45_Tx_Ig1On", speed));
            Assert.True(inGroup(sm, "Door45_oBody45_Rx_Ig1On", speed));
            Assert.False(inGroup(sm, "Door45_oBody45_Rx_Ig1On", sm.GetISignalIPdu("FileVersion", "_oBody45")));
        }

        [Fact]
        public void LorvitraCreatesVersionPdusAndTxConditionGroups()
        {
            DbcConverter40Tests.convert(DbcConverter40Tests.data("DbcConverter40OemVersion.dbc"), d => new DbcAttributes4Lorvitra(d, "00043"),
                a => new AR40.DbcConverter4Lorvitra((DbcAttributes4Lorvitra)a), (c, b, cl, x, s) => ((AR40.DbcConverter4Lorvitra)c).CreateVersionPdus(b, cl, x, s));
            Model40.SystemManager sm = system();

            assertFileVersion(sm);
            // no SIP licence: no DeliveryVersion
            Assert.Null(sm.GetISignalIPdu("DeliveryVersion", "_oBody45"));
            Model40.IISignalIPdu speed = sm.GetISignalIPdu("Speed45", "_oBody45");
            Assert.True(inGroup(sm, "Gw45_oBody45_Tx_Ig1On", speed));
            Assert.True(inGroup(sm, "Door45_oBody45_Rx_Ig1On", speed));
        }

        [Fact]
        public void JalberexCreatesTriggerSignalsInNmPdusAndNmMasterFromNmInmMaster()
        {
            DbcConverter40Tests.convert(DbcConverter40Tests.data("DbcConverter40OemJalberex.dbc"), d => new DbcAttributes4Jalberex(d, "00043"),
                a => new AR40.DbcConverter4Jalberex((DbcAttributes4Jalberex)a), (c, b, cl, x, s) => ((AR40.DbcConverter4Jalberex)c).CreateTriggerSignals(b, cl, x, s));
            Model40.SystemManager sm = system();

            // the NM message gets an empty trigger signal "null" at bit 0
            Model40.IISignalIPdu nm = sm.GetISignalIPdu("NmGw46", "_oBody46");
            Model40.IISignal trigger = sm.GetISignal("null", "_oNmGw46_oBody46");
            Assert.Equal(0, trigger.Length);
            Assert.Equal(0, nm.GetISignalToIPduMapping("null").StartPosition);
            Assert.Null(sm.GetISignalIPdu("Speed46", "_oBody46").GetISignalToIPduMapping("null"));
            // received with the timeout of GenMsgTimeoutTime_<ECU>, sent with the bus' ILTxTimeout
            Assert.Equal(0.5, connector(sm, "Door46", "Body46").GetISignalPort("SP_null_oNmGw46_Rx").Timeout);
            Assert.Equal(0.3, connector(sm, "Gw46", "Body46").GetISignalPort("SP_null_oNmGw46_Tx").Timeout);

            // NmInmMaster: sender of the master PDU is the NM master, its receiver a slave
            Assert.True(nm.NmMasterPdu);
            Assert.True(nm.NmMonitoredPdu);
            Assert.Equal(Model40.NmNodeType.NmStMgrMaster, connector(sm, "Gw46", "Body46").NmNodeType);
            Assert.Equal(Model40.NmEcuType.Master, connector(sm, "Gw46", "Body46").NmEcuType);
            Assert.Equal(Model40.NmNodeType.NmStMgrSlave, connector(sm, "Door46", "Body46").NmNodeType);
            Assert.Equal(Model40.NmEcuType.Slave, connector(sm, "Door46", "Body46").NmEcuType);
        }

        // Convert40's cluster name of a DBC file without DBName, as the first one
        private static string cluster40Name(DbcAttributes attributes, ICANBus dbCanBus, DbExt.ISystemManager xtSystemManager)
        {
            MethodInfo name = typeof(Program).GetMethod("getCluster40Name", BindingFlags.NonPublic | BindingFlags.Static, null,
                new[] { typeof(int).MakeByRefType(), typeof(CommandLineOptions), typeof(ICANBus), typeof(DbcAttributes), typeof(DbExt.ISystemManager) }, null);
            return (string)name.Invoke(null, new object[] { 0, new CommandLineOptions(new string[0]), dbCanBus, attributes, xtSystemManager });
        }

        [Fact]
        public void GMNamesTheClusterByMessageSubnetAndTakesPartialNetworksFromItsAttributes()
        {
            DbExt.ISystemManager xt = DbExt.Module.GetSystemManager();
            Model40.IAbstractCanCluster cluster;
            try
            {
                cluster = DbcConverter40Tests.convert(DbcConverter40Tests.data("DbcConverter40OemGM.dbc"), d => new DbcAttributes4GM(d, "00043"),
                    a => new AR40.DbcConverter4GM((DbcAttributes4GM)a), null, (c, a, b, x) =>
                    {
                        string name = cluster40Name(a, b, x);
                        ((AR40.DbcConverter4GM)c).GetExtensionData(name, b, x);
                        return name;
                    });
                new AR40.SystemConverter().CreatePNCs(xt, system());
            }
            finally
            {
                // GetExtensionData backs its configuration up, so Reset keeps it: take it out for the next conversions
                IList backup = (IList)xt.GetType().GetField("orgPncConfigurations", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(xt);
                foreach (DbExt.IPncConfiguration configuration in xt.PncConfigurations)
                    backup.Remove(configuration);
                xt.Reset();
            }
            Model40.SystemManager sm = system();

            // the cluster is named by the frame's MessageSubnet, its ECUs by their nodes without the cluster suffix
            Assert.Equal("Chassis47", cluster.ShortName);
            Assert.Equal(new[] { "Bcm47", "Door47" }, sm.EcuInstances.Select(e => e.ShortName));
            // the partial network VN_<PNC> (identifier 21) of the bus, with the sender and the receiver of the
            // signal message whose signal has VNSig<PNC>, in a vector of 6 bytes from byte 2 on; its PDU stands in the PNC's groups
            Model40.IPncMapping pnc = sm.GetPncMapping(21);
            Assert.Equal("Pnc47", pnc.PncName);
            Assert.Equal(new[] { "Bcm47", "Door47" }, pnc.RegisteredEcus.Select(e => e.ShortName).OrderBy(n => n));
            Assert.NotEmpty(pnc.PncGroups);
            Assert.All(pnc.PncGroups, g => Assert.Contains(g.ISignalIPduRefConditionals, r => r.ISignalIPdu.ShortName.StartsWith("Pnc47")));
            Assert.Equal(new long?[] { 6, 2 }, new[] { sm.PncVectorLength, sm.PncVectorOffset });
        }
    }
}
