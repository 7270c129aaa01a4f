/*
 * Adapts the DBC attribute interpretation for Ralretor databases. It overrides frame
 * classification and the message and signal send-type mappers of DbcAttributes, and keeps all
 * other parsing and merging from the base class. The base constructor already calls the virtual
 * send-type mappers, so these overrides apply to the defaults as well as to frame and signal
 * values.
 */
using Vector.COMdbLib;
using System;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	#region Ralretor

	/// <summary>
	/// Interpretation of CAN DB attributes for Ralretor Type 0x005E
	/// </summary>
	class DbcAttributes4Ralretor : DbcAttributes
	{
        /// <summary>
        /// Constructor
        /// </summary>
		/// <param name="attributeDefinitions"></param>
		/// <param name="release"></param>
        public DbcAttributes4Ralretor (IAttributeDefinitionSet attributeDefinitions, string release) : base (attributeDefinitions, release)
        {
        }

		#region Access dbc attribute values

		/// <summary>
		/// Get message>MessageType
		/// </summary>
		protected override MessageType getCanMessageType (ICANFrame dbCanFrame, DbcAttrCanFrame values)
		{
			// Runs the base classification first and only replaces Xcp with Appl, so name-based
			// CCP and XCP detection has no effect here.
			MessageType result = base.getCanMessageType (dbCanFrame, values);
			if (result == MessageType.Xcp)
			{
				result = MessageType.Appl;
			}
			return result;
		}

		protected override MsgSendType getMsgSendType (IAttributeDefinition definition)
		{
			// Unlike the base mapping, the texts IfActive and noMsgSendType are not accepted here
			// and log an error.
			switch (getDefaultEnum (definition))
			{
			case "":
				return MsgSendType.NoMsgSendType;
			case "Cyclic":
				return MsgSendType.Cyclic;
			case "NoMsgSendType": // for Ralretor 0x1d300cdf only
				return MsgSendType.NoMsgSendType;
			// 'not_used' values are used by MultiPlex_MessageSendType
			case "NotUsed":
			case "not_used":
				return MsgSendType.NoMsgSendType;
			}
			writeErrorUnknownDefaultValue (definition.Name, getDefaultEnum (definition));
			return MsgSendType.NoMsgSendType;
		}

		protected override MsgSendType getMsgSendType (long	msgSendTypeIndex)
		{
			// Index 1, not 7 as in the base class, means IfActive here. 7 and other unknown
			// indexes give NoMsgSendType.
			switch (msgSendTypeIndex)
			{
			case 0: //s_ (eEMPTY)
				return MsgSendType.Cyclic;
			case 1: //i_ (eIF_ACTIVE)
				return MsgSendType.IfActive;
			case 8: //n_t_u (eNOT_USED)
				return MsgSendType.NoMsgSendType;
			}

			return MsgSendType.NoMsgSendType;
		}

		protected override SigSendType getSigSendType (IAttributeDefinition definition)
		{
			// Cyclic and the OnChangeAndIfActive texts are not accepted here and log an error.
			switch (getDefaultEnum (definition))
			{
			case "":
				return SigSendType.NoSigSendType;
			case "OnWrite":
				return SigSendType.OnWrite;
			case "OnWriteWithRepetition":
				return SigSendType.OnWriteWithRepetition;
			case "OnChange":
				return SigSendType.OnChange;
			case "OnChangeWithRepetition":
				return SigSendType.OnChangeWithRepetition;
			case "IfActive":
				return SigSendType.IfActive;
			case "IfActiveWithRepetition":
				return SigSendType.IfActiveWithRepetition;
			case "NoSigSendType": // for Ralretor 0x1d300cdf only
				return SigSendType.NoSigSendType;
			case "NotUsed":
				return SigSendType.NoSigSendType;
			}
			writeErrorUnknownDefaultValue (definition.Name, getDefaultEnum (definition));
			return SigSendType.NoSigSendType;
		}

		protected override SigSendType getSigSendType (long	sigSendTypeIndex)
		{
			// Index 0, which is Cyclic in the base class, and indexes 8 and 9 fall through to
			// NoSigSendType here.
			switch (sigSendTypeIndex)
			{
			case 1: // eOnWrite
				return SigSendType.OnWrite;
			case 2: // eOnWriteWithRepetition
				return SigSendType.OnWriteWithRepetition;
			case 3: // eOnChange
				return SigSendType.OnChange;
			case 4: // eOnChangeWithRepetition
				return SigSendType.OnChangeWithRepetition;
			case 5: // eOnIfActive
				return SigSendType.IfActive;
			case 6: // eIfActiveWithRepetition
				return SigSendType.IfActiveWithRepetition;
			case 7: // eNoSigSendType
				return SigSendType.NoSigSendType;
			}

			return SigSendType.NoSigSendType;
		}
		#endregion // Access dbc attribute values

	}

	#endregion // Ralretor
}
