/*
 * Builds one AUTOSAR 4.0 system once in sm and exports it three ways: as a whole system
 * description, as one ECU extract per ECU, and as a software component catalog. Each test reads
 * the written ARXML back through Arxml, checks element kinds by package path, and checks that no
 * reference is left unresolved. Build links the model from cluster down to signal, registers each
 * ECU on what it uses, and numbers the ECUs last. The extract export depends on those numbers.
 */
using System.IO;
using GenTool_CsAsrSystemDesc.Model40;
using Xunit;

namespace GenTool_CsAsrSystemDesc.Exporter.Tests
{
    // A 4.0 system as Convert40 builds it from a DBC file: one CAN cluster, a frame with its PDU and
    // signal, received by EcuA; EcuB is on the bus and receives nothing; a J1939 port blueprint.
    // Exported as Convert40 and the J1939 port interface catalog do.
    public class Export40Tests
    {
        /// <summary>
        /// Built once by the static initializer and shared by every test in the class, so each
        /// export sees the same ECUs, indices and elements.
        /// </summary>
        private static readonly SystemManager sm = Build();

        /// <summary>
        /// Each triggering and mapping takes the frame, PDU or signal it points at as an argument.
        /// Those elements are therefore created first, and the triggering-to-triggering references
        /// are added only after both ends exist.
        /// </summary>
        private static SystemManager Build()
        {
            SystemManager sm = SystemManager.CreateInstance40("VehicleProject", "System", "", null, "tool", "1.0");
            ICanCluster cluster = sm.CreateCanCluster("Cluster", "Can1", "");
            ICanPhysicalChannel channel = cluster.CreateCanClusterVariant("CAN", "").CreateCanPhysicalChannel("CHNL", "");
            // The short name is name plus suffix: Msg1 + __Can1 = Msg1__Can1, which the tests look
            // up as /CanFrame/Msg1__Can1.
            ICanFrame frame = sm.CreateCanFrame("CanFrame", "Msg1", "__Can1", "", 8);
            // Standard addressing with identifier 0x100. EcuA's frame port and the PDU triggering
            // both hang on this triggering.
            ICanFrameTriggering ft = channel.CreateCanFrameTriggering("FT_Msg1", "", frame, CanAddressingMode.Standard, 0x100, true);
            IISignalIPdu pdu = sm.CreateISignalIPdu("PDU", "Msg1", "__Can1", "", 8, 0);
            frame.CreatePduToFrameMapping(pdu.ShortName, "", ByteOrder.MostSignificantByteLast, pdu, 0, null);
            IPduTriggering pt = channel.CreatePduTriggering("PT_Msg1", "", pdu);
            // Together with the signal-triggering reference below, this gives the chain frame
            // triggering → PDU triggering → signal triggering on the one channel.
            ft.CreatePduTriggeringRefConditional(pt);
            ISwBaseType baseType = sm.CreateSwBaseType("DataType", "uint8", "", 8, null, BaseTypeEncoding.None);
            ISystemSignal systemSignal = sm.CreateSystemSignal("Signal", "Sig1", "", false, null, null, null);
            // Sig1 + _oMsg1__Can1 gives the short name Sig1_oMsg1__Can1. The I-signal takes the
            // base type and the system signal, so both can be reached from it.
            IISignal iSignal = sm.CreateISignal("ISignal", "Sig1", "_oMsg1__Can1", "", DataTypePolicy.Legacy, null, null, 8, baseType, null, null, null, systemSignal);
            pdu.CreateISignalToIPduMapping("Sig1", "", iSignal, ByteOrder.MostSignificantByteLast, 0, null);
            IISignalTriggering st = channel.CreateISignalTriggering("ST_Sig1", "", iSignal);
            pt.CreateISignalTriggeringRefConditional(st);
            // The port interface and the blueprint appear only in the catalog export; Export does
            // not pass sm.SenderReceiverInterfaces or sm.PortPrototypeBlueprints.
            ISenderReceiverInterface portInterface = sm.CreateSenderReceiverInterface("SWC/PortInterface", "PI_Msg1", "", false);
            sm.CreatePortPrototypeBlueprint("SWC/PortPrototype", "PP_Msg1", "", portInterface);

            foreach (string name in new[] { "EcuA", "EcuB" })
            {
                IEcuInstance ecu = sm.CreateEcuInstance("ECU", name, "");
                // Registering the ECU on itself puts it into its own extract. Registering it on
                // the cluster is why EcuB's extract also holds /Cluster/Can1.
                ecu.RegisterEcu(ecu);
                cluster.RegisterEcu(ecu);
                ICanCommunicationController controller = ecu.CreateCanCommunicationController("CT_Can1", "");
                controller.CreateCanCommunicationControllerVariant();
                ICanCommunicationConnector connector = ecu.CreateCanCommunicationConnector("CN_Can1", "", controller);
                channel.CreateCommunicationConnectorRefConditional(connector).RegisterEcu(ecu);
                // EcuB stops here. It has a connector on the channel but no ports or triggering
                // registrations, so its extract holds no frame or signal.
                if (name != "EcuA")
                    continue;
                IFramePort fp = connector.CreateFramePort("FP_Msg1_Rx", "", CommunicationDirection.In);
                ft.AddFramePort(fp);
                ft.RegisterEcu(ecu);
                IIPduPort pp = connector.CreateIPduPort("PP_Msg1_Rx", "", CommunicationDirection.In);
                pt.AddIPduPort(pp);
                pt.RegisterEcu(ecu);
                // After this registration, the extract test expects /Signal/Sig1 in EcuA's
                // extract.
                st.RegisterEcu(ecu);
            }
            // Indices are given only after both ECUs exist, in the order sm.EcuInstances yields
            // them, so they run 0, 1 without gaps. The extract test puts each output path at
            // files[Index], so a gap or a duplicate would lose or overwrite a path.
            int i = 0;
            foreach (IEcuInstance ecu in sm.EcuInstances)
                ecu.Index = i++;
            return sm;
        }

        /// <summary>
        /// With extract true, every path in files is handed to the ECU extract command; with false,
        /// only files[0] is used. Each string argument comes before the collections it goes with
        /// and matches the package those elements were created under. For example, "ECU" before
        /// sm.EcuInstances matches the path /ECU/EcuA.
        /// </summary>
        private static void Export(string[] files, bool extract)
        {
            ExportManager xml = ExportManager.Instance;
            IExportCommand command = extract
                ? xml.GetEcuExtractExportCommand(files, "prolog", "VehicleProject", sm,
                    sm.PncMappings, "Diagnostics", sm.DiagnosticContributionSets, sm.DiagnosticServiceTables, sm.DiagnosticConnections,
                    "NM", sm.NmConfigs, "TP", sm.CanTpConfigs, sm.J1939TpConfigs, sm.LinTpConfigs, sm.FlexrayArTpConfigs, sm.FlexrayTpConfigs,
                    "Cluster", sm.CanClusters, sm.J1939Clusters, sm.LinClusters, sm.FlexrayClusters, sm.EthernetClusters, "ECU", sm.EcuInstances, sm.Machines,
                    "Gateway", sm.Gateways, "IPDUGroup", sm.ISignalIPduGroups, sm.PdurIPduGroups, "CanFrame", sm.CanFrames, "LinFrame", sm.LinUnconditionalFrames, sm.LinSporadicFrames, sm.LinEventTriggeredFrames, "FlexrayFrame", sm.FlexrayFrames,
                    "PDU", sm.ISignalIPdus, sm.MultiplexedIPdus, sm.UserDefinedIPdus, sm.OvTpIPdus, sm.UserDefinedPdus, sm.J1939DcmIPdus, sm.DcmIPdus, sm.SecuredIPdus, sm.XcpPdus, sm.NmPdus, sm.NPdus,
                    "ISignal", sm.ISignals, sm.ISignalGroups, "SWC", sm.ServiceInterfaces, sm.SomeipServiceInterfaces, sm.ProvidedSomeipServiceInstances, sm.RequiredSomeipServiceInstances,
                    sm.ServiceInstanceToApplicationEndpointMappings, sm.SomeipServiceInstanceToMachineMappings, sm.TransformationPropsSets, sm.SomeipDataPrototypeTransformationPropss, "DataType",
                    sm.SwBaseTypes, sm.DataTypeMappingSets, sm.ImplementationDataTypes, sm.ApplicationPrimitiveDataTypes, sm.DataConstrs, sm.CompuMethods, sm.Units, sm.PhysicalDimensions,
                    "Signal", sm.SystemSignals, sm.SystemSignalGroups)
                : xml.GetSystemDescExportCommand(files[0], "prolog", "VehicleProject", sm,
                    sm.PncMappings, "Diagnostics", sm.DiagnosticContributionSets, sm.DiagnosticServiceTables, sm.DiagnosticConnections,
                    "NM", sm.NmConfigs, "TP", sm.CanTpConfigs, sm.J1939TpConfigs, sm.LinTpConfigs, sm.FlexrayArTpConfigs, sm.FlexrayTpConfigs,
                    "Cluster", sm.CanClusters, sm.J1939Clusters, sm.LinClusters, sm.FlexrayClusters, sm.EthernetClusters, "ECU", sm.EcuInstances, sm.Machines,
                    "Gateway", sm.Gateways, "IPDUGroup", sm.ISignalIPduGroups, sm.PdurIPduGroups, "CanFrame", sm.CanFrames, "LinFrame", sm.LinUnconditionalFrames, sm.LinSporadicFrames, sm.LinEventTriggeredFrames, "FlexrayFrame", sm.FlexrayFrames,
                    "PDU", sm.ISignalIPdus, sm.MultiplexedIPdus, sm.UserDefinedIPdus, sm.OvTpIPdus, sm.UserDefinedPdus, sm.J1939DcmIPdus, sm.DcmIPdus, sm.SecuredIPdus, sm.XcpPdus, sm.NmPdus, sm.NPdus,
                    "ISignal", sm.ISignals, sm.ISignalGroups, "SWC", sm.ServiceInterfaces, sm.SomeipServiceInterfaces, sm.ProvidedSomeipServiceInstances, sm.RequiredSomeipServiceInstances,
                    sm.ServiceInstanceToApplicationEndpointMappings, sm.SomeipServiceInstanceToMachineMappings, sm.TransformationPropsSets, sm.SomeipDataPrototypeTransformationPropss, "DataType",
                    sm.SwBaseTypes, sm.DataTypeMappingSets, sm.ImplementationDataTypes, sm.ApplicationPrimitiveDataTypes, sm.DataConstrs, sm.CompuMethods, sm.Units, sm.PhysicalDimensions,
                    "Signal", sm.SystemSignals, sm.SystemSignalGroups);
            command.Execute(false);
        }

        [Fact]
        public void SystemDescriptionHoldsEachElementInItsPackageWithItsReferences()
        {
            string file = Path.Combine(Arxml.TempDir(), "System.arxml");
            Export(new[] { file }, false);
            Arxml arxml = new Arxml(file);

            Assert.Equal("http://autosar.org/schema/r4.0", arxml.Doc.Root.Name.NamespaceName);
            Assert.Equal("SYSTEM", arxml.Kind("/VehicleProject/System"));
            Assert.Equal("CAN-CLUSTER", arxml.Kind("/Cluster/Can1"));
            Assert.Equal("ECU-INSTANCE", arxml.Kind("/ECU/EcuA"));
            Assert.Equal("CAN-FRAME", arxml.Kind("/CanFrame/Msg1__Can1"));
            Assert.Equal("I-SIGNAL-I-PDU", arxml.Kind("/PDU/Msg1__Can1"));
            Assert.Equal("I-SIGNAL", arxml.Kind("/ISignal/Sig1_oMsg1__Can1"));
            Assert.Equal("SYSTEM-SIGNAL", arxml.Kind("/Signal/Sig1"));
            Assert.Equal("SW-BASE-TYPE", arxml.Kind("/DataType/uint8"));
            Assert.Empty(arxml.UnresolvedReferences());
        }

        [Fact]
        public void EcuExtractHoldsOnlyTheElementsOfItsEcu()
        {
            string dir = Arxml.TempDir();
            // One slot per ECU, filled by Index. If EcuA has index 0, files is { dir/EcuA.arxml,
            // dir/EcuB.arxml }.
            string[] files = new string[sm.EcuInstances.Count];
            foreach (IEcuInstance ecu in sm.EcuInstances)
                files[ecu.Index] = Path.Combine(dir, ecu.ShortName + ".arxml");
            Export(files, true);
            Arxml extractA = new Arxml(Path.Combine(dir, "EcuA.arxml"));
            Arxml extractB = new Arxml(Path.Combine(dir, "EcuB.arxml"));

            Assert.NotNull(extractA.Kind("/ECU/EcuA"));
            Assert.Null(extractA.Kind("/ECU/EcuB"));
            Assert.NotNull(extractA.Kind("/CanFrame/Msg1__Can1"));
            Assert.NotNull(extractA.Kind("/Signal/Sig1"));
            Assert.Empty(extractA.UnresolvedReferences());
            // EcuB was registered on the cluster but on no triggering, so only the cluster and
            // EcuB itself are expected here.
            Assert.NotNull(extractB.Kind("/ECU/EcuB"));
            Assert.NotNull(extractB.Kind("/Cluster/Can1"));
            Assert.Null(extractB.Kind("/ECU/EcuA"));
            Assert.Null(extractB.Kind("/CanFrame/Msg1__Can1"));
            Assert.Null(extractB.Kind("/Signal/Sig1"));
        }

        /// <summary>
        /// Only the SWC and DataType groups are passed, so no /Cluster package can be written. The
        /// interface goes along with the blueprints so the blueprint's reference to it still
        /// resolves.
        /// </summary>
        [Fact]
        public void SwComponentCatalogHoldsOnlyThePortsAndDataTypes()
        {
            string file = Path.Combine(Arxml.TempDir(), "System.ports.arxml");
            ExportManager.Instance.GetSwComponentExportCommand(file, "prolog", "VehicleProject", sm,
                "SWC", sm.PortPrototypeBlueprints, sm.SenderReceiverInterfaces, "DataType", sm.SwBaseTypes, sm.DataTypeMappingSets,
                sm.ImplementationDataTypes, sm.ApplicationPrimitiveDataTypes, sm.DataConstrs, sm.CompuMethods,
                sm.Units, sm.PhysicalDimensions).Execute(false);
            Arxml arxml = new Arxml(file);

            Assert.Equal("PORT-PROTOTYPE-BLUEPRINT", arxml.Kind("/SWC/PortPrototype/PP_Msg1"));
            Assert.Equal("SENDER-RECEIVER-INTERFACE", arxml.Kind("/SWC/PortInterface/PI_Msg1"));
            Assert.Equal("SW-BASE-TYPE", arxml.Kind("/DataType/uint8"));
            Assert.Null(arxml.Kind("/Cluster"));
            Assert.Empty(arxml.UnresolvedReferences());
        }
    }
}
