using System;
using System.Linq;
using System.Reflection;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;
using Xunit;
using DbExt = GenTool_CsAsrSystemDesc.DbExtension;
using Fx = GenTool_CsAsrSystemDesc.FibexModel;
using Model = GenTool_CsAsrSystemDesc.Model;
using Model40 = GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.Tests
{
    // Each test converts one FIBEX file with a maker's converter, in the calls Convert31 or Convert40 makes for it,
    // and with the generic converter, and compares the rules the maker converter adds.
    [Collection("Model31")]
    public class FibexConverterOemTests : IDisposable
    {
        // its constructor resets the model and extension managers
        private FibexConverterTests fibex = new FibexConverterTests();

        // a PNC configuration made from the FIBEX file stays in the extension manager past Reset, as the program keeps it for the next files
        public void Dispose()
        {
            // Each name must be a non-public instance field of the extension manager that has a
            // Clear method. If a field is renamed, GetField returns null and Dispose throws, so
            // the test fails after its asserts have passed.
            foreach (string name in new[] { "orgPncConfigurations", "orgCanClusters", "orgFlexrayClusters", "orgEcuInstances", "orgSignalIPdus", "orgMultiplexedIPdus" })
            {
                object kept = fibex.xt.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fibex.xt);
                kept.GetType().GetMethod("Clear").Invoke(kept, null);
            }
            // Reset comes after the org* fields are cleared, because Reset alone leaves them
            // filled for the next test.
            fibex.xt.Reset();
        }

        /// <summary>
        /// Gives "ShortName@StartPosition" in the PDU's mapping order, e.g. "Engine_Chk@0".
        /// Assert.Equal on the result therefore also checks the order.
        /// </summary>
        private static string[] mappings(Model.ISignalIPdu pdu)
        {
            return pdu.ISignalToIPduMappings.Select(m => m.ShortName + "@" + m.StartPosition).ToArray();
        }

        // IXVIVAN, FIBEX 3.x on CAN: safety PDU from a checksum signal, gap signals all ones, final repetitions kept,
        // NM user data with the PN signal, replicated NM frames, NM attributes, diagnostic PDUs from the TP addresses and extended CAN TP
        [Fact]
        public void Ixvivan30_SafetyTimingNmDiagnosticPdusAndTp()
        {
            // The generic conversion must run before the maker's import. Both use the one
            // Fx.SystemManager.Instance, which import clears, so converting afterwards would read
            // the second file's model.
            Model.SystemManager generic = fibex.convert31(fibex.import("FibexOemIxvivan.xml"));
            // A new instance resets the static model instances and the extension manager, so the
            // maker conversion creates its own model. The old result stays usable through generic.
            fibex = new FibexConverterTests();
            Model.SystemManager ar = fibex.ixvivan31("FibexOemIxvivan.xml");

            Assert.Equal(new[] { "Engine_Chk@0" }, mappings(generic.GetSignalIPdu("Engine_Pdu", "")));
            // The gap signal's name carries its start bit in hex: 0x08 is 8, the start position it
            // maps at.
            Assert.Contains("Engine_Pdu_0x08_0x08@8", mappings(ar.GetSignalIPdu("Engine_Pdu", "")));
            // 255 is 0xFF, all eight bits set.
            Assert.Equal(255, ((Model.IIntegerLiteral)ar.GetSystemSignal("Engine_Pdu_0x08_0x08").InitValue).Value);
            Assert.Equal(2, generic.GetSignalIPdu("Engine_Pdu", "").IPduTimingSpecification.EventControlledTiming.NumberOfRepeats);
            // For the same PDU the maker converter gives 3 repeats where the generic one gives 2.
            Assert.Equal(3, ar.GetSignalIPdu("Engine_Pdu", "").IPduTimingSpecification.EventControlledTiming.NumberOfRepeats);

            Assert.Empty(generic.GetNmPdu("NM_Engine", "").NmUserDatas);
            Model.INmPdu nm = ar.GetNmPdu("NM_Engine", "");
            // NID position 8 here, while the 4.x test reads 1 for the same file, where the PN
            // signal sits at bit 16 = 2 bytes × 8.
            Assert.Equal(new long?[] { 0, 8, 6 }, new[] { nm.NmCbvPosition, nm.NmNidPosition, nm.NmUserDataLength });
            // In 3.x the PN signal maps at 0 of the separate user data PDU NM_Engine_NMUD, not
            // into NM_Engine itself.
            Assert.Equal(new[] { "Engine_Pn@0" }, mappings(ar.GetSignalIPdu("NM_Engine_NMUD", "")));
            Assert.Null(generic.GetFrame("NM_Frame_0510", ""));
            Assert.NotNull(ar.GetFrame("NM_Frame_0510", ""));
            Assert.NotNull(ar.GetNmPdu("NM_Engine_0510", ""));
            Assert.Null(generic.CanClusters[0].NmBaseAddress);
            Model.ICanCluster cluster = ar.CanClusters[0];
            // Upper CAN ID = base + count - 1: 0x500 + 128 - 1 = 0x57F.
            Assert.Equal(new long?[] { 0x500, 128, 0x500, 0x57F }, new[] { cluster.NmBaseAddress, cluster.NmMessageCount, cluster.NmLowerCanID, cluster.NmUpperCanID });

            Assert.Empty(generic.DcmIPdus);
            Model.IDcmIPdu func = ar.GetDcmIPdu("DiagReq_TxF1_0xDF_Func", "");
            // The L suffixes give the expected tuple the same long element types as the values
            // read, so the two tuples compare equal. 48 here is 6 × 8, against length 6 in the 4.x
            // test.
            Assert.Equal((Model.TpCommunicationType.Functional, 0xF1L, 0xDFL, 48L, 0x10L), (func.CommunicationType, func.SourceTpAddress.Value, func.TargetTpAddress.Value, func.Length, Assert.Single(func.ReceiveTpAddresses)));
            Model.IDcmIPdu phys = ar.GetDcmIPdu("DiagReq_TxF1_Engine_Phys", "");
            // Length 64 here against 8 in the 4.x test for the same PDU, again a factor of 8.
            Assert.Equal((Model.TpCommunicationType.Physical, 0xF1L, 0x10L, 64L), (phys.CommunicationType, phys.SourceTpAddress.Value, phys.TargetTpAddress.Value, phys.Length));
            Model.IDcmIPdu rsp = ar.GetDcmIPdu("DiagRsp_0610_Engine_RxF1", "");
            Assert.Equal((Model.DiagnosticDirection.Response, 0x10L, 0xF1L), (rsp.Direction, rsp.SourceTpAddress.Value, rsp.TargetTpAddress.Value));
            Model.ICanTpConnectionChannel[] tp = cluster.PhysicalChannels.SelectMany(c => c.CanTpConnectionChannels).ToArray();
            Assert.All(tp, t => Assert.Equal(Model.CanTpAddressingFormat.Extended, t.AddressingFormat));
            // TpSdu is compared by reference. Single fails if no channel, or more than one,
            // carries the physical request.
            Model.ICanTpConnectionChannel physTp = tp.Single(t => t.TpSdu == phys);
            // The tester ECU is named after its channel, so the source is the added tester and the
            // target is the addressed ECU.
            Assert.Equal(("DiagTester_Powertrain_Channel", "Engine"), (physTp.Source.Parent.ShortName, physTp.Target.Parent.ShortName));
            Assert.Contains(tp, t => t.TpSdu == func);
            Assert.Contains(tp, t => t.TpSdu == rsp);
        }

        // IXVIVAN, FIBEX 3.x to AR 4.x on CAN: the diagnostic PDU lengths, final repetitions kept, the PNC configuration of the
        // signal activations, the CAN NM cluster and node data, and the CAN TP format, node and connection settings
        [Fact]
        public void Ixvivan40_DiagnosticPdusTimingPncNmAndTp()
        {
            Model40.SystemManager generic = fibex.convert40(fibex.import("FibexOemIxvivan.xml"));
            fibex = new FibexConverterTests();
            Model40.SystemManager ar = fibex.ixvivan40("FibexOemIxvivan.xml");

            Assert.Empty(generic.DcmIPdus);
            // For the PDUs whose 3.x lengths are 48 and 64, the lengths here are 6 and 8.
            Assert.Equal(6, ar.DcmIPdus.Single(p => p.ShortName == "DiagReq_TxF1_0xDF_Func").Length);
            Assert.Equal(8, ar.DcmIPdus.Single(p => p.ShortName == "DiagReq_TxF1_Engine_Phys").Length);
            Assert.Equal(8, ar.DcmIPdus.Single(p => p.ShortName == "DiagRsp_0610_Engine_RxF1").Length);
            Assert.Equal(2, generic.ISignalIPdus.Single(p => p.ShortName == "Engine_Pdu").IPduTimingSpecifications[0].TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions);
            Assert.Equal(3, ar.ISignalIPdus.Single(p => p.ShortName == "Engine_Pdu").IPduTimingSpecifications[0].TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions);
            // Bit 16 follows the CBV at byte 0 and the NID at byte 1 (positions read below): 2 × 8
            // = 16.
            Assert.Equal(new[] { "Engine_Pn@16" }, ar.NmPdus.Single(p => p.ShortName == "NM_Engine").ISignalToIPduMappings.Select(m => m.ShortName + "@" + m.StartPosition));

            // This is read from the extension manager because ixvivan40 does not reset it. The
            // generic convert40 above did reset it, so the PNC configuration comes only from the
            // maker run.
            DbExt.IPncEcu pncEcu = fibex.xt.PncConfigurations.Single().PncClusters.Single().PncEcus.Single();
            DbExt.IPncGroup pncGroup = Assert.Single(pncEcu.PncGroups);
            // PncIdentifier and CommunicationDirection are nullable, so .Value throws if the
            // converter left them unset.
            Assert.Equal(("Engine", "BTN_FAHREN", 9L, DbExt.CommunicationDirection.Out, "Engine_Pdu"), (pncEcu.EcuInstance.ShortName, pncGroup.PncName, pncGroup.PncIdentifier.Value, pncGroup.CommunicationDirection.Value, Assert.Single(pncGroup.SignalIPdus).ShortName));

            Model40.ICanNmCluster genericNm = generic.NmConfigs.Single().CanNmClusters.Single();
            // The generic CAN NM cluster leaves the CBV position and the node CAN ID range unset.
            Assert.Null(genericNm.NmCbvPosition);
            Assert.Null(genericNm.CanNmNodes.Single().LowerCanID);
            Model40.ICanNmCluster nm = ar.NmConfigs.Single().CanNmClusters.Single();
            Assert.Equal(new long?[] { 0, 1, 6 }, new[] { nm.NmCbvPosition, nm.NmNidPosition, nm.NmUserDataLength });
            Assert.Equal(new long?[] { 0x500, 0x57F }, new[] { nm.CanNmNodes.Single().LowerCanID, nm.CanNmNodes.Single().UpperCanID });

            Assert.Empty(generic.CanTpConfigs.SelectMany(c => c.CanTpConnections));
            Model40.ICanTpConfig tp = ar.CanTpConfigs.Single();
            Assert.All(tp.CanTpConnections, c => Assert.Equal(Model40.CanTpAddressingFormat.Extended, c.AddressingFormat));
            Model40.ICanTpConnection func = tp.CanTpConnections.Single(c => c.TpSdu.ShortName == "DiagReq_TxF1_0xDF_Func");
            // The functional connection leaves TimeoutBs null, while the physical one below gets
            // 1.0.
            Assert.Equal((false, 0.1, null), (func.PaddingActivation.Value, func.TimeoutBr.Value, func.TimeoutBs));
            Model40.ICanTpConnection phys = tp.CanTpConnections.Single(c => c.TpSdu.ShortName == "DiagReq_TxF1_Engine_Phys");
            Assert.Equal((0L, false, 0.1, 1.0, 1.0, 0.9, false), (phys.MaxBlockSize.Value, phys.PaddingActivation.Value, phys.TimeoutBr.Value, phys.TimeoutBs.Value, phys.TimeoutCr.Value, phys.TimeoutCs.Value, phys.TransmitCancellation.Value));
            // Only the suffix is matched because the node name starts with a prefix. The tester
            // below shows it as "TN_" plus the address in four hex digits.
            Model40.ICanTpNode engine = tp.CanTpNodes.Single(n => n.ShortName.EndsWith("_Engine"));
            Assert.Equal((15L, 0.002, 1.0, 1.0), (engine.MaxFcWait.Value, engine.StMin.Value, engine.TimeoutAr.Value, engine.TimeoutAs.Value));
            Model40.ICanTpNode tester = tp.CanTpNodes.Single(n => n.ShortName == "TN_0x00F1_DiagTester_Powertrain_Channel");
            // The tester node gets only TimeoutAs. MaxFcWait and TimeoutAr stay null.
            Assert.Equal((null, null, 1.0), (tester.MaxFcWait, tester.TimeoutAr, tester.TimeoutAs.Value));
        }

        // TELBEVO, FIBEX 3.x: safety PDU timing sent on change of its CRC and alive counter, NM user data after an SNI signal or
        // over the whole PDU, no NM sync frames sent on a single channel cluster, and PDUs of both FlexRay channels replicated per channel
        [Fact]
        public void Telbevo30_SafetyTimingNmUserDataSyncFramesAndSharedPdus()
        {
            Model.SystemManager generic = fibex.convert31(fibex.import("FibexOemTelbevo.xml"));
            fibex = new FibexConverterTests();
            Model.SystemManager ar = fibex.telbevo31("FibexOemTelbevo.xml");

            Assert.Equal(0.1, generic.GetSignalIPdu("Airbag_Pdu", "").IPduTimingSpecification.CyclicTiming.RepeatingTime.Value);
            Model.ISignalIPdu airbag = ar.GetSignalIPdu("Airbag_Pdu", "");
            // The maker converter drops the cycle time of the safety PDU, which the generic
            // conversion keeps at 0.1. The CRC mapping then sends the PDU on change.
            Assert.Null(airbag.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value);
            Assert.Equal(Model.TransferProperty.TriggeredWithoutRepetition, airbag.GetISignalToIPduMapping("Airbag_CRC").TransferProperty);

            Assert.All(generic.NmPdus, nm => Assert.Empty(nm.NmUserDatas));
            Model.INmPdu sni = ar.GetNmPdu("NM_Body", "");
            Assert.Equal(new long?[] { 0, 8, 2 }, new[] { sni.NmCbvPosition, sni.NmNidPosition, sni.NmUserDataLength });
            Assert.Equal(new[] { "Body_User@0" }, mappings(ar.GetSignalIPdu("NM_Body_NMUD", "")));
            Model.INmPdu plain = ar.GetNmPdu("NM_Chassis", "");
            // Without an SNI signal both positions are 0xFF, whereas NM_Body has 0 and 8.
            Assert.Equal(new long?[] { 0xFF, 0xFF, 2 }, new[] { plain.NmCbvPosition, plain.NmNidPosition, plain.NmUserDataLength });

            Assert.Contains("FP_0502_Tx", generic.EcuInstances.Single(e => e.ShortName == "BodyEcu").CommunicationConnectors.SelectMany(c => c.FramePorts).Select(p => p.ShortName));
            // The frame port FP_0502_Tx, which the generic conversion gives BodyEcu, is not
            // created by the maker converter.
            Assert.DoesNotContain("FP_0502_Tx", ar.EcuInstances.Single(e => e.ShortName == "BodyEcu").CommunicationConnectors.SelectMany(c => c.FramePorts).Select(p => p.ShortName));

            Assert.Null(generic.GetSignalIPdu("Shared_Pdu_Ch_A", ""));
            // Each FlexRay channel's frame carries only the copy of the shared PDU made for that
            // channel.
            Assert.Equal("Shared_Pdu_Ch_A", Assert.Single(ar.GetFrame("Chassis_FA", "").PduToFrameMappings).Pdu.ShortName);
            Assert.Equal("Shared_Pdu_Ch_B", Assert.Single(ar.GetFrame("Chassis_FB", "").PduToFrameMappings).Pdu.ShortName);
        }

        // TELBEVO, FIBEX 3.x: a PNC group of a switched PDU of a multiplexed PDU sent on both FlexRay channels gets the PDU's copy of each channel
        [Fact]
        public void Telbevo30_PncGroupOfASwitchedPduOfASharedMultiplexer_GetsTheCopiesOfBothChannels()
        {
            // The extension file must be loaded before the import and conversion for a PNC
            // configuration to be made. Dispose clears what it leaves in the extension manager.
            fibex.xt.LoadExtensionFile(FibexConverterTests.data("FibexPnc.vsde"));
            fibex.telbevo31("FibexOemTelbevo.xml");

            DbExt.IPncGroup pncGroup = fibex.xt.PncConfigurations.Single().PncClusters.Single().PncEcus.Single().PncGroups.Single();
            // Sorted, because the order of the PNC group's PDUs is not fixed.
            Assert.Equal(new[] { "Sub_Pdu_Ch_A", "Sub_Pdu_Ch_B" }, pncGroup.SignalIPdus.Select(p => p.ShortName).OrderBy(n => n));
        }

        // TELBEVO, FIBEX 3.x to AR 4.x: FlexRay NM with the control bit vector and node IDs, and the shared PDUs of the 3.x converter
        [Fact]
        public void Telbevo40_FlexrayNmAndSharedPdus()
        {
            Model40.SystemManager generic = fibex.convert40(fibex.import("FibexOemTelbevo.xml"));
            fibex = new FibexConverterTests();
            Model40.SystemManager ar = fibex.telbevo40("FibexOemTelbevo.xml");

            Model40.INmConfig genericNm = generic.NmConfigs.Single();
            Assert.Null(genericNm.FlexrayNmClusters.Single().NmControlBitVectorActive);
            Assert.Null(genericNm.FlexrayNmClusterCouplings.Single().NmControlBitVectorEnabled);
            Assert.Null(genericNm.NmEcus.Single(e => e.ShortName == "ChassisEcu_FR").NmNodeIdEnabled);
            Model40.INmConfig nm = ar.NmConfigs.Single();
            Assert.True(nm.FlexrayNmClusters.Single().NmControlBitVectorActive);
            Assert.True(nm.FlexrayNmClusterCouplings.Single().NmControlBitVectorEnabled);
            Assert.True(nm.NmEcus.Single(e => e.ShortName == "ChassisEcu_FR").NmNodeIdEnabled);

            Assert.DoesNotContain("Shared_Pdu_Ch_A", generic.ISignalIPdus.Select(p => p.ShortName));
            Assert.Contains("Shared_Pdu_Ch_A", ar.ISignalIPdus.Select(p => p.ShortName));
            Assert.Contains("Shared_Pdu_Ch_B", ar.ISignalIPdus.Select(p => p.ShortName));
        }

        // IXVIVAN, FIBEX 2.0.1 without safety PDUs of an extension file: the signal group of a CRC_ signal is kept as a signal group,
        // where FibexConverter makes it only the PDU (Fibex201_FibexConverter_MakesThePduOfTheSignalGroup)
        [Fact]
        public void Ixvivan201_CrcSignalKeepsItsSignalGroup()
        {
            // These are the same steps as ixvivan31, without the CAN NM attributes and CAN TP
            // channels. The FIBEX 2.0.1 input is converted with FibexConverter4IXVIVAN.
            Model.SystemManager ar = FibexConverterTests.model31();
            FibexConverter4IXVIVAN converter = new FibexConverter4IXVIVAN();
            Fx.SystemManager fx = fibex.import("FibexOemIxvivan201.xml");
            converter.CheckConsistency(fx);
            converter.SetManufacturerData(fx, fibex.xt);
            converter.SetExtensionData(fx, fibex.xt);
            converter.ReplicateServiceNmTplFrames(fx);
            converter.SetSourceTargetECUs(fx);
            converter.CreateDataTypes(fx, ar);
            converter.CreateSystemSignals(fx, ar);
            converter.CreateFramesAndPdus(fx, ar);
            converter.CreateClustersAndEcus(fx, fibex.xt, ar);
            converter.CreateGateways(fx, ar);
            converter.CreateFlexRayTpChannels(fx, ar);
            converter.CheckConsistency(fx, ar);

            Assert.Equal("SG_Door_Group", Assert.Single(ar.SystemSignalGroups).ShortName);
            // The group's own mapping sits at 0 together with CRC_Door, after the signal mappings.
            Assert.Equal(new[] { "CRC_Door@0", "Window@8", "SG_Door_Group@0" }, mappings(ar.GetSignalIPdu("Door_Group", "")));
        }
    }
}
