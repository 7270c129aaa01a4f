/*
 * Builds a classic CAN 2.0 copy of a CAN FD frame triggering in the AR40 model and then attaches
 * an ECU's Rx or Tx ports to that copy. The two Create methods make the copied frame, its PDUs and
 * their triggerings. Each copied name gets "_20" appended, either to the caller's suffix or to the
 * FD short name, and every length is cut down by getCan20Length. The Register methods later find
 * those objects again by rebuilding the same names. They therefore find nothing unless objects
 * with those names already exist, as the matching Create call on the same channel and system
 * manager makes them. SetCan20Attributes copies transport addressing from an FD PDU onto its "_20"
 * copy. All model state lives in the SystemManager and channel passed in; the class itself holds
 * only its single instance.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// Stateless helper reached through Instance. Every public method takes the model objects it
    /// works on as parameters, so one instance serves every channel and ECU.
    /// </summary>
    internal sealed class CanFD
    {
        /// <summary>
        /// Created eagerly when the type is initialized, so Instance never returns null.
        /// </summary>
        private static readonly CanFD instance = new CanFD();

        /// <summary>
        /// Private so that Instance is the only way to reach the helper.
        /// </summary>
        private CanFD() { }
        /// <summary>
        /// Returns the same object on every call; the class has no fields besides this one.
        /// </summary>
        public static CanFD Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Creates the CAN 2.0 frame, the PDUs mapped in it, and a CAN 2.0 frame triggering on
        /// arCanPhysicalChannel, all mirroring arCanFDFrameTriggering. It then makes "_20" copies
        /// of those DcmIPdus in arCanFDDcmIPdus that have a TransmitPdu. Each step stops quietly
        /// when a create or lookup returns null, so the output can be partial. It must run before
        /// RegisterCan20FrameRxEcu or RegisterCan20FrameTxEcu for the same triggering, because
        /// those only look the created objects up by name.
        /// </summary>
        public void CreateCan20Frame(string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.ICanFrameTriggering arCanFDFrameTriggering, List<Model40.IDcmIPdu> arCanFDDcmIPdus, Model40.SystemManager arSystemManager)
        {
            // A missing triggering, missing frame, or non-CAN frame is not an error here; the
            // method simply makes nothing.
            if (arCanFDFrameTriggering == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame == null)
            {
                return;
            }
            // The "as" test rejects any frame that is not an ICanFrame, so the cast below cannot
            // throw.
            if (arCanFDFrameTriggering.Frame as Model40.ICanFrame == null)
            {
                return;
            }

            Model40.ICanFrame lCanFDFrame = (Model40.ICanFrame)arCanFDFrameTriggering.Frame;
            // All copied frames and PDUs share this suffix, and the Get calls later rebuild it the
            // same way. For example, a suffix "X" becomes "X_20".
            string lSuffix = clSuffix + "_20";

            // The FD frame length is clamped by getCan20Length. A 64-byte FD frame therefore
            // becomes an 8-byte frame, and a 6-byte frame keeps 6.
            Model40.ICanFrame lCanFrame = arSystemManager.CreateCanFrame("CanFrame", lCanFDFrame.ShortName, lSuffix, "", getCan20Length(lCanFDFrame.Length));
            // If the frame cannot be created, no PDUs or triggerings are made either. Later
            // lookups by "_20" names will then find nothing.
            if (lCanFrame == null)
            {
                return;
            }

            //
            // CanFrame: PDUs
            //
            foreach (Model40.IPduToFrameMapping lPduToFrameMapping in lCanFDFrame.PduToFrameMappings)
            {
                // Only NPdu and DcmIPdu mappings are copied; a mapping holding any other PDU type
                // is skipped without a copy.
                if (lPduToFrameMapping.Pdu as Model40.INPdu != null)
                {
                    Model40.INPdu lNPdu = (Model40.INPdu)lPduToFrameMapping.Pdu;
                    // The copy keeps the FD short name, takes the "_20" suffix, and gets a clamped
                    // length. A 12-byte NPdu becomes 8 bytes, and a 14-byte one becomes 7.
                    Model40.INPdu lCanFrame20NPdu = arSystemManager.CreateNPdu("PDU", lNPdu.ShortName, lSuffix, "", getCan20Length(lNPdu.Length));

                    if (lCanFrame20NPdu != null)
                    {
                        // The mapping reuses the FD mapping's name, byte order, start position and
                        // update bit position unchanged, even though the PDU and frame lengths
                        // were shortened.
                        lCanFrame.CreatePduToFrameMapping(lPduToFrameMapping.ShortName, "", lPduToFrameMapping.PackingByteOrder, lCanFrame20NPdu, lPduToFrameMapping.StartPosition, lPduToFrameMapping.UpdateIndicationBitPosition);
                    }
                }
                else if (lPduToFrameMapping.Pdu as Model40.IDcmIPdu != null)
                {
                    Model40.IDcmIPdu lDcmIPdu = (Model40.IDcmIPdu)lPduToFrameMapping.Pdu;
                    // PduType and CommunicationType carry over from the FD PDU; only the length is
                    // recomputed.
                    Model40.IDcmIPdu lCanFrame20DcmIPdu = arSystemManager.CreateDcmIPdu("PDU", lDcmIPdu.ShortName, lSuffix, "", getCan20Length(lDcmIPdu.Length), lDcmIPdu.PduType, lDcmIPdu.CommunicationType);
                    if (lCanFrame20DcmIPdu != null)
                    {
                        lCanFrame.CreatePduToFrameMapping(lPduToFrameMapping.ShortName, "", lPduToFrameMapping.PackingByteOrder, lCanFrame20DcmIPdu, lPduToFrameMapping.StartPosition, lPduToFrameMapping.UpdateIndicationBitPosition);
                    }
                }
            }

            //
            // CanFrameTriggering
            //
            string lCanFDFrameTriggeringShortName = arCanFDFrameTriggering.ShortName + "_20";
            // The copy keeps the FD triggering's addressing mode and identifier, and its name is
            // the FD name plus "_20". The Register methods look up that exact name later.
            Model40.ICanFrameTriggering lCanFrameTriggering = arCanPhysicalChannel.CreateCanFrameTriggering(lCanFDFrameTriggeringShortName, "", lCanFrame, arCanFDFrameTriggering.AddressingMode, arCanFDFrameTriggering.Identifier, false);
            if (lCanFrameTriggering == null)
            {
                return;
            }
            // Both directions are set to Can20 so this triggering is marked as classic CAN,
            // separate from the FD one it mirrors.
            lCanFrameTriggering.CanFrameRxBehavior = Model40.CanFrameRxBehavior.Can20;
            lCanFrameTriggering.CanFrameTxBehavior = Model40.CanFrameTxBehavior.Can20;

            //
            // CanFrameTriggering: PduTriggering
            //
            foreach (Model40.IPduTriggeringRefConditional lPduTriggeringRefConditional in arCanFDFrameTriggering.PduTriggeringRefConditionals)
            {
                // Conditional references without a PDU triggering are skipped.
                if (lPduTriggeringRefConditional.PduTriggering != null)
                {
                    Model40.IPduTriggering lCanFDPduTriggering = lPduTriggeringRefConditional.PduTriggering;
                    Model40.IPdu lPdu = null;
                    if (lCanFDPduTriggering.IPdu as Model40.INPdu != null)
                    {
                        // Finds the "_20" copy made in the mapping loop above. A PDU that was
                        // triggered but not mapped in the FD frame has no copy, so it gets no
                        // triggering here.
                        lPdu = arSystemManager.GetNPdu(lCanFDPduTriggering.IPdu.ShortName, lSuffix);
                    }
                    else if (lCanFDPduTriggering.IPdu as Model40.IDcmIPdu != null)
                    {
                        lPdu = arSystemManager.GetDcmIPdu(lCanFDPduTriggering.IPdu.ShortName, lSuffix);
                    }
                    // lPdu stays null for PDU types other than NPdu and DcmIPdu, and for PDUs
                    // whose copy was not found; both cases are skipped.
                    if (lPdu != null)
                    {
                        // The triggering name is the FD PDU triggering name plus "_20". The
                        // Register methods rebuild it by adding "_20" to the FD triggering name
                        // they find.
                        string lShortName = lCanFDPduTriggering.ShortName + "_20";
                        Model40.IPduTriggering lCanFramePduTriggering = arCanPhysicalChannel.CreatePduTriggering(lShortName, "", lPdu);
                        if (lCanFramePduTriggering != null)
                        {
                            // Links the new PDU triggering to the CAN 2.0 frame triggering. The
                            // Register methods walk these links to create PDU ports.
                            lCanFrameTriggering.CreatePduTriggeringRefConditional(lCanFramePduTriggering);
                        }
                    }
                }
            }

            // A null list only skips the transport-PDU step; everything above has already been
            // created.
            if (arCanFDDcmIPdus == null)
            {
                return;
            }

            foreach (Model40.IDcmIPdu lIDcmIPdu in arCanFDDcmIPdus)
            {
                // Only DcmIPdus with a TransmitPdu are copied here; the rest are ignored.
                if (lIDcmIPdu.TransmitPdu != null)
                {
                    // Creates the "_20" copy with a clamped length, using the same name and suffix
                    // that the mapping loop uses for DcmIPdus.
                    Model40.IDcmIPdu lCanFrame20DcmIPdu = arSystemManager.CreateDcmIPdu("PDU", lIDcmIPdu.ShortName, lSuffix, "", getCan20Length(lIDcmIPdu.Length), lIDcmIPdu.PduType, lIDcmIPdu.CommunicationType);
                    if (lCanFrame20DcmIPdu != null)
                    {
                        // Points the copy at the "_20" copy of its transmit NPdu. That copy exists
                        // only if the NPdu was mapped in this frame or created earlier under the
                        // same suffix; otherwise TransmitPdu becomes null and the step ends.
                        lCanFrame20DcmIPdu.TransmitPdu = arSystemManager.GetNPdu(lIDcmIPdu.TransmitPdu.ShortName, lSuffix);
                        if (lCanFrame20DcmIPdu.TransmitPdu != null)
                        {
                            // The FD PDU triggering is expected under the name "PT_" plus the PDU
                            // short name. If no triggering has that name, no CAN 2.0 triggering is
                            // made.
                            string lShortName = "PT_" + lIDcmIPdu.ShortName;
                            Model40.IPduTriggering lCanFDPduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName);
                            if (lCanFDPduTriggering != null)
                            {
                                string lShortName2 = lCanFDPduTriggering.ShortName + "_20";
                                // This triggering is created on the channel with the "_20" name,
                                // which the Register methods look up. Here it is not linked to
                                // lCanFrameTriggering as a conditional reference.
                                Model40.IPduTriggering lCanFramePduTriggering = arCanPhysicalChannel.CreatePduTriggering(lShortName2, "", lCanFrame20DcmIPdu);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as CreateCan20Frame, for frames that carry OvTpIPdus instead of DcmIPdus. It
        /// copies the frame, its NPdu and OvTpIPdu mappings and their triggerings, then the
        /// OvTpIPdus in arCanFDOvTpIPdu that have a TransmitPdu. It must run before the OvTp
        /// Register methods for the same triggering.
        /// </summary>
        public void CreateCan20FrameOvTp(string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.ICanFrameTriggering arCanFDFrameTriggering, List<Model40.IOvTpIPdu> arCanFDOvTpIPdu, Model40.SystemManager arSystemManager)
        {
            // A missing triggering, missing frame, or non-CAN frame makes the method return
            // without creating anything.
            if (arCanFDFrameTriggering == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame as Model40.ICanFrame == null)
            {
                return;
            }

            Model40.ICanFrame lCanFDFrame = (Model40.ICanFrame)arCanFDFrameTriggering.Frame;
            // For example, suffix "X" gives "X_20", which GetNPdu and GetOvTpIPdu later use to
            // find the copies.
            string lSuffix = clSuffix + "_20";

            // Clamped by getCan20Length; if creation fails, no PDUs or triggerings follow.
            Model40.ICanFrame lCanFrame = arSystemManager.CreateCanFrame("CanFrame", lCanFDFrame.ShortName, lSuffix, "", getCan20Length(lCanFDFrame.Length));
            if (lCanFrame == null)
            {
                return;
            }

            //
            // CanFrame: PDUs
            //
            foreach (Model40.IPduToFrameMapping lPduToFrameMapping in lCanFDFrame.PduToFrameMappings)
            {
                // NPdu and OvTpIPdu mappings are copied; mappings holding any other PDU type are
                // dropped.
                if (lPduToFrameMapping.Pdu as Model40.INPdu != null)
                {
                    Model40.INPdu lNPdu = (Model40.INPdu)lPduToFrameMapping.Pdu;
                    Model40.INPdu lCanFrame20NPdu = arSystemManager.CreateNPdu("PDU", lNPdu.ShortName, lSuffix, "", getCan20Length(lNPdu.Length));

                    if (lCanFrame20NPdu != null)
                    {
                        lCanFrame.CreatePduToFrameMapping(lPduToFrameMapping.ShortName, "", lPduToFrameMapping.PackingByteOrder, lCanFrame20NPdu, lPduToFrameMapping.StartPosition, lPduToFrameMapping.UpdateIndicationBitPosition);
                    }
                }
                else if (lPduToFrameMapping.Pdu as Model40.IOvTpIPdu != null)
                {
                    Model40.IOvTpIPdu lOvTpIPdu = (Model40.IOvTpIPdu)lPduToFrameMapping.Pdu;
                    // Keeps PduType and CommunicationType and recomputes only the length. A
                    // 22-byte OvTpIPdu becomes 7 bytes, because 22 % 8 is 6.
                    Model40.IOvTpIPdu lCanFrame20OvTpIPdu = arSystemManager.CreateOvTpIPdu("PDU", lOvTpIPdu.ShortName, lSuffix, "", getCan20Length(lOvTpIPdu.Length), lOvTpIPdu.PduType, lOvTpIPdu.CommunicationType);
                    if (lCanFrame20OvTpIPdu != null)
                    {
                        // Start position and update bit position come from the FD mapping
                        // unchanged.
                        lCanFrame.CreatePduToFrameMapping(lPduToFrameMapping.ShortName, "", lPduToFrameMapping.PackingByteOrder, lCanFrame20OvTpIPdu, lPduToFrameMapping.StartPosition, lPduToFrameMapping.UpdateIndicationBitPosition);
                    }
                }
            }

            //
            // CanFrameTriggering
            //
            string lCanFDFrameTriggeringShortName = arCanFDFrameTriggering.ShortName + "_20";
            // Copies the identifier and addressing mode; the "_20" name is what
            // RegisterCan20FrameRxEcuOvTp and RegisterCan20FrameTxEcuOvTp look up.
            Model40.ICanFrameTriggering lCanFrameTriggering = arCanPhysicalChannel.CreateCanFrameTriggering(lCanFDFrameTriggeringShortName, "", lCanFrame, arCanFDFrameTriggering.AddressingMode, arCanFDFrameTriggering.Identifier, false);
            if (lCanFrameTriggering == null)
            {
                return;
            }
            // Both directions are marked Can20 on the copy.
            lCanFrameTriggering.CanFrameRxBehavior = Model40.CanFrameRxBehavior.Can20;
            lCanFrameTriggering.CanFrameTxBehavior = Model40.CanFrameTxBehavior.Can20;

            //
            // CanFrameTriggering: PduTriggering
            //
            foreach (Model40.IPduTriggeringRefConditional lPduTriggeringRefConditional in arCanFDFrameTriggering.PduTriggeringRefConditionals)
            {
                if (lPduTriggeringRefConditional.PduTriggering != null)
                {
                    Model40.IPduTriggering lCanFDPduTriggering = lPduTriggeringRefConditional.PduTriggering;
                    Model40.IPdu lPdu = null;
                    if (lCanFDPduTriggering.IPdu as Model40.INPdu != null)
                    {
                        lPdu = arSystemManager.GetNPdu(lCanFDPduTriggering.IPdu.ShortName, lSuffix);
                    }
                    else if (lCanFDPduTriggering.IPdu as Model40.IOvTpIPdu != null)
                    {
                        // Finds the OvTp copy made in the mapping loop; an OvTpIPdu not mapped in
                        // this frame has none, and its triggering is skipped.
                        lPdu = arSystemManager.GetOvTpIPdu(lCanFDPduTriggering.IPdu.ShortName, lSuffix);
                    }
                    if (lPdu != null)
                    {
                        // Name is the FD PDU triggering name plus "_20", matching what the
                        // Register methods rebuild.
                        string lShortName = lCanFDPduTriggering.ShortName + "_20";
                        Model40.IPduTriggering lCanFramePduTriggering = arCanPhysicalChannel.CreatePduTriggering(lShortName, "", lPdu);
                        if (lCanFramePduTriggering != null)
                        {
                            // Links the new PDU triggering to the CAN 2.0 frame triggering; the
                            // Register methods iterate these links.
                            lCanFrameTriggering.CreatePduTriggeringRefConditional(lCanFramePduTriggering);
                        }
                    }
                }
            }

            // A null list only skips the transport-PDU step that follows.
            if (arCanFDOvTpIPdu == null)
            {
                return;
            }

            foreach (Model40.IOvTpIPdu lIOvTpIPdu in arCanFDOvTpIPdu)
            {
                if (lIOvTpIPdu.TransmitPdu != null)
                {
                    // Creates the "_20" copy under the same name and suffix as the mapping loop,
                    // with a clamped length.
                    Model40.IOvTpIPdu lCanFrame20OvTpIPdu = arSystemManager.CreateOvTpIPdu("PDU", lIOvTpIPdu.ShortName, lSuffix, "", getCan20Length(lIOvTpIPdu.Length), lIOvTpIPdu.PduType, lIOvTpIPdu.CommunicationType);

                    if (lCanFrame20OvTpIPdu != null)
                    {
                        // Set internal
                        lCanFrame20OvTpIPdu.IsInternal = lIOvTpIPdu.IsInternal;

                        // IsInternal is copied first, then the transmit NPdu copy is looked up. If
                        // no "_20" NPdu with that name exists, the step ends and TransmitPdu is
                        // left null.
                        lCanFrame20OvTpIPdu.TransmitPdu = arSystemManager.GetNPdu(lIOvTpIPdu.TransmitPdu.ShortName, lSuffix);
                        if (lCanFrame20OvTpIPdu.TransmitPdu != null)
                        {
                            string lShortName = "PT_" + lIOvTpIPdu.ShortName;
                            // The FD triggering is found by the "PT_" prefix plus the OvTpIPdu
                            // short name; if it is missing, no CAN 2.0 triggering is created.
                            Model40.IPduTriggering lCanFDPduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName);
                            if (lCanFDPduTriggering != null)
                            {
                                string lShortName2 = lCanFDPduTriggering.ShortName + "_20";
                                // Created on the channel under the "_20" name that the OvTp
                                // Register methods look up; it is not linked to the frame
                                // triggering here.
                                Model40.IPduTriggering lCanFramePduTriggering = arCanPhysicalChannel.CreatePduTriggering(lShortName2, "", lCanFrame20OvTpIPdu);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps an FD length to a classic CAN length of at most 8. Lengths up to 8, including 0,
        /// come back unchanged. Longer lengths give 7 when length % 8 is 6, and 8 otherwise. For
        /// example, 12 gives 8 (remainder 4), 14 gives 7 (remainder 6), and 64 gives 8 (remainder
        /// 0).
        /// </summary>
        private long getCan20Length(long canFDLength)
        {
            if (canFDLength <= 8)
            {
                return canFDLength;
            }

            // Only the remainder is tested, so 14, 22 and 30 all give 7, while 16 and 20 give 8.
            if ((canFDLength % 8) == 6)
            {
                return 7;
            }
            else
            {
                return 8;
            }
        }

        /// <summary>
        /// Attaches an ECU as receiver to the CAN 2.0 frame made by CreateCan20Frame. It adds an
        /// inbound frame port, then an inbound PDU port for each PDU triggering linked to the frame
        /// triggering, then one for each "_20" DcmIPdu copy. If the "_20" frame triggering or the
        /// frame port is missing, it returns without touching anything else.
        /// </summary>
        public void RegisterCan20FrameRxEcu(string clSuffix, Model40.ICanCommunicationConnector arCanCommunicationConnector, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.ICanFrameTriggering arCanFDFrameTriggering, List<Model40.IDcmIPdu> arCanFDDcmIPdus, Model40.SystemManager arSystemManager)
        {
            // The same three guards as in CreateCan20Frame; any of them ends the call with no
            // change.
            if (arCanFDFrameTriggering == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame as Model40.ICanFrame == null)
            {
                return;
            }

            Model40.ICanFrame lCanFDFrame = (Model40.ICanFrame)arCanFDFrameTriggering.Frame;
            string lCanFDFrameTriggeringShortName = arCanFDFrameTriggering.ShortName + "_20";
            // The triggering must already exist on the channel under the FD name plus "_20", as
            // CreateCan20Frame creates it. Otherwise nothing is registered.
            Model40.ICanFrameTriggering lCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering(lCanFDFrameTriggeringShortName);
            if (lCanFrameTriggering == null)
            {
                return;
            }

            // The ECU is the connector's parent, so every port and triggering below is registered
            // to that one ECU.
            Model40.IEcuInstance lEcu = arCanCommunicationConnector.Parent;

            // For example, FD frame "F" gives the port name "FP_F_Rx_20".
            string lFpShortName = "FP_" + lCanFDFrame.ShortName + "_Rx_20";
            Model40.IFramePort lFp = arCanCommunicationConnector.CreateFramePort(lFpShortName, "", Model40.CommunicationDirection.In);
            if (lFp == null)
            {
                return;
            }
            // The port gets the ECU, is added to the triggering, and then the triggering also gets
            // the ECU. If the port cannot be created, none of these links are made.
            lFp.RegisterEcu(lEcu);
            lCanFrameTriggering.AddFramePort(lFp);
            lCanFrameTriggering.RegisterEcu(lEcu);

            // Walks the CAN 2.0 triggering's own links, made by CreateCan20Frame, not the FD
            // triggering's links.
            foreach (Model40.IPduTriggeringRefConditional lPduTriggeringRefConditional in lCanFrameTriggering.PduTriggeringRefConditionals)
            {
                if (lPduTriggeringRefConditional.PduTriggering != null && lPduTriggeringRefConditional.PduTriggering.IPdu != null)
                {
                    Model40.IPduTriggering lPduTriggering = lPduTriggeringRefConditional.PduTriggering;
                    Model40.IPdu lPdu = lPduTriggering.IPdu;
                    // The port name is built from the linked PDU's short name with "PP_" before it
                    // and "_Rx_20" after it.
                    string lShortName = "PP_" + lPdu.ShortName + "_Rx_20";
                    Model40.IIPduPort lIPduPort = arCanCommunicationConnector.CreateIPduPort(lShortName, "", Model40.CommunicationDirection.In); // Beware that the pdu must be created and must be of the right type!
                    if (lIPduPort != null)
                    {
                        lIPduPort.RegisterEcu(lEcu);
                        lPduTriggering.AddIPduPort(lIPduPort);
                        // On this path the ECU is registered on the conditional reference, not on
                        // the PDU triggering itself.
                        lPduTriggeringRefConditional.RegisterEcu(lEcu);
                    }
                }
            }
            
            // A null list ends the call after the frame-level ports have been registered.
            if (arCanFDDcmIPdus == null)
            {
                return;
            }

            string lSuffix = clSuffix + "_20";
            foreach (Model40.IDcmIPdu lIDcmIPdu in arCanFDDcmIPdus)
            {
                // Only DcmIPdus whose "_20" copy was created earlier get a port; the others are
                // skipped.
                Model40.IDcmIPdu lCanFrame20DcmIPdu = arSystemManager.GetDcmIPdu(lIDcmIPdu.ShortName, lSuffix);
                if (lCanFrame20DcmIPdu != null)
                {
                    string lShortName = "PT_" + lIDcmIPdu.ShortName;
                    // Goes from "PT_" plus the FD name to the FD triggering, then adds "_20" to
                    // reach the CAN 2.0 triggering. This is the same naming CreateCan20Frame used
                    // when it created that triggering.
                    Model40.IPduTriggering lCanFDPduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName);
                    if (lCanFDPduTriggering != null)
                    {
                        string lShortName2 = lCanFDPduTriggering.ShortName + "_20";
                        Model40.IPduTriggering lCanFramePduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName2);
                        if (lCanFramePduTriggering != null)
                        {
                            // Here the port name uses the copy's short name. In this loop the ECU
                            // is registered on the PDU triggering directly.
                            string lShortName3 = "PP_" + lCanFrame20DcmIPdu.ShortName + "_Rx_20";
                            Model40.IIPduPort lIPduPort = arCanCommunicationConnector.CreateIPduPort(lShortName3, "", Model40.CommunicationDirection.In); // Beware that the pdu must be created and must be of the right type!
                            if (lIPduPort != null)
                            {
                                lIPduPort.RegisterEcu(lEcu);
                                lCanFramePduTriggering.AddIPduPort(lIPduPort);
                                lCanFramePduTriggering.RegisterEcu(lEcu);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Receive-side registration for OvTp frames. It follows RegisterCan20FrameRxEcu up to the
        /// transport-PDU loop. There, when an OvTpIPdu has no "_20" OvTp copy, it falls back to a
        /// "_20" UserDefinedIPdu with the same name and suffix.
        /// </summary>
        public void RegisterCan20FrameRxEcuOvTp(string clSuffix, Model40.ICanCommunicationConnector arCanCommunicationConnector, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.ICanFrameTriggering arCanFDFrameTriggering, List<Model40.IOvTpIPdu> arCanFDOvTpIPdus, Model40.SystemManager arSystemManager)
        {
            // Any missing piece among triggering, frame or CAN frame type ends the call with
            // nothing registered.
            if (arCanFDFrameTriggering == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame as Model40.ICanFrame == null)
            {
                return;
            }

            Model40.ICanFrame lCanFDFrame = (Model40.ICanFrame)arCanFDFrameTriggering.Frame;
            string lCanFDFrameTriggeringShortName = arCanFDFrameTriggering.ShortName + "_20";
            // Found only if CreateCan20FrameOvTp, or other code using the same name, created it
            // beforehand.
            Model40.ICanFrameTriggering lCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering(lCanFDFrameTriggeringShortName);
            if (lCanFrameTriggering == null)
            {
                return;
            }

            Model40.IEcuInstance lEcu = arCanCommunicationConnector.Parent;

            // For example, FD frame "F" gives "FP_F_Rx_20".
            string lFpShortName = "FP_" + lCanFDFrame.ShortName + "_Rx_20";
            Model40.IFramePort lFp = arCanCommunicationConnector.CreateFramePort(lFpShortName, "", Model40.CommunicationDirection.In);
            if (lFp == null)
            {
                return;
            }
            // The ECU is linked to the port, the port to the triggering, and the ECU to the
            // triggering.
            lFp.RegisterEcu(lEcu);
            lCanFrameTriggering.AddFramePort(lFp);
            lCanFrameTriggering.RegisterEcu(lEcu);

            // Iterates the links that CreateCan20FrameOvTp made on the CAN 2.0 triggering.
            foreach (Model40.IPduTriggeringRefConditional lPduTriggeringRefConditional in lCanFrameTriggering.PduTriggeringRefConditionals)
            {
                if (lPduTriggeringRefConditional.PduTriggering != null && lPduTriggeringRefConditional.PduTriggering.IPdu != null)
                {
                    Model40.IPduTriggering lPduTriggering = lPduTriggeringRefConditional.PduTriggering;
                    Model40.IPdu lPdu = lPduTriggering.IPdu;
                    string lShortName = "PP_" + lPdu.ShortName + "_Rx_20";
                    Model40.IIPduPort lIPduPort = arCanCommunicationConnector.CreateIPduPort(lShortName, "", Model40.CommunicationDirection.In); // Beware that the pdu must be created and must be of the right type!
                    if (lIPduPort != null)
                    {
                        lIPduPort.RegisterEcu(lEcu);
                        lPduTriggering.AddIPduPort(lIPduPort);
                        // The ECU is registered on the conditional reference in this loop.
                        lPduTriggeringRefConditional.RegisterEcu(lEcu);
                    }
                }
            }

            // A null list ends the call after frame-level registration.
            if (arCanFDOvTpIPdus == null)
            {
                return;
            }

            string lSuffix = clSuffix + "_20";
            // These names are declared once but overwritten on every iteration before use; the
            // continue path skips their use entirely.
            string lShortName2 = "";
            string lShortName4 = "";
            foreach (Model40.IOvTpIPdu lIOvTpIPdu in arCanFDOvTpIPdus)
            {
                Model40.IOvTpIPdu lCanFrame20OvTpIPdu = arSystemManager.GetOvTpIPdu(lIOvTpIPdu.ShortName, lSuffix);

                // When no OvTp copy exists, a UserDefinedIPdu under the same name and suffix is
                // tried. The pair is skipped if neither exists.
                if (lCanFrame20OvTpIPdu == null)
                {
                    Model40.IUserDefinedIPdu lCanFrame20UserDefinedIPdu = arSystemManager.GetUserDefinedIPdu(lIOvTpIPdu.ShortName, lSuffix);

                    if (lCanFrame20UserDefinedIPdu == null)
                    {
                        continue;
                    }

                    // In the fallback, the FD triggering name and port name are built from the
                    // user-defined PDU's own short name, not from the FD OvTpIPdu name.
                    lShortName2 = "PT_" + lCanFrame20UserDefinedIPdu.ShortName;
                    lShortName4 = lCanFrame20UserDefinedIPdu.ShortName;
                }
                else
                {
                    // Normal case: both names come from the FD OvTpIPdu short name.
                    lShortName2 = "PT_" + lIOvTpIPdu.ShortName;
                    lShortName4 = lIOvTpIPdu.ShortName;
                }
                
                // The "PT_" triggering must exist, and its "_20" counterpart too. Otherwise no
                // port is created for this PDU.
                Model40.IPduTriggering lCanFDPduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName2);
                if (lCanFDPduTriggering != null)
                {
                    string lShortName3 = lCanFDPduTriggering.ShortName + "_20";
                    Model40.IPduTriggering lCanFramePduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName3);
                    if (lCanFramePduTriggering != null)
                    {
                        // For example, a name "P" gives the port "PP_P_Rx_20".
                        string lShortName5 = "PP_" + lShortName4 + "_Rx_20";
                        Model40.IIPduPort lIPduPort = arCanCommunicationConnector.CreateIPduPort(lShortName5, "", Model40.CommunicationDirection.In); // Beware that the pdu must be created and must be of the right type!
                        if (lIPduPort != null)
                        {
                            lIPduPort.RegisterEcu(lEcu);
                            lCanFramePduTriggering.AddIPduPort(lIPduPort);
                            // In this loop the ECU is registered on the PDU triggering directly.
                            lCanFramePduTriggering.RegisterEcu(lEcu);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Transmit-side twin of RegisterCan20FrameRxEcu. It uses outbound frame and PDU ports with
        /// "_Tx_20" names and the same lookups by rebuilt names. Because it only finds objects,
        /// CreateCan20Frame must have run first.
        /// </summary>
        public void RegisterCan20FrameTxEcu(string clSuffix, Model40.ICanCommunicationConnector arCanCommunicationConnector, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.ICanFrameTriggering arCanFDFrameTriggering, List<Model40.IDcmIPdu> arCanFDDcmIPdus, Model40.SystemManager arSystemManager)
        {
            // Any of the three guards ends the call with no change.
            if (arCanFDFrameTriggering == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame as Model40.ICanFrame == null)
            {
                return;
            }

            Model40.ICanFrame lCanFDFrame = (Model40.ICanFrame)arCanFDFrameTriggering.Frame;
            string lCanFDFrameTriggeringShortName = arCanFDFrameTriggering.ShortName + "_20";
            // Missing when CreateCan20Frame has not created the "_20" triggering; the method then
            // returns.
            Model40.ICanFrameTriggering lCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering(lCanFDFrameTriggeringShortName);
            if (lCanFrameTriggering == null)
            {
                return;
            }

            // Every port below is registered to the connector's parent ECU.
            Model40.IEcuInstance lEcu = arCanCommunicationConnector.Parent;

            // For example, FD frame "F" gives "FP_F_Tx_20" with direction Out.
            string lFpShortName = "FP_" + lCanFDFrame.ShortName + "_Tx_20";
            Model40.IFramePort lFp = arCanCommunicationConnector.CreateFramePort(lFpShortName, "", Model40.CommunicationDirection.Out);
            if (lFp == null)
            {
                return;
            }
            // The port gets the ECU, then the port is added to the triggering, then the triggering
            // gets the ECU. A null port skips all three.
            lFp.RegisterEcu(lEcu);
            lCanFrameTriggering.AddFramePort(lFp);
            lCanFrameTriggering.RegisterEcu(lEcu);

            // Walks the CAN 2.0 triggering's links made by CreateCan20Frame.
            foreach (Model40.IPduTriggeringRefConditional lPduTriggeringRefConditional in lCanFrameTriggering.PduTriggeringRefConditionals)
            {
                if (lPduTriggeringRefConditional.PduTriggering != null && lPduTriggeringRefConditional.PduTriggering.IPdu != null)
                {
                    Model40.IPduTriggering lPduTriggering = lPduTriggeringRefConditional.PduTriggering;
                    Model40.IPdu lPdu = lPduTriggering.IPdu;
                    string lShortName = "PP_" + lPdu.ShortName + "_Tx_20";
                    Model40.IIPduPort lIPduPort = arCanCommunicationConnector.CreateIPduPort(lShortName, "", Model40.CommunicationDirection.Out); // Beware that the pdu must be created and must be of the right type!
                    if (lIPduPort != null)
                    {
                        lIPduPort.RegisterEcu(lEcu);
                        lPduTriggering.AddIPduPort(lIPduPort);
                        // The ECU is registered on the conditional reference here, matching the Rx
                        // variant.
                        lPduTriggeringRefConditional.RegisterEcu(lEcu);
                    }
                }
            }

            // A null list ends the call after frame-level ports.
            if (arCanFDDcmIPdus == null)
            {
                return;
            }

            string lSuffix = clSuffix + "_20";
            foreach (Model40.IDcmIPdu lIDcmIPdu in arCanFDDcmIPdus)
            {
                // Only DcmIPdus that have a "_20" copy get an outbound port.
                Model40.IDcmIPdu lCanFrame20DcmIPdu = arSystemManager.GetDcmIPdu(lIDcmIPdu.ShortName, lSuffix);
                if (lCanFrame20DcmIPdu != null)
                {
                    string lShortName = "PT_" + lIDcmIPdu.ShortName;
                    // Goes from "PT_" plus the FD name, to the FD triggering, then adds "_20" for
                    // the CAN 2.0 triggering.
                    Model40.IPduTriggering lCanFDPduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName);
                    if (lCanFDPduTriggering != null)
                    {
                        string lShortName2 = lCanFDPduTriggering.ShortName + "_20";
                        Model40.IPduTriggering lCanFramePduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName2);
                        if (lCanFramePduTriggering != null)
                        {
                            // Uses the copy's short name with "PP_" before it and "_Tx_20" after
                            // it.
                            string lShortName3 = "PP_" + lCanFrame20DcmIPdu.ShortName + "_Tx_20";
                            Model40.IIPduPort lIPduPort = arCanCommunicationConnector.CreateIPduPort(lShortName3, "", Model40.CommunicationDirection.Out); // Beware that the pdu must be created and must be of the right type!
                            if (lIPduPort != null)
                            {
                                lIPduPort.RegisterEcu(lEcu);
                                lCanFramePduTriggering.AddIPduPort(lIPduPort);
                                lCanFramePduTriggering.RegisterEcu(lEcu);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Transmit-side registration for OvTp frames. It makes an outbound frame port, outbound
        /// PDU ports for the linked PDU triggerings, and outbound ports for each OvTpIPdu that has
        /// a "_20" OvTp copy. Unlike the Rx OvTp method, it has no UserDefinedIPdu fallback.
        /// </summary>
        public void RegisterCan20FrameTxEcuOvTp(string clSuffix, Model40.ICanCommunicationConnector arCanCommunicationConnector, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.ICanFrameTriggering arCanFDFrameTriggering, List<Model40.IOvTpIPdu> arCanFDOvTpIPdus, Model40.SystemManager arSystemManager)
        {
            // Any failed guard ends the call with no change.
            if (arCanFDFrameTriggering == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame == null)
            {
                return;
            }
            if (arCanFDFrameTriggering.Frame as Model40.ICanFrame == null)
            {
                return;
            }

            Model40.ICanFrame lCanFDFrame = (Model40.ICanFrame)arCanFDFrameTriggering.Frame;
            string lCanFDFrameTriggeringShortName = arCanFDFrameTriggering.ShortName + "_20";
            // The "_20" triggering must already exist, as CreateCan20FrameOvTp creates it.
            Model40.ICanFrameTriggering lCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering(lCanFDFrameTriggeringShortName);
            if (lCanFrameTriggering == null)
            {
                return;
            }

            Model40.IEcuInstance lEcu = arCanCommunicationConnector.Parent;

            // For example, FD frame "F" gives "FP_F_Tx_20".
            string lFpShortName = "FP_" + lCanFDFrame.ShortName + "_Tx_20";
            Model40.IFramePort lFp = arCanCommunicationConnector.CreateFramePort(lFpShortName, "", Model40.CommunicationDirection.Out);
            if (lFp == null)
            {
                return;
            }
            // The ECU is linked to the port, the port to the triggering, and the ECU to the
            // triggering.
            lFp.RegisterEcu(lEcu);
            lCanFrameTriggering.AddFramePort(lFp);
            lCanFrameTriggering.RegisterEcu(lEcu);

            // Iterates the CAN 2.0 triggering's links.
            foreach (Model40.IPduTriggeringRefConditional lPduTriggeringRefConditional in lCanFrameTriggering.PduTriggeringRefConditionals)
            {
                if (lPduTriggeringRefConditional.PduTriggering != null && lPduTriggeringRefConditional.PduTriggering.IPdu != null)
                {
                    Model40.IPduTriggering lPduTriggering = lPduTriggeringRefConditional.PduTriggering;
                    Model40.IPdu lPdu = lPduTriggering.IPdu;
                    string lShortName = "PP_" + lPdu.ShortName + "_Tx_20";
                    Model40.IIPduPort lIPduPort = arCanCommunicationConnector.CreateIPduPort(lShortName, "", Model40.CommunicationDirection.Out); // Beware that the pdu must be created and must be of the right type!
                    if (lIPduPort != null)
                    {
                        lIPduPort.RegisterEcu(lEcu);
                        lPduTriggering.AddIPduPort(lIPduPort);
                        lPduTriggeringRefConditional.RegisterEcu(lEcu);
                    }
                }
            }

            // A null list ends the call after frame-level registration.
            if (arCanFDOvTpIPdus == null)
            {
                return;
            }

            string lSuffix = clSuffix + "_20";
            string lShortName2 = "";
            string lShortName4 = "";
            // Each list element is handled through the IIPdu interface, and the OvTp copy is then
            // looked up by name.
            foreach (Model40.IIPdu lIPdu in arCanFDOvTpIPdus)
            {
                Model40.IOvTpIPdu lCanFrame20OvTpIPdu = arSystemManager.GetOvTpIPdu(lIPdu.ShortName, lSuffix);

                // OvTpIPdus without a "_20" OvTp copy are skipped; no user-defined PDU is tried
                // here.
                if (lCanFrame20OvTpIPdu != null)
                {
                    lShortName2 = "PT_" + lIPdu.ShortName;
                    // The port name comes from the copy's short name, while the "PT_" lookup above
                    // uses the FD short name.
                    lShortName4 = lCanFrame20OvTpIPdu.ShortName;

                    // Both the FD "PT_" triggering and its "_20" counterpart must exist before a
                    // port is created.
                    Model40.IPduTriggering lCanFDPduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName2);
                    if (lCanFDPduTriggering != null)
                    {
                        string lShortName3 = lCanFDPduTriggering.ShortName + "_20";
                        Model40.IPduTriggering lCanFramePduTriggering = arCanPhysicalChannel.GetPduTriggering(lShortName3);
                        if (lCanFramePduTriggering != null)
                        {
                            // For example, a copy named "C" gives "PP_C_Tx_20".
                            string lShortName5 = "PP_" + lShortName4 + "_Tx_20";
                            Model40.IIPduPort lIPduPort = arCanCommunicationConnector.CreateIPduPort(lShortName5, "", Model40.CommunicationDirection.Out); // Beware that the pdu must be created and must be of the right type!
                            if (lIPduPort != null)
                            {
                                lIPduPort.RegisterEcu(lEcu);
                                lCanFramePduTriggering.AddIPduPort(lIPduPort);
                                lCanFramePduTriggering.RegisterEcu(lEcu);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies connection ID, protocol type and source and target TP addresses from an FD
        /// DcmIPdu to its "_20" copy. It does nothing if the copy is absent. A null arCanFDDcmIPdu
        /// throws when its ShortName is read.
        /// </summary>
        public void SetCan20Attributes(string clSuffix, Model40.IDcmIPdu arCanFDDcmIPdu, Model40.SystemManager arSystemManager)
        {
            string lSuffix = clSuffix + "_20";
            // Found under the same name and suffix that CreateCan20Frame used. Calling this before
            // that method finds no copy and changes nothing.
            Model40.IDcmIPdu lIDcmIpdu2 = arSystemManager.GetDcmIPdu(arCanFDDcmIPdu.ShortName, lSuffix);
            if (lIDcmIpdu2 == null)
            {
                return;
            }
            // Only these four fields are copied; length, PDU type and communication type were set
            // when the copy was created.
            lIDcmIpdu2.ConnectionID = arCanFDDcmIPdu.ConnectionID;
            lIDcmIpdu2.ProtocolType = arCanFDDcmIPdu.ProtocolType;
            lIDcmIpdu2.SourceTpAddress = arCanFDDcmIPdu.SourceTpAddress;
            lIDcmIpdu2.TargetTpAddress = arCanFDDcmIPdu.TargetTpAddress;
        }

        /// <summary>
        /// OvTp overload: copies the connection, protocol, OvTp addressing, application and CDD
        /// fields from an FD OvTpIPdu to its "_20" copy. It also adds the FD PDU's Tx and Rx
        /// communication connectors to the copy.
        /// </summary>
        public void SetCan20Attributes(string clSuffix, Model40.IOvTpIPdu arCanFDOvTpIPdu, Model40.SystemManager arSystemManager)
        {
            string lSuffix = clSuffix + "_20";
            // The copy must already exist from CreateCan20FrameOvTp under the "_20" suffix;
            // otherwise the method returns and nothing is changed.
            Model40.IOvTpIPdu lIOvIPdu2 = arSystemManager.GetOvTpIPdu(arCanFDOvTpIPdu.ShortName, lSuffix);

            if (lIOvIPdu2 == null)
            {
                return;
            }
            // Long and short forms of both OvTp addresses are copied separately, so each pair
            // stays the same as on the FD PDU.
            lIOvIPdu2.ConnectionID = arCanFDOvTpIPdu.ConnectionID;
            lIOvIPdu2.ProtocolType = arCanFDOvTpIPdu.ProtocolType;
            lIOvIPdu2.OvtpSourceAddress = arCanFDOvTpIPdu.OvtpSourceAddress;
            lIOvIPdu2.OvtpSourceAddressShort = arCanFDOvTpIPdu.OvtpSourceAddressShort;
            lIOvIPdu2.OvtpTargetAddress = arCanFDOvTpIPdu.OvtpTargetAddress;
            lIOvIPdu2.OvtpTargetAddressShort = arCanFDOvTpIPdu.OvtpTargetAddressShort;
            lIOvIPdu2.OvtpApplicationId = arCanFDOvTpIPdu.OvtpApplicationId;
            lIOvIPdu2.OvtpPushApplication = arCanFDOvTpIPdu.OvtpPushApplication;
            lIOvIPdu2.CddType = arCanFDOvTpIPdu.CddType;

            // The connector objects themselves are passed to the copy, so the FD PDU and its copy
            // refer to the same connectors.
            foreach (Model40.ICommunicationConnector lTxCC in arCanFDOvTpIPdu.TxCommunicationConnectors)
            {
                lIOvIPdu2.AddTxCommunicationConnector(lTxCC);
            }
            foreach (Model40.ICommunicationConnector lRxCC in arCanFDOvTpIPdu.RxCommunicationConnectors)
            {
                lIOvIPdu2.AddRxCommunicationConnector(lRxCC);
            }
        }
    }
}
