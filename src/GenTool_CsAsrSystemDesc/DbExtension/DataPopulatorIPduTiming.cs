/*
 * Builds one IIPduTiming record from an I-PDU timing element and its children. The constructor
 * asks the system manager for a fresh timing object. GetDataPopulator then gives each recognised
 * child element a small nested populator bound to that same object, and when the parser sets a
 * child's text through ElementValue, that populator converts it and writes one property. Reference
 * children resolve names through the system manager, and SIGNAL-TIMINGS reuses this populator as a
 * pass-through container. Text that fails to convert is dropped, so the property keeps whatever it
 * held before.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    using System.Globalization;

    internal class IPduTimingPopulator : DataPopulator
    {
        // SingleElement IIPduTiming
        private const string ACCESS_RIGHTS = "ACCESS-RIGHTS";
        private const string GW_ROUTING_TIMEOUT = "GW-ROUTING-TIMEOUT";
        private const string I_PDU_GROUP_STATE_INDEPENDENT_TIMEOUT = "I-PDU-GROUP-STATE-INDEPENDENT-TIMEOUT";
        private const string MINIMUM_DELAY = "MINIMUM-DELAY";
        private const string MULTIPLEXED_I_PDU_REF = "MULTIPLEXED-I-PDU-REF";
        private const string NUMBER_OF_REPETITIONS = "NUMBER-OF-REPETITIONS";
        private const string REPETITION_PERIOD = "REPETITION-PERIOD";
        private const string SIGNAL_I_PDU_REF = "SIGNAL-I-PDU-REF";
        private const string SIGNAL_TIMINGS = "SIGNAL-TIMINGS";
        private const string SIGNAL_TIMING = "SIGNAL-TIMING";
        private const string TX_EVENT_DL_MON_TIMEOUT_FACTOR = "TX-EVENT-DL-MON-TIMEOUT-FACTOR";
        /// <summary>
        /// Created once per populator and shared by every child populator this one creates, so all
        /// child elements of one timing element land on the same record.
        /// </summary>
        private readonly IIPduTiming currentIPduTiming;
        private readonly ISystemManager systemManager;

        /// <summary>
        /// The timing record is created before systemManager is stored; both fields are readonly,
        /// so they stay fixed for the populator's lifetime.
        /// </summary>
        public IPduTimingPopulator( ISystemManager systemManager )
        {
            this.currentIPduTiming = systemManager.CreateIPduTiming();
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Compares the child element name with the tag constants using exact, case-sensitive
        /// string equality, and the first match wins; any other name goes to the base class.
        /// </summary>
        public override DataPopulator GetDataPopulator( string element )
        {
            if ( element == SIGNAL_I_PDU_REF )
            {
                return new SignalIPduRefPopulator( this.currentIPduTiming, this.systemManager );
            }

            if ( element == MULTIPLEXED_I_PDU_REF )
            {
                return new MultiplexedIPduRefPopulator( this.currentIPduTiming, this.systemManager );
            }

            if ( element == NUMBER_OF_REPETITIONS )
            {
                return new NumberOfRepetitionsPopulator( this.currentIPduTiming );
            }

            if ( element == REPETITION_PERIOD )
            {
                return new RepetitionPeriodPopulator( this.currentIPduTiming );
            }

            if ( element == MINIMUM_DELAY )
            {
                return new MinimumDelayPopulator( this.currentIPduTiming );
            }

            if ( element == I_PDU_GROUP_STATE_INDEPENDENT_TIMEOUT )
            {
                return new IPduGroupStateIndependentTimeoutPopulator( this.currentIPduTiming );
            }

            if ( element == TX_EVENT_DL_MON_TIMEOUT_FACTOR )
            {
                return new TxEventDlMonTimeoutFactorPopulator( this.currentIPduTiming );
            }

            if ( element == GW_ROUTING_TIMEOUT )
            {
                return new GwRoutingTimeoutPopulator( this.currentIPduTiming );
            }

            // The wrapper element has no value of its own, so returning this populator makes each
            // nested SIGNAL-TIMING resolve through the branch below, still bound to the same
            // timing record.
            if ( element == SIGNAL_TIMINGS )
            {
                return this;
            }

            if ( element == SIGNAL_TIMING )
            {
                return new SignalTimingPopulator( this.currentIPduTiming, this.systemManager );
            }

            if ( element == ACCESS_RIGHTS )
            {
                return new AccessRightsPopulator( this.currentIPduTiming );
            }

            return base.GetDataPopulator( element );
        }

        private class NumberOfRepetitionsPopulator : DataPopulator
        {
            private readonly IIPduTiming currentIPduTiming;

            public NumberOfRepetitionsPopulator( IIPduTiming currentIPduTiming )
            {
                this.currentIPduTiming = currentIPduTiming;
            }

            public override string ElementValue
            {
                set
                {
                    long temp;
                    // long.TryParse without a style or culture uses integer style with the current
                    // culture. "3" gives 3, while "3.0", an empty string or a number beyond the
                    // long range fails and the property is not touched.
                    if (!long.TryParse(value, out temp))
                    {
                        return;
                    }
                    this.currentIPduTiming.NumberOfRepetitions = temp;
                }
            }
        }

        private class RepetitionPeriodPopulator : DataPopulator
        {
            private readonly IIPduTiming currentIPduTiming;

            public RepetitionPeriodPopulator( IIPduTiming currentIPduTiming )
            {
                this.currentIPduTiming = currentIPduTiming;
            }

            public override string ElementValue
            {
                set
                {
                    double temp;
                    // Float style with the invariant culture accepts a sign, a dot as decimal
                    // separator and an exponent whatever the machine's locale. "0.5" gives 0.5 and
                    // "1e-3" gives 0.001, while "0,5" fails and leaves RepetitionPeriod unchanged.
                    if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out temp))
                    {
                        return;
                    }
                    this.currentIPduTiming.RepetitionPeriod = temp;
                }
            }
        }

        private class MinimumDelayPopulator : DataPopulator
        {
            private readonly IIPduTiming currentIPduTiming;

            public MinimumDelayPopulator( IIPduTiming currentIPduTiming )
            {
                this.currentIPduTiming = currentIPduTiming;
            }

            public override string ElementValue
            {
                set
                {
                    double temp;
                    // Parsed the same way as the repetition period, so the result does not depend
                    // on the locale; text that does not parse leaves MinimumDelay as it was.
                    if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out temp))
                    {
                        return;
                    }
                    this.currentIPduTiming.MinimumDelay = temp;
                }
            }
        }

        private class IPduGroupStateIndependentTimeoutPopulator : DataPopulator
        {
            private readonly IIPduTiming currentIPduTiming;

            public IPduGroupStateIndependentTimeoutPopulator( IIPduTiming currentIPduTiming )
            {
                this.currentIPduTiming = currentIPduTiming;
            }

            public override string ElementValue
            {
                set
                {
                    bool temp;
                    // bool.TryParse accepts only "true" or "false", in any letter case and with
                    // surrounding white space. So "1" or "0" is ignored and the flag keeps its
                    // prior value.
                    if (!bool.TryParse(value, out temp))
                    {
                        return;
                    }
                    this.currentIPduTiming.IPduGroupStateIndependentTimeout = temp;
                }
            }
        }

        private class TxEventDlMonTimeoutFactorPopulator : DataPopulator
        {
            private readonly IIPduTiming currentIPduTiming;

            public TxEventDlMonTimeoutFactorPopulator( IIPduTiming currentIPduTiming )
            {
                this.currentIPduTiming = currentIPduTiming;
            }

            public override string ElementValue
            {
                set
                {
                    long temp;
                    // Uses the same integer parsing as the repetition count; a fractional factor
                    // such as "1.5" fails and is dropped rather than rounded.
                    if (!long.TryParse(value, out temp))
                    {
                        return;
                    }
                    this.currentIPduTiming.TxEventDlMonTimeoutFactor = temp;
                }
            }
        }

        private class GwRoutingTimeoutPopulator : DataPopulator
        {
            private readonly IIPduTiming currentIPduTiming;

            public GwRoutingTimeoutPopulator( IIPduTiming currentIPduTiming )
            {
                this.currentIPduTiming = currentIPduTiming;
            }

            public override string ElementValue
            {
                set
                {
                    double temp;
                    // Uses locale-independent float parsing, as for the other time values;
                    // unparsable text leaves GwRoutingTimeout unchanged.
                    if (!double.TryParse( value, NumberStyles.Float, CultureInfo.InvariantCulture, out temp))
                    {
                        return;
                    }
                    this.currentIPduTiming.GwRoutingTimeout = temp;
                }
            }
        }

        private class AccessRightsPopulator : DataPopulator
        {
            private const string ACCESS_RIGHTS__READ_ONLY = "READ-ONLY";
            private const string ACCESS_RIGHTS__READ_WRITE = "READ-WRITE";

            private readonly IIPduTiming currentIPduTiming;

            public AccessRightsPopulator( IIPduTiming currentIPduTiming )
            {
                this.currentIPduTiming = currentIPduTiming;
            }

            public override string ElementValue
            {
                set
                {
                    // Only these two exact, case-sensitive spellings are recognised. Any other
                    // text, including "read-only", sets nothing and leaves AccessRights as it was.
                    if ( value == ACCESS_RIGHTS__READ_ONLY )
                    {
                        this.currentIPduTiming.AccessRights = AccessRights.ReadOnly;
                    }
                    else if ( value == ACCESS_RIGHTS__READ_WRITE )
                    {
                        this.currentIPduTiming.AccessRights = AccessRights.ReadWrite;
                    }
                }
            }
        }
    }
}
