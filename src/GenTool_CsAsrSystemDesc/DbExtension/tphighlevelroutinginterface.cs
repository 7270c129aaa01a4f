namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Source and target are each chosen from three bus-specific slots. The interface itself does
    /// not enforce the at-least-one rule.
    /// </summary>
    public interface ITpHighLevelRouting
    {
        IEcuInstance EcuInstance { get; set; }

        // at least one source tp connection required
        ICanTpConnection SourceCanTpConnection { get; set; }
        ILinTpConnection SourceLinTpConnection { get; set; }
        IFlexrayTpConnection SourceFlexrayTpConnection { get; set; }

        // at least one target tp connection required
        ICanTpConnection TargetCanTpConnection { get; set; }
        ILinTpConnection TargetLinTpConnection { get; set; }
        IFlexrayTpConnection TargetFlexrayTpConnection { get; set; }
    }
}
