/*
 * Tests run the AUTOSAR 3.1 conversion of one DBC database at a time and then read the result back
 * from the shared Model.SystemManager. helperFor builds a DbHelper for the file, and convert opens
 * the database and walks the converter through data types, signals, cluster, timing, NM, DCM and
 * TP. It then closes the database and resets the DbExtension manager. GetManufacturer cases write
 * throwaway DBC files to a temporary directory instead of using the Data folder. Since the model
 * keeps everything converted so far, each test asserts only on names of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;
using Vector.COMdbLib;
using Xunit;
using DbExt = GenTool_CsAsrSystemDesc.DbExtension;
using Model = GenTool_CsAsrSystemDesc.Model;

// The conversions of every release share the one DbExtension system manager: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.Tests
{
    // The program converts once per process into the one Model.SystemManager; it has no reset,
    // so these tests share it, run one at a time and each uses its own cluster, ECU, frame and signal names.
    [CollectionDefinition("Model31", DisableParallelization = true)]
    public class Model31Collection { }

    /// <summary>
    /// Sharing the collection name with DbcConverter40OemTests keeps these tests from running
    /// beside those, which also use the DbExtension manager.
    /// </summary>
    [Collection("Model31")]
    public class DbcConverter31Tests
    {
        internal static string data(string name)
        {
            // Databases are resolved beside the test assembly, so the .dbc files must be copied to
            // the output directory under Data.
            return Path.Combine(AppContext.BaseDirectory, "Data", name);
        }

        internal static Model.SystemManager system()
        {
            // Called before conversion to get the manager the converter writes into, and again in
            // each test to read what convert put there.
            return Model.SystemManager.CreateInstance31("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
        }

        // the calls Convert31 makes for one DBC file, in its order
        internal static Model.ICanCluster convert(DbHelper dbHelper, string dbcFile, Func<IAttributeDefinitionSet, DbcAttributes> attributesOf,
            Func<DbcAttributes, DbcConverter> converterOf)
        {
            // helperFor does not open the database; the assertion stops the test here when the
            // file cannot be opened.
            Assert.Equal(OpenDatabaseResult.blfOpenDatabaseNoErr, dbHelper.OpenDatabase(dbcFile));
            IDBNetwork dbNetwork = dbHelper.GetDBNetwork();
            // IsAssignableFrom both checks that the network is a CAN bus and returns it cast for
            // the cluster and attribute calls.
            ICANBus dbCanBus = Assert.IsAssignableFrom<ICANBus>(dbNetwork);
            DbExt.ISystemManager ecuSystemManager = DbExt.Module.GetSystemManager();
            Model.SystemManager msr4Manager = system();
            // The factories let each maker test supply its own attribute subclass and a converter
            // built on that same attribute set.
            DbcAttributes dbcAttributes = attributesOf(dbHelper.GetAttributeDefinitions());
            DbcConverter converter = converterOf(dbcAttributes);
            string clusterName = Converter.makeValidClusterName(dbcAttributes.GetValues(dbCanBus).DBName);
            // A DBName that yields no valid name falls back to the file name, so Body.dbc would
            // give CAN_Body.
            if (clusterName == "")
                clusterName = "CAN_" + Path.GetFileNameWithoutExtension(dbcFile);
            // Data types and system signals must exist before the cluster is created, and every
            // attribute setter below needs the cluster returned on the next line.
            converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
            converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
            Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
            Assert.NotNull(canCluster);
            converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
            converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
            converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
            dbHelper.CloseDatabase();
            // Reset drops this file's extension data so the next conversion starts from an empty
            // DbExtension manager.
            ecuSystemManager.Reset();
            return canCluster;
        }

        internal static DbHelper helperFor(string dbcFile)
        {
            // The helper takes the file list and an empty second argument; the checks confirm that
            // it reported no fatal error and kept exactly this one file.
            DbHelper dbHelper = new DbHelper(new[] { dbcFile }, "");
            Assert.False(dbHelper.FatalError);
            Assert.Equal(new[] { dbcFile }, dbHelper.DbcFiles);
            return dbHelper;
        }

        [Fact]
        public void GenericConverterGivesClusterEcusFramesPdusAndSignals()
        {
            string file = data("DbcConverter31.dbc");
            DbHelper dbHelper = helperFor(file);
            // The generic converter, with the base attribute set and an empty second argument.
            Model.ICanCluster cluster = convert(dbHelper, file, defs => new DbcAttributes(defs, ""), a => new DbcConverter(a));
            Model.SystemManager sm = system();

            // cluster named by DBName, speed by Baudrate
            Assert.Equal("Body31", cluster.ShortName);
            Assert.Equal(500000, cluster.Speed);
            // ECUs with their connector to the cluster
            Assert.Single(sm.GetEcuInstance("ECU", "Gw31").CommunicationConnectors);
            Assert.Single(sm.GetEcuInstance("ECU", "Door31").CommunicationConnectors);
            // frames and the signal PDU with the cycle time of GenMsgCycleTime
            Assert.Equal(8, sm.GetFrame("Speed31", "__Body31").Length);
            Model.ISignalIPdu speed = sm.GetSignalIPdu("Speed31", "__Body31");
            // The cyclic timing is reached through the PDU's timing specification, not through the
            // frame.
            Assert.Equal(0.1, speed.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value);
            // the multiplexed frame: one part PDU per selector value, each signal in its part
            Model.IMultiplexedIPdu mux = sm.GetMultiplexedIPdu("Mux31", "__Body31");
            // Part PDU names are the frame name, _Mx and the selector in two digits: selector 1
            // gives Mux31_Mx01.
            Assert.Equal("Mux31_Mx01", mux.GetDynamicPartIPdu(1).ShortName);
            Assert.Equal("Mux31_Mx02", mux.GetDynamicPartIPdu(2).ShortName);
            Assert.NotNull(sm.GetSystemSignal("Mux31A"));
            Assert.NotNull(sm.GetSystemSignal("Mux31B"));
            // the signal group of SIG_GROUP_
            Model.ISystemSignalGroup group = sm.GetSystemSignalGroup("SG_Speed31Group");
            Assert.True(group.ContainsSystemSignal(sm.GetSystemSignal("Speed31Value")));
            Assert.True(group.ContainsSystemSignal(sm.GetSystemSignal("Speed31Gear")));
            // the value table of VAL_
            List<string> texts = new List<string>();
            foreach (Model.ICompuConst compuConst in sm.GetCompuInternalToPhys("CM_Speed31Gear").CompuConsts)
                texts.Add(compuConst.TextContent);
            // Assert.Equal compares sequences, so the CompuConsts must come out in value order 0
            // to 3.
            Assert.Equal(new[] { "Cx0_Park", "Cx1_Reverse", "Cx2_Neutral", "Cx3_Drive" }, texts);
        }

        private static DbHelper.Manufacturer manufacturerOf(string attributeLines, string defaultManufacturer)
        {
            // A GUID-named directory keeps runs apart, and the finally block deletes it even when
            // an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), "DbcConverter31Tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "Maker.dbc");
            // The smallest DBC the helper accepts: header lines, one node Maker, then the
            // attribute lines under test.
            File.WriteAllText(file, "VERSION \"\"\nNS_ :\nBS_:\nBU_: Maker\n" + attributeLines);
            try
            {
                DbHelper dbHelper = helperFor(file);
                Assert.Equal(OpenDatabaseResult.blfOpenDatabaseNoErr, dbHelper.OpenDatabase(file));
                DbHelper.Manufacturer manufacturer = dbHelper.GetManufacturer(defaultManufacturer);
                // Closed before the finally block deletes the directory that holds the file.
                dbHelper.CloseDatabase();
                return manufacturer;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void GetManufacturerPicksTheMakerFromTheManufacturerAttribute()
        {
            // Manufacturer is declared as a STRING with an empty default; each case appends its
            // own BA_ assignment.
            const string stringDef = "BA_DEF_ \"Manufacturer\" STRING ;\nBA_DEF_DEF_ \"Manufacturer\" \"\";\n";
            Assert.Equal(DbHelper.Manufacturer.PelbeDex, manufacturerOf(stringDef + "BA_ \"Manufacturer\" \"DBAG\";\n", "Vector"));
            Assert.Equal(DbHelper.Manufacturer.Ralretor, manufacturerOf(stringDef + "BA_ \"Manufacturer\" \"RALRETOR AUTO\";\n", "Vector"));
            // an enum value is the index of a fixed name table
            Assert.Equal(DbHelper.Manufacturer.GM, manufacturerOf(
                "BA_DEF_ \"Manufacturer\" ENUM \"DBAG\",\"TELBEVO\";\nBA_DEF_DEF_ \"Manufacturer\" \"DBAG\";\nBA_ \"Manufacturer\" 4;\n", "Vector"));
            // BMWAG is the original branch unless Manufacturer_ALT says BMWAG
            Assert.Equal(DbHelper.Manufacturer.BMWAGorig, manufacturerOf(stringDef + "BA_ \"Manufacturer\" \"BMWAG\";\n", "Vector"));
            // Here Manufacturer says Other, and only Manufacturer_ALT selects BMWAG.
            Assert.Equal(DbHelper.Manufacturer.BMWAG, manufacturerOf(stringDef + "BA_DEF_ \"Manufacturer_ALT\" STRING ;\nBA_ \"Manufacturer\" \"Other\";\nBA_ \"Manufacturer_ALT\" \"BMWAG\";\n", "Vector"));
            // missing or unknown: the default
            Assert.Equal(DbHelper.Manufacturer.Ralretor, manufacturerOf(stringDef, "Ralretor"));
            Assert.Equal(DbHelper.Manufacturer.Vector, manufacturerOf(stringDef + "BA_ \"Manufacturer\" \"Nobody\";\n", "Vector"));
        }

        [Fact]
        public void TorronixSetsDiagnosticProtocolObdAndMessageTypes()
        {
            string file = data("DbcConverter31Torronix.dbc");
            DbHelper dbHelper = helperFor(file);
            // Maker detection is checked on the real file first, and the database is closed again
            // because convert opens it itself.
            Assert.Equal(OpenDatabaseResult.blfOpenDatabaseNoErr, dbHelper.OpenDatabase(file));
            Assert.Equal(DbHelper.Manufacturer.TORRONIX_AB, dbHelper.GetManufacturer("Vector"));
            dbHelper.CloseDatabase();
            // converterOf casts its argument, so attributesOf must return the Torronix attribute
            // subclass.
            Model.ICanCluster cluster = convert(dbHelper, file, defs => new DbcAttributes4Torronix(defs, ""), a => new DbcConverter4Torronix((DbcAttributes4Torronix)a));
            Model.SystemManager sm = system();
            // Frames and PDUs are looked up with "__" plus the cluster name, as "__Body31" is in
            // the generic test.
            string suffix = "__" + cluster.ShortName;

            Assert.Equal(Model.Oem.TorronixAb, cluster.Oem);
            // diagnostic PDUs: UDS for the 0x18DA/0x18DB identifiers, J1939 for the others
            Assert.Equal(Model.DcmProtocolType.UDS, sm.GetDcmIPdu("Diag32Uds", suffix).ProtocolType);
            Assert.Equal(Model.DcmProtocolType.J1939, sm.GetDcmIPdu("Diag32J1939", suffix).ProtocolType);
            // OBD relevance is per ECU: the diagnosed ECU has it, the tester does not.
            Assert.True(sm.GetEcuInstance("ECU", "Ecu32").IsOBDrelevant);
            Assert.False(sm.GetEcuInstance("ECU", "Tester32").IsOBDrelevant);
            // XCP frames are taken over as application frames with their signals
            Assert.NotNull(sm.GetSystemSignal("Xcp32Sig"));
            // application frames named *_FCM are transport protocol frames: no signal PDU
            Assert.Null(sm.GetSignalIPdu("Tp32_FCM", suffix));
            Assert.Null(sm.GetSystemSignal("Tp32Sig"));
        }

        [Fact]
        public void RalretorSetsRoutingSignaturesAndKeepsXcpFrames()
        {
            string file = data("DbcConverter31Ralretor.dbc");
            DbHelper dbHelper = helperFor(file);
            Model.ICanCluster cluster = convert(dbHelper, file, defs => new DbcAttributes4Ralretor(defs, ""), a => new DbcConverter4Ralretor((DbcAttributes4Ralretor)a));
            Model.SystemManager sm = system();
            string suffix = "__" + cluster.ShortName;

            Model.ISignalIPdu route = sm.GetSignalIPdu("Route34", suffix);
            // A PDU's routing signature is its own short name.
            Assert.Equal(route.ShortName, route.RoutingSignature);
            // An ISignal is looked up with its PDU name and the cluster suffix: "__Route34"
            // followed by "__" and the cluster name.
            Assert.Equal("Route34Sig", sm.GetISignal("Route34Sig", "__Route34" + suffix).RoutingSignature);
            Assert.NotNull(sm.GetSystemSignal("Xcp34Sig"));
        }

        [Fact]
        public void TelbevoSetsNmAddressesAndDiagnosticConnectionNames()
        {
            string file = data("DbcConverter31Telbevo.dbc");
            DbHelper dbHelper = helperFor(file);
            Model.ICanCluster cluster = convert(dbHelper, file, defs => new DbcAttributes4TELBEVO(defs, ""), a => new DbcConverter4TELBEVO((DbcAttributes4TELBEVO)a));
            Model.SystemManager sm = system();
            string suffix = "__" + cluster.ShortName;

            // NM address = identifier of the NM frame sent minus the NM base address
            Model.ICommunicationConnector connector = sm.GetEcuInstance("ECU", "Ecu33").GetCommunicationConnector("CN_" + cluster.ShortName);
            // With the formula above, an NM frame whose identifier is the base address plus 0x1A
            // gives 26.
            Assert.Equal(26, connector.NmAddress);
            // connection name of a physical request: the frame name without _Req
            Assert.Equal("Diag33", sm.GetDcmIPdu("Diag33_Req", suffix).ConnectionName);
        }
    }
}
