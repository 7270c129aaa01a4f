namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    /// <summary>
    /// Exporter for ARXML from M1 system model to AUTOSAR 4.0 format.
    /// </summary>
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Write a reference to a frame triggering.
        /// </summary>
        /// <param name="frameTriggering">LIN frame triggering</param>
        private void writeFrameTriggeringRef(
            GenTool_CsAsrSystemDesc.Model40.ILinFrameTriggering frameTriggering)
        {
          // A null argument means the optional reference is absent, so nothing is written, not
          // even an empty element. Every writer in this file follows this rule.
          if (frameTriggering == null)
          {
            return;
          }
          writeElementRef(FRAME_TRIGGERING_REF,
            "LIN-FRAME-TRIGGERING", makeFrameTriggeringPath(frameTriggering));
        }

      /// <summary>
      /// Write a reference to an assigned frame triggering.
      /// </summary>
      /// <param name="frameTriggering">LIN frame triggering</param>
      private void writeAssignedFrameTriggeringRef(
          GenTool_CsAsrSystemDesc.Model40.ILinFrameTriggering frameTriggering)
      {
          if (frameTriggering == null)
          {
              return;
          }
          writeElementRef(ASSIGNED_FRAME_TRIGGERING_REF,
            "LIN-FRAME-TRIGGERING", makeFrameTriggeringPath(frameTriggering));
      }

      /// <summary>
      /// Write a reference to an unassigned frame triggering.
      /// </summary>
      /// <param name="frameTriggering">LIN frame triggering</param>
      private void writeUnassignedFrameTriggeringRef(
          GenTool_CsAsrSystemDesc.Model40.ILinFrameTriggering frameTriggering)
      {
          if (frameTriggering == null)
          {
              return;
          }
          writeElementRef(UNASSIGNED_FRAME_TRIGGERING_REF,
            "LIN-FRAME-TRIGGERING", makeFrameTriggeringPath(frameTriggering));
      }

      /// <summary>
      /// Write a reference to a PDU triggering.
      /// </summary>
      /// <param name="pduTriggering">Common PDU triggering</param>
      private void writePduTriggeringRef(
          GenTool_CsAsrSystemDesc.Model40.IPduTriggering pduTriggering)
      {
          if (pduTriggering == null)
          {
              return;
          }
          writeElementRef(PDU_TRIGGERING_REF,
            "PDU-TRIGGERING", makePduTriggeringPath(pduTriggering));
      }

      /// <summary>
      /// Write a reference to a source I-PDU.
      /// </summary>
      /// <param name="pduTriggering">Common PDU triggering</param>
      private void writeSourceIPduRef(
          GenTool_CsAsrSystemDesc.Model40.IPduTriggering pduTriggering)
      {
          if (pduTriggering == null)
          {
              return;
          }
          // Although the tag names a source I-PDU, the reference targets the PDU triggering, with
          // its path from makePduTriggeringPath. The target, periodic-response UUDT and payload
          // writers follow the same rule; only the tag differs.
          writeElementRef(SOURCE_I_PDU_REF,
            "PDU-TRIGGERING", makePduTriggeringPath(pduTriggering));
      }

      /// <summary>
      /// Write a reference to a target I-PDU.
      /// </summary>
      /// <param name="pduTriggering">Common PDU triggering</param>
      private void writeTargetIPduRef(
          GenTool_CsAsrSystemDesc.Model40.IPduTriggering pduTriggering)
      {
          if (pduTriggering == null)
          {
              return;
          }
          writeElementRef(TARGET_I_PDU_REF,
            "PDU-TRIGGERING", makePduTriggeringPath(pduTriggering));
      }

      /// <summary>
      /// Write a reference to a periodic response UUDT.
      /// </summary>
      /// <param name="pduTriggering">Common PDU triggering</param>
      private void writePeriodicResponseUudtRef(
          GenTool_CsAsrSystemDesc.Model40.IPduTriggering pduTriggering)
      {
          if (pduTriggering == null)
          {
              return;
          }
          writeElementRef(PERIODIC_RESPONSE_UUDT_REF,
            "PDU-TRIGGERING", makePduTriggeringPath(pduTriggering));
      }

      /// <summary>
      /// Write a reference to a payload.
      /// </summary>
      /// <param name="pduTriggering">Common PDU triggering</param>
      private void writePayloadRef(
          GenTool_CsAsrSystemDesc.Model40.IPduTriggering pduTriggering)
      {
          if (pduTriggering == null)
          {
              return;
          }
          writeElementRef(PAYLOAD_REF,
            "PDU-TRIGGERING", makePduTriggeringPath(pduTriggering));
      }

      /// <summary>
      /// Write a reference to an I-signal triggering.
      /// </summary>
      /// <param name="iSignalTriggering">I-signal triggering</param>
      private void writeISignalTriggeringRef(
          GenTool_CsAsrSystemDesc.Model40.IISignalTriggering iSignalTriggering)
      {
          if (iSignalTriggering == null)
          {
              return;
          }
          writeElementRef(I_SIGNAL_TRIGGERING_REF,
            "I-SIGNAL-TRIGGERING", makeISignalTriggeringPath(iSignalTriggering));
      }

      /// <summary>
      /// Write a reference to a source I-Signal.
      /// </summary>
      /// <param name="iSignalTriggering">I-Signal triggering</param>
      private void writeSourceSignalRef(
          GenTool_CsAsrSystemDesc.Model40.IISignalTriggering iSignalTriggering)
      {
          if (iSignalTriggering == null)
          {
              return;
          }
          // Source and target signal references point to the I-signal triggering, not to the
          // I-signal itself.
          writeElementRef(SOURCE_SIGNAL_REF,
                  "I-SIGNAL-TRIGGERING", makeISignalTriggeringPath(iSignalTriggering));
      }

      /// <summary>
      /// Write a reference to a target I-signal.
      /// </summary>
      /// <param name="iSignalTriggering">I-signal triggering</param>
        private void writeTargetSignalRef(
            GenTool_CsAsrSystemDesc.Model40.IISignalTriggering iSignalTriggering)
        {
          if (iSignalTriggering == null)
          {
              return;
          }
          writeElementRef(TARGET_SIGNAL_REF,
                  "I-SIGNAL-TRIGGERING", makeISignalTriggeringPath(iSignalTriggering));
        }

      /// <summary>
      /// Write a reference to a LIN collision-resolving schedule table.
      /// </summary>
      /// <param name="collisionResolvingSchedule">LIN schedule table, that resolves collision</param>
        private void writeCollisionResolvingSchedule(
            GenTool_CsAsrSystemDesc.Model40.ILinScheduleTable collisionResolvingSchedule)
        {
          if (collisionResolvingSchedule == null)
          {
              return;
          }
          writeElementRef(COLLISION_RESOLVING_SCHEDULE_REF,
                  "LIN-SCHEDULE-TABLE", makeScheduleTablePath(collisionResolvingSchedule));
        }

      /// <summary>
      /// Write a reference to an ECU instance.
      /// </summary>
      /// <param name="ecuInstance">ECU instance</param>
      private void writeEcuInstanceRef(GenTool_CsAsrSystemDesc.Model40.IEcuInstance ecuInstance)
      {
        if (ecuInstance == null)
        {
          return;
        }
        writeElementRef(ECU_INSTANCE_REF, "ECU-INSTANCE", makeEcuPath(ecuInstance));
      }

      /// <summary>
      /// Write a reference to an ECU instance.
      /// </summary>
      /// <param name="ecuInstance">ECU instance</param>
      private void writeEcuRef(GenTool_CsAsrSystemDesc.Model40.IEcuInstance ecuInstance)
      {
        if (ecuInstance == null)
        {
          return;
        }
        // DEST and path match writeEcuInstanceRef; only the element tag differs, so choose by the
        // tag the enclosing element expects.
        writeElementRef(ECU_REF, "ECU-INSTANCE", makeEcuPath(ecuInstance));
      }

      /// <summary>
      /// Write a reference to a communication controller.
      /// </summary>
      /// <param name="communicationController">communication controller</param>
      private void writeCommControllerRef(GenTool_CsAsrSystemDesc.Model40.ICommunicationController communicationController)
      {
        if (communicationController == null)
        {
          return;
        }
        // Every branch below either assigns dest or returns. C# definite-assignment checking
        // requires this before dest is used in the final call, so a new branch that does neither
        // will not compile.
        string dest;
        // LIN master and slave are accepted here with their own DEST, unlike in
        // writeControllerRef. Any other controller kind returns without writing.
        if (communicationController is GenTool_CsAsrSystemDesc.Model40.ICanCommunicationController)
        {
          dest = "CAN-COMMUNICATION-CONTROLLER";
        }
        else if (communicationController is GenTool_CsAsrSystemDesc.Model40.ILinMaster)
        {
          dest = "LIN-MASTER";
        }
        else if (communicationController is GenTool_CsAsrSystemDesc.Model40.ILinSlave)
        {
          dest = "LIN-SLAVE";
        }
        else if (communicationController is GenTool_CsAsrSystemDesc.Model40.IFlexrayCommunicationController)
        {
          dest = "FLEXRAY-COMMUNICATION-CONTROLLER";
        }
        else
        {
          return;
        }
        writeElementRef(COMM_CONTROLLER_REF, dest,
          makeCommunicationControllerPath(communicationController));
      }

      /// <summary>
      /// Write a reference to a controller.
      /// </summary>
      /// <param name="communicationController">communication controller</param>
      private void writeControllerRef(GenTool_CsAsrSystemDesc.Model40.ICommunicationController communicationController)
      {
        if (communicationController == null)
        {
          return;
        }
        string dest;
        // Only CAN and FlexRay controllers can be referenced through CONTROLLER_REF. A LIN master
        // or slave falls into the else branch and writes nothing, unlike in
        // writeCommControllerRef.
        if (communicationController is GenTool_CsAsrSystemDesc.Model40.ICanCommunicationController)
        {
          dest = "CAN-COMMUNICATION-CONTROLLER";
        }
        else if (communicationController is GenTool_CsAsrSystemDesc.Model40.IFlexrayCommunicationController)
        {
          dest = "FLEXRAY-COMMUNICATION-CONTROLLER";
        }
        else
        {
          return;
        }
        writeElementRef(CONTROLLER_REF, dest,
          makeCommunicationControllerPath(communicationController));
      }

      /// <summary>
      /// Write a reference to an assigned controller.
      /// </summary>
      /// <param name="communicationController">communication controller</param>
      private void writeAssignedControllerRef(GenTool_CsAsrSystemDesc.Model40.ILinSlave communicationController)
      {
          // The parameter type is ILinSlave, so DEST is always LIN-SLAVE and no type test is
          // needed.
          if (communicationController == null)
          {
              return;
          }
          writeElementRef(ASSIGNED_CONTROLLER_REF,
            "LIN-SLAVE", makeCommunicationControllerPath(communicationController));
      }

        /// <summary>
        /// Write a reference to a communication connector.
        /// </summary>
        /// <param name="communicationConnector">communication connector</param>
        private void writeConnectorRef(GenTool_CsAsrSystemDesc.Model40.ICommunicationConnector communicationConnector)
        {
          if (communicationConnector == null)
          {
              return;
          }
          string dest;
          // Ethernet connectors are not listed, so they write no CONNECTOR_REF.
          // writeCommunicationConnectorRef below does accept them.
          if (communicationConnector is GenTool_CsAsrSystemDesc.Model40.ICanCommunicationConnector)
          {
              dest = "CAN-COMMUNICATION-CONNECTOR";
          }
          else if (communicationConnector is GenTool_CsAsrSystemDesc.Model40.ILinCommunicationConnector)
          {
              dest = "LIN-COMMUNICATION-CONNECTOR";
          }
          else if (communicationConnector is GenTool_CsAsrSystemDesc.Model40.IFlexrayCommunicationConnector)
          {
              dest = "FLEXRAY-COMMUNICATION-CONNECTOR";
          }
          else
          {
              return;
          }
          writeElementRef(CONNECTOR_REF, dest,
                  makeCommunicationConnectorPath(communicationConnector));
        }

        /// <summary>
        /// Write a reference to a communication connector.
        /// </summary>
        /// <param name="communicationConnector">communication connector</param>
        private void writeCommunicationConnectorRef(GenTool_CsAsrSystemDesc.Model40.ICommunicationConnector communicationConnector)
        {
            if (communicationConnector == null)
            {
                return;
            }
            string dest;
            // This is the same set as writeConnectorRef plus Ethernet. An unknown connector kind
            // still writes nothing.
            if (communicationConnector is GenTool_CsAsrSystemDesc.Model40.ICanCommunicationConnector)
            {
              dest = "CAN-COMMUNICATION-CONNECTOR";
            }
            else if (communicationConnector is GenTool_CsAsrSystemDesc.Model40.ILinCommunicationConnector)
            {
              dest = "LIN-COMMUNICATION-CONNECTOR";
            }
            else if (communicationConnector is GenTool_CsAsrSystemDesc.Model40.IFlexrayCommunicationConnector)
            {
              dest = "FLEXRAY-COMMUNICATION-CONNECTOR";
            }
            else if (communicationConnector is GenTool_CsAsrSystemDesc.Model40.IEthernetCommunicationConnector)
            {
              dest = "ETHERNET-COMMUNICATION-CONNECTOR";
            }
            else
            {
                return;
            }
            writeElementRef(COMMUNICATION_CONNECTOR_REF, dest,
                    makeCommunicationConnectorPath(communicationConnector));
        }

        /// <summary>
        /// Writes a reference to a frame port.
        /// </summary>
        /// <param name="framePort">frame port</param>
        private void writeFramePortRef(
            GenTool_CsAsrSystemDesc.Model40.IFramePort framePort)
        {
          if (framePort == null)
          {
              return;
          }
          // Frame, I-PDU and I-signal ports share makeCommConnectorPortPath, so the DEST string
          // alone tells the three port kinds apart.
          writeElementRef(FRAME_PORT_REF,
            "FRAME-PORT", makeCommConnectorPortPath(framePort));
        }

        /// <summary>
        /// Write a reference to an I-PDU port.
        /// </summary>
        /// <param name="iPduPort">I-PDU port</param>
        private void writeIPduPortRef(
            GenTool_CsAsrSystemDesc.Model40.IIPduPort iPduPort)
        {
          if (iPduPort == null)
          {
              return;
          }
          writeElementRef(I_PDU_PORT_REF,
            "I-PDU-PORT", makeCommConnectorPortPath(iPduPort));
        }

        /// <summary>
        /// Write a reference to an I-signal port.
        /// </summary>
        /// <param name="iSignalPort">I-signal port</param>
        private void writeISignalPortRef(
            GenTool_CsAsrSystemDesc.Model40.IISignalPort iSignalPort)
        {
          if (iSignalPort == null)
          {
              return;
          }
          writeElementRef(I_SIGNAL_PORT_REF,
            "I-SIGNAL-PORT", makeCommConnectorPortPath(iSignalPort));
        }

        /// <summary>
        /// Write a reference to an associated COM I-PDU group.
        /// </summary>
        /// <param name="iSignalIPduGroup">I-signal I-PDU group</param>
        private void writeAssociatedComIPduGroupRef(
            GenTool_CsAsrSystemDesc.Model40.IISignalIPduGroup iSignalIPduGroup)
        {
          if (iSignalIPduGroup == null)
          {
              return;
          }
          writeElementRef(ASSOCIATED_COM_I_PDU_GROUP_REF,
            "I-SIGNAL-I-PDU-GROUP", makeISignalIPduGroupPath(iSignalIPduGroup));
        }

      /// <summary>
      /// Write a reference to an associated PDUR I-PDU group.
      /// </summary>
      /// <param name="pdurIPduGroup">PDUR I-PDU group</param>
      private void writeAssociatedPdurIPduGroupRef(
          GenTool_CsAsrSystemDesc.Model40.IPdurIPduGroup pdurIPduGroup)
      {
          if (pdurIPduGroup == null)
          {
              return;
          }
          writeElementRef(ASSOCIATED_PDUR_I_PDU_GROUP_REF,
                  "PDUR-I-PDU-GROUP", makePdurIPduGroupPath(pdurIPduGroup));
      }

        /// <summary>
        /// Write a reference to a Pnc I-Signal group.
        /// </summary>
        /// <param name="iSignalIPduGroup">I-signal I-PDU group</param>
        private void writePncGroupRef(
            GenTool_CsAsrSystemDesc.Model40.IISignalIPduGroup iSignalIPduGroup)
        {
          if (iSignalIPduGroup == null)
          {
              return;
          }
          // This targets an I-SIGNAL-I-PDU-GROUP with the same DEST and path as
          // writeAssociatedComIPduGroupRef; only the tag differs.
          writeElementRef(PNC_GROUP_REF,
            "I-SIGNAL-I-PDU-GROUP", makeISignalIPduGroupPath(iSignalIPduGroup));
        }

        /// <summary>
        /// Write a reference to a network endpoint.
        /// </summary>
        /// <param name="networkEndpoint">network endpoint</param>
      private void writeNetworkEndpointRef(
              GenTool_CsAsrSystemDesc.Model40.INetworkEndpoint networkEndpoint)
        {
          if (networkEndpoint == null)
          {
              return;
          }
          writeElementRef(NETWORK_ENDPOINT_REF,
            "NETWORK-ENDPOINT", makeNetworkEndpointPath(networkEndpoint));
        }

        /// <summary>
        /// Write a reference to a unicast network endpoint.
        /// </summary>
        /// <param name="networkEndpoint">network endpoint</param>
      private void writeUnicastNetworkEndpointRef(
              GenTool_CsAsrSystemDesc.Model40.INetworkEndpoint networkEndpoint)
        {
          if (networkEndpoint == null)
          {
              return;
          }
          writeElementRef(UNICAST_NETWORK_ENDPOINT_REF,
            "NETWORK-ENDPOINT", makeNetworkEndpointPath(networkEndpoint));
        }

        /// <summary>
        /// Write a reference to a multicast IP address.
        /// </summary>
      private void writeMulticastSdIpAddressRef(
              GenTool_CsAsrSystemDesc.Model40.INetworkEndpoint networkEndpoint)
        {
          if (networkEndpoint == null)
          {
              return;
          }
          // The target is a NETWORK-ENDPOINT, built with the same path as the plain and unicast
          // endpoint references; only the tag differs.
          writeElementRef(MULTICAST_SD_IP_ADDRESS_REF,
            "NETWORK-ENDPOINT", makeNetworkEndpointPath(networkEndpoint));
        }

      /// <summary>
      /// Write a reference to a bus-specific frame.
      /// </summary>
      /// <param name="frame">bus-specific frame</param>
        private void writeFrameRef(GenTool_CsAsrSystemDesc.Model40.IFrame frame)
        {
          if (frame == null)
          {
              return;
          }
          string dest;
          // The three LIN frame kinds each keep their own DEST. A frame kind not listed writes no
          // FRAME_REF.
          if (frame is GenTool_CsAsrSystemDesc.Model40.ICanFrame)
          {
            dest = "CAN-FRAME";
          }
          else if (frame is GenTool_CsAsrSystemDesc.Model40.ILinUnconditionalFrame)
          {
            dest = "LIN-UNCONDITIONAL-FRAME";
          }
          else if (frame is GenTool_CsAsrSystemDesc.Model40.ILinSporadicFrame)
          {
            dest = "LIN-SPORADIC-FRAME";
          }
          else if (frame is GenTool_CsAsrSystemDesc.Model40.ILinEventTriggeredFrame)
          {
            dest = "LIN-EVENT-TRIGGERED-FRAME";
          }
          else if (frame is GenTool_CsAsrSystemDesc.Model40.IFlexrayFrame)
          {
            dest = "FLEXRAY-FRAME";
          }
          else
          {
              return;
          }
          writeElementRef(FRAME_REF, dest, makeFramePath(frame));
        }

        /// <summary>
        /// Write a reference to a substituted frame.
        /// </summary>
        /// <param name="linUnconditionalFrame">substituted LIN unconditional frame</param>
        private void writeSubstitutedFrameRef(
            GenTool_CsAsrSystemDesc.Model40.ILinUnconditionalFrame linUnconditionalFrame)
        {
          if (linUnconditionalFrame == null)
          {
              return;
          }
          // The parameter is restricted to ILinUnconditionalFrame, so DEST is fixed here rather
          // than chosen at run time as in writeFrameRef.
          writeElementRef(SUBSTITUTED_FRAME_REF,
            "LIN-UNCONDITIONAL-FRAME", makeFramePath(linUnconditionalFrame));
        }

        /// <summary>
        /// Write a reference to a LIN unconditional frame.
        /// </summary>
        /// <param name="linUnconditionalFrame">LIN unconditional frame</param>
        private void writeLinUnconditionalFrameRef(
            GenTool_CsAsrSystemDesc.Model40.ILinUnconditionalFrame linUnconditionalFrame)
        {
          if (linUnconditionalFrame == null)
          {
              return;
          }
          writeElementRef(LIN_UNCONDITIONAL_FRAME_REF,
            "LIN-UNCONDITIONAL-FRAME", makeFramePath(linUnconditionalFrame));
        }

        /// <summary>
        /// Write a reference to an I-PDU.
        /// </summary>
        /// <param name="iSignalIPdu">I-PDU</param>
      private void writeIPduRef(GenTool_CsAsrSystemDesc.Model40.IISignalIPdu iSignalIPdu)
        {
          // Overload resolution picks this method over the IPdu overload only when the argument's
          // static type is IISignalIPdu. DEST is fixed because no other kind can arrive here.
          if (iSignalIPdu == null)
          {
              return;
          }
          writeElementRef(I_PDU_REF,
            "I-SIGNAL-I-PDU", makePduPath(iSignalIPdu));
        }

        /// <summary>
        /// Write a reference to an I-Signal I-PDU.
        /// </summary>
        /// <param name="iSignalIPdu">I-Signal I-PDU</param>
        private void writeISignalIPduRef(GenTool_CsAsrSystemDesc.Model40.IISignalIPdu iSignalIPdu)
        {
          if (iSignalIPdu == null)
          {
              return;
          }
          writeElementRef(I_SIGNAL_I_PDU_REF,
            "I-SIGNAL-I-PDU", makePduPath(iSignalIPdu));
        }

        /// <summary>
        /// Write a reference to a NM PDU.
        /// </summary>
        /// <param name="nmPdu">NM PDU</param>
        private void writeNmPduRef(GenTool_CsAsrSystemDesc.Model40.INmPdu nmPdu)
        {
          if (nmPdu == null)
          {
              return;
          }
          writeElementRef(NM_PDU_REF,
            "NM-PDU", makePduPath(nmPdu));
        }

      /// <summary>
      /// Write a reference to a N-PDU.
      /// </summary>
      /// <param name="nPdu">N-PDU</param>
      private void writeNPduRef(GenTool_CsAsrSystemDesc.Model40.INPdu nPdu)
      {
          if (nPdu == null)
          {
              return;
          }
          writeElementRef(N_PDU_REF,
            "N-PDU", makePduPath(nPdu));
      }

      /// <summary>
      /// Write a reference to a data N-PDU.
      /// </summary>
      /// <param name="nPdu">data N-PDU</param>
      private void writeDataPduRef(GenTool_CsAsrSystemDesc.Model40.INPdu nPdu)
      {
          if (nPdu == null)
          {
              return;
          }
          // Data, direct, flow-control and transmit references all target N-PDU with a path from
          // makePduPath; they differ only in the tag.
          writeElementRef(DATA_PDU_REF,
            "N-PDU", makePduPath(nPdu));
      }

      /// <summary>
      /// Write a reference to a direct N-PDU.
      /// </summary>
      /// <param name="nPdu">direct N-PDU</param>
      private void writeDirectPduRef(GenTool_CsAsrSystemDesc.Model40.INPdu nPdu)
      {
          if (nPdu == null)
          {
              return;
          }
          writeElementRef(DIRECT_PDU_REF,
            "N-PDU", makePduPath(nPdu));
      }

      /// <summary>
      /// Write a reference to a flow-control N-PDU.
      /// </summary>
      /// <param name="nPdu">flow-control N-PDU</param>
      private void writeFlowControlPduRef(GenTool_CsAsrSystemDesc.Model40.INPdu nPdu)
      {
          if (nPdu == null)
          {
              return;
          }
          writeElementRef(FLOW_CONTROL_PDU_REF,
            "N-PDU", makePduPath(nPdu));
      }

      /// <summary>
      /// Write a reference to a flow control PDU.
      /// </summary>
      /// <param name="nPdu">flow control N-PDU</param>
      private void writeFlowControlRef(GenTool_CsAsrSystemDesc.Model40.INPdu nPdu)
      {
          if (nPdu == null)
          {
              return;
          }
          // This has the same target and path as writeFlowControlPduRef; only the tag differs.
          writeElementRef(FLOW_CONTROL_REF,
            "N-PDU", makePduPath(nPdu));
      }

      /// <summary>
      /// Write a reference to a transmit N-PDU.
      /// </summary>
      /// <param name="nPdu">transmit N-PDU</param>
      private void writeTransmitPduRef(GenTool_CsAsrSystemDesc.Model40.INPdu nPdu)
      {
          if (nPdu == null)
          {
              return;
          }
          writeElementRef(TRANSMIT_PDU_REF,
            "N-PDU", makePduPath(nPdu));
      }

        /// <summary>
        /// Write a reference to a receiving NM PDU.
        /// </summary>
        /// <param name="nmPdu">receiving NM PDU</param>
        private void writeRxNmPduRef(GenTool_CsAsrSystemDesc.Model40.INmPdu nmPdu)
        {
          if (nmPdu == null)
          {
              return;
          }
          writeElementRef(RX_NM_PDU_REF,
            "NM-PDU", makePduPath(nmPdu));
        }

        /// <summary>
        /// Write a reference to a transmitting NM PDU.
        /// </summary>
        /// <param name="nmPdu">transmitting NM PDU</param>
        private void writeTxNmPduRef(GenTool_CsAsrSystemDesc.Model40.INmPdu nmPdu)
        {
          if (nmPdu == null)
          {
              return;
          }
          writeElementRef(TX_NM_PDU_REF,
            "NM-PDU", makePduPath(nmPdu));
        }

        /// <summary>
        /// Write a reference to a bus-specific PDU.
        /// </summary>
        /// <param name="pdu">bus-specific PDU</param>
        private void writePduRef(GenTool_CsAsrSystemDesc.Model40.IPdu pdu)
        {
          if (pdu == null)
          {
              return;
          }
          string dest;
          // The tests run in order, and the first interface the object implements decides DEST. An
          // object matching several interfaces gets the earliest one: anything that is both
          // IJ1939DcmIPdu and IDcmIPdu gets J-1939-DCM-I-PDU, and anything both IUserDefinedIPdu
          // and IUserDefinedPdu gets USER-DEFINED-I-PDU. Reordering the branches changes the DEST
          // written for such objects.
          if (pdu is GenTool_CsAsrSystemDesc.Model40.IISignalIPdu)
          {
            dest = "I-SIGNAL-I-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu)
          {
            dest = "MULTIPLEXED-I-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.IUserDefinedIPdu)
          {
              dest = "USER-DEFINED-I-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.IUserDefinedPdu)
          {
              dest = "USER-DEFINED-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.IJ1939DcmIPdu)
          {
              dest = "J-1939-DCM-I-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.IDcmIPdu)
          {
              dest = "DCM-I-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.ISecuredIPdu)
          {
              dest = "SECURED-I-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.IXcpPdu)
          {
              dest = "XCP-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.INmPdu)
          {
              dest = "NM-PDU";
          }
          else if (pdu is GenTool_CsAsrSystemDesc.Model40.INPdu)
          {
              dest = "N-PDU";
          }
          else
          {
              // A PDU kind not listed above writes no PDU_REF at all and raises no error, so a new
              // PDU kind needs its own branch here.
              return;
          }
          writeElementRef(PDU_REF, dest, makePduPath(pdu));
        }

      /// <summary>
      /// Write a reference to a bus-specific I-PDU.
      /// </summary>
      /// <param name="iPdu">bus-specific I-PDU</param>
      private void writeIPduRef(GenTool_CsAsrSystemDesc.Model40.IPdu iPdu)
      {
          // This overload takes any IPdu and picks DEST at run time. The IISignalIPdu overload is
          // chosen at compile time whenever the argument's static type is IISignalIPdu. Both write
          // I_PDU_REF with DEST I-SIGNAL-I-PDU for an I-signal I-PDU, so the output is the same
          // either way.
          if (iPdu == null)
          {
              return;
          }
          string dest;
          if (iPdu is GenTool_CsAsrSystemDesc.Model40.IISignalIPdu)
          {
              dest = "I-SIGNAL-I-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu)
          {
              dest = "MULTIPLEXED-I-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IUserDefinedIPdu)
          {
              dest = "USER-DEFINED-I-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IOvTpIPdu)
          {
              // An IOvTpIPdu has no DEST of its own and is referenced as USER-DEFINED-I-PDU. This
              // test runs only after the IUserDefinedIPdu test has failed.
              dest = "USER-DEFINED-I-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IUserDefinedPdu)
          {
              dest = "USER-DEFINED-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IJ1939DcmIPdu)
          {
              dest = "J-1939-DCM-I-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IDcmIPdu)
          {
              dest = "DCM-I-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.ISecuredIPdu)
          {
              dest = "SECURED-I-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IXcpPdu)
          {
              dest = "XCP-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.INmPdu)
          {
              dest = "NM-PDU";
          }
          else if (iPdu is GenTool_CsAsrSystemDesc.Model40.INPdu)
          {
              dest = "N-PDU";
          }
          else
          {
              return;
          }
          writeElementRef(I_PDU_REF, dest, makePduPath(iPdu));
      }

        /// <summary>
        /// Write a reference to a transport protocol SDU.
        /// </summary>
        /// <param name="iPdu">I-PDU carrying serialized signal values</param>
        private void writeTpSduRef(GenTool_CsAsrSystemDesc.Model40.IIPdu iPdu)
        {
          if (iPdu == null)
          {
              return;
          }
        string dest;
        // Accepted kinds are I-signal, multiplexed, user-defined, OvTp (referenced as
        // USER-DEFINED-I-PDU), J1939 DCM, DCM and N-PDU. Any other IIPdu reaches the else branch
        // and writes no TP_SDU_REF.
        if (iPdu is GenTool_CsAsrSystemDesc.Model40.IISignalIPdu)
        {
          dest = "I-SIGNAL-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu)
        {
          dest = "MULTIPLEXED-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IUserDefinedIPdu)
        {
              dest = "USER-DEFINED-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IOvTpIPdu)
        {
              dest = "USER-DEFINED-I-PDU";
            }
            else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IJ1939DcmIPdu)
            {
              dest = "J-1939-DCM-I-PDU";
            }
            else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IDcmIPdu)
            {
              dest = "DCM-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.INPdu)
        {
              dest = "N-PDU";
          }
          else
          {
              return;
          }
        writeElementRef(TP_SDU_REF, dest, makePduPath(iPdu));
        }

        /// <summary>
        /// Write a reference to a LIN TP N-SDU.
        /// </summary>
        /// <param name="iPdu">I-PDU carrying TP N-SDU</param>
        private void writeLinTpNSduRef(GenTool_CsAsrSystemDesc.Model40.IIPdu iPdu)
        {
          if (iPdu == null)
          {
              return;
          }
        string dest;
        // This accepts fewer kinds than writeTpSduRef: user-defined and OvTp I-PDUs are not
        // listed, so they write no LIN_TP_N_SDU_REF.
        if (iPdu is GenTool_CsAsrSystemDesc.Model40.IISignalIPdu)
        {
          dest = "I-SIGNAL-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu)
        {
          dest = "MULTIPLEXED-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IJ1939DcmIPdu)
        {
          dest = "J-1939-DCM-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IDcmIPdu)
        {
          dest = "DCM-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.INPdu)
        {
          dest = "N-PDU";
        }
        else
        {
          return;
        }
        writeElementRef(LIN_TP_N_SDU_REF, dest, makePduPath(iPdu));
        }

        /// <summary>
        /// Write a reference to a direct transport protocol SDU.
        /// </summary>
        /// <param name="iPdu">I-PDU carrying serialized signal values</param>
        private void writeDirectTpSduRef(GenTool_CsAsrSystemDesc.Model40.IIPdu iPdu)
        {
          if (iPdu == null)
          {
              return;
          }
        string dest;
        // The accepted set matches writeLinTpNSduRef. User-defined and OvTp I-PDUs write no
        // DIRECT_TP_SDU_REF.
        if (iPdu is GenTool_CsAsrSystemDesc.Model40.IISignalIPdu)
        {
          dest = "I-SIGNAL-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu)
        {
          dest = "MULTIPLEXED-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IJ1939DcmIPdu)
        {
          dest = "J-1939-DCM-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IDcmIPdu)
        {
          dest = "DCM-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.INPdu)
        {
          dest = "N-PDU";
        }
        else
        {
          return;
        }
        writeElementRef(DIRECT_TP_SDU_REF, dest, makePduPath(iPdu));
        }

        /// <summary>
        /// Write a reference to a reversed TP-SDU.
        /// </summary>
        /// <param name="iPdu">I-PDU carrying reversed TP-SDU</param>
        private void writeReversedTpSduRef(GenTool_CsAsrSystemDesc.Model40.IIPdu iPdu)
        {
          if (iPdu == null)
          {
              return;
          }
        string dest;
        // Here an OvTp I-PDU is accepted as USER-DEFINED-I-PDU, but a plain IUserDefinedIPdu is
        // not listed and writes nothing. J1939 DCM is tested before DCM, so an object that is both
        // gets J-1939-DCM-I-PDU.
        if (iPdu is GenTool_CsAsrSystemDesc.Model40.IISignalIPdu)
        {
          dest = "I-SIGNAL-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu)
        {
          dest = "MULTIPLEXED-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IJ1939DcmIPdu)
        {
          dest = "J-1939-DCM-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IDcmIPdu)
        {
          dest = "DCM-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.IOvTpIPdu)
        {
              dest = "USER-DEFINED-I-PDU";
        }
        else if (iPdu is GenTool_CsAsrSystemDesc.Model40.INPdu)
        {
              dest = "N-PDU";
          }
          else
          {
              return;
          }
        writeElementRef(REVERSED_TP_SDU_REF, dest, makePduPath(iPdu));
        }

        /// <summary>
        /// Write a reference to an in-I-signal mapping.
        /// </summary>
        /// <param name="iSignalToIPduMapping">I-signal to I-PDU mapping</param>
        private void writeISignalInIPduRef(
            GenTool_CsAsrSystemDesc.Model40.IISignalToIPduMapping iSignalToIPduMapping)
        {
          if (iSignalToIPduMapping == null)
          {
              return;
          }
          // The reference targets the I-signal-to-I-PDU mapping element, not the I-signal, so its
          // path comes from makeISignalToIPduMappingPath.
          writeElementRef(I_SIGNAL_IN_I_PDU_REF,
            "I-SIGNAL-TO-I-PDU-MAPPING",
            makeISignalToIPduMappingPath(iSignalToIPduMapping));
        }

        /// <summary>
        /// Write a reference to an I-signal.
        /// </summary>
        /// <param name="iSignal">I-signal</param>
      private void writeISignalRef(
              GenTool_CsAsrSystemDesc.Model40.IISignal iSignal)
        {
          if (iSignal == null)
          {
              return;
          }
          writeElementRef(I_SIGNAL_REF,
            "I-SIGNAL", makeISignalPath(iSignal));
        }

        /// <summary>
        /// Write a reference to an I-signal group.
        /// </summary>
        /// <param name="iSignalGroup">I-signal group</param>
        private void writeISignalGroupRef(GenTool_CsAsrSystemDesc.Model40.IISignalGroup iSignalGroup)
        {
          if (iSignalGroup == null)
          {
              return;
          }
          writeElementRef(I_SIGNAL_GROUP_REF,
            "I-SIGNAL-GROUP", makeISignalGroupPath(iSignalGroup));
        }

      /// <summary>
      /// Write a reference to a base type.
      /// </summary>
      /// <param name="baseType">base type</param>
      private void writeBaseTypeRef(GenTool_CsAsrSystemDesc.Model40.ISwBaseType baseType)
      {
          if (baseType == null)
          {
              return;
          }
          writeElementRef(BASE_TYPE_REF, "SW-BASE-TYPE", makeSwBaseTypePath(baseType));
      }

        /// <summary>
        /// Write a reference to an AUTOSAR data type.
        /// </summary>
        /// <param name="autosarDataType">AUTOSAR data type</param>
        private void writeTypeTRef(GenTool_CsAsrSystemDesc.Model40.IAutosarDataType autosarDataType)
        {
          if (autosarDataType == null)
          {
              return;
          }
          string dest;
          // Only application primitive and implementation data types are mapped. Any other
          // IAutosarDataType returns without writing TYPE_TREF.
          if (autosarDataType is GenTool_CsAsrSystemDesc.Model40.IApplicationPrimitiveDataType)
          {
              dest = "APPLICATION-PRIMITIVE-DATA-TYPE";
          }
          else if (autosarDataType is GenTool_CsAsrSystemDesc.Model40.IImplementationDataType)
          {
              dest = "IMPLEMENTATION-DATA-TYPE";
          }
          else
          {
              return;
          }
          writeElementRef(TYPE_TREF, dest, makeAutosarDataTypePath(autosarDataType));
        }

        /// <summary>
        /// Write a reference to an application data type.
        /// </summary>
        /// <param name="applicationDataType">application data type</param>
        private void writeApplicationDataTypeRef(GenTool_CsAsrSystemDesc.Model40.IApplicationDataType applicationDataType)
        {
          if (applicationDataType == null)
          {
              return;
          }
          string dest;
          // Only primitive application data types can be referenced. Any other application data
          // type returns without writing.
          if (applicationDataType is GenTool_CsAsrSystemDesc.Model40.IApplicationPrimitiveDataType)
          {
              dest = "APPLICATION-PRIMITIVE-DATA-TYPE";
          }
          else
          {
              return;
          }
          writeElementRef(APPLICATION_DATA_TYPE_REF, dest,
                  makeAutosarDataTypePath(applicationDataType));
        }

        /// <summary>
        /// Write a reference to an implementation data type.
        /// </summary>
        /// <param name="implementationDataType">implementation data type</param>
      private void writeImplementationDataTypeRef(
              GenTool_CsAsrSystemDesc.Model40.IImplementationDataType implementationDataType)
        {
          if (implementationDataType == null)
          {
              return;
          }
          writeElementRef(IMPLEMENTATION_DATA_TYPE_REF,
            "IMPLEMENTATION-DATA-TYPE",
            makeAutosarDataTypePath(implementationDataType));
        }

        /// <summary>
        /// Write a reference to a data constraint.
        /// </summary>
        /// <param name="dataConstr">data constraint</param>
        private void writeDataConstrRef(GenTool_CsAsrSystemDesc.Model40.IDataConstr dataConstr)
        {
          if (dataConstr == null)
          {
              return;
          }
          writeElementRef(DATA_CONSTR_REF,
            "DATA-CONSTR", makeDataConstrPath(dataConstr));
        }

        /// <summary>
        /// Write a reference to a computation method.
        /// </summary>
        /// <param name="compuMethod">computation method</param>
      private void writeCompuMethodRef(
              GenTool_CsAsrSystemDesc.Model40.ICompuMethod compuMethod)
        {
          if (compuMethod == null)
          {
              return;
          }
          writeElementRef(COMPU_METHOD_REF,
            "COMPU-METHOD", makeCompuMethodPath(compuMethod));
        }

        /// <summary>
        /// Write a reference to a unit.
        /// </summary>
        /// <param name="unit">unit</param>
        private void writeUnitRef(GenTool_CsAsrSystemDesc.Model40.IUnit unit)
        {
          if (unit == null)
          {
              return;
          }
          writeElementRef(UNIT_REF, "UNIT", makeUnitPath(unit));
        }

        /// <summary>
        /// Write a reference to a physical dimension.
        /// </summary>
        /// <param name="physicalDimension">physical dimension</param>
      private void writePhysicalDimensionRef(
              GenTool_CsAsrSystemDesc.Model40.IPhysicalDimension physicalDimension)
        {
          if (physicalDimension == null)
          {
              return;
          }
          writeElementRef(PHYSICAL_DIMENSION_REF,
            "PHYSICAL-DIMENSION", makePhysicalDimensionPath(physicalDimension));
        }

        /// <summary>
        /// Write a reference to a system signal.
        /// </summary>
        /// <param name="systemSignal">system signal</param>
      private void writeSystemSignalRef(
              GenTool_CsAsrSystemDesc.Model40.ISystemSignal systemSignal)
        {
          if (systemSignal == null)
          {
              return;
          }
          writeElementRef(SYSTEM_SIGNAL_REF,
            "SYSTEM-SIGNAL", makeSystemSignalPath(systemSignal));
        }

        /// <summary>
        /// Write a reference to a system signal group.
        /// </summary>
        /// <param name="systemSignalGroup">system signal group</param>
      private void writeSystemSignalGroupRef(
              GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup systemSignalGroup)
        {
          if (systemSignalGroup == null)
          {
              return;
          }
          writeElementRef(SYSTEM_SIGNAL_GROUP_REF,
            "SYSTEM-SIGNAL-GROUP", makeSystemSignalGroupPath(systemSignalGroup));
        }

        /// <summary>
        /// SDG: PNC senders and receivers.
        /// </summary>
        /// <param name="pncMapping">Pnc mapping</param>
        private void writeSDG_PncRequesters(GenTool_CsAsrSystemDesc.Model40.IPncMapping pncMapping)
        {
            // pncMapping is dereferenced here without a null check, so callers must pass a
            // mapping. With no requesters the method returns before the start tag, so no empty SDG
            // is written.
            if (pncMapping.PncRequesters.Count == 0)
            {
                return;
            }

            // <SDG GID="DV_PncRequesters">
            writeStartElementCR(SDG);
            // The GID attribute belongs to the SDG start tag, so it is written before the loop
            // emits any SD child.
            writeAttributeValue("GID", GID__DV_PncRequesters);

            // Each connector may sit under a different ECU, so the filter is set again from
            // connector.Parent on every pass. It has to be set before that connector's path is
            // built.
            foreach (GenTool_CsAsrSystemDesc.Model40.ICommunicationConnector connector in pncMapping.PncRequesters)
            {
              // apply filter for communication connector with subordinated ECU in mapping
              setFilter(pncMapping, connector.Parent);

              // GID: "DV_PncCanCommunicationConnector"|"DV_PncFlexrayCommunicationConnector"
              writeSD(connector is GenTool_CsAsrSystemDesc.Model40.ICanCommunicationConnector ? GID__DV_PncCanCommunicationConnector : GID__DV_PncFlexrayCommunicationConnector, makeCommunicationConnectorPath(connector));
            }

            // reset filter
            setFilter(pncMapping);

            // </SDG>
            writeEndElementCR();
        }
    }
}
