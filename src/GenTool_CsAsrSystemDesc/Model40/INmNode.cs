/*
 * Declares an NM node in an NM cluster that binds a communication controller to its NM ECU. It
 * keeps separate lists of received and transmitted NM PDUs, each with Add and Contains members.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INmNode

    public interface INmNode : IIdentifiable, IReferrable, IArObject
    {
        INmCluster Parent { get; }

        ICommunicationController Controller { get; }

        INmEcu NmIfEcu { get; }

        /// <summary>
        /// The node ID and passive-mode flag are nullable, so a node can leave them unset.
        /// </summary>
        Int64? NmNodeID { get; set; }
        Boolean? NmPassiveModeEnabled { get; set; }

        /// <summary>
        /// The J1939-specific NM identity fields are all nullable and settable, so nodes that do
        /// not use them can leave them null.
        /// </summary>
        Boolean? J1939NmArbitraryAddressCapable { get; set; }
        Int64? J1939NmECUInstance { get; set; }
        Int64? J1939NmFunction { get; set; }
        Int64? J1939NmFunctionInstance { get; set; }
        Int64? J1939NmIdentityNumber { get; set; }
        Int64? J1939NmIndustryGroup { get; set; }
        Int64? J1939NmManufacturerCode { get; set; }
        Int64? J1939NmVehicleSystem { get; set; }
        Int64? J1939NmVehicleSystemInstance { get; set; }

        void AddRxNmPdu(INmPdu rxNmPdu);

        Boolean ContainsRxNmPdu(INmPdu rxNmPdu);

        List<INmPdu> RxNmPdus { get; }

        void AddTxNmPdu(INmPdu rxNmPdu);

        Boolean ContainsTxNmPdu(INmPdu rxNmPdu);

        List<INmPdu> TxNmPdus { get; }
    }

    #endregion INmNode
}
