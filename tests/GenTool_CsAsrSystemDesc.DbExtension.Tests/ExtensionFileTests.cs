/*
 * Loads extension files into the extension SystemManager and checks the answers the converters get
 * from it. Each test resets the manager, loads one data file and then queries names, filters, PDU
 * settings, TP, routing and PNC data. The naming test also follows the manager's lifecycle: Backup
 * swaps each derived name with the element's name, and a later Reset brings back the backed-up
 * state while dropping anything added after it.
 */
using System;
using System.IO;
using System.Linq;
using GenTool_CsAsrSystemDesc.DbExtension;
using Xunit;

namespace GenTool_CsAsrSystemDesc.DbExtension.Tests
{
    // SystemManager is one instance for the process: these tests run one after another, each starts
    // with Reset. Reset restores what Backup saved, so each data file uses names of its own.
    [CollectionDefinition("SystemManager", DisableParallelization = true)]
    public class SystemManagerCollection
    {
    }

    /// <summary>
    /// Joins the non-parallel SystemManager collection defined above, so no other test touches the
    /// shared manager while these run.
    /// </summary>
    [Collection("SystemManager")]
    public class ExtensionFileTests
    {
        private readonly ISystemManager systemManager = Module.GetSystemManager();

        public ExtensionFileTests()
        {
            // Reset keeps whatever an earlier Backup saved, so the queries below select entries by
            // names unique to their data file rather than relying on counts.
            systemManager.Reset();
        }

        private static string DataFile(string name)
        {
            // These data files lie directly beside the test assembly, not in a Data folder.
            return Path.Combine(AppContext.BaseDirectory, name);
        }

        [Fact]
        public void NamingAndFiltering_AreFilled_AndBackupSwapsTheNamesForTheConverters()
        {
            systemManager.LoadExtensionFile(DataFile("naming.vsde"));

            // Before Backup, each entry's ShortName is the name given in the file and its element
            // holds the converter's name: Powertrain over CAN00, Body_LIN over LIN00, Gateway over
            // GW_ECU.
            ICanClusterName canName = systemManager.CanClusterNames.Single(n => n.ShortName == "Powertrain");
            Assert.Equal("CAN00", canName.CanCluster.ShortName);
            ILinClusterName linName = systemManager.LinClusterNames.Single(n => n.ShortName == "Body_LIN");
            Assert.Equal("LIN00", linName.LinCluster.ShortName);
            IEcuInstanceName ecuName = systemManager.EcuInstanceNames.Single(n => n.ShortName == "Gateway");
            Assert.Equal("GW_ECU", ecuName.EcuInstance.ShortName);
            // The CAN filter is found by reference to the same cluster object the name entry
            // holds, and it has no FlexRay cluster.
            IChannelFilter canFilter = systemManager.ChannelFilters.Single(f => f.CanCluster == canName.CanCluster);
            Assert.Null(canFilter.FlexrayCluster);
            IChannelFilter frFilter = systemManager.ChannelFilters.Single(f => f.FlexrayCluster != null && f.FlexrayCluster.ShortName == "FR00");
            // A FlexRay filter also keeps its channel letter, here B.
            Assert.Equal("B", frFilter.FlexrayChannel);

            // Backup swaps each pair, so afterwards CAN00 is the name looked up and Powertrain the
            // name emitted.
            systemManager.Backup();

            // the converter looks a derived name up in ShortName and emits the cluster's name
            Assert.Equal("CAN00", canName.ShortName);
            Assert.Equal("Powertrain", canName.CanCluster.ShortName);
            Assert.Equal("LIN00", linName.ShortName);
            Assert.Equal("Body_LIN", linName.LinCluster.ShortName);
            Assert.Equal("GW_ECU", ecuName.ShortName);
            Assert.Equal("Gateway", ecuName.EcuInstance.ShortName);
            // the filter shares the cluster, so it follows the rename
            Assert.Equal("Powertrain", canFilter.CanCluster.ShortName);

            // Reset after each converted file brings back what Backup saved, and drops what came later
            systemManager.CreateSafetyPdu();
            // Reset comes after a safety PDU has been added past the backup.
            systemManager.Reset();
            Assert.Contains(canName, systemManager.CanClusterNames);
            Assert.Contains(canFilter, systemManager.ChannelFilters);
            // That PDU, created here without a SignalIPdu, must be gone, while the name and filter
            // entries from the file remain.
            Assert.DoesNotContain(systemManager.SafetyPdus, p => p.SignalIPdu == null);
        }

        [Fact]
        public void UnknownElement_IsReportedByItsPath_AndItsChildrenAreIgnored()
        {
            systemManager.LoadExtensionFile(DataFile("naming.vsde"));

            // The unknown element is reported once by its absolute path; its COLOUR children are
            // not reported as well.
            Assert.Contains("/EXTRACT-EXTENSION/COLOURS", systemManager.UnknownElements);
            Assert.DoesNotContain("/EXTRACT-EXTENSION/COLOURS/COLOUR", systemManager.UnknownElements);
        }

        [Fact]
        public void MalformedFile_IsReportedAsError_WithoutException()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured because the error is written there. The finally block
            // restores the writer, so a failing load does not leave later tests writing into this
            // StringWriter.
            Console.SetOut(output);
            try
            {
                // The load must return normally; an exception would fail the test before the
                // output is checked.
                systemManager.LoadExtensionFile(DataFile("malformed.vsde"));
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("[error] Cannot import Extension file " + DataFile("malformed.vsde"), output.ToString());
        }

        [Fact]
        public void PduSettings_TimingsSafetyPdusGroupsAndSignalNames_AreFilled()
        {
            systemManager.LoadExtensionFile(DataFile("pdus.vsde"));

            IIPduTiming timing = systemManager.IPduTimings.Single(t => t.SignalIPdu != null && t.SignalIPdu.ShortName == "PduA");
            Assert.Equal(3, timing.NumberOfRepetitions);
            Assert.Equal(0.01, timing.RepetitionPeriod);
            Assert.Equal(AccessRights.ReadOnly, timing.AccessRights);
            Assert.Null(timing.MinimumDelay);
            ISignalTiming signalTiming = Assert.Single(timing.SignalTimings);
            Assert.Equal("SigA", signalTiming.SystemSignal.ShortName);
            Assert.Equal(SignalSendType.OnChange, signalTiming.SignalSendType);

            ISafetyPdu safetyPdu = systemManager.SafetyPdus.Single(p => p.SignalIPdu != null && p.SignalIPdu.ShortName == "PduA");
            Assert.True(safetyPdu.CreatePduGapSignals);

            // two PDU-GROUPs of one name are one group
            IPduGroup group = Assert.Single(systemManager.GetPduGroups("PduB"));
            Assert.Same(group, Assert.Single(systemManager.GetPduGroups("PduA")));
            Assert.Equal("Grp1", group.ShortName);
            // PduC belongs to no group.
            Assert.False(systemManager.HasPduGroups("PduC"));

            // A system signal name entry ties the new name SigA_New to both the signal SigA and
            // the PDU PduA, the same objects the getters return.
            ISystemSignalName signalName = systemManager.SystemSignalNames.Single(n => n.ShortName == "SigA_New");
            Assert.Same(systemManager.GetSystemSignal("SigA"), signalName.SystemSignal);
            Assert.Same(systemManager.GetSignalIPdu("PduA"), signalName.SignalIPdu);
        }

        [Fact]
        public void TpConnectionsRoutingsAndPnc_AnswerTheConvertersQueries()
        {
            systemManager.LoadExtensionFile(DataFile("routing.vsde"));

            // without a current cluster every TP PDU counts as data PDU
            Assert.True(systemManager.IsCanTpConnectionDataPdu("TpFc"));
            // Setting the current cluster narrows the check: in CAN05, TpData is a data PDU and
            // TpFc is not.
            systemManager.CurrentClusterName = "CAN05";
            Assert.True(systemManager.IsCanTpConnectionDataPdu("TpData"));
            Assert.False(systemManager.IsCanTpConnectionDataPdu("TpFc"));

            // Of the two clusters checked, TP derivation is skipped only for CAN06.
            Assert.True(systemManager.SkipTpDerivation("CAN06"));
            Assert.False(systemManager.SkipTpDerivation("CAN05"));

            // a routed PDU skips the signals it does not route
            Assert.True(systemManager.IsGatewayRoutingCanRxSkippedSignal("GW", "CAN05", "RoutedPdu", "OtherSig"));
            Assert.False(systemManager.IsGatewayRoutingCanRxSkippedSignal("GW", "CAN05", "RoutedPdu", "RoutedSig"));
            // The same signal on CAN06 is not skipped, so the routing holds only for its own
            // cluster.
            Assert.False(systemManager.IsGatewayRoutingCanRxSkippedSignal("GW", "CAN06", "RoutedPdu", "OtherSig"));

            Assert.True(systemManager.IsPncCanTxPdu("GW", "CAN05", "PncPdu"));
            // PncPdu counts as a transmitted PNC PDU of GW on CAN05 but not as a received one.
            Assert.False(systemManager.IsPncCanRxPdu("GW", "CAN05", "PncPdu"));
            // Only the first of the two numbers differs between these calls, and only 8 gives
            // true.
            Assert.True(systemManager.IsPncSignal("GW", 8, 16));
            Assert.False(systemManager.IsPncSignal("GW", 0, 16));
        }

        [Fact]
        public void ComMessageRoutings_AreNotRead_WhenSkipped()
        {
            // The flag is turned off again in finally so that later loads read routings.
            systemManager.SkipComMessageRoutings = true;
            try
            {
                systemManager.LoadExtensionFile(DataFile("routing.vsde"));
            }
            finally
            {
                systemManager.SkipComMessageRoutings = false;
            }

            // With routings skipped, the signal skipped in the routing test is no longer skipped,
            // and the skipped element is not reported as unknown either.
            Assert.False(systemManager.IsGatewayRoutingCanRxSkippedSignal("GW", "CAN05", "RoutedPdu", "OtherSig"));
            Assert.DoesNotContain("/EXTRACT-EXTENSION/GATEWAY-ROUTING/COM-MESSAGE-ROUTING", systemManager.UnknownElements);
        }
    }
}
