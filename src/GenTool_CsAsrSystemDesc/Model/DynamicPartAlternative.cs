/*
 * Pairs a signal IPdu with a selector field code and a flag marking it as the initial dynamic
 * part. The IPdu and the code are fixed at construction, while the flag can still be changed
 * through InitialDynamicPart.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Class which represents a DynamicPartAlternative element.
    /// </summary>
    internal class DynamicPartAlternative : IDynamicPartAlternative
    {
        #region Private Data

        private readonly ISignalIPdu iPdu;
        /// <summary>
        /// Not readonly, unlike the other two fields, because the InitialDynamicPart setter can
        /// change it after construction.
        /// </summary>
        private bool initialDynamicPart;
        private readonly long selectorFieldCode;

        #endregion
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DynamicPartAlternative(
            ISignalIPdu iPdu,
            bool initialDynamicPart,
            long selectorFieldCode)
        {
            // No argument is checked, so a null iPdu is stored and IPdu returns it unchanged.
            this.iPdu = iPdu;
            this.initialDynamicPart = initialDynamicPart;
            this.selectorFieldCode = selectorFieldCode;
        }

        #endregion

        #region IDynamicPartAlternative Interface Members

        /// <summary>
        /// Gets iPdu.
        /// </summary>
        public ISignalIPdu IPdu
        {
            get
            {
                return iPdu;
            }
        }

        /// <summary>
        /// Gets/Sets initialDynamicPart.
        /// </summary>
        public bool InitialDynamicPart
        {
            get
            {
                return initialDynamicPart;
            }
            set
            {
                initialDynamicPart = value;
            }
        }

        /// <summary>
        /// Gets selectorFieldCode.
        /// </summary>
        public long SelectorFieldCode
        {
            get
            {
                return selectorFieldCode;
            }
        }

        #endregion
    }
}
