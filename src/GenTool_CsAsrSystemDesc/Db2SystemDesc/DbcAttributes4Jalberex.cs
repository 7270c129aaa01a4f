using COMdbLib = Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    /// \cond doxygen_doesnt_know_this_is_not_a_doxygen_comment
    /// <summary>provides CAN/LIN attributes</summary>
    /// \endcond
    internal class DbcAttributes4Jalberex : DbcAttributes
    {
        #region object creation / finalization
        /// <summary>constructor</summary>
        /// <param name="attributeDefinitions">attribute definitions</param>
        /// <param name="release">release</param>
        public DbcAttributes4Jalberex(COMdbLib.IAttributeDefinitionSet attributeDefinitions, string release) : base(attributeDefinitions, release) {}
        #endregion

        #region overrides
        /// <summary>gets the type of CAN message from the CAN frame</summary>
        /// <param name="dbCanFrame">CAN frame</param>
        /// <param name="values">container for values</param>
        /// <returns>type</returns>
        protected override MessageType getCanMessageType(COMdbLib.ICANFrame dbCanFrame, DbcAttrCanFrame values)
        {
            // The base classification is adjusted in a fixed order.
            MessageType messageType = base.getCanMessageType(dbCanFrame, values);

            // filter vehicle wake-up and continue to the appl message test
            if (messageType == MessageType.Nm)
            {
                // A frame the base marks as NM is reported as a signal frame. This check runs
                // first, so a base NM result is never returned as NM.
                return MessageType.Sig;
            }

            // filter NM wake-up frame
            if (messageType == MessageType.Appl && values.NmWakeupFrame)
            {
                // Only application frames flagged as NM wake-up frames are reported as NM.
                return MessageType.Nm;
            }

            return messageType;
        }
        #endregion
    }
}
