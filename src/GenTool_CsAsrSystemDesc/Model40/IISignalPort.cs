/*
 * Describes a signal port on a communication connector with settable timeout and initial-value
 * options, all of them nullable.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   ISignalPort
     * 
     * Specializations of:
     *   CommConnectorPort
     * 
     * Super Classes:
     *   CommConnectorPort
     */
    public interface IISignalPort: ICommConnectorPort, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        double? FirstTimeout { get; set; }
        double? Timeout { get; set; }
        /// <summary>
        /// Null on any of these options leaves it unset.
        /// </summary>
        TimeoutAction? TimeoutAction { get; set; }
        double? TimeoutSubstitutionValue { get; set; }
        double? InitValue { get; set; }
    }
}
