using System;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.Logging;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// converter class for .ldf files
    /// </summary>
    class LdfConverter4TELBEVO : LdfConverter
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="channelPostfix"></param>
        public LdfConverter4TELBEVO(string channelPostfix) : base(Oem.Telbevo, channelPostfix)
        {

        }

        /// <summary>
        /// Determines whether the given frame or PDU is a safty PDU.
        /// Called by the base class.
        /// </summary>
        /// <param name="dbFrameOrPDU">the current frame</param>
        /// <param name="selectorFieldCode">(null-safe) multiplexor signal value</param>
        /// <returns>true, if this is a safety PDU</returns>
        override protected bool isSafetyPdu(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode)
        {
            if (selectorFieldCode != null) { return false; }    // contained signals cannot be "safety" signals
            bool containsCrc = false;
            bool containsBz = false;
            foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals) //detect reversed safety signals in TELBEVO
            {
                ISignal dbSignal = dbMappedSignal.Signal;
                // Mapped entries without a signal are skipped.
                if (dbSignal != null && !isUpdateSignal(dbSignal))  //UPDATE signals in TELBEVO are no longer "safety" signals
                {
                    string sgName = getSignalName(dbFrameOrPDU, dbSignal);
                    // Suffix matches are case-sensitive, so "_crc" is not counted. "_CRC" and
                    // "_CHK" set the same flag.
                    if (sgName.EndsWith("_CRC") || sgName.EndsWith("_CHK"))
                    {
                        containsCrc = true;
                    }
                    if (sgName.EndsWith("_BZ"))
                    {
                        containsBz = true;
                    }
                }
            }
            // A safety PDU needs both a checksum signal and a BZ signal in the same frame or PDU.
            // Either one alone, or a frame with no mapped signals, gives false.
            return (containsCrc && containsBz);
        }

        /// <summary>
        /// Determines whether the given signal is an "update" signal
        /// Called by the base class.
        /// </summary>
        /// <param name="dbSignal">the signal</param>
        /// <returns></returns>
        override protected bool isUpdateSignal(ISignal dbSignal)
        {
            // The match is case-sensitive, so names ending in "_UPD" or "_Upd" are not update
            // signals and still count in isSafetyPdu.
            return getSignalName(dbSignal).EndsWith("_upd"); //update signals are no longer "safety" signals
        }
    }
}
