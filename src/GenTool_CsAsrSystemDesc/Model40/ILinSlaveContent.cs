/*
 * Holds a slave's identity values, which are read-only once created. It also holds an
 * error-response frame triggering and an optional response-error position, and both of these stay
 * settable.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinSlaveContent

    public interface ILinSlaveContent : ILinCommunicationControllerContent
    {
        Int64 ConfiguredNAD { get; }
        Int64 FunctionID { get; }
        Int64 SupplierID { get; }
        Int64 VariantID { get; }
        ILinFrameTriggering LinErrorResponse { get; set; }
        Int64? ResponseErrorPosition { get; set; }
    }

    #endregion ILinSlaveContent
}
