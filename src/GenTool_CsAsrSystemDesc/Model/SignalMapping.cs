/*
 * Links a source signal triggering to a target signal triggering. Both are set once at
 * construction and can only be read afterwards.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Class which represents a SignalMapping element.
    /// </summary>
    internal class SignalMapping : ISignalMapping
    {
        #region Private Data

        private readonly IISignalTriggering sourceSignal;
        private readonly IISignalTriggering targetSignal;

        #endregion
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SignalMapping(IISignalTriggering sourceSignal, IISignalTriggering targetSignal)
        {
            // Neither argument is checked, so either side may be null, and source and target may
            // even be the same object.
            this.sourceSignal = sourceSignal;
            this.targetSignal = targetSignal;
        }

        #endregion

        #region ISignalMapping Interface Members

        /// <summary>
        /// Gets sourceSignal.
        /// </summary>
        public IISignalTriggering SourceSignal
        {
            get
            {
                return sourceSignal;
            }
        }

        /// <summary>
        /// Gets targetSignal.
        /// </summary>
        public IISignalTriggering TargetSignal
        {
            get
            {
                return targetSignal;
            }
        }
        #endregion
    }
}
