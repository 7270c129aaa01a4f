using System;

using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4TELBEVO
        :DbcAttributes
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="attributeDefinitions">The attribute definitions.</param>
        public DbcAttributes4TELBEVO(IAttributeDefinitionSet attributeDefinitions, string release)
            : base(attributeDefinitions, release)
        {
            // Cleared so this variant does not keep the default start value set by the base class.
            this.defaultGenSigStartValue = null;
        }

        /// <summary>
        /// Gets the diagnosis message types.
        /// </summary>
        /// <param name="dbCanFrame">The db CAN frame.</param>
        /// <param name="values">The values.</param>
        protected override MessageType getCanMessageType(ICANFrame dbCanFrame, DbcAttrCanFrame values)
        {
            // Name matching applies only to ISOTP frames with no diagnostic flag; any set flag
            // skips to the rules below.
            if(values.MsgType.HasValue && values.MsgType.Value == MsgType.ISOTP &&
               !values.DiagRequest && !values.DiagResponse && !values.DiagUUDTResponse && !values.DiagState)
            {
                // No diagnostic attribute is set, so the frame name decides
                if(dbCanFrame.Name.EndsWith("_Req_All") || dbCanFrame.Name.Contains("_Req_All_"))
                {
                    return MessageType.DcmFuncReq;
                }
                else
                {
                    // Must follow the _Req_All test: such names also contain "_Req_" and would
                    // become physical requests.
                    if(dbCanFrame.Name.EndsWith("_Req") || dbCanFrame.Name.Contains("_Req_"))
                    {
                        return MessageType.DcmPhysReq;
                    }
                    else
                    {
                        if(dbCanFrame.Name.EndsWith("_Resp") || dbCanFrame.Name.Contains("_Resp_"))
                        {
                            return MessageType.DcmPhysRsp;
                        }
                    }
                }
                return MessageType.Tp;
            }

            // LIN Ecu normally use ISOTP
            if (dbCanFrame.Name.StartsWith("ISO_LIN_"))
            {
                return MessageType.Tp;
            }

            // Checked before the base call, so these prefixes give Tp whatever their attributes.
            if (dbCanFrame.Name.StartsWith("KS_"))
            {
                return MessageType.Tp;
            }
            
            // XCP messages are regular messages
            MessageType type = base.getCanMessageType(dbCanFrame, values);
            if (type == MessageType.Xcp)
            {
                return MessageType.Appl;
            }

            return type;
        }

    }
}
