/*
 * Populates one PDU group from the extension file, starting with a new group obtained from the
 * system manager in the constructor. SIGNAL-I-PDU-REF and MULTIPLEXED-I-PDU-REF children get fresh
 * populators bound to that group. The plural container elements return this populator itself, so
 * it stays current while their REF children are read.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Manages the reading of a XML Extension file for a PDU GROUP.
    /// </summary>
    internal class PduGroupPopulator : IdentifierPopulator
    {
        private const string MULTIPLEXED_I_PDU_REF = "MULTIPLEXED-I-PDU-REF";
        private const string MULTIPLEXED_I_PDU_REFS = "MULTIPLEXED-I-PDU-REFS";
        private const string SIGNAL_I_PDU_REF = "SIGNAL-I-PDU-REF";
        private const string SIGNAL_I_PDU_REFS = "SIGNAL-I-PDU-REFS";

        private IPduGroup currentPduGroup;
        private readonly ISystemManager systemManager;

        public PduGroupPopulator(ISystemManager systemManager)
        {
            this.currentPduGroup = systemManager.CreatePduGroup();
            this.systemManager = systemManager;
        }

        public override IIdentifiable CurrentIdentifiable
        {
            get
            {
                return this.currentPduGroup;
            }
            set
            {
                // The cast throws InvalidCastException for a value that is not a PDU group. After
                // a replacement, child populators created later bind to the new group.
                this.currentPduGroup = (IPduGroup)value;
            }
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (element == SIGNAL_I_PDU_REFS)
            {
                return this;
            }
            else if (element == SIGNAL_I_PDU_REF)
            {
                return new SignalIPduRefPopulator(this.currentPduGroup, this.systemManager);
            }
            else if (element == MULTIPLEXED_I_PDU_REFS)
            {
                return this;
            }
            else if (element == MULTIPLEXED_I_PDU_REF)
            {
                return new MultiplexedIPduRefPopulator(this.currentPduGroup, this.systemManager);
            }

            // Unmatched elements go to the IdentifierPopulator base lookup.
            return base.GetDataPopulator(element);
        }
    }
}
