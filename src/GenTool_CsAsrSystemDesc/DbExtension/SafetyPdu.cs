/*
 * Holds a signal I-PDU reference and a flag for creating PDU gap signals. Both are plain stored
 * values, null and false until assigned.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class SafetyPdu : ISafetyPdu
    {
        public SafetyPdu(){}
        public ISignalIPdu SignalIPdu
        {
            get { 
                    return this.signalIPdu; 
                } 

            set { 
                    this.signalIPdu = value; 
                }
        }

        public bool CreatePduGapSignals
        {
            get { 
                    return this.createPduGapSignals;
                } 
                
            set { 
                    this.createPduGapSignals = value;
                }
        }

        private ISignalIPdu signalIPdu;
        private bool createPduGapSignals;
    }
}
