using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{

    /// <summary>
    /// The populator is activated for a REQUEST-CONTROLLED-TIMING and stores the data 
    /// into the associated GenTool_CsAsrSystemDesc-Object.
    /// </summary>
    internal class RequestControlledTimingPopulator : ElementPopulator
    {
        #region Constants

        private const string ACTIVE_CONDITION = "ACTIVE-CONDITION";

        private const string DESC = "DESC";

        private const string RESPONSE_TIME_RANGE = "RESPONSE-TIME-RANGE";

        #endregion

        #region Field

        private readonly IRequestControlledTiming currentRequestControlledTiming;

        #endregion

        #region .ctor

        /// <summary>
        /// Each instance obtains its timing from the triggering's CreateRequestControlledTiming at
        /// construction, before any child element is read.
        /// </summary>
        public RequestControlledTimingPopulator(IPduTriggering currentPduTriggering)
        {
            currentRequestControlledTiming = currentPduTriggering.CreateRequestControlledTiming();
        }

        public RequestControlledTimingPopulator(IFrameTriggering currentFrameTriggering)
        {
            currentRequestControlledTiming = currentFrameTriggering.CreateRequestControlledTiming();
        }

        #endregion

        /// <summary>
        /// Simple implementation of the factory pattern, which instantiates the associated data populator<br/>
        /// for the supplied element name.
        /// </summary>
        /// <param name="element">The supplied element name.</param>
        /// <returns>
        /// The associated data populator for the supplied element name.<br/>
        /// Returns an empty DataPopulator instance for unknown elements.
        /// </returns>
        public override DataPopulator GetDataPopulator(string element)
        {
            /***
            * if there is no related fibex object, then it makes no sense to handle any data.
            */
            if (this.currentRequestControlledTiming == null)
            {
                return null;
            }

            /***
            * maps the RESPONSE-TIME-RANGE
            */
            if(element==RESPONSE_TIME_RANGE)
            {
                // The range and condition objects already belong to the timing, and the child
                // populators fill them in place.
                return new TimeRangePopulator(currentRequestControlledTiming.ResponseTimeRange);
            }


            /***
            * maps the ACTIVE-CONDITION
            */
            if(element==ACTIVE_CONDITION)
            {
                return new ActiveConditionPopulator(currentRequestControlledTiming.ActiveCondition);
            }

            /***
            * maps the description provided in the "DESC" element
            */
            if (element==DESC)
            {
                // DESC is handled here because this class derives from ElementPopulator, not
                // ObjectPopulator, and so has no name or description handling of its own.
                return new DescPopulator(currentRequestControlledTiming);
            }

            return base.GetDataPopulator(element);
        }
    }
}
