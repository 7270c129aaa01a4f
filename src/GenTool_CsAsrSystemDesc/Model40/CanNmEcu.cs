/*
 * Holds only the optional NmRepeatMsgIndicationEnabled flag, which stays null until a caller sets
 * it; nothing else is added to ArObject.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class CanNmEcu : ArObject, ICanNmEcu
    {
        private Nullable<bool> nmRepeatMsgIndicationEnabled = null;
        public CanNmEcu()
        {
        }
        public Nullable<bool> NmRepeatMsgIndicationEnabled
        {
            get { return this.nmRepeatMsgIndicationEnabled; }
            set { this.nmRepeatMsgIndicationEnabled = value; }
        }
    }
}
