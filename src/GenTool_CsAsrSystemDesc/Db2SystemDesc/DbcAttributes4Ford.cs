/*
 * Reads Ford-specific DBC attributes. It maps the message send type to either cyclic or no send
 * type. It also spots OvTp transport frames by decoding the extended CAN ID and comparing the
 * addresses it finds against the OvTp ECU addresses set on the frame's sending and receiving
 * nodes. Any frame that is not classified here goes back to the base class.
 */
using System.Collections.Generic;

using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4Ford : DbcAttributes
    {
        public DbcAttributes4Ford(IAttributeDefinitionSet attributeDefinitions, string release) : base(attributeDefinitions, release)
        {
        }

        /// <summary>
        /// Maps the enum default of the send-type attribute definition. FixedPeriodic and
        /// EventPeriodic become Cyclic. The other listed strings become NoMsgSendType.
        /// </summary>
        protected override MsgSendType getMsgSendType(IAttributeDefinition definition)
        {
            string defaultValue = getDefaultEnum(definition);
            if (defaultValue != null)
            {
                switch (defaultValue)
                {
                    case "":
                        return MsgSendType.NoMsgSendType;
                    case "FixedPeriodic":
                        return MsgSendType.Cyclic;
                    case "Event":
                        return MsgSendType.NoMsgSendType;
                    case "EventPeriodic":
                        return MsgSendType.Cyclic;
                    case "NoMsgSendType":
                        return MsgSendType.NoMsgSendType;
                    case "NotUsed":
                        return MsgSendType.NoMsgSendType;
                }
            }
            // Reached when there is no enum default or the default is not one of the listed
            // strings. The error is logged and NoMsgSendType is used, so an unknown default never
            // stops the conversion.
            writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
            return MsgSendType.NoMsgSendType;
        }

        /// <summary>
        /// Maps an enum index. Indices 0 and 5 give Cyclic. 1, 8 and any other index give
        /// NoMsgSendType.
        /// </summary>
        protected override MsgSendType getMsgSendType(long msgSendTypeIndex)
        {
            switch (msgSendTypeIndex)
            {
                case 0L:
                    return MsgSendType.Cyclic;
                case 1L:
                    return MsgSendType.NoMsgSendType;
                case 5L:
                    return MsgSendType.Cyclic;
                case 8L:
                    return MsgSendType.NoMsgSendType;
                default:
                    return MsgSendType.NoMsgSendType;
            }
        }

        /// <summary>
        /// Works in a set order. The OvTp push flag comes first. Then the ID and address test runs.
        /// Sending nodes are checked before receiving nodes, and the first node that has both an
        /// ECU address and an operation mode, and that yields a type, decides. If nothing matches,
        /// the base classification is used.
        /// </summary>
        protected override MessageType getCanMessageType(ICANFrame dbCanFrame, DbcAttrCanFrame values)
        {
            if (values.OvtpPushApplication.HasValue && values.OvtpPushApplication.Value)
            {
                return MessageType.OvTp;
            }
            if (isOvTpIpdu(dbCanFrame, values))
            {
                foreach (ICANNode txNode in dbCanFrame.TxCANNodes)
                {
                    DbcAttrCanNode nodeValues = GetValues(txNode);
                    if (nodeValues.OvTpEcuAddress.HasValue && nodeValues.OvTpOperationMode.HasValue)
                    {
                        MessageType? messageType = getOvtpMessageType(dbCanFrame, nodeValues.OvTpEcuAddress.Value, nodeValues.OvTpOperationMode.Value);
                        if (messageType.HasValue)
                        {
                            return messageType.Value;
                        }
                    }
                }
                foreach (ICANNode rxNode in dbCanFrame.RxCANNodes)
                {
                    DbcAttrCanNode nodeValues = GetValues(rxNode);
                    if (nodeValues.OvTpEcuAddress.HasValue && nodeValues.OvTpOperationMode.HasValue)
                    {
                        MessageType? messageType = getOvtpMessageType(dbCanFrame, nodeValues.OvTpEcuAddress.Value, nodeValues.OvTpOperationMode.Value);
                        if (messageType.HasValue)
                        {
                            return messageType.Value;
                        }
                    }
                }
            }
            return base.getCanMessageType(dbCanFrame, values);
        }

        /// <summary>
        /// Bits 0–9 of the ID hold the source address and bits 10–19 hold the target address.
        /// Example: for ID 0x1407 the target is 5 and the source is 7. A node with address 5 in
        /// SERVER mode gets OvTpPhysReq, and in any other mode it gets OvTpPhysRsp. A node with
        /// address 7 gets the reverse.
        /// </summary>
        private static MessageType? getOvtpMessageType(ICANFrame dbCanFrame, long lOvTpEcuAddress, OvtpOperationMode nodeOvTpOperationMode)
        {
            uint frameId = ((IFrameOrPDU)dbCanFrame).ID;
            long sourceAddress = frameId & 0x3FFu;
            long targetAddress = (frameId >> 10) & 0x3FFu;

            // A target of all ones (0x3FF) counts as a functional request for any node, before its
            // address is checked.
            if (targetAddress == 0x3FFL)
            {
                return MessageType.OvTpFuncReq;
            }
            if (lOvTpEcuAddress == targetAddress)
            {
                if (nodeOvTpOperationMode == OvtpOperationMode.SERVER)
                {
                    return MessageType.OvTpPhysReq;
                }
                return MessageType.OvTpPhysRsp;
            }
            if (lOvTpEcuAddress == sourceAddress)
            {
                if (nodeOvTpOperationMode == OvtpOperationMode.SERVER)
                {
                    return MessageType.OvTpPhysRsp;
                }
                return MessageType.OvTpPhysReq;
            }
            // Null means this node's address is neither the source nor the target, so the caller
            // moves on to the next node.
            return null;
        }

        /// <summary>
        /// All three tests must hold: bit 31 is set (extended ID), ID bits 24, 25, 27 and 28 are
        /// all set (mask 27 after shifting by 24), and the address test below passes. Example: ID
        /// 0x9B001407 gives shifted bits 0x1B, target 5 and source 7, so it qualifies if any node
        /// has OvTp address 5 or 7.
        /// </summary>
        private bool isOvTpIpdu(ICANFrame dbCanFrame, DbcAttrCanFrame values)
        {
            uint frameId = ((IFrameOrPDU)dbCanFrame).ID;
            bool isExtendedId = frameId >= 0x80000000u;
            uint canId = frameId & 0x7FFFFFFFu;
            bool hasOvTpPriorityBits = ((canId >> 24) & 27u) == 27u;
            long sourceAddress = canId & 0x3FFu;
            long targetAddress = (canId >> 10) & 0x3FFu;

            bool hasNodeAddresses = false;
            // Holds the OvTp addresses of every sending and receiving node, with duplicates
            // removed. Nodes that have no address are skipped.
            List<long> nodeAddresses = new List<long>();
            foreach (ICANNode txNode in dbCanFrame.TxCANNodes)
            {
                DbcAttrCanNode nodeValues = GetValues(txNode);
                if (nodeValues.OvTpEcuAddress.HasValue)
                {
                    long address = nodeValues.OvTpEcuAddress.Value;
                    if (!nodeAddresses.Contains(address))
                    {
                        nodeAddresses.Add(address);
                    }
                    hasNodeAddresses = true;
                }
            }
            foreach (ICANNode rxNode in dbCanFrame.RxCANNodes)
            {
                DbcAttrCanNode nodeValues = GetValues(rxNode);
                if (nodeValues.OvTpEcuAddress.HasValue)
                {
                    long address = nodeValues.OvTpEcuAddress.Value;
                    if (!nodeAddresses.Contains(address))
                    {
                        nodeAddresses.Add(address);
                    }
                    hasNodeAddresses = true;
                }
            }

            bool isOvTpAddress = false;
            // A target of 0x3FF passes even if no node has an address. Otherwise the target or the
            // source must match a node address.
            if (targetAddress == 0x3FFL)
            {
                isOvTpAddress = true;
            }
            else if (hasNodeAddresses && nodeAddresses.Contains(targetAddress))
            {
                isOvTpAddress = true;
            }
            else if (hasNodeAddresses && nodeAddresses.Contains(sourceAddress))
            {
                isOvTpAddress = true;
            }

            return isExtendedId && hasOvTpPriorityBits && isOvTpAddress;
        }
    }
}
