/*
 * Pairs a source and a target ISignalTriggering, but stores them only when both carry an ISignal.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class SignalMapping : ISignalMapping
    {
        readonly IISignalTriggering sourceSignal;

        readonly IISignalTriggering targetSignal;

        public SignalMapping(IISignalTriggering sourceSignal, IISignalTriggering targetSignal)
        {
            // If either ISignal is null, the constructor returns early, so both fields stay null
            // and both properties return null.
            if (sourceSignal.ISignal == null) { return; }
            if (targetSignal.ISignal == null) { return; }

            this.sourceSignal = sourceSignal;
            this.targetSignal = targetSignal;
        }

        public IISignalTriggering SourceSignal
        {
            get
            {
                return sourceSignal;
            }
        }

        public IISignalTriggering TargetSignal
        {
            get
            {
                return targetSignal;
            }
        }
    }
}
