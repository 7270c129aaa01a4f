/*
 * Writes the vendor-specific special data groups of the system description. Each group is an SDG
 * element whose GID attribute names the group, holding SD child elements that each carry a GID and
 * one text value. Most writers return without output when every source property is null, empty or
 * false, and write only the SDs whose values are set. When UseFilter is on, the setFilter
 * overloads load the base writer's ECU filter from the model's registered ECUs before an element
 * is opened, and reset it to the enclosing object's ECUs before that object's SDG is closed. The
 * make*Path helpers build the slash-separated reference paths that several SDs carry as text.
 */
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter {

	internal partial class XmlSystemDescWriter : XmlArWriter {
		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_PncRequesters (IPncMapping pncMapping) {
			// With no requesters the whole SDG is skipped, so an empty group is never emitted for
			// a PNC mapping.
			if (pncMapping.PncRequesters.Count == 0)
				return;

			// While an attribute is open, writeString fills the attribute value; after
			// writeEndAttribute the same call writes element text. This start-attribute, string,
			// end-attribute, text order is kept in every SD below.
			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_PncRequesters );
			writeEndAttribute();

			foreach (ICommunicationConnector communicationConnector in pncMapping.PncRequesters) {
				// Narrows the filter to ECUs registered on both the mapping and the connector's
				// parent, and does so before the SD is opened. Example: mapping ECUs {E1, E2} and
				// parent ECUs {E2, E3} leave only E2's index set.
				setFilter( pncMapping, communicationConnector.Parent );
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				// A CAN connector gets the CAN GID; any other connector type falls through to the
				// FlexRay GID.
				if (communicationConnector is ICanCommunicationConnector) {
					writeString( GID__DV_PncCanCommunicationConnector );
				} else {
					writeString( GID__DV_PncFlexrayCommunicationConnector );
				}
				writeEndAttribute();
				// The SD's text is the connector's reference path, not its short name.
				writeString( makeCommunicationConnectorPath( communicationConnector ) );
				writeEndElementCR();
			}

			// Restores the filter to the mapping's own ECUs before the closing SDG tag is written,
			// so the close is not made under the last connector's narrower filter.
			setFilter( pncMapping );
			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_Tool (ICommunicationCluster communicationCluster) {
			// Both values must be empty to skip the group; if only one is set, the SDG holds just
			// that one SD.
			if (communicationCluster.ToolName == "" && communicationCluster.ToolVersion == "")
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_ToolData );
			writeEndAttribute();


			// Name and version are independent, so a cluster with a version but no name still gets
			// a version SD.
			if (communicationCluster.ToolName != "") {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_ToolName );
				writeEndAttribute();
				writeString( communicationCluster.ToolName );
				writeEndElementCR();
			}

			if (communicationCluster.ToolVersion != "") {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_ToolVersion );
				writeEndAttribute();
				writeString( communicationCluster.ToolVersion );
				writeEndElementCR();
			}
			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_Company (ICommunicationCluster communicationCluster) {
			// A null Oem means no company group at all; when it is set, the SDG always holds
			// exactly one company-name SD.
			if (communicationCluster.Oem == null)
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_CompanyData );
			writeEndAttribute();

			if (communicationCluster.Oem != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_CompanyName );
				writeEndAttribute();
				// Each known Oem value maps to its own name constant through this chain, tested in
				// a fixed order. A value that matches none of the branches writes no text, and the
				// SD is closed with no value.
				if (communicationCluster.Oem.Value == Oem.Ixvivan) {
					writeString( GID__DV_CompanyName__Ixvivan );
				} else if (communicationCluster.Oem.Value == Oem.Daimler) {
					writeString( GID__DV_CompanyName__Daimler );
				} else if (communicationCluster.Oem.Value == Oem.Ralretor) {
					writeString( GID__DV_CompanyName__Ralretor );
				} else if (communicationCluster.Oem.Value == Oem.Ford) {
					writeString( GID__DV_CompanyName__Ford );
				} else if (communicationCluster.Oem.Value == Oem.GM) {
					writeString( GID__DV_CompanyName__GM );
				} else if (communicationCluster.Oem.Value == Oem.Selrodex) {
					writeString( GID__DV_CompanyName__Selrodex );
				} else if (communicationCluster.Oem.Value == Oem.Telbevo) {
					writeString( GID__DV_CompanyName__Telbevo );
				} else if (communicationCluster.Oem.Value == Oem.TorronixAb) {
					writeString( GID__DV_CompanyName__TorronixAb );
				}
				writeEndElementCR();
			}


			writeEndElementCR();
		}
		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_CanNm (ICanCluster canCluster) {
			// The cluster-level network-management group is written when at least one of base
			// address, message count or cycle time is set. Each present value becomes its own SD,
			// in that fixed order.
			if (canCluster.NmBaseAddress == null && canCluster.NmMessageCount == null && canCluster.NmMsgCycleTime == null)
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_CanNmConfiguration );
			writeEndAttribute();

			if (canCluster.NmBaseAddress != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_CanNmBaseAddress );
				writeEndAttribute();
				// The nullable's Value is passed to writeValue, so the SD text comes from the
				// underlying value type.
				writeValue( canCluster.NmBaseAddress.Value );
				writeEndElementCR();
			}

			if (canCluster.NmMessageCount != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_CanNmMessageCount );
				writeEndAttribute();
				writeValue( canCluster.NmMessageCount.Value );
				writeEndElementCR();
			}

			if (canCluster.NmMsgCycleTime != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_CanNmMsgCycleTime );
				writeEndAttribute();
				writeValue( canCluster.NmMsgCycleTime.Value );
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_CanNm (IEcuInstance ecuInstance) {
			// The ECU-level network-management group uses the same group GID as the cluster-level
			// overload but carries cycle offset and reduced time instead. It is written when
			// either one is set.
			if (ecuInstance.NmMsgCycleOffset == null && ecuInstance.NmMsgReducedTime == null)
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_CanNmConfiguration );
			writeEndAttribute();

			if (ecuInstance.NmMsgCycleOffset != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_CanNmMsgCycleOffset );
				writeEndAttribute();
				writeValue( ecuInstance.NmMsgCycleOffset.Value );
				writeEndElementCR();
			}

			if (ecuInstance.NmMsgReducedTime != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_CanNmMsgReducedTime );
				writeEndAttribute();
				writeValue( ecuInstance.NmMsgReducedTime.Value );
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_CanNm (ICommunicationConnector communicationConnector) {
			// Without a node type, the bus network-management group is skipped entirely.
			if (communicationConnector.NmNodeType == null)
				return;

			// Once a node type is set, the two boolean SDs for CanNm and OsekNm are always
			// written, and at most one of the three state-manager or variant SDs below follows
			// them, because the node-type groups those blocks test do not overlap.
			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_BusNmType );
			writeEndAttribute();
			writeStartElementCR( SD );
			writeStartAttribute( "GID" );
			writeString( GID__CanNm );
			writeEndAttribute();
			// Example: a node type of CanNm writes true here and false for OsekNm, and none of the
			// later blocks matches. A state-manager node type writes false in both boolean SDs.
			writeValue( communicationConnector.NmNodeType.Value == NmNodeType.CanNm );
			writeEndElementCR();
			writeStartElementCR( SD );
			writeStartAttribute( "GID" );
			writeString( GID__OsekNm );
			writeEndAttribute();
			writeValue( communicationConnector.NmNodeType.Value == NmNodeType.OsekNm );
			writeEndElementCR();


			// For the three state-manager node types the SD value is picked by role. Master and
			// Slave have their own constants, and NoSleep is the remaining case of the else
			// branch.
			if (communicationConnector.NmNodeType.Value == NmNodeType.NmStMgrMaster ||
				communicationConnector.NmNodeType.Value == NmNodeType.NmStMgrSlave ||
				communicationConnector.NmNodeType.Value == NmNodeType.NmStMgrNoSleep) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_NmStMgr );
				writeEndAttribute();

				if (communicationConnector.NmNodeType.Value == NmNodeType.NmStMgrMaster) {
					writeString( GID__DV_NmStMgr__Master );
				} else if (communicationConnector.NmNodeType.Value == NmNodeType.NmStMgrSlave) {
					writeString( GID__DV_NmStMgr__Slave );
				} else {
					writeString( GID__DV_NmStMgr__NoSleep );
				}

				writeEndElementCR();
			}

			// The B variant covers one master and two slave node types. The master writes the
			// literal kMaster, while each slave writes its own constant.
			if (communicationConnector.NmNodeType.Value == NmNodeType.NmRalretorBMaster ||
				communicationConnector.NmNodeType.Value == NmNodeType.NmRalretorBSlave15 ||
				communicationConnector.NmNodeType.Value == NmNodeType.NmRalretorBSlave30) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_NmRalretorB );
				writeEndAttribute();

				if (communicationConnector.NmNodeType.Value == NmNodeType.NmRalretorBMaster) {
					writeString( "kMaster" );
				} else if (communicationConnector.NmNodeType.Value == NmNodeType.NmRalretorBSlave15) {
					writeString( GID__DV_NmRalretorB__kSlave15 );
				} else {
					writeString( GID__DV_NmRalretorB__kSlave30 );
				}

				writeEndElementCR();
			}

			// The C variant has only a master and one slave node type. Master again writes the
			// literal kMaster, and the only remaining case here is the slave constant.
			if (communicationConnector.NmNodeType.Value == NmNodeType.NmRalretorCMaster ||
				communicationConnector.NmNodeType.Value == NmNodeType.NmRalretorCSlave) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_NmRalretorC );
				writeEndAttribute();

				if (communicationConnector.NmNodeType.Value == NmNodeType.NmRalretorCMaster) {
					writeString( "kMaster" );
				} else {
					writeString( GID__DV_NmRalretorC__kSlave );
				}

				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_FrNm (IFlexRayCommunicationConnector flexRayCommunicationConnector) {
			// The FlexRay group is written only when a PNC wakeup data mask is present, and that
			// mask is exported under the PN filter-mask-byte GID.
			if (flexRayCommunicationConnector.PncWakeupDataMask == null )
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_FrNmConfiguration );
			writeEndAttribute();

			if (flexRayCommunicationConnector.PncWakeupDataMask != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_FrNmPnFilterMaskByte );
				writeEndAttribute();
				writeValue( flexRayCommunicationConnector.PncWakeupDataMask.Value );
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_Dcm (IEcuInstance ecuInstance) {
			// An ECU whose OBD flag is false produces no DCM group. When the flag is true, the SD
			// repeats that value through writeValue.
			if (ecuInstance.IsOBDrelevant == false)
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_DcmConfiguration );
			writeEndAttribute();

			if (ecuInstance.IsOBDrelevant == true) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_DcmIsOBDrelevant );
				writeEndAttribute();
				writeValue( ecuInstance.IsOBDrelevant );
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_Dcm (ICommunicationConnector communicationConnector) {
			// A connector's functional TP address is exported under the multicast TP address GID
			// in the DCM group, and the group is skipped when no address is set.
			if (communicationConnector.FunctionalTpAddress == null )
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_DcmConfiguration );
			writeEndAttribute();

			if (communicationConnector.FunctionalTpAddress != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_DcmMulticastTpAddress );
				writeEndAttribute();
				writeValue( communicationConnector.FunctionalTpAddress.Value );
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_Slave (ILinFrameTriggering linFrameTriggering) {
			// One SDG is written per SlaveData entry, with no enclosing group, so an empty
			// dictionary writes nothing. Inside each SDG the SD order is initial NAD, configured
			// NAD, supplier ID, function ID and message ID.
			foreach (var kvp in linFrameTriggering.SlaveData) {
				writeStartElementCR( SDG );
				writeStartAttribute( "GID" );
				writeString( GID__DV_SlaveConfiguration );
				writeEndAttribute();

				if (kvp.Value.InitialNAD != null) {
					writeStartElementCR( SD );
					writeStartAttribute( "GID" );
					writeString( GID__DV_SlaveInitialNAD );
					writeEndAttribute();
					writeValue( kvp.Value.InitialNAD.Value );
					writeEndElementCR();
				}

				// The configured NAD comes from the dictionary key and is always written. Only the
				// other four values are optional.
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_SlaveConfiguredNAD );
				writeEndAttribute();
				writeValue( kvp.Key );
				writeEndElementCR();

				if (kvp.Value.SupplierID != null) {
					writeStartElementCR( SD );
					writeStartAttribute( "GID" );
					writeString( GID__DV_SlaveSupplierID );
					writeEndAttribute();
					writeValue( kvp.Value.SupplierID.Value );
					writeEndElementCR();
				}

				if (kvp.Value.FunctionID != null) {
					writeStartElementCR( SD );
					writeStartAttribute( "GID" );
					writeString( GID__DV_SlaveFunctionID );
					writeEndAttribute();
					writeValue( kvp.Value.FunctionID.Value );
					writeEndElementCR();
				}

				if (kvp.Value.MessageID != null) {
					writeStartElementCR( SD );
					writeStartAttribute( "GID" );
					writeString( GID__DV_SlaveMessageID );
					writeEndAttribute();
					writeValue( kvp.Value.MessageID.Value );
					writeEndElementCR();
				}

				writeEndElementCR();
			}
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_Com (ISignalIPdu signalIPdu) {
			// The COM group is skipped only when all four settings are null. Any single one being
			// set opens the SDG.
			if (
				signalIPdu.Processing == null &&
				signalIPdu.RouteDlc == null &&
				signalIPdu.IPduGroupStateIndependentTimeout == null &&
				signalIPdu.TxEventDlMonTimeoutFactor == null )
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_ComConfiguration );
			writeEndAttribute();

			if (signalIPdu.Processing != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_ComIPduSignalProcessing );
				writeEndAttribute();
				// Only the Defered value maps to the deferred constant. Every other processing
				// value is written as immediate.
				if (signalIPdu.Processing.Value == SignalProcessing.Defered) {
					writeString( GID__DV_ComIPduSignalProcessing__DEFERED );
				} else {
					writeString( GID__DV_ComIPduSignalProcessing__IMMEDIATE );
				}
				writeEndElementCR();
			}

			if (signalIPdu.RouteDlc != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_ComGwRouteDlc );
				writeEndAttribute();
				writeValue( signalIPdu.RouteDlc.Value );
				writeEndElementCR();
			}

			if (signalIPdu.IPduGroupStateIndependentTimeout != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_ComIPduGroupStateIndependentTimeout );
				writeEndAttribute();
				writeValue( signalIPdu.IPduGroupStateIndependentTimeout.Value );
				writeEndElementCR();
			}

			if (signalIPdu.TxEventDlMonTimeoutFactor != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_ComTxEventDlMonTimeoutFactor );
				writeEndAttribute();
				writeValue( signalIPdu.TxEventDlMonTimeoutFactor.Value );
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_J1939Tp (ISignalIPdu signalIPdu) {
			// The J1939 TP group is written when either the PG value or its dynamic-length flag is
			// set.
			if (signalIPdu.J1939TpPg == null && signalIPdu.J1939TpPgDynLength == null)
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_J1939TpConfiguration );
			writeEndAttribute();

			if (signalIPdu.J1939TpPg != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_J1939TpPg );
				writeEndAttribute();
				writeValue( signalIPdu.J1939TpPg.Value );
				writeEndElementCR();
			}

			if (signalIPdu.J1939TpPgDynLength != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_J1939TpPgDynLength );
				writeEndAttribute();
				writeValue( signalIPdu.J1939TpPgDynLength.Value );
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_AccessRights (ISignalIPdu signalIPdu) {
			// All three conditions must hold: at least one signal mapping, a timing specification,
			// and access rights on it. The null checks come in this order because AccessRights is
			// read through IPduTimingSpecification.
			if( signalIPdu.ISignalToIPduMappings.Count == 0 || signalIPdu.IPduTimingSpecification == null || signalIPdu.IPduTimingSpecification.AccessRights == null )
				return;

			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_AccessRights );
			writeEndAttribute();

			if (signalIPdu.IPduTimingSpecification.AccessRights != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_IPduTimingSpecification );
				writeEndAttribute();
				// ReadOnly and ReadWrite each map to a constant. Any other value leaves the SD
				// with no text.
				if (signalIPdu.IPduTimingSpecification.AccessRights.Value == AccessRights.ReadOnly) {
					writeString( GID__DV_AccessRights__ReadOnly );
				} else if (signalIPdu.IPduTimingSpecification.AccessRights.Value == AccessRights.ReadWrite) {
					writeString( GID__DV_AccessRights__ReadWrite );
				}
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_Dcm (IDcmIPdu dcmIPdu) {
			// Unlike most writers here, this one has no early return. A DCM I-PDU always gets the
			// group and the communication-type SD.
			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_DcmConfiguration );
			writeEndAttribute();

			writeStartElementCR( SD );
			writeStartAttribute( "GID" );
			writeString( GID__DV_DcmConnectionCommunicationType );
			writeEndAttribute();
			// Functional and Physical are written as upper-case literals. Every other
			// communication type falls to the physical-UUDT constant.
			if (dcmIPdu.CommunicationType == TpCommunicationType.Functional) {
				writeString( "FUNCTIONAL" );
			} else if (dcmIPdu.CommunicationType == TpCommunicationType.Physical) {
				writeString( "PHYSICAL" );
			} else {
				writeString( GID__DV_DcmConnectionCommunicationType__PhysicalUudt );
			}
			writeEndElementCR();

			// The protocol-type SD is optional. OBD and UDS have their own constants, and any
			// other protocol value is written as ROE.
			if (dcmIPdu.ProtocolType != null) {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_DcmConnectionProtocolType );
				writeEndAttribute();
				if (dcmIPdu.ProtocolType.Value == DcmProtocolType.OBD) {
					writeString( GID__DV_DcmConnectionProtocolType__OBD );
				} else if (dcmIPdu.ProtocolType.Value == DcmProtocolType.UDS) {
					writeString( GID__DV_DcmConnectionProtocolType__UDS );
				} else {
					writeString( GID__DV_DcmConnectionProtocolType__ROE );
				}
				writeEndElementCR();
			}

			// A numeric connection ID takes precedence, and the connection name is used only when
			// the ID is null. The SD is left out when there is neither an ID nor a non-empty name.
			if (dcmIPdu.ConnectionID != null || dcmIPdu.ConnectionName != "") {
				writeStartElementCR( SD );
				writeStartAttribute( "GID" );
				writeString( GID__DV_DcmConnectionID );
				writeEndAttribute();
				if (dcmIPdu.ConnectionID != null) {
					// Formats the ID as upper-case hex padded to at least four digits. Example:
					// 255 becomes 00FF and 4660 becomes 1234, while a value above four hex digits
					// keeps all its digits.
					writeString( string.Format( "{0:X4}", dcmIPdu.ConnectionID.Value ) );
				} else {
					writeString( dcmIPdu.ConnectionName );
				}
				writeEndElementCR();
			}

			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void writeSDG_NmUserData (INmPdu nmPdu) {
			// The SDG is always opened, so an NM PDU with no user data still gets an empty group.
			writeStartElementCR( SDG );
			writeStartAttribute( "GID" );
			writeString( GID__DV_SIGNAL_I_PDU_REF );
			writeEndAttribute();

			foreach (INmUserData nmUserData in nmPdu.NmUserDatas) {
				// Entries without a referenced PDU are skipped. Each written entry first loads the
				// filter with the ECUs registered on that PDU.
				if (nmUserData.Data != null) {
					setFilter( nmUserData.Data );
					writeStartElementCR( SD );
					// The GID attribute is omitted when the type string is empty, so such an SD
					// carries only the PDU path.
					if (nmUserData.Type != "") {
						writeStartAttribute( "GID" );
						writeString( nmUserData.Type );
						writeEndAttribute();
					}
					writeString( makePduPath( nmUserData.Data ) );
					writeEndElementCR();
				}
			}

			// Resets the filter to the NM PDU's ECUs before the closing tag, in the same pattern
			// as the PNC writer.
			setFilter( nmPdu );
			writeEndElementCR();
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void setFilter (IExtractable extractable) {
			// With filtering off, this is a no-op and the base writer's filter is left untouched.
			if (UseFilter == false )
				return;

			// Clearing first keeps ECU indices set for a previous element from carrying over. The
			// base filter is then set once per registered ECU.
			clearFilter();
			foreach (IEcuInstance ecuInstance in extractable.RegisteredEcus) {
				base.setFilter( ecuInstance.Index );
			}
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private void setFilter (IExtractable containerExtractable, IExtractable extractable) {
			// Sets the intersection of the two ECU sets. Only ECUs registered on the inner
			// extractable that also appear in the container's RegisteredEcus have their index set,
			// and an empty intersection leaves the filter cleared.
			if (UseFilter == false)
				return;

			clearFilter();
			foreach (IEcuInstance ecuInstance in extractable.RegisteredEcus) {
				if (containerExtractable.RegisteredEcus.Contains( ecuInstance ))
					base.setFilter( ecuInstance.Index );
			}
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private string makeFibexElementPath (IIdentifiable fibexElement) {
			// Dispatches on runtime type in a fixed order, so an object matching several
			// interfaces gets the first matching branch. An element of none of these types yields
			// an empty string.
			if (fibexElement is ICommunicationCluster) {
				return makeClusterPath( (ICommunicationCluster)fibexElement );
			} else if (fibexElement is IEcuInstance) {
				return makeEcuPath( (IEcuInstance)fibexElement );
			} else if (fibexElement is IGateway) {
				return makeGatewayPath( (IGateway)fibexElement );
			} else if (fibexElement is IIPduGroup) {
				return makeIPduGroupPath( (IIPduGroup)fibexElement );
			} else if (fibexElement is IFrame) {
				return makeFramePath( (IFrame)fibexElement );
			} else if (fibexElement is IPdu) {
				return makePduPath( (IPdu)fibexElement );
			} else if (fibexElement is IISignal) {
				return makeISignalPath( (IISignal)fibexElement );
			} else {
				return "";
			}
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private string makeClusterPath (ICommunicationCluster communicationCluster) {
			// The path is slash, package, slash, short name. Example: package P and short name C1
			// give /P/C1.
			return "/" +
				communicationCluster.Package + "/" +
				communicationCluster.ShortName;
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private string makePhysicalChannelPath (IPhysicalChannel physicalChannel) {
			// The parent's short name sits between package and channel. Example: package P, parent
			// C1 and channel Ch give /P/C1/Ch.
			return "/" +
				physicalChannel.Package + "/" +
				physicalChannel.Parent.ShortName + "/" +
				physicalChannel.ShortName;
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private string makeLinScheduleTablePath (ILinScheduleTable linScheduleTable) {
			// Built like the channel path, with the parent's short name in the middle segment.
			return "/" +
				linScheduleTable.Package + "/" +
				linScheduleTable.Parent.ShortName + "/" +
				linScheduleTable.ShortName;
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private string makeFrameTriggeringPath (IFrameTriggering frameTriggering) {
			// The path goes two levels up the parent chain. Example: package P, grandparent C1,
			// parent Ch and triggering T give /P/C1/Ch/T.
			return "/" +
				frameTriggering.Package + "/" +
				frameTriggering.Parent.Parent.ShortName + "/" +
				frameTriggering.Parent.ShortName + "/" +
				frameTriggering.ShortName;
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private string makeIPduTriggeringPath (IIPduTriggering iPduTriggering) {
			// Uses the same four-segment layout as the frame-triggering path: package,
			// grandparent, parent, own short name.
			return "/" +
				iPduTriggering.Package + "/" +
				iPduTriggering.Parent.Parent.ShortName + "/" +
				iPduTriggering.Parent.ShortName + "/" +
				iPduTriggering.ShortName;
		}

		/*---------------------------------------------------------------------------------------------------------------*/

		private string makeISignalTriggeringPath (IISignalTriggering iSignalTriggering) {
			// Also uses the four-segment layout, so the grandparent and parent must both be
			// non-null for the string to be built.
			return "/" +
				iSignalTriggering.Package + "/" +
				iSignalTriggering.Parent.Parent.ShortName + "/" +
				iSignalTriggering.Parent.ShortName + "/" +
				iSignalTriggering.ShortName;
		}
	}
}
