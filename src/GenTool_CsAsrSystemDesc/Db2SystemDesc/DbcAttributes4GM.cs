/*
 * Collects partial-networking attributes from the DBC attribute definitions and values, then
 * extends the base attribute handling with its own send-type and message-type mappings. The
 * constructor scans every definition once and stores one default per PNC suffix for the four
 * prefixes VN_, VNInitAct, VNECU and VNSig. The three GetValuesGM overloads each start a fresh
 * dictionary from those defaults and then overwrite entries with the values set on a bus, node or
 * signal. The fields definitionName and definitionPnc are scratch space shared by the constructor
 * and every GetValuesGM call.
 */
using System;
using System.Collections.Generic;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    /// <summary>
    /// CAN attributes for GM.
    /// </summary>
    internal class DbcAttributes4GM : DbcAttributes
    {
        /// <summary>
        /// The text after the prefix becomes the dictionary key, so a definition named "VN_Body"
        /// gives the key "Body" in the VN dictionaries.
        /// </summary>
        private const string ATTR_VN = "VN_";
        private const string ATTR_VN_INIT_ACT = "VNInitAct";
        private const string ATTR_VN_ECU = "VNECU";
        private const string ATTR_VN_SIG = "VNSig";

        /// <summary>
        /// Both fields only hold the name and suffix of the item being processed right now; every
        /// loop overwrites them, so their value means nothing between calls.
        /// </summary>
        private string definitionName;
        private string definitionPnc;

        /// <summary>
        /// Filled only in the constructor and never changed afterwards. Every GetValuesGM call
        /// copies these entries into a new dictionary, so callers can change their result without
        /// touching the defaults.
        /// </summary>
        private readonly Dictionary<string, long> defaultVN = new Dictionary<string, long>();
        private readonly Dictionary<string, bool> defaultVNInitAct = new Dictionary<string, bool>();
        private readonly Dictionary<string, VNTypeGM> defaultVNECU = new Dictionary<string, VNTypeGM>();
        private readonly Dictionary<string, bool> defaultVNSig = new Dictionary<string, bool>();

        public DbcAttributes4GM(IAttributeDefinitionSet attributeDefinitions, string release)
            : base(attributeDefinitions, release)
        {
            // The prefixes cannot overlap: "VN_" needs an underscore as its third character, so
            // names starting with VNInitAct, VNECU or VNSig never reach the first branch. If two
            // definitions give the same suffix, the ContainsKey checks keep the first one and
            // ignore the rest.
            foreach (IAttributeDefinition definition in attributeDefinitions)
            {
                definitionName = definition.Name;
                if (definitionName.StartsWith(ATTR_VN))
                {
                    definitionPnc = definitionName.Substring(ATTR_VN.Length);
                    if (!defaultVN.ContainsKey(definitionPnc))
                    {
                        defaultVN.Add(definitionPnc, getDefaultInt(definition));
                    }
                }
                else if (definitionName.StartsWith(ATTR_VN_INIT_ACT))
                {
                    definitionPnc = definitionName.Substring(ATTR_VN_INIT_ACT.Length);
                    if (!defaultVNInitAct.ContainsKey(definitionPnc))
                    {
                        defaultVNInitAct.Add(definitionPnc, getDefaultBool(definition));
                    }
                }
                else if (definitionName.StartsWith(ATTR_VN_ECU))
                {
                    definitionPnc = definitionName.Substring(ATTR_VN_ECU.Length);
                    if (!defaultVNECU.ContainsKey(definitionPnc))
                    {
                        defaultVNECU.Add(definitionPnc, getVNType(definition));
                    }
                }
                else if (definitionName.StartsWith(ATTR_VN_SIG))
                {
                    definitionPnc = definitionName.Substring(ATTR_VN_SIG.Length);
                    if (!defaultVNSig.ContainsKey(definitionPnc))
                    {
                        defaultVNSig.Add(definitionPnc, getDefaultBool(definition));
                    }
                }
            }
        }

        public DbcAttrCanBusGM GetValuesGM(ICANBus dbCanBus)
        {
            DbcAttrCanBusGM attrCanBusGM = new DbcAttrCanBusGM();
            // VN is null when no VN_ definition exists, and it stays null unless the bus carries a
            // VN_ value itself. DbcConverter4GM.GetExtensionData returns early on null, so in that
            // case no PNC configuration is built.
            attrCanBusGM.VN = defaultVN.Count > 0 ? new Dictionary<string, long>() : null;
            attrCanBusGM.VNInitAct = defaultVNInitAct.Count > 0 ? new Dictionary<string, bool>() : null;

            foreach (var keyValuePair in defaultVN)
            {
                attrCanBusGM.VN.Add(keyValuePair.Key, keyValuePair.Value);
            }
            foreach (var keyValuePair in defaultVNInitAct)
            {
                attrCanBusGM.VNInitAct.Add(keyValuePair.Key, keyValuePair.Value);
            }
            // Bus values overwrite defaults through the indexer instead of Add, so a suffix that
            // is already present does not throw. For example, a default VN_A of 0 plus a bus value
            // of 5 gives VN["A"] = 5.
            foreach (IAttributeValue attributeValue in dbCanBus.Attributes.AttributeValues)
            {
                // Attribute values without a definition have no name to match, so they are
                // skipped.
                if (attributeValue.AttributeDefinition != null)
                {
                    definitionName = attributeValue.AttributeDefinition.Name;
                    if (definitionName.StartsWith(ATTR_VN))
                    {
                        definitionPnc = definitionName.Substring(ATTR_VN.Length);
                        if (attrCanBusGM.VN == null)
                        {
                            attrCanBusGM.VN = new Dictionary<string, long>();
                        }
                        attrCanBusGM.VN[definitionPnc] = getInt(attributeValue);
                    }
                    else if (definitionName.StartsWith(ATTR_VN_INIT_ACT))
                    {
                        definitionPnc = definitionName.Substring(ATTR_VN_INIT_ACT.Length);
                        if (attrCanBusGM.VNInitAct == null)
                        {
                            attrCanBusGM.VNInitAct = new Dictionary<string, bool>();
                        }
                        attrCanBusGM.VNInitAct[definitionPnc] = getBool(attributeValue);
                    }
                }
            }
            return attrCanBusGM;
        }

        public DbcAttrCanNodeGM GetValuesGM(ICANNode dbCanNode)
        {
            DbcAttrCanNodeGM attrCanNodeGM = new DbcAttrCanNodeGM();
            // Works like the bus overload but only for VNECU. The converter skips every node whose
            // VNECU result is null.
            attrCanNodeGM.VNECU = defaultVNECU.Count > 0 ? new Dictionary<string, VNTypeGM>() : null;

            foreach (var keyValuePair in defaultVNECU)
            {
                attrCanNodeGM.VNECU.Add(keyValuePair.Key, keyValuePair.Value);
            }
            foreach (IAttributeValue attributeValue in dbCanNode.Attributes.AttributeValues)
            {
                if (attributeValue.AttributeDefinition != null)
                {
                    definitionName = attributeValue.AttributeDefinition.Name;
                    if (definitionName.StartsWith(ATTR_VN_ECU))
                    {
                        definitionPnc = definitionName.Substring(ATTR_VN_ECU.Length);
                        if (attrCanNodeGM.VNECU == null)
                        {
                            attrCanNodeGM.VNECU = new Dictionary<string, VNTypeGM>();
                        }
                        // Node values are enum attributes. Their value is mapped through the
                        // numeric getVNType overload, while the defaults were mapped through the
                        // string overload.
                        attrCanNodeGM.VNECU[definitionPnc] = getVNType(getEnum(attributeValue));
                    }
                }
            }
            return attrCanNodeGM;
        }

        public DbcAttrSignalGM GetValuesGM(ISignal dbSignal)
        {
            DbcAttrSignalGM attrSignalGM = new DbcAttrSignalGM();
            // A true entry marks the signal as belonging to that PNC. The converter collects only
            // the true keys into each frame's PNC list.
            attrSignalGM.VNSig = defaultVNSig.Count > 0 ? new Dictionary<string, bool>() : null;

            foreach (var keyValuePair in defaultVNSig)
            {
                attrSignalGM.VNSig.Add(keyValuePair.Key, keyValuePair.Value);
            }
            foreach (IAttributeValue attributeValue in dbSignal.Attributes.AttributeValues)
            {
                if (attributeValue.AttributeDefinition != null)
                {
                    definitionName = attributeValue.AttributeDefinition.Name;
                    if (definitionName.StartsWith(ATTR_VN_SIG))
                    {
                        definitionPnc = definitionName.Substring(ATTR_VN_SIG.Length);
                        if (attrSignalGM.VNSig == null)
                        {
                            attrSignalGM.VNSig = new Dictionary<string, bool>();
                        }
                        attrSignalGM.VNSig[definitionPnc] = getBool(attributeValue);
                    }
                }
            }
            return attrSignalGM;
        }

        /// <see cref="DbcAttributes.getCanMessageType(ICANFrame, DbcAttrCanFrame)"/>
        protected override MessageType getCanMessageType(ICANFrame dbCanFrame, DbcAttrCanFrame values)
        {
            // Only Xcp is changed; it is reported as Appl, and every other type the base class
            // finds is passed through unchanged.
            MessageType msgType = base.getCanMessageType(dbCanFrame, values);
            return msgType == MessageType.Xcp ? MessageType.Appl : msgType;
        }

        /// <summary>
        /// Converts the MsgSendType from the DBC file to the XML file.
        /// </summary>
        /// <param name="definition">The attribute definition.</param>
        /// <returns>The MsgSendType value in the XML file.</returns>
        protected override MsgSendType getMsgSendType(IAttributeDefinition definition)
        {
            // The empty string, "spontanX" and unknown strings all give NoMsgSendType, so only
            // "cyclicX" produces Cyclic. Unknown strings are also reported through
            // writeErrorUnknownDefaultValue.
            switch (getDefaultEnum(definition))
            {
                case "":
                    return MsgSendType.NoMsgSendType;
                case "cyclicX":
                    return MsgSendType.Cyclic;
                case "spontanX":
                    return MsgSendType.NoMsgSendType;
                default:
                    break;
            }
            writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
            return MsgSendType.NoMsgSendType;
        }

        /// <summary>
        /// Converts the value of the MsgSendType attribute from the DBC file to the XML file.
        /// </summary>
        /// <param name="msgSendTypeIndex">The attribute value in the DBC file.</param>
        /// <returns>The MsgSendType value in the XML file.</returns>
        protected override MsgSendType getMsgSendType(long msgSendTypeIndex)
        {
            // Only index 0 gives Cyclic. Index 1 and every other index give NoMsgSendType, and
            // unlike the definition overload, unknown indices are not reported.
            switch (msgSendTypeIndex)
            {
                case 0:
                    return MsgSendType.Cyclic;
                case 1:
                    return MsgSendType.NoMsgSendType;
                default:
                    break;
            }
            return MsgSendType.NoMsgSendType;
        }

        /// <summary>
        /// Converts the SigSendType from the DBC file to the XML file.
        /// </summary>
        /// <param name="definition">The attribute definition.</param>
        /// <returns>The SigSendType value in the XML file.</returns>
        protected override SigSendType getSigSendType(IAttributeDefinition definition)
        {
            // "OnAnyChange" and "OnDelta" both become OnChange, so the difference between these
            // two DBC values is lost in the XML. Unknown strings are reported and fall back to
            // NoSigSendType.
            switch (getDefaultEnum(definition))
            {
                case "":
                    return SigSendType.NoSigSendType;
                case "NoSigSendType":
                    return SigSendType.NoSigSendType;
                case "OnAnyChange":
                    return SigSendType.OnChange;
                case "OnChangeIfActive":
                    return SigSendType.OnChangeAndIfActive;
                case "OnDelta":
                    return SigSendType.OnChange;
                default:
                    break;
            }
            writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
            return SigSendType.NoSigSendType;
        }

        /// <summary>
        /// Converts the value of the SigSendType attribute from the DBC file to the XML file.
        /// </summary>
        /// <param name="sigSendTypeIndex">The attribute value in the DBC file.</param>
        /// <returns>The SigSendType value in the XML file.</returns>
        protected override SigSendType getSigSendType(long sigSendTypeIndex)
        {
            // Only indices 7, 10, 11 and 12 are recognized; 10 and 12 both give OnChange. Every
            // other index, including 0, silently gives NoSigSendType.
            switch (sigSendTypeIndex)
            {
                case 7:
                    return SigSendType.NoSigSendType;
                case 10:
                    return SigSendType.OnChange;
                case 11:
                    return SigSendType.OnChangeAndIfActive;
                case 12:
                    return SigSendType.OnChange;
                default:
                    break;
            }
            return SigSendType.NoSigSendType;
        }

        /// <summary>
        /// Maps the enum's default string. Unknown strings are reported and become None, and so
        /// does the empty string.
        /// </summary>
        private VNTypeGM getVNType(IAttributeDefinition definition)
        {
            switch (getDefaultEnum(definition))
            {
                case "":
                    return VNTypeGM.None;
                case "None":
                    return VNTypeGM.None;
                case "Activator":
                    return VNTypeGM.Activator;
                case "Remoted":
                    return VNTypeGM.Remoted;
                case "Activator and Remoted":
                    return VNTypeGM.ActivatorRemoted;
                case "Shared Local":
                    return VNTypeGM.SharedLocal;
                default:
                    break;
            }
            writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
            return VNTypeGM.None;
        }

        /// <summary>
        /// Indices 0 to 4 map to the same values, in the same order, as the strings "None",
        /// "Activator", "Remoted", "Activator and Remoted" and "Shared Local" in the string
        /// overload. Any other index silently becomes None.
        /// </summary>
        private VNTypeGM getVNType(long vnTypeIndex)
        {
            switch (vnTypeIndex)
            {
                case 0:
                    return VNTypeGM.None;
                case 1:
                    return VNTypeGM.Activator;
                case 2:
                    return VNTypeGM.Remoted;
                case 3:
                    return VNTypeGM.ActivatorRemoted;
                case 4:
                    return VNTypeGM.SharedLocal;
                default:
                    break;
            }
            return VNTypeGM.None;
        }
    }
}
