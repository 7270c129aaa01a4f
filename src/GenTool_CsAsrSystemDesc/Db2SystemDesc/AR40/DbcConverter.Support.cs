using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using ICanTpConnection = GenTool_CsAsrSystemDesc.Model40.ICanTpConnection;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using IIPduTiming = GenTool_CsAsrSystemDesc.Model40.IIPduTiming;
using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class DbcConverter : Converter
    {
        #region S U P P O R T   M E T H O D S

        #region D I A G    R E L A T E D   S U P P O R T    M E T H O D S

        /// <summary>
        /// Only the first response is kept. Later calls leave the existing response in place.
        /// </summary>
        private void setDiagRspPhys(IDiagnosticConnection arDiagnosticConnection, ICanTpConnection arCanTpConnection)
        {
            if (arDiagnosticConnection == null)
            {
                return;
            }
            if (arDiagnosticConnection.Response != null)
            {
                return;
            }
            arDiagnosticConnection.Response = arCanTpConnection;
        }

        /// <summary>
        /// Unlike the physical response, UUDT responses accumulate: each call adds one more.
        /// </summary>
        private void setDiagRspPhysUudt(IDiagnosticConnection arDiagnosticConnection, IPduTriggering arPduTriggering)
        {
            if (arDiagnosticConnection == null)
            {
                return;
            }
            arDiagnosticConnection.AddPeriodicResponseUudt(arPduTriggering);
        }

        private void setDiagEcu(IDiagnosticConnection arDiagnosticConnection, IEcuInstance arEcuInstance,
            SystemManager arSystemManager)
        {
            if (arDiagnosticConnection == null)
            {
                return;
            }
            // Hidden connections get no ECU registration, contribution set entry or service table.
            if (arDiagnosticConnection.Hidden)
            {
                return;
            }
            arDiagnosticConnection.RegisterEcu(arEcuInstance); // This ensures that the Ecu is not left out of the gen context in LibGen

            // Here we got to care about our table property
            IDiagnosticContributionSet diagnosticContributionSet = arSystemManager.GetDiagnosticContributionSet(
                "DiagnosticContributionSet");
            // A single contribution set with this fixed name is shared by all ECUs and created on
            // first use. If creating it fails, nothing further is set up.
            if (diagnosticContributionSet == null)
            {
                diagnosticContributionSet = arSystemManager.CreateDiagnosticContributionSet(PACKAGE_DIAG, "DiagnosticContributionSet", "");
                if (diagnosticContributionSet == null)
                {
                    return;
                }
            }
            // Each ECU is added to the set and registered only once, however many connections it
            // has.
            if (!diagnosticContributionSet.ContainsEcuInstance(arEcuInstance))
            {
                diagnosticContributionSet.AddEcuInstance(arEcuInstance);
                diagnosticContributionSet.RegisterEcu(arEcuInstance);
            }
            string protocolType;
            // Protocol types other than OBD, UDS and ROE give an empty protocol part.
            if (arDiagnosticConnection.ProtocolType == DcmProtocolType.OBD)
            {
                protocolType = "OBD";
            }
            else if (arDiagnosticConnection.ProtocolType == DcmProtocolType.UDS)
            {
                protocolType = "UDS";
            }
            else if (arDiagnosticConnection.ProtocolType == DcmProtocolType.ROE) // ROE
            {
                protocolType = "ROE";
            }
            else
            {
                protocolType = "";
            }

            // define Diagnostic Service Table name including postfix
            string diagnosticServiceTableName = "DS_" + protocolType + (protocolType != "" ? "_" : "") + arEcuInstance.ShortName;

            // Table names are DS_<protocol>_<ECU>, e.g. DS_UDS_Ecu1, or DS_Ecu1 when the protocol
            // part is empty. Each ECU therefore gets one table per protocol.
            IDiagnosticServiceTable diagnosticServiceTable = arSystemManager.GetDiagnosticServiceTable(diagnosticServiceTableName);
            IDiagnosticServiceTableRefConditional diagnosticServiceTableRef;
            // The contribution set references a table only when the table is created here. A table
            // found by name gets no further reference.
            if (diagnosticServiceTable == null)
            {
                diagnosticServiceTable = arSystemManager.CreateDiagnosticServiceTable(PACKAGE_DIAG,
                    diagnosticServiceTableName, "", arEcuInstance, protocolType);
                if (diagnosticServiceTable == null)
                {
                    return;
                }
                diagnosticServiceTable.RegisterEcu(arEcuInstance);
                diagnosticServiceTableRef = diagnosticContributionSet.CreateDiagnosticServiceTableRefConditional(
                    diagnosticServiceTable);
                if (diagnosticServiceTableRef == null)
                {
                    return;
                }
                diagnosticServiceTableRef.RegisterEcu(arEcuInstance);
            }
            IDiagnosticConnectionRefConditional diagnosticConnectionRef =
                diagnosticServiceTable.GetDiagnosticConnectionRefConditional(arDiagnosticConnection);
            // Checking first keeps the table from referencing the same connection twice.
            if (diagnosticConnectionRef == null)
            {
                diagnosticConnectionRef = diagnosticServiceTable.CreateDiagnosticConnectionRefConditional(arDiagnosticConnection);
            }
        }

        #endregion D I A G    R E L A T E D   S U P P O R T    M E T H O D S

        public string getEcuName(ICANNode dbCanNode, ISystemManager xtSystemManager)
        {
            // The ECU attribute wins only if something remains after it is sanitized. Otherwise
            // the node name is used.
            DbcAttrCanNode dbcCanNode = attributes.GetValues(dbCanNode);
            if (dbcCanNode.ECU != null && makeValidEcuName(dbcCanNode.ECU) != "")
            {
                return makeValidEcuName(dbcCanNode.ECU);
            }
            return getNodeName(dbCanNode, xtSystemManager);
        }

        protected virtual void createDcmIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix, INPdu arNPdu,
            ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Functional requests use the reduced functional length. Every type other than
            // DcmFuncReq and DcmPhysReq becomes a physical response.
            IDcmIPdu dcmIPdu =
                (messageType == MessageType.DcmFuncReq) ? arSystemManager.CreateDcmIPdu(
                PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", getLengthFunc(dbCanFrame), DiagPduType.DiagRequest, TpCommunicationType.Functional) :
                (messageType == MessageType.DcmPhysReq) ? arSystemManager.CreateDcmIPdu(
                PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", getLength(dbCanFrame), DiagPduType.DiagRequest, TpCommunicationType.Physical) :
                arSystemManager.CreateDcmIPdu(
                PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", getLength(dbCanFrame), DiagPduType.DiagResponse, TpCommunicationType.Physical);
            // make transmit pdu reference
            if (dcmIPdu == null)
            {
                return;
            }
            dcmIPdu.TransmitPdu = arNPdu; // This one is relativley easy .. just make one IPdu of the type needed
        }

        private void createOvTpIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix, INPdu arNPdu,
            ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Same selection as for DCM PDUs, but producing OvTp PDUs.
            IOvTpIPdu OvTpIPdu =
                (messageType == MessageType.OvTpFuncReq) ? arSystemManager.CreateOvTpIPdu(
                PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", getLengthFunc(dbCanFrame), DiagPduType.DiagRequest, TpCommunicationType.Functional) :
                (messageType == MessageType.OvTpPhysReq) ? arSystemManager.CreateOvTpIPdu(
                PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", getLength(dbCanFrame), DiagPduType.DiagRequest, TpCommunicationType.Physical) :
                arSystemManager.CreateOvTpIPdu(
                PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", getLength(dbCanFrame), DiagPduType.DiagResponse, TpCommunicationType.Physical);
            // make transmit pdu reference
            if (OvTpIPdu == null)
            {
                return;
            }
            OvTpIPdu.TransmitPdu = arNPdu; // This one is relativley easy .. just make one IPdu of the type needed
        }

        protected virtual List<IDcmIPdu> getDcmIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix,
            ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Returns zero or one PDU, found by frame name and cluster suffix. An empty list means
            // none exists.
            List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
            IDcmIPdu dcmIPdu = arSystemManager.GetDcmIPdu(dbCanFrame.Name, clSuffix);
            if (dcmIPdu == null)
            {
                return arDcmIPdus;
            }
            arDcmIPdus.Add(dcmIPdu);
            return arDcmIPdus;
        }

        protected virtual List<IUserDefinedIPdu> getUserDefinedIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix,
            ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Zero or one entry, as for DCM PDUs.
            List<IUserDefinedIPdu> arUserDefinedIPdus = new List<IUserDefinedIPdu>();
            IUserDefinedIPdu userDefinedIPdu = arSystemManager.GetUserDefinedIPdu(dbCanFrame.Name, clSuffix);
            if (userDefinedIPdu == null)
            {
                return arUserDefinedIPdus;
            }
            arUserDefinedIPdus.Add(userDefinedIPdu);
            return arUserDefinedIPdus;
        }

        protected virtual List<IOvTpIPdu> getOvTpIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix,
            ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Zero or one entry, as for DCM PDUs.
            List<IOvTpIPdu> arOvTpIPdus = new List<IOvTpIPdu>();
            IOvTpIPdu OvTpIPdu = arSystemManager.GetOvTpIPdu(dbCanFrame.Name, clSuffix);
            if (OvTpIPdu == null)
            {
                return arOvTpIPdus;
            }
            arOvTpIPdus.Add(OvTpIPdu);
            return arOvTpIPdus;
        }

        // get the DCM pdus for the affected messages an receiving ecu
        protected virtual List<IDcmIPdu> getRxDcmIPdus(MessageType messageType, ICANNode dbCanNode, ICANFrame dbCanFrame, string clSuffix,
            ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // The receiving node is not used here, so every receiver gets the same PDUs as the
            // frame.
            return getDcmIPdus(messageType, dbCanFrame, clSuffix, xtSystemManager, arSystemManager);
        }

        // get the OvTp pdus (if OvTp Usage is requested) for the affected messages an receiving ecu
        protected virtual List<IOvTpIPdu> getRxOvTpIPdus(MessageType messageType, ICANNode dbCanNode, ICANFrame dbCanFrame,
            string clSuffix, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // The receiving node is not used here either.
            return getOvTpIPdus(messageType, dbCanFrame, clSuffix, xtSystemManager, arSystemManager);
        }

        private long getLengthFunc(IFrameOrPDU dbFrameOrPDU)
        {
            // For example, 8 bytes give 7 and 64 bytes give 62. A byte count of 0 gives -1.
            if (dbFrameOrPDU.Bytecount > 8)
            {
                return dbFrameOrPDU.Bytecount - 2L;
            }
            return dbFrameOrPDU.Bytecount - 1L;
        }

        protected virtual void checkIPduTiming(IIPduTiming arIPduTiming)
        {
        }

        protected void writeWarningSignalSendTypeConflict1(ICANFrame dbCanFrame, string sendType1, string sendType2)
        {
            VConsole.WriteWarning("DBC message {0} contains {1} and {2} signals", dbCanFrame.Name, sendType1, sendType2);
            VConsole.AppndWarning("The {0} signals will have different send types for active and inactive ISignalIPdu", sendType1);
        }

        public void writeErrorSignalSendTypeIllegal(ICANFrame dbCanFrame, string sendType, string siName)
        {
            VConsole.WriteError("DBC multiplexed message {0} contains {1} signal {2}", dbCanFrame.Name, sendType, siName);
        }

        // SignalSendType1
        private SigSendType getSigSendType(SignalSendType signalSendType)
        {
            // Unlisted values fall back to NoSigSendType, the same as None.
            switch (signalSendType)
            {
                case SignalSendType.None:
                    {
                        return SigSendType.NoSigSendType;
                    }
                case SignalSendType.Cyclic:
                    {
                        return SigSendType.Cyclic;
                    }
                case SignalSendType.OnWrite:
                    {
                        return SigSendType.OnWrite;
                    }
                case SignalSendType.OnWriteWithRepetition:
                    {
                        return SigSendType.OnWriteWithRepetition;
                    }
                case SignalSendType.OnChange:
                    {
                        return SigSendType.OnChange;
                    }
                case SignalSendType.OnChangeWithRepetition:
                    {
                        return SigSendType.OnChangeWithRepetition;
                    }
                case SignalSendType.IfActive:
                    {
                        return SigSendType.IfActive;
                    }
                case SignalSendType.IfActiveWithRepetition:
                    {
                        return SigSendType.IfActiveWithRepetition;
                    }
                default:
                    {
                        return SigSendType.NoSigSendType;
                    }
            }
        }

        // PduSendType
        private MsgSendType getMsgSendType(PduSendType pduSendType)
        {
            // Only None, Cyclic and IfActive are mapped. Every other PDU send type becomes
            // NoMsgSendType.
            switch (pduSendType)
            {
                case PduSendType.None:
                    {
                        return MsgSendType.NoMsgSendType;
                    }

                case PduSendType.Cyclic:
                    {
                        return MsgSendType.Cyclic;
                    }
                case PduSendType.IfActive:
                    {
                        return MsgSendType.IfActive;
                    }
                default:
                    {
                        return MsgSendType.NoMsgSendType;
                    }
            }
        }

        public virtual TransferProperty getTransferProperty(SigSendType sigSendType)
        {
            // Behavior for DBC built from AR3x xml EcuC :
            // AR3xxml_GenMsgSendType * AR3xxml_GenSigTransferProp** => DBC_SigSendType * DBC_TransferProperty * Effective TransferProperty
            // Cyclic * Triggered => Cyclic * P *x+ :: MessageProperty : x = Triggered used, even when in the IPdu we have P for it which goes unused
            // Unknown  * Triggered => Cyclic * T => Pending :: Transfer Property : x = Triggered used, may lead in trouble with signal buffers
            // NONE * Triggered  => IfActive * T-WOR :: IfActive + MessageLost

            // Required by GenTool

            // - Strongly recommended from : AUTOSAR_SWS_COM_AddInHandling.pdf
            // Sending IPdus created by the COM module are always triggered to be either: periodical ("P"), on write ("Ws"),
            // on change("Wc"), on write without repetitions ("W"), on change without repetition ("T"), on change and if active ("C")
            // or on change and if active without repetition ("A") by setting one of the above seven values for the attribute
            // ISignalIPdu::transferProperty as well as setting the attribute IPdu::sendType accordingly.
            // ==>> If we assert TransferProperty =< SendType it does not contradict these document statements!

            switch (sigSendType)
            {
                case SigSendType.OnWrite:
                    {
                        //  ==>> SendType = Cyclic ==>> TransferProperty:TRIGGERED_WITHOUT_REPETITION
                        return TransferProperty.TriggeredWithoutRepetition; //T-WOR
                    }
                case SigSendType.OnWriteWithRepetition:
                    {
                        //  ==>> SendType = Cyclic ==>> TransferProperty:TRIGGERED
                        return TransferProperty.Triggered; // T
                    }
                case SigSendType.OnChange:
                    {
                        //  ==>> SendType = Cyclic ==>> TransferProperty:TRIGGERED_ON_CHANGE_WITHOUT_REPETITION
                        return TransferProperty.TriggeredOnChangeWithoutRepetition; // TC-WOR
                    }
                case SigSendType.OnChangeWithRepetition:
                    {
                        //  ==>> SendType = Cyclic ==>> TransferProperty:TRIGGERED_ON_CHANGE
                        return TransferProperty.TriggeredOnChange; // TC
                    }

                // Both OnChangeAndIfActive variants give the same property, so the repetition
                // setting is not carried over.
                case SigSendType.OnChangeAndIfActive:
                    {
                        //  ==>> SendType = IfActive ==>> TransferProperty:TRIGGERED_ON_CHANGE_WITHOUT_REPETITION
                        return TransferProperty.TriggeredOnChangeWithoutRepetition; // C
                    }
                case SigSendType.OnChangeAndIfActiveWithRepetition:
                    {
                        //  ==>> SendType = IfActive ==>> TransferProperty:TRIGGERED_ON_CHANGE_WITHOUT_REPETITION
                        return TransferProperty.TriggeredOnChangeWithoutRepetition; // A
                    }
                // Cyclic, IfActive and NoSigSendType also land here, so they all get Pending.
                default:
                    {
                        // Uses SendType :  Cyclic, IfActive, Undefined
                        //  ==>> SendType = Undefined ==>> TransferProperty:PENDING
                        // Here we have to care about (FC000001) Necessary Signal availability when sending Messages with sendType Cyclic
                        // Message will always be sent although no received Signals updated it.
                        // Problem occurs when:
                        // - Signal A is Transferproperty=Pending, sendType = IfActive,  => Key Off e.g. OFF / RUN
                        //   In OFF, we receive the signal A -> A is updated in Appl, but nothing happens, 'Not Active'
                        //   In RUN, we receive the signal A, the sendType is still not Active yet - Appl decides not to transmit A.
                        //   In Next cycle due to Message sendtype Active, PduR will send A with the Update, but the status is Active yet!
                        return TransferProperty.Pending;
                    }
            }
        }

        public long? getNumberOfRepetitions(long? genMsgNrOfRepetition)
        {
            // Passes the value through unchanged, including null.
            return genMsgNrOfRepetition;
        }

        private double getTpSTmin(long canTpSTmin)
        {
            // For example, 0xF3 gives 0.0003 s. All other values, including 0xF0 and anything
            // above 0xF9, are read as milliseconds, e.g. 20 gives 0.02 s.
            if (canTpSTmin >= 0xF1 && canTpSTmin <= 0xF9)
            {
                return (canTpSTmin - 0xF0) / 10000.0; // ISO definition, 0xF1 => 100 usec up to 0xF9 => 900 usec, result in seconds
            }
            return canTpSTmin / 1000.0; // value in msec, result in seconds
        }

        protected enum NmType { Unknown = -1, NmAsr = 0, OSEK = 1, NmStMgr = 2, RalretorClassB = 3, RalretorClassC = 4, GMLAN = 5, TELBEVONmHigh = 6 }

        // make Ecu Name from Database Name
        private static string makeValidEcuName(string name)
        {
            string result = "";
            // Only ASCII letters and digits survive, e.g. "_Body-ECU 2" -> "BodyECU2". The result
            // can be empty, and a null name throws.
            string ss = name.TrimStart('_');

            for (int i = 0; i < ss.Length; i++)
            {
                char c = ss[i];
                if (c >= 'a' && c <= 'z')
                {
                    result += c;
                }
                else if (c >= 'A' && c <= 'Z')
                {
                    result += c;
                }
                else if (c >= '0' && c <= '9')
                {
                    result += c;
                }
            }

            return result;
        }

        private static string makeValidCanNmClusterName(string name)
        {
            // The suffix test ignores case: "Body" -> "Body_CAN", "Body_" -> "Body_CAN", "BodyCan"
            // stays as it is. The methods below follow the same pattern with their own suffix.
            if (name.ToLower().EndsWith("can")) return name;
            if (name.EndsWith("_")) return name + "CAN";

            return name + "_CAN";
        }

        private static string makeValidOsekNmClusterName(string name)
        {
            if (name.ToLower().EndsWith("osek")) return name;
            if (name.EndsWith("_")) return name + "OSEK";

            return name + "_OSEK";
        }

        private static string makeValidJ1939NmClusterName(string name)
        {
            if (name.ToLower().EndsWith("j1939")) return name;
            if (name.EndsWith("_")) return name + ATTR_PROTOCOL_TYPE__J1939;

            return name + "_" + ATTR_PROTOCOL_TYPE__J1939;
        }
        private static string makeValidCanNmEcuName(string name)
        {
            if (name.ToLower().EndsWith("can")) return name;
            if (name.EndsWith("_")) return name + "CAN";

            return name + "_CAN";
        }

        private static string makeValidOsekNmEcuName(string name)
        {
            if (name.ToLower().EndsWith("osek")) return name;
            if (name.EndsWith("_")) return name + "OSEK";

            return name + "_OSEK";
        }

        private static string makeValidJ1939NmEcuName(string name)
        {
            // Unlike the J1939 cluster name, a name ending in "can" is also kept as it is.
            if (name.ToLower().EndsWith("can")) return name;
            if (name.ToLower().EndsWith("j1939")) return name;
            if (name.EndsWith("_")) return name + ATTR_PROTOCOL_TYPE__J1939;

            return name + "_" + ATTR_PROTOCOL_TYPE__J1939;
        }

        private static string makeValidCanTpClusterName(string name)
        {
            if (name.ToLower().EndsWith("can")) return name;
            if (name.EndsWith("_")) return name + "CAN";

            return name + "_CAN";
        }

        private static string makeValidJ1939TpClusterName(string name)
        {
            if (name.ToLower().EndsWith("j1939")) return name;
            if (name.EndsWith("_")) return name + ATTR_PROTOCOL_TYPE__J1939;

            return name + "_" + ATTR_PROTOCOL_TYPE__J1939;
        }
        #endregion S U P P O R T   M E T H O D S
    } // class DbcConverter
} // End of namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
