/*
 * Tests the conversion of FIBEX files into AUTOSAR 3.1 and 4.0 system models by running the same
 * converter steps the tool runs and checking the short names that come out. The constructor clears
 * the static instance fields of both model SystemManager types and resets the extension manager
 * `xt`, because these are shared singletons. The `[Collection]` attribute stops xUnit from running
 * these tests in parallel with others in the same collection. `import` loads a data file into the
 * shared FIBEX singleton, asserts that it resolved, and applies the signal-group and
 * channel-filter steps. A `convert` or OEM helper then runs the converter methods in a fixed order
 * into a fresh model. Some tests patch a data file as text into a temporary copy and delete that
 * copy in `finally`.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;
using Xunit;
using DbExt = GenTool_CsAsrSystemDesc.DbExtension;
using Fx = GenTool_CsAsrSystemDesc.FibexModel;
using FxImporter = GenTool_CsAsrSystemDesc.FibexImporter;
using Model = GenTool_CsAsrSystemDesc.Model;
using Model40 = GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.Tests
{
    // Each test converts one FIBEX file with the calls Convert31 or Convert40 makes, into a new model instance.
    [Collection("Model31")]
    public class FibexConverterTests
    {
        /// <summary>
        /// Extension manager shared by every step that takes `xt`. `LoadExtensionFile` fills its
        /// channel filters, and `import` and the `Create...`/`Set...` converter calls read them.
        /// xUnit creates a new class instance per test, so this field and the constructor run again
        /// for every test.
        /// </summary>
        internal readonly DbExt.ISystemManager xt = DbExt.Module.GetSystemManager();

        public FibexConverterTests()
        {
            // Sets the private static field `instance` of each model SystemManager to null through
            // reflection, so a model left by an earlier test is not carried into this one. If that
            // field is renamed, `GetField` returns null and the constructor throws
            // `NullReferenceException`.
            typeof(Model.SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(Model40.SystemManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Clears extension data, such as channel filters, that an earlier test may have
            // loaded.
            xt.Reset();
        }

        /// <summary>
        /// Resolves a test data file under the test output folder. For example, `Fibex31.xml` gives
        /// `&lt;BaseDirectory&gt;/Data/Fibex31.xml`.
        /// </summary>
        internal static string data(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Data", name);
        }

        // the import and the FibexHelper steps of Convert31 and Convert40
        internal Fx.SystemManager import(string file)
        {
            // The FIBEX model is a singleton, so every import in a test overwrites the one before.
            Fx.SystemManager fx = Fx.SystemManager.Instance;
            FxImporter.IImportCommand importCommand = FxImporter.ImportManager.Instance.GetFibexImportCommand(data(file), fx);
            // Clears the singleton after the command is built and before it runs, so elements from
            // a previous import do not mix with this file.
            fx.Clear();
            // `Execute` reports success as a bool. A failed import stops the test here instead of
            // surfacing later as a missing element.
            Assert.True(importCommand.Execute());
            // Every reference in the file must resolve. A dangling ID would otherwise turn up as a
            // null deep inside a converter step.
            Assert.Empty(fx.UnresolvedElements);
            // The signal-groups-to-PDUs step runs only when the helper detects such a file. After
            // it, `Fibex201Groups.xml` reports version 3.0.0.
            if (FibexHelper.Instance.SignalGroupsArePdus(fx))
                FibexHelper.Instance.SignalGroups2Pdus(fx);
            // Filtering runs only when filters were loaded into `xt` before `import`. The
            // constructor resets `xt`, so only a test that calls `LoadExtensionFile` first gets
            // filtered output.
            if (xt.ChannelFilters.Count > 0)
                FibexHelper.Instance.Filter(fx, xt.ChannelFilters);
            return fx;
        }

        internal static Model.SystemManager model31()
        {
            return Model.SystemManager.CreateInstance31("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
        }

        internal static Model40.SystemManager model40()
        {
            return Model40.SystemManager.CreateInstance40("VehicleProject", "System", "", null, "LegacyDb2SystemDescrConverter", "1.0");
        }

        /// <summary>
        /// Runs the 3.1 converter steps in the order the tool uses. Data types come before signals,
        /// signals before frames and PDUs, and those before clusters, ECUs and gateways, with a
        /// consistency check on the input first and on the result last.
        /// </summary>
        internal Model.SystemManager convert31(Fx.SystemManager fx)
        {
            Model.SystemManager ar = model31();
            FibexConverter30 converter = new FibexConverter30();
            converter.CheckConsistency(fx);
            converter.SetExtensionData(fx, xt);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, xt, ar);
            converter.CreateGateways(fx, ar);
            converter.CheckConsistency(fx, ar);
            // Resets `xt` after the conversion, so extension data loaded for it does not reach a
            // later conversion in the same test.
            xt.Reset();
            return ar;
        }

        /// <summary>
        /// Same order as `convert31`, plus the 4.0-only NM configuration and SWC steps, which run
        /// after gateways and before the final check.
        /// </summary>
        internal Model40.SystemManager convert40(Fx.SystemManager fx)
        {
            Model40.SystemManager ar = model40();
            AR40.FibexConverter30 converter = new AR40.FibexConverter30();
            converter.CheckConsistency(fx);
            converter.SetExtensionData(fx, xt);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, xt, ar);
            converter.CreateGateways(fx, ar);
            converter.CreateNmConfig(fx, xt, ar);
            converter.CreateSWCs(fx, ar);
            converter.CheckConsistency(fx, ar);
            xt.Reset();
            return ar;
        }

        // the calls Convert31 and Convert40 make on the TELBEVO and IXVIVAN converters
        internal Model.SystemManager ixvivan31(string file)
        {
            Model.SystemManager ar = model31();
            FibexConverter4IXVIVAN30 converter = new FibexConverter4IXVIVAN30();
            Fx.SystemManager fx = import(file);
            converter.CheckConsistency(fx);
            converter.SetManufacturerData(fx, xt);
            converter.SetExtensionData(fx, xt);
            converter.ReplicateServiceNmTplFrames(fx);
            converter.SetSourceTargetECUs(fx);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, xt, ar);
            converter.CreateGateways(fx, ar);
            converter.SetCanNmAttributes(fx, ar);
            converter.CreateCanTpConnectionChannels(fx, ar);
            converter.CreateFlexRayTpChannels(fx, ar);
            converter.CheckConsistency(fx, ar);
            return ar;
        }

        /// <summary>
        /// Differs from `ixvivan31` by `GetExtensionData` after the replication step. It also swaps
        /// the CAN NM and TP channel steps for `CreateNmConfig`, `CreateCanTpConfigs` and
        /// `CreateFlexrayIsoTpConfigs`.
        /// </summary>
        internal Model40.SystemManager ixvivan40(string file)
        {
            Model40.SystemManager ar = model40();
            AR40.FibexConverter4IXVIVAN30 converter = new AR40.FibexConverter4IXVIVAN30();
            Fx.SystemManager fx = import(file);
            converter.CheckConsistency(fx);
            converter.SetManufacturerData(fx, xt);
            converter.SetExtensionData(fx, xt);
            converter.ReplicateServiceNmTplFrames(fx);
            converter.GetExtensionData(fx, xt);
            converter.SetSourceTargetECUs(fx);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, xt, ar);
            converter.CreateGateways(fx, ar);
            converter.CreateNmConfig(fx, xt, ar);
            converter.CreateCanTpConfigs(fx, ar);
            converter.CreateFlexrayIsoTpConfigs(fx, ar);
            converter.CheckConsistency(fx, ar);
            return ar;
        }

        /// <summary>
        /// The TELBEVO converter replicates shared PDUs with the extension data before any model
        /// element is created, and ends with FlexRay TP channels.
        /// </summary>
        internal Model.SystemManager telbevo31(string file)
        {
            Model.SystemManager ar = model31();
            FibexConverter4TELBEVO30 converter = new FibexConverter4TELBEVO30();
            Fx.SystemManager fx = import(file);
            converter.CheckConsistency(fx);
            converter.SetManufacturerData(fx, xt);
            converter.SetExtensionData(fx, xt);
            converter.ReplicateSharedPdus(fx, xt);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, xt, ar);
            converter.CreateGateways(fx, ar);
            converter.CreateFlexRayTpChannels(fx, ar);
            converter.CheckConsistency(fx, ar);
            return ar;
        }

        /// <summary>
        /// The 4.0 TELBEVO run adds the NM configuration and uses `CreateFlexrayArTpConfigs` for
        /// transport protocol.
        /// </summary>
        internal Model40.SystemManager telbevo40(string file)
        {
            Model40.SystemManager ar = model40();
            AR40.FibexConverter4TELBEVO30 converter = new AR40.FibexConverter4TELBEVO30();
            Fx.SystemManager fx = import(file);
            converter.CheckConsistency(fx);
            converter.SetManufacturerData(fx, xt);
            converter.SetExtensionData(fx, xt);
            converter.ReplicateSharedPdus(fx, xt);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, xt, ar);
            converter.CreateGateways(fx, ar);
            converter.CreateNmConfig(fx, xt, ar);
            converter.CreateFlexrayArTpConfigs(fx, ar);
            converter.CheckConsistency(fx, ar);
            return ar;
        }

        [Fact]
        public void Fibex31_Convert31_GivesClustersEcusFramesPdusSignalsAndTypes()
        {
            Fx.SystemManager fx = import("Fibex31.xml");
            // The version is read from the FIBEX model after `import`, that is after the helper
            // steps.
            Assert.Equal("3.1.0", fx.Version);
            Model.SystemManager ar = convert31(fx);

            Assert.Equal(new[] { "Body", "Chassis" }, ar.CanClusters.Select(c => c.ShortName).OrderBy(n => n));
            Assert.Equal(new[] { "Brake", "Gateway" }, ar.EcuInstances.Select(e => e.ShortName).OrderBy(n => n));
            // `GetFrame` looks up by short name and a second, here empty, argument.
            Model.IFrame frame = ar.GetFrame("Status", "");
            // `Assert.Single` requires exactly one mapping, and `IsAssignableFrom` both checks the
            // PDU type and returns it cast.
            Model.ISignalIPdu pdu = Assert.IsAssignableFrom<Model.ISignalIPdu>(Assert.Single(frame.PduToFrameMappings).Pdu);
            Assert.Equal("Status_Pdu", pdu.ShortName);
            Assert.Equal("Speed", Assert.Single(pdu.ISignalToIPduMappings).Signal.SystemSignal.ShortName);
            Assert.Equal(new[] { "Pressure", "Speed" }, ar.SystemSignals.Select(s => s.ShortName).OrderBy(n => n));
            // The 3.1 model yields one integer type named after the coding, where the 4.0 test
            // expects the base type `uint16` instead.
            Assert.Equal("Word_Coding", Assert.Single(ar.IntegerTypes).ShortName);
        }

        [Fact]
        public void Fibex31_Convert40_GivesClustersEcusFramesPdusSignalsAndTypes()
        {
            Model40.SystemManager ar = convert40(import("Fibex31.xml"));

            Assert.Equal(new[] { "Body", "Chassis" }, ar.CanClusters.Select(c => c.ShortName).OrderBy(n => n));
            Assert.Equal(new[] { "Brake", "Gateway" }, ar.EcuInstances.Select(e => e.ShortName).OrderBy(n => n));
            Model40.ICanFrame frame = ar.CanFrames.Single(f => f.ShortName == "Status");
            Model40.IISignalIPdu pdu = Assert.IsAssignableFrom<Model40.IISignalIPdu>(Assert.Single(frame.PduToFrameMappings).Pdu);
            Assert.Equal("Status_Pdu", pdu.ShortName);
            Assert.Equal("Speed", Assert.Single(pdu.ISignalToIPduMappings).ISignal.SystemSignal.ShortName);
            Assert.Equal(new[] { "Pressure", "Speed" }, ar.SystemSignals.Select(s => s.ShortName).OrderBy(n => n));
            Assert.Equal("uint16", Assert.Single(ar.SwBaseTypes).ShortName);
        }

        // a signed coding given only by its two's complement encoding gets the base type sint16, as a coding of base data type A_INT16 does
        [Fact]
        public void Fibex31_Convert40_TwosComplementCodingWithoutBaseDataType_GivesTheSignedBaseType()
        {
            // The `N` format gives 32 hex digits without hyphens, so parallel or repeated runs do
            // not share a temporary file.
            string file = Path.Combine(Path.GetTempPath(), "Fibex31TwoC" + Guid.NewGuid().ToString("N") + ".xml");
            // Drops the `BASE-DATA-TYPE` attribute and changes the encoding from `UNSIGNED` to
            // `2C`. If the search text stops matching the data file, `Replace` changes nothing and
            // the test fails on `uint16`.
            File.WriteAllText(file, File.ReadAllText(data("Fibex31.xml"))
                .Replace("ho:BASE-DATA-TYPE=\"A_UINT16\" CATEGORY=\"STANDARD-LENGTH-TYPE\" ENCODING=\"UNSIGNED\"", "CATEGORY=\"STANDARD-LENGTH-TYPE\" ENCODING=\"2C\""));
            try
            {
                Model40.SystemManager ar = convert40(import(file));

                // Only one base type remains, so the unsigned one is not also created.
                Assert.Equal("sint16", Assert.Single(ar.SwBaseTypes).ShortName);
                Model40.IISignal speed = ar.ISignals.Single(s => s.ShortName == "Speed");
                // Reads the base type of the first variant of the signal's network representation.
                Assert.Equal("sint16", speed.NetworkRepresentationProps.SwDataDefPropsVariants[0].BaseType.ShortName);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // a channel that two clusters refer to makes both of them NM clusters, coupled with each other
        [Fact]
        public void FibexTelbevo_Convert40_ChannelsOfTwoClusters_MakeBothNmClusters()
        {
            string file = Path.Combine(Path.GetTempPath(), "FibexShared" + Guid.NewGuid().ToString("N") + ".xml");
            // Inserts two clusters just before the closing `CLUSTERS` tag, which must match with
            // its four-space indent. `Body2` refers to `CH_BODY`, and `Chassis2` refers to `CH_A`
            // and `CH_B`, so each channel is shared by two clusters.
            File.WriteAllText(file, File.ReadAllText(data("FibexOemTelbevo.xml")).Replace("    </fx:CLUSTERS>",
                "      <fx:CLUSTER ID=\"CL_BODY2\" xsi:type=\"can:CLUSTER-TYPE\"><ho:SHORT-NAME>Body2</ho:SHORT-NAME><fx:PROTOCOL xsi:type=\"can:PROTOCOL-TYPE\">CAN</fx:PROTOCOL>"
                + "<fx:CHANNEL-REFS><fx:CHANNEL-REF ID-REF=\"CH_BODY\"/></fx:CHANNEL-REFS></fx:CLUSTER>\n"
                + "      <fx:CLUSTER ID=\"CL_FR2\" xsi:type=\"flexray:CLUSTER-TYPE\"><ho:SHORT-NAME>Chassis2</ho:SHORT-NAME><fx:PROTOCOL xsi:type=\"flexray:PROTOCOL-TYPE\">FlexRay</fx:PROTOCOL>"
                + "<fx:CHANNEL-REFS><fx:CHANNEL-REF ID-REF=\"CH_A\"/><fx:CHANNEL-REF ID-REF=\"CH_B\"/></fx:CHANNEL-REFS></fx:CLUSTER>\n    </fx:CLUSTERS>"));
            try
            {
                // `Single` requires that both CAN and FlexRay NM clusters end up in one NM
                // configuration.
                Model40.INmConfig nm = convert40(import(file)).NmConfigs.Single();

                Assert.Equal(new[] { "Body", "Body2" }, nm.CanNmClusters.Select(c => c.ShortName).OrderBy(n => n));
                // One coupling holds both CAN clusters. The FlexRay check below is the same.
                Assert.Equal(2, nm.CanNmClusterCouplings.Single().CoupledClusters.Count);
                Assert.Equal(new[] { "Chassis", "Chassis2" }, nm.FlexrayNmClusters.Select(c => c.ShortName).OrderBy(n => n));
                Assert.Equal(2, nm.FlexrayNmClusterCouplings.Single().CoupledClusters.Count);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // FIBEX 2.0.1 has no PDUs: the signal group of the frame's signals becomes its PDU
        [Fact]
        public void Fibex201_FibexConverter_MakesThePduOfTheSignalGroup()
        {
            Fx.SystemManager fx = import("Fibex201.xml");
            Assert.Equal("2.0.1", fx.Version);
            Model.SystemManager ar = model31();
            // FIBEX 2.0.1 uses `FibexConverter` without a version suffix, with the same step order
            // as `convert31`.
            FibexConverter converter = new FibexConverter();
            converter.CheckConsistency(fx);
            converter.SetExtensionData(fx, xt);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, xt, ar);
            converter.CreateGateways(fx, ar);
            converter.CheckConsistency(fx, ar);
            // Called here because the steps are inlined instead of going through `convert31`.
            xt.Reset();

            Assert.Equal("Door_Bus", Assert.Single(ar.CanClusters).ShortName);
            Assert.Equal("DoorEcu", Assert.Single(ar.EcuInstances).ShortName);
            Model.ISignalIPdu pdu = Assert.IsAssignableFrom<Model.ISignalIPdu>(Assert.Single(ar.GetFrame("FAHRGESTELLNUMMER", "").PduToFrameMappings).Pdu);
            Assert.Equal("Door_Group", pdu.ShortName);
            // Compared without sorting, so the mappings must come out in start-position order:
            // `Lock` at bit 0, then `Window` at 8.
            Assert.Equal(new[] { "Lock@0", "Window@8" }, pdu.ISignalToIPduMappings.Select(m => m.Signal.SystemSignal.ShortName + "@" + m.StartPosition));
            // The group is used up as the PDU and not also kept as a system signal group.
            Assert.Empty(ar.SystemSignalGroups);
        }

        // a 2.0.1 file whose frames carry only signal groups is turned into a 3.0.0 file with one PDU per group
        [Fact]
        public void Fibex201_SignalGroupsInFrames_BecomePdus()
        {
            Fx.SystemManager fx = import("Fibex201Groups.xml");
            Assert.Equal("3.0.0", fx.Version);
            Model.SystemManager ar = convert31(fx);

            Model.ISignalIPdu pdu = Assert.IsAssignableFrom<Model.ISignalIPdu>(Assert.Single(ar.GetFrame("FAHRGESTELLNUMMER", "").PduToFrameMappings).Pdu);
            Assert.Equal("Door_Group", pdu.ShortName);
            Assert.Equal(new[] { "Lock@0", "Window@8" }, pdu.ISignalToIPduMappings.Select(m => m.Signal.SystemSignal.ShortName + "@" + m.StartPosition));
        }

        [Fact]
        public void ChannelFilter_DropsTheOtherClustersTheirEcusAndFrameTriggerings()
        {
            // The filter file must be loaded before `import`, because `import` reads
            // `xt.ChannelFilters`.
            xt.LoadExtensionFile(data("FibexFilter.vsde"));
            Model.SystemManager ar = convert31(import("Fibex31.xml"));

            Model.ICanCluster cluster = Assert.Single(ar.CanClusters);
            Assert.Equal("Body", cluster.ShortName);
            Assert.Equal("Gateway", Assert.Single(ar.EcuInstances).ShortName);
            // Exactly one channel with exactly one frame triggering remains on the kept cluster.
            Assert.Equal("Status", Assert.Single(Assert.Single(cluster.PhysicalChannels).CanFrameTriggerings).Frame.ShortName);
        }

        // a PDU COM routed with a send type to both channels of a FlexRay cluster gets the proxy signal of a routed PDU
        [Fact]
        public void ComRouting_WithSendTypeToBothFlexrayChannels_GivesThePduItsProxySignal()
        {
            // The routing extension file is loaded before import and conversion, both of which
            // read `xt`.
            xt.LoadExtensionFile(data("FibexRouting.vsde"));
            Model.SystemManager ar = convert31(import("FibexOemTelbevo.xml"));

            // Each mapping is rendered as signal short name plus start position. `Contains` only
            // requires that the routed signal is among them.
            Assert.Contains("Shared_Pdu_0x00_0x08@0", ar.GetSignalIPdu("Shared_Pdu", "").ISignalToIPduMappings.Select(m => m.Signal.ShortName + "@" + m.StartPosition));
        }

        // TELBEVO: a PDU with a _CRC and a _BZ signal is a safety PDU, its gaps filled with signals named after the CRC signal
        [Fact]
        public void Telbevo_CrcAndAliveCounterSignals_MakeASafetyPduWithGapSignals()
        {
            Model.SystemManager ar = telbevo31("Oem31.xml");
            // The TELBEVO helpers do not reset `xt`, so it is reset before the 4.0 run of the same
            // file.
            xt.Reset();
            // Here the mapping's own short name is rendered, not the signal's.
            Assert.Contains("Airbag_0x0C_0x14@12", ar.GetSignalIPdu("Airbag_Pdu", "").ISignalToIPduMappings.Select(m => m.ShortName + "@" + m.StartPosition));
            Assert.Equal("SG_Airbag_Pdu", Assert.Single(ar.SystemSignalGroups).ShortName);

            Model40.SystemManager ar40 = telbevo40("Oem31.xml");
            xt.Reset();
            Assert.Contains("Airbag_0x0C_0x14@12", ar40.ISignalIPdus.Single(p => p.ShortName == "Airbag_Pdu").ISignalToIPduMappings.Select(m => m.ShortName + "@" + m.StartPosition));
            Assert.Equal("SG_Airbag_Pdu", Assert.Single(ar40.SystemSignalGroups).ShortName);
        }

        // IXVIVAN: the PDU FAHRGESTELLNUMMER becomes a signal group, and each CAN channel gets the tester's request frames
        [Fact]
        public void Ixvivan_VinPduBecomesASignalGroup_AndTesterFramesAreAdded()
        {
            Model.SystemManager ar = ixvivan31("Oem31.xml");
            // Reset between the 3.1 and 4.0 runs, as the IXVIVAN helpers leave `xt` loaded.
            xt.Reset();
            Assert.Equal("SG_FAHRGESTELLNUMMER", Assert.Single(ar.SystemSignalGroups).ShortName);
            Assert.Contains("DiagTester_Comfort_Channel", ar.EcuInstances.Select(e => e.ShortName));
            Assert.NotNull(ar.GetFrame("DiagReq_TxF1", ""));

            Model40.SystemManager ar40 = ixvivan40("Oem31.xml");
            xt.Reset();
            Assert.Equal("SG_FAHRGESTELLNUMMER", Assert.Single(ar40.SystemSignalGroups).ShortName);
            Assert.Contains("DiagTester_Comfort_Channel", ar40.EcuInstances.Select(e => e.ShortName));
            // The 4.0 model has no `GetFrame`, so CAN frames are searched by short name.
            Assert.Contains("DiagReq_TxF1", ar40.CanFrames.Select(f => f.ShortName));
        }

        // IXVIVAN, FIBEX 2.0.1: the signal group of the frame FAHRGESTELLNUMMER is kept as a signal group
        [Fact]
        public void Ixvivan201_VinFrameKeepsItsSignalGroup()
        {
            Model.SystemManager ar = model31();
            // Uses the 2.0.1 IXVIVAN converter inline. It runs no CAN NM or CAN TP steps, only
            // FlexRay TP channels after gateways.
            FibexConverter4IXVIVAN converter = new FibexConverter4IXVIVAN();
            Fx.SystemManager fx = import("Fibex201.xml");
            converter.CheckConsistency(fx);
            converter.SetManufacturerData(fx, xt);
            converter.SetExtensionData(fx, xt);
            converter.ReplicateServiceNmTplFrames(fx);
            converter.SetSourceTargetECUs(fx);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, xt, ar);
            converter.CreateGateways(fx, ar);
            converter.CreateFlexRayTpChannels(fx, ar);
            converter.CheckConsistency(fx, ar);
            xt.Reset();

            Assert.Equal("SG_Door_Group", Assert.Single(ar.SystemSignalGroups).ShortName);
            // The group also appears as a mapping in the PDU built from `Door_Group`.
            Assert.Contains("SG_Door_Group", ar.GetSignalIPdu("Door_Group", "").ISignalToIPduMappings.Select(m => m.ShortName));
        }
    }
}
