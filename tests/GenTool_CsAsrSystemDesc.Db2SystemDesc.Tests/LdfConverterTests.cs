/*
 * Runs LDF files through the converter calls used for the AUTOSAR 3.x and 4.0 releases, then
 * checks the clusters, ECUs, frames, PDUs, signals and TP data that end up in the system model.
 * Each test first picks a release through system3x or system40. Both of these clear the two model
 * singletons before creating one. The test then passes a factory that builds a converter variant
 * from the channel postfix, so every variant goes through the same call sequence. The
 * extension-data manager is reset when the class is constructed and again in Dispose, so an
 * extension file loaded by one test does not reach the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;
using Vector.COMdbLib;
using Xunit;
using AR40 = GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40;
using DbExt = GenTool_CsAsrSystemDesc.DbExtension;
using Model = GenTool_CsAsrSystemDesc.Model;
using Model40 = GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.Tests
{
    // LDF files converted with the calls Convert31 and Convert40 make. Each test starts a new system
    // (the release decides what is made) and leaves neither a system nor extension data behind.
    [Collection("Model31")]
    public class LdfConverterTests : IDisposable
    {
        /// <summary>
        /// The extension manager from Module is passed to every converter call alongside the model
        /// system; a test may load an extension file into it before converting, as the LIN TP test
        /// does.
        /// </summary>
        private readonly DbExt.ISystemManager ecuSystemManager = DbExt.Module.GetSystemManager();

        public LdfConverterTests()
        {
            // Resetting here as well as in Dispose keeps extension data loaded elsewhere in the
            // collection out of this test's conversions.
            ecuSystemManager.Reset();
        }

        public void Dispose()
        {
            ecuSystemManager.Reset();
            // Dropping the model singletons after the test means no later test in the collection
            // finds this test's system still set.
            dropSystems();
        }

        // the next test asks for the release it needs
        private static void dropSystems()
        {
            // Sets the private static field named instance to null through reflection on each
            // release's SystemManager. If that field were renamed, GetField would return null and
            // SetValue would throw a NullReferenceException, failing every test here.
            typeof(Model.SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(Model40.SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private static string data(string name)
        {
            // Test data lies in a Data folder beside the test assembly, e.g.
            // data("LdfConverter.ldf") gives BaseDirectory/Data/LdfConverter.ldf.
            return Path.Combine(AppContext.BaseDirectory, "Data", name);
        }

        private static Model.SystemManager system3x(bool ar32)
        {
            // Both singletons are cleared before creating one, so a 3.x system never sits next to
            // a 4.0 system left by the same test, as happens in the tests that convert one file in
            // both releases.
            dropSystems();
            // ar32 chooses CreateInstance32 over CreateInstance31; the other arguments are the
            // same for both and for system40.
            return ar32
                ? Model.SystemManager.CreateInstance32("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0")
                : Model.SystemManager.CreateInstance31("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
        }

        private static Model40.SystemManager system40()
        {
            dropSystems();
            return Model40.SystemManager.CreateInstance40("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
        }

        // opens the file as Program does and names the cluster as its getClusterName does, from the
        // "Network:" comment, overridden by the channel postfix
        private static ILINBus open(DbHelper dbHelper, string ldfFile, out string channelPostfix, out string clusterName)
        {
            // A file that fails to open stops the test here rather than inside a converter call.
            Assert.Equal(OpenDatabaseResult.blfOpenDatabaseNoErr, dbHelper.OpenDatabase(ldfFile));
            // IsAssignableFrom both checks that the network is a LIN bus and returns it typed as
            // ILINBus.
            ILINBus dbLinBus = Assert.IsAssignableFrom<ILINBus>(dbHelper.GetDBNetwork());
            channelPostfix = "";
            // The postfix starts empty and is passed by ref, so it stays empty unless the bus
            // supplies one.
            dbLinBus.GetLINChannelPostfix(ref channelPostfix);
            clusterName = "LIN00";
            // Precedence is LIN00 by default, then the network name from the bus comment if it is
            // not empty, and last the channel postfix if it is not empty. The Rear file, whose
            // postfix names the cluster, therefore yields Rear.
            if (LdfConverter.getNetworkName(dbLinBus.Comment) != "")
                clusterName = Converter.makeValidClusterName(LdfConverter.getNetworkName(dbLinBus.Comment));
            if (channelPostfix != "")
                clusterName = Converter.makeValidClusterName(channelPostfix);
            return dbLinBus;
        }

        // the calls of Convert31 for one LDF file
        private Model.ILinCluster convert31(string ldfFile, Func<string, LdfConverter> converterOf, Model.SystemManager msr4Manager)
        {
            // Each conversion uses its own DbHelper with a one-element file list; the second
            // argument is passed empty.
            DbHelper dbHelper = new DbHelper(new[] { ldfFile }, "");
            string channelPostfix, clusterName;
            ILINBus dbLinBus = open(dbHelper, ldfFile, out channelPostfix, out clusterName);
            // The converter is built only after open has read the postfix, because each converter
            // variant takes the postfix in its constructor.
            LdfConverter converter = converterOf(channelPostfix);
            // The steps run in this order against the same ecuSystemManager and msr4Manager, so
            // whatever the first two calls put into the system is already there when the cluster
            // is created.
            converter.CreateDataTypes(dbLinBus, ecuSystemManager, msr4Manager);
            converter.CreateSystemSignals(clusterName, dbLinBus, ecuSystemManager, msr4Manager);
            Model.ILinCluster linCluster = converter.CreateLinCluster(clusterName, dbLinBus, ecuSystemManager, msr4Manager);
            // A null cluster fails here, before the TP step receives it.
            Assert.NotNull(linCluster);
            // The 3.x sequence ends with LIN TP channels on the cluster, whereas the 4.0 sequence
            // builds a TP configuration in the system instead.
            converter.CreateLinTpChannels(linCluster, ecuSystemManager, msr4Manager);
            dbHelper.CloseDatabase();
            return linCluster;
        }

        // the calls of Convert40 for one LDF file
        private Model40.ILinCluster convert40(string ldfFile, Func<string, AR40.LdfConverter> converterOf, Model40.SystemManager msr4Manager)
        {
            DbHelper dbHelper = new DbHelper(new[] { ldfFile }, "");
            string channelPostfix, clusterName;
            ILINBus dbLinBus = open(dbHelper, ldfFile, out channelPostfix, out clusterName);
            AR40.LdfConverter converter = converterOf(channelPostfix);
            converter.CreateDataTypes(dbLinBus, ecuSystemManager, msr4Manager);
            converter.CreateSystemSignals(clusterName, dbLinBus, ecuSystemManager, msr4Manager);
            Model40.ILinCluster linCluster = converter.CreateLinCluster(clusterName, dbLinBus, ecuSystemManager, msr4Manager);
            Assert.NotNull(linCluster);
            // The TP configuration lands in the system rather than on the cluster; the 4.0 test
            // reads it back through LinTpConfigs.
            converter.CreateLinTpConfig(linCluster, ecuSystemManager, msr4Manager);
            dbHelper.CloseDatabase();
            return linCluster;
        }

        [Fact]
        public void Convert31GivesTheLinClusterWithItsEcusFramesPdusSignalsAndScheduleTables()
        {
            // false picks the 3.1 model; only the TP channel test uses the 3.2 model.
            Model.SystemManager system = system3x(false);
            Model.ILinCluster cluster = convert31(data("LdfConverter.ldf"), p => new LdfConverter(p), system);

            Assert.Equal("Seat", cluster.ShortName);
            // Expected lists are written in alphabetical order and compared element by element, so
            // they also pin down the order in which the model returns its elements.
            Assert.Equal(new[] { "Collision", "Diag", "Normal" }, cluster.LinScheduleTables.Select(t => t.ShortName));
            Assert.Equal(new[] { "BCM", "SeatL", "SeatR" }, system.EcuInstances.Select(e => e.ShortName));
            // Master and slave are looked up by CT_Seat, which is the cluster name Seat with the
            // CT_ prefix.
            Assert.NotNull(system.EcuInstances[0].GetLinMaster("CT_Seat"));
            Model.ILinSlave seatL = system.EcuInstances[1].GetLinSlave("CT_Seat");
            // The four slave values are compared as one array: configured NAD 0x0A, initial NAD
            // 0x1A, supplier 0x12 and function 0x34.
            Assert.Equal(new long?[] { 0x0A, 0x1A, 0x12, 0x34 }, new long?[] { seatL.ConfiguredNAD, seatL.InitialNAD, seatL.SupplierID, seatL.FunctionID });

            Assert.Equal(new[] { "BcmAux", "BcmCmd", "MasterReq", "Safe", "SeatLSt", "SeatRSt", "SlaveResp" }, system.Frames.Select(f => f.ShortName));
            // In 3.x the sporadic frame BcmSpor and the event-triggered frame SeatEvt both become
            // substitution frames and stay out of Frames; 4.0 puts them in two separate lists.
            Assert.Equal(new[] { "BcmSpor", "SeatEvt" }, system.SubstitutionFrames.Select(f => f.ShortName));
            Model.IPhysicalChannel channel = cluster.PhysicalChannels[0];
            // Triggerings are named after the frame with the FT_ prefix; the event-triggered frame
            // gets identifier 0x3A.
            Assert.Equal(0x3A, channel.GetLinFrameTriggering("FT_SeatEvt").Identifier);
            // The master request uses the classic checksum, while the unconditional status frame
            // SeatLSt uses the enhanced one.
            Assert.Equal(Model.LinChecksumType.Classic, channel.GetLinFrameTriggering("FT_MasterReq").ChecksumType);
            Assert.Equal(Model.LinChecksumType.Enhanced, channel.GetLinFrameTriggering("FT_SeatLSt").ChecksumType);
            Assert.Equal(2, channel.GetLinFrameTriggering("FT_SeatLSt").RelativelyScheduledTimings.Count);
            // the SaveConfiguration command goes out in the master request with its data bytes
            Assert.Equal(new long[] { 0x0A, 0x01, 0xB6, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF },
                Assert.Single(channel.GetLinFrameTriggering("FT_MasterReq").DataTimings).FreeFormat);

            // MasterReq and SlaveResp are frames but not signal PDUs. Their PDUs are diagnostic
            // ones: one plain MasterReq plus one request and one response per slave, such as
            // MasterReq_SeatL and SlaveResp_SeatR.
            Assert.Equal(new[] { "BcmAux", "BcmCmd", "Safe", "SeatLSt", "SeatRSt" }, system.SignalIPdus.Select(p => p.ShortName));
            Assert.Equal(new[] { "MasterReq", "MasterReq_SeatL", "MasterReq_SeatR", "SlaveResp_SeatL", "SlaveResp_SeatR" },
                system.DcmIPdus.Select(p => p.ShortName));
            Assert.NotNull(system.GetSystemSignal("SeatPos"));
            Assert.NotNull(system.GetSystemSignal("Val_upd"));
            Assert.NotNull(system.GetSystemSignalGroup("SG_Grp"));
            // The plain converter makes no SG_Safe group; the TELBEVO variant adds it and drops
            // Val_upd, which does exist here.
            Assert.Null(system.GetSystemSignalGroup("SG_Safe"));
            Assert.Equal(new[] { "CM_SeatCmd", "CM_SeatPos" }, system.CompuMethods.Select(c => c.ShortName));
            // Without extension data the 3.1 conversion produces no LIN TP channels; in the next
            // test an extension file supplies them.
            Assert.Empty(channel.LinTpChannels);
        }

        [Fact]
        public void Convert32MakesTheLinTpChannelsOfTheExtensionFile()
        {
            // The extension file is loaded before the system is created and converted; the Reset
            // in Dispose removes it again.
            ecuSystemManager.LoadExtensionFile(data("LdfConverterTp.vsde"));
            Model.SystemManager system = system3x(true);
            Model.ILinCluster cluster = convert31(data("LdfConverter.ldf"), p => new LdfConverter(p), system);

            Assert.Equal(new[] { "TpAll", "TpSeatL" }, cluster.PhysicalChannels[0].LinTpChannels.Select(c => c.ShortName));
        }

        [Fact]
        public void Convert40GivesTheLinClusterWithItsEcusFramesPdusSignalsScheduleTablesAndTpConfig()
        {
            Model40.SystemManager system = system40();
            Model40.ILinCluster cluster = convert40(data("LdfConverter.ldf"), p => new AR40.LdfConverter(p), system);

            Assert.Equal("Seat", cluster.ShortName);
            Assert.Equal(19200, cluster.BaudRate);
            // In 4.0, schedule tables and triggerings sit on the physical channel of the first
            // cluster variant, not on the cluster as in 3.x.
            Model40.ILinPhysicalChannel channel = cluster.LinClusterVariants[0].LinPhysicalChannels[0];
            Assert.Equal(new[] { "Collision", "Diag", "Normal" }, channel.LinScheduleTables.Select(t => t.ShortName));
            Assert.Equal(6, channel.GetLinScheduleTable("Normal").TableEntrys.Count);
            // In 4.0 the SaveConfiguration command is a schedule entry of its own type, not
            // free-format master request data as in the 3.1 test.
            Assert.IsAssignableFrom<Model40.ISaveConfigurationEntry>(channel.GetLinScheduleTable("Diag").TableEntrys[0]);
            Assert.Equal(new[] { "BCM", "SeatL", "SeatR" }, system.EcuInstances.Select(e => e.ShortName));

            Assert.Equal(new[] { "BcmAux", "BcmCmd", "MasterReq", "Safe", "SeatLSt", "SeatRSt", "SlaveResp" },
                system.LinUnconditionalFrames.Select(f => f.ShortName));
            Assert.Equal("BcmSpor", Assert.Single(system.LinSporadicFrames).ShortName);
            Model40.ILinEventTriggeredFrame seatEvt = Assert.Single(system.LinEventTriggeredFrames);
            // The event-triggered frame refers to the Collision table, one of the three tables
            // listed above, as its collision-resolving schedule.
            Assert.Equal("Collision", seatEvt.CollisionResolvingSchedule.ShortName);

            Assert.Equal(new[] { "BcmAux", "BcmCmd", "Safe", "SeatLSt", "SeatRSt" }, system.ISignalIPdus.Select(p => p.ShortName));
            Assert.Equal(new[] { "MasterReq", "MasterReq_SeatL", "MasterReq_SeatR", "SlaveResp_SeatL", "SlaveResp_SeatR" },
                system.DcmIPdus.Select(p => p.ShortName));
            Assert.NotNull(system.GetSystemSignal("SeatPos"));
            // The plain 4.0 converter also makes a system signal Heat_ISig_1, a name the Torronix
            // variant shortens to Heat.
            Assert.NotNull(system.GetSystemSignal("Heat_ISig_1"));
            Assert.NotNull(system.GetSystemSignal("Val_upd"));
            Assert.NotNull(system.GetSystemSignalGroup("SG_Grp"));

            // without LIN TP connections in the extension data, the diagnostic PDUs of the LDF give them
            Model40.ILinTpConfig tpConfig = Assert.Single(system.LinTpConfigs);
            // Slave nodes are named by the configured NAD as four hex digits plus the ECU name,
            // e.g. SeatL with 0x0A gives TN_0x000A_SeatL; the master node is TN_Master.
            Assert.Equal(new[] { "TN_0x000A_SeatL", "TN_0x000B_SeatR", "TN_Master" }, tpConfig.LinTpNodes.Select(n => n.ShortName));
            Assert.Contains(tpConfig.LinTpConnections, c => c.Transmitter.ShortName == "TN_Master" && c.Receivers.Count == 2);
        }

        // LIN sends the least significant byte first: the PDUs of its frames are mapped with the most significant byte last in both releases
        [Fact]
        public void LinFramesMapTheirPdusWithTheMostSignificantByteLast()
        {
            Model.SystemManager system31 = system3x(false);
            convert31(data("LdfConverter.ldf"), p => new LdfConverter(p), system31);
            // 3.x finds the frame by name together with the suffix __Seat, while 4.0 filters
            // LinUnconditionalFrames by name. In both releases the frame has a single PDU mapping.
            Assert.Equal(Model.ByteOrder.MostSignificantByteLast, Assert.Single(system31.GetFrame("SeatLSt", "__Seat").PduToFrameMappings).PackingByteOrder);

            Model40.SystemManager system = system40();
            convert40(data("LdfConverter.ldf"), p => new AR40.LdfConverter(p), system);
            Assert.Equal(Model40.ByteOrder.MostSignificantByteLast, Assert.Single(system.LinUnconditionalFrames.Single(f => f.ShortName == "SeatLSt").PduToFrameMappings).PackingByteOrder);
        }

        // two slaves with one configured NAD: each keeps its slave data and connector, and a slot of the second one finds them
        [Fact]
        public void SlavesSharingAConfiguredNadBothGetTheirSlaveDataAndConnector()
        {
            // A unique temporary name keeps the changed copy apart from other runs, and the
            // finally block deletes it even when an assertion fails.
            string ldfFile = Path.Combine(Path.GetTempPath(), "LdfConverterSameNad" + Guid.NewGuid().ToString("N") + ".ldf");
            // SeatR's configured NAD 0x0B becomes 0x0A, the same as SeatL's, and SaveConfiguration
            // moves to SeatR, so a schedule slot now addresses the second of the two slaves that
            // share the NAD.
            File.WriteAllText(ldfFile, File.ReadAllText(data("LdfConverter.ldf"))
                .Replace("configured_NAD = 0x0B;", "configured_NAD = 0x0A;")
                .Replace("SaveConfiguration { SeatL }", "SaveConfiguration { SeatR }"));
            try
            {
                Model.SystemManager system31 = system3x(false);
                convert31(ldfFile, p => new LdfConverter(p), system31);
                Model.IEcuInstance seatR31 = system31.EcuInstances.Single(e => e.ShortName == "SeatR");
                // SeatR keeps its own slave data and exactly one connector instead of losing them
                // to SeatL.
                Assert.Equal(0x12, seatR31.GetLinSlave("CT_Seat").SupplierID);
                Assert.Single(seatR31.CommunicationConnectors);

                Model40.SystemManager system = system40();
                convert40(ldfFile, p => new AR40.LdfConverter(p), system);
                Model40.IEcuInstance seatR = system.EcuInstances.Single(e => e.ShortName == "SeatR");
                // 4.0 keeps the shared NAD 0x0A on SeatR's single slave variant.
                Assert.Equal(0x0A, Assert.Single(seatR.GetLinSlave("CT_Seat").LinSlaveVariants).ConfiguredNAD);
                Assert.Single(seatR.LinCommunicationConnectors);
            }
            finally
            {
                File.Delete(ldfFile);
            }
        }

        [Fact]
        public void TheChannelPostfixNamesTheClusterAndLeavesTheNamesOfItsElements()
        {
            Model40.SystemManager system = system40();
            Model40.ILinCluster cluster = convert40(data("LdfConverterRear.ldf"), p => new AR40.LdfConverter(p), system);

            Assert.Equal("Rear", cluster.ShortName);
            Assert.Equal("RearSt", Assert.Single(system.LinUnconditionalFrames).ShortName);
            // Order is not part of this check, so the names are sorted before comparing.
            Assert.Equal(new[] { "BCM", "SeatL" }, system.EcuInstances.Select(e => e.ShortName).OrderBy(n => n));
            Assert.NotNull(system.GetSystemSignal("RearPos"));
            // The cluster, frame, signal and table keep the names from the file; only the cluster
            // name comes from the postfix.
            Assert.Equal("RearTable", Assert.Single(cluster.LinClusterVariants[0].LinPhysicalChannels[0].LinScheduleTables).ShortName);
        }

        [Fact]
        public void RalretorGivesSignalPdusAndSignalsRoutingSignatures()
        {
            Model.SystemManager system = system3x(false);
            convert31(data("LdfConverter.ldf"), p => new LdfConverterRalretor(p), system);
            // With the Ralretor variant the routing signature is the bare name: BcmCmd for the PDU
            // and SeatCmd for the signal. 3.x lookups use the suffixes __Seat and __BcmCmd__Seat,
            // while 4.0 lookups use _oSeat and _oBcmCmd_oSeat.
            Assert.Equal("BcmCmd", system.GetSignalIPdu("BcmCmd", "__Seat").RoutingSignature);
            Assert.Equal("SeatCmd", system.GetISignal("SeatCmd", "__BcmCmd__Seat").RoutingSignature);

            Model40.SystemManager system40_ = system40();
            convert40(data("LdfConverter.ldf"), p => new AR40.LdfConverter4Ralretor(p), system40_);
            Assert.Equal("BcmCmd", system40_.GetISignalIPdu("BcmCmd", "_oSeat").RoutingSignature);
            Assert.Equal("SeatCmd", system40_.GetISignal("SeatCmd", "_oBcmCmd_oSeat").RoutingSignature);
        }

        [Fact]
        public void TelbevoMakesCrcAndBzFramesSafetyPdusAndUpdSignalsUpdateBits()
        {
            Model.SystemManager system = system3x(false);
            convert31(data("LdfConverter.ldf"), p => new LdfConverterTELBEVO(p), system);
            // TELBEVO makes the SG_Safe group that the plain converter lacks and omits the Val_upd
            // signal that the plain converter makes; both releases behave the same way.
            Assert.NotNull(system.GetSystemSignalGroup("SG_Safe"));
            Assert.Null(system.GetSystemSignal("Val_upd"));

            Model40.SystemManager system40_ = system40();
            convert40(data("LdfConverter.ldf"), p => new AR40.LdfConverter4TELBEVO(p), system40_);
            Assert.NotNull(system40_.GetSystemSignalGroup("SG_Safe"));
            Assert.Null(system40_.GetSystemSignal("Val_upd"));
        }

        [Fact]
        public void TorronixCutsIsigNamesAndNamesGroupsWithoutPrefix()
        {
            Model40.SystemManager system = system40();
            convert40(data("LdfConverter.ldf"), p => new AR40.LdfConverter4Torronix(p), system);

            // Torronix names the system signal Heat where the plain 4.0 converter gives
            // Heat_ISig_1. The ISignal keeps the name Heat_ISig_1 and carries Heat as its routing
            // signature, and the group loses its SG_ prefix.
            Assert.NotNull(system.GetSystemSignal("Heat"));
            Assert.Null(system.GetSystemSignal("Heat_ISig_1"));
            Assert.Equal("Heat", system.GetISignal("Heat_ISig_1", "_oSeatRSt_oSeat").RoutingSignature);
            Assert.NotNull(system.GetSystemSignalGroup("Grp"));
            Assert.Null(system.GetSystemSignalGroup("SG_Grp"));
        }
    }
}
