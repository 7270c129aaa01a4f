/*
 * Pairs a type string with the ISignalIPdu that carries the data. Both values are fixed at
 * construction and neither is checked for null.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class NmUserData : INmUserData
    {
        private readonly string type;
        private readonly IISignalIPdu data;

        public NmUserData(string type, IISignalIPdu data)
        {
            this.type = type;
            this.data = data;
        }

        public string Type
        {
            get
            {
                return this.type;
            }
        }

        public IISignalIPdu Data
        {
            get
            {
                return this.data;
            }
        }
    }
}
