/*
 * Immutable record that ties a type string and a repeated flag to the signal I-PDU carrying the
 * data; the constructor stores all three without checks, and afterwards they can only be read.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    class NmUserData : INmUserData
    {
        private readonly String type;
        private readonly ISignalIPdu data;
        private readonly Boolean repeated;

        public NmUserData(String type, ISignalIPdu data, Boolean repeated)
        {
            this.type = type;
            this.data = data;
            this.repeated = repeated;
        }

        public String Type
        {
            get { return this.type; }
        }

        public ISignalIPdu Data
        {
            get { return this.data; }
        }

        public Boolean Repeated
        {
            get { return this.repeated; }
        }
    }
}
