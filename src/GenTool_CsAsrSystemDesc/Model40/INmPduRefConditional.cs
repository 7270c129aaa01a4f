namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INmPduRefConditional

#pragma warning disable CA1040 // Avoid empty interfaces

    /// <summary>
    /// Conditional reference wrapping one NM PDU.
    /// </summary>
    public interface INmPduRefConditional : IArObject
#pragma warning restore CA1040 // Avoid empty interfaces
    {
        INmPdu NmPdu { get; }
    }

    #endregion INmPduRefConditional
}
