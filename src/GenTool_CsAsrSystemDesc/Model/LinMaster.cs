/*
 * Adds a time base and its jitter to the shared CommunicationController data for a LIN master
 * controller. Both values are fixed at construction and returned unchanged.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Class which represents a LinMaster element.
    /// </summary>
    internal class LinMaster : CommunicationController, ILinMaster
    {
        #region Private Data

        /// <summary>
        /// Unlike the nullable FlexRay controller settings, these are plain doubles, so a value
        /// must always be supplied; no unit or range is enforced here.
        /// </summary>
        private readonly double timeBase;
        private readonly double timeBaseJitter;
        #endregion
        #region Constructors

        public LinMaster(
            EcuInstance parent,
            string package, string shortName, string desc,
            double timeBase,
            double timeBaseJitter)
            : base(parent, package, shortName, desc)
        {
            this.timeBase = timeBase;
            this.timeBaseJitter = timeBaseJitter;
        }

        #endregion

        #region ILinMaster Interface Members

        /// <summary>
        /// Gets timeBase.
        /// </summary>
        public double TimeBase
        {
            get
            {
                return timeBase;
            }
        }

        /// <summary>
        /// Gets timeBaseJitter.
        /// </summary>
        public double TimeBaseJitter
        {
            get
            {
                return timeBaseJitter;
            }
        }

        #endregion
    }
}
