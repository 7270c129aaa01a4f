/*
 * Describes the timing specification of a signal I-PDU: a settable minimum delay, true and false
 * transmission mode timings, and transmission mode conditions that are each tied to one
 * signal-to-PDU mapping.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   IPduTiming
     * 
     * Super Classes:
     *   ArObject
     */
    public interface IIPduTiming: IArObject
    {
        IISignalIPdu Parent { get; }
        double? MinimumDelay { get; set; }
        TransmissionModeTiming TransmissionModeTrueTiming { get; }
        TransmissionModeTiming TransmissionModeFalseTiming { get; }

        ITransmissionModeCondition CreateTransmissionModeCondition(
            DataFilterType dataFilterType,
            long? mask,
            long? x,
            IISignalToIPduMapping iSignalInIPdu);
        /// <summary>
        /// The mapping passed to CreateTransmissionModeCondition is also the lookup key here.
        /// </summary>
        ITransmissionModeCondition GetTransmissionModeCondition(
            IISignalToIPduMapping iSignalInIPdu);
        List<ITransmissionModeCondition> TransmissionModeConditions
        {
            get;
        }
    }
}
