/*
 * Builds one small AUTOSAR 3.1 system model in code and exports it through `ExportManager`, either
 * as a single system description or as one extract file per ECU. The files are read back through
 * the `Arxml` helper to check element kinds by package path, unresolved references, exact text
 * values and child element order. The model is built once in a static field and shared by all
 * tests. `Export` passes the same lists to both export commands and differs only in the command
 * and the files it writes.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GenTool_CsAsrSystemDesc.Model;
using Xunit;

namespace GenTool_CsAsrSystemDesc.Exporter.Tests
{
    // A 3.1 system as Convert31 builds it from a DBC file: one CAN cluster, a frame with its PDU and
    // signal, received by EcuA; EcuB is on the bus and receives nothing. The signal's compu method has a
    // rational formula with a description and limits, as a FIBEX coding gives it. Exported as Convert31 does.
    public class Export31Tests
    {
        /// <summary>
        /// A static readonly field is initialized once, before its first use, so every test exports
        /// the same model instance.
        /// </summary>
        private static readonly SystemManager sm = Build();

        private static SystemManager Build()
        {
            SystemManager sm = SystemManager.CreateInstance31("VehicleProject", "System", "", null, "tool", "1.0");
            ICanCluster cluster = sm.CreateCanCluster("Cluster", "Can1", "", 8, "CAN", "", 500000);
            IPhysicalChannel channel = cluster.CreatePhysicalChannel("CHNL", "");
            // The short name becomes `Msg1` joined with `__Can1`. The tests find the frame at
            // `/Frame/Msg1__Can1`, in the package given as the first argument.
            IFrame frame = sm.CreateFrame("Frame", "Msg1", "__Can1", "", 8);
            ICanFrameTriggering ft = channel.CreateCanFrameTriggering("FT_Msg1", "", frame, CanAddressingMode.Standard, 0x100);
            ISignalIPdu pdu = sm.CreateSignalIPdu("PDU", "Msg1", "__Can1", "", 64, false);
            // Maps the PDU into the frame at position 0. Adding the PDU triggering to the frame
            // triggering below links both on the channel.
            frame.CreatePduToFrameMapping(pdu.ShortName, "", ByteOrder.MostSignificantByteLast, pdu, 0, null);
            IIPduTriggering pt = channel.CreateIPduTriggering("PT_Msg1", "", pdu);
            ft.AddIPduTriggering(pt);
            ICompuInternalToPhys compu = sm.CreateCompuInternalToPhys("DataType/Semantics", "Cm_Sig1", "", null);
            // Under the AUTOSAR rational formula, numerator {0, 0.5} over denominator {1} gives
            // phys = 0.5·raw, so raw 100 gives 50. This holds within limits 0 to 200, which the
            // export must write before the coefficients.
            compu.CreateCompuRationalFormula("Linear", 0, 200, new double[] { 0, 0.5 }, new double[] { 1 });
            IIntegerType type = sm.CreateIntegerType("DataType", "T_Sig1", "", compu, null, 0, 255);
            // The description holds a character outside the Basic Multilingual Plane, a UTF-16
            // surrogate pair in the string. A test checks it is written back unchanged.
            ISystemSignal systemSignal = sm.CreateSystemSignal("Signal", "Sig1", "Speed \U0001D463", type, null, 8);
            // Exported under `/ISignal/Sig1__Msg1__Can1`, as the third argument is appended to the
            // short name.
            IISignal iSignal = sm.CreateISignal("ISignal", "Sig1", "__Msg1__Can1", "", systemSignal);
            pdu.CreateISignalToIPduMapping("Sig1", "", ByteOrder.MostSignificantByteLast, iSignal, 0, null);
            IISignalTriggering st = channel.CreateISignalTriggering("ST_Sig1", "", iSignal);
            pt.AddISignalTriggering(st);

            // Both ECUs are registered on the cluster and channel and get a connector. Only EcuA,
            // after the `continue`, gets receiving frame, PDU and signal ports, so EcuB's extract
            // should lack the frame and signal.
            foreach (string name in new[] { "EcuA", "EcuB" })
            {
                IEcuInstance ecu = sm.CreateEcuInstance("ECU", name, "");
                ecu.RegisterEcu(ecu);
                cluster.RegisterEcu(ecu);
                channel.RegisterEcu(ecu);
                ICommunicationConnector connector = ecu.CreateCommunicationConnector("CN_Can1", "", channel, ecu.CreateCanCommunicationController("CT_Can1", ""));
                if (name != "EcuA")
                    continue;
                IFramePort fp = connector.CreateFramePort("FP_Msg1_Rx", "", CommunicationDirection.In);
                ft.AddFramePort(fp);
                ft.RegisterEcu(ecu);
                IIPduPort pp = connector.CreateIPduPort("PP_Msg1_Rx", "", CommunicationDirection.In);
                pt.AddIPduPort(pp);
                pt.RegisterEcu(ecu);
                ISignalPort sp = connector.CreateSignalPort("SP_Sig1_Rx", "", CommunicationDirection.In);
                // Nine decimal places, checked in the exported text to catch any rounding on
                // output.
                sp.Timeout = 0.123456789;
                st.AddSignalPort(sp);
                st.RegisterEcu(ecu);
            }
            // Indexes follow the order of `EcuInstances` from 0. The extract test puts each ECU's
            // file at `files[ecu.Index]`, so these must be 0..Count-1 without gaps.
            int i = 0;
            foreach (IEcuInstance ecu in sm.EcuInstances)
                ecu.Index = i++;
            return sm;
        }

        private static void Export(string[] files, bool extract)
        {
            ExportManager xml = ExportManager.Instance;
            // An extract writes one file per ECU from `files`, while a system description uses
            // only `files[0]`.
            IExportCommand command = extract
                ? xml.GetEcuExtractExportCommand(files, "prolog", "VehicleProject", sm,
                    sm.PncMappings, "Cluster", sm.CanClusters, sm.LinClusters, sm.FlexRayClusters, "ECU", sm.EcuInstances,
                    "Gateway", sm.Gateways, "IPDUGroup", sm.IPduGroups, "Frame", sm.Frames, sm.SubstitutionFrames,
                    "PDU", sm.SignalIPdus, sm.MultiplexedIPdus, sm.DcmIPdus, sm.NmPdus, sm.NPdus,
                    "ISignal", sm.ISignals, "DataType", sm.BooleanTypes, sm.OpaqueTypes, sm.IntegerTypes,
                    sm.RealTypes, sm.CharTypes, sm.StringTypes, sm.CompuMethods, sm.Units, sm.PhysicalDimensions,
                    "Constant", sm.BooleanLiterals, sm.OpaqueLiterals, sm.IntegerLiterals, sm.RealLiterals,
                    sm.CharLiterals, sm.StringLiterals, "Signal", sm.SystemSignals, sm.SystemSignalGroups)
                : xml.GetSystemDescExportCommand(files[0], "prolog", "VehicleProject", sm,
                    sm.PncMappings, "Cluster", sm.CanClusters, sm.LinClusters, sm.FlexRayClusters, "ECU", sm.EcuInstances,
                    "Gateway", sm.Gateways, "IPDUGroup", sm.IPduGroups, "Frame", sm.Frames, sm.SubstitutionFrames,
                    "PDU", sm.SignalIPdus, sm.MultiplexedIPdus, sm.DcmIPdus, sm.NmPdus, sm.NPdus,
                    "ISignal", sm.ISignals, "DataType", sm.BooleanTypes, sm.OpaqueTypes, sm.IntegerTypes,
                    sm.RealTypes, sm.CharTypes, sm.StringTypes, sm.CompuMethods, sm.Units, sm.PhysicalDimensions,
                    "Constant", sm.BooleanLiterals, sm.OpaqueLiterals, sm.IntegerLiterals, sm.RealLiterals,
                    sm.CharLiterals, sm.StringLiterals, "Signal", sm.SystemSignals, sm.SystemSignalGroups);
            command.Execute(false);
        }

        [Fact]
        public void SystemDescriptionHoldsEachElementInItsPackageWithItsReferences()
        {
            // All three system-description tests write the same file name into the directory
            // `Arxml.TempDir` returns.
            string file = Path.Combine(Arxml.TempDir(), "System.arxml");
            Export(new[] { file }, false);
            Arxml arxml = new Arxml(file);

            // The root namespace of the export identifies AUTOSAR 3.1.4.
            Assert.Equal("http://autosar.org/3.1.4", arxml.Doc.Root.Name.NamespaceName);
            Assert.Equal("SYSTEM", arxml.Kind("/VehicleProject/System"));
            Assert.Equal("CAN-CLUSTER", arxml.Kind("/Cluster/Can1"));
            Assert.Equal("ECU-INSTANCE", arxml.Kind("/ECU/EcuA"));
            Assert.Equal("FRAME", arxml.Kind("/Frame/Msg1__Can1"));
            Assert.Equal("SIGNAL-I-PDU", arxml.Kind("/PDU/Msg1__Can1"));
            Assert.Equal("I-SIGNAL", arxml.Kind("/ISignal/Sig1__Msg1__Can1"));
            Assert.Equal("SYSTEM-SIGNAL", arxml.Kind("/Signal/Sig1"));
            Assert.Equal("INTEGER-TYPE", arxml.Kind("/DataType/T_Sig1"));
            // Every reference in the file must point to an element that is also in the file.
            Assert.Empty(arxml.UnresolvedReferences());
        }

        [Fact]
        public void TextsOutsideTheBasicPlaneAndDoublesAreWrittenAsTheyAre()
        {
            string file = Path.Combine(Arxml.TempDir(), "System.arxml");
            Export(new[] { file }, false);
            Arxml arxml = new Arxml(file);

            Assert.Equal("Speed \U0001D463", arxml.Paths["/Signal/Sig1"].Elements().Single(e => e.Name.LocalName == "DESC").Value);
            Assert.Equal("0.123456789", arxml.Doc.Descendants().Single(e => e.Name.LocalName == "TIMEOUT").Value);
        }

        [Fact]
        public void RationalScaleHoldsItsDescriptionAndLimitsBeforeItsCoefficients()
        {
            string file = Path.Combine(Arxml.TempDir(), "System.arxml");
            Export(new[] { file }, false);
            Arxml arxml = new Arxml(file);

            XElement scale = arxml.Paths["/DataType/Semantics/Cm_Sig1"].Descendants().Single(e => e.Name.LocalName == "COMPU-SCALE");
            // The children of the scale must appear in exactly this order, not just be present.
            Assert.Equal(new[] { "DESC", "LOWER-LIMIT", "UPPER-LIMIT", "COMPU-RATIONAL-COEFFS" }, scale.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("0", scale.Elements().Single(e => e.Name.LocalName == "LOWER-LIMIT").Value);
            Assert.Equal("200", scale.Elements().Single(e => e.Name.LocalName == "UPPER-LIMIT").Value);
            XElement coeffs = scale.Elements().Last();
            Assert.Equal(new[] { "COMPU-NUMERATOR", "COMPU-DENOMINATOR" }, coeffs.Elements().Select(e => e.Name.LocalName));
        }

        [Fact]
        public void EcuExtractHoldsOnlyTheElementsOfItsEcu()
        {
            string dir = Arxml.TempDir();
            // Sized by the ECU count, so it relies on `Build` having numbered the ECUs 0 and 1.
            string[] files = new string[sm.EcuInstances.Count];
            foreach (IEcuInstance ecu in sm.EcuInstances)
                files[ecu.Index] = Path.Combine(dir, ecu.ShortName + ".arxml");
            Export(files, true);
            Arxml extractA = new Arxml(Path.Combine(dir, "EcuA.arxml"));
            Arxml extractB = new Arxml(Path.Combine(dir, "EcuB.arxml"));

            Assert.NotNull(extractA.Kind("/ECU/EcuA"));
            Assert.Null(extractA.Kind("/ECU/EcuB"));
            Assert.NotNull(extractA.Kind("/Frame/Msg1__Can1"));
            Assert.NotNull(extractA.Kind("/Signal/Sig1"));
            Assert.Empty(extractA.UnresolvedReferences());
            Assert.NotNull(extractB.Kind("/ECU/EcuB"));
            // EcuB's extract keeps the cluster it is connected to but, receiving nothing, none of
            // the frame's elements.
            Assert.NotNull(extractB.Kind("/Cluster/Can1"));
            Assert.Null(extractB.Kind("/ECU/EcuA"));
            Assert.Null(extractB.Kind("/Frame/Msg1__Can1"));
            Assert.Null(extractB.Kind("/Signal/Sig1"));
        }
    }
}
