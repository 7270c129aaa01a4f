/*
 * Reads one SIGNAL-TIMING element, creating the signal timing through the owning I-PDU timing as
 * soon as the populator is constructed. The SYSTEM-SIGNAL-REF, SIGNAL-SEND-TYPE and RX-TIMEOUT
 * children each get a populator that writes into that same object. The two nested populators
 * convert element text: one maps fixed send-type strings to enum values, and the other parses a
 * floating-point timeout.
 */
using System;
using System.Globalization;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Populator for a SIGNAL-TIMING element.
    /// </summary>
    internal class SignalTimingPopulator : DataPopulator
    {
        private const string RX_TIMEOUT = "RX-TIMEOUT";
        private const string SIGNAL_SEND_TYPE = "SIGNAL-SEND-TYPE";
        private const string SYSTEM_SIGNAL_REF = "SYSTEM-SIGNAL-REF";
        private readonly ISignalTiming currentSignalTiming;
        private readonly ISystemManager systemManager;

        public SignalTimingPopulator(IIPduTiming currentIPduTiming, ISystemManager systemManager)
        {
            // Created before any child is read, so even an empty SIGNAL-TIMING element yields a
            // signal timing object.
            this.currentSignalTiming = currentIPduTiming.CreateSignalTiming();
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Each call for a known child returns a new populator, but all of them share
        /// currentSignalTiming, so a repeated child overwrites the earlier value.
        /// </summary>
        public override DataPopulator GetDataPopulator(String element)
        {
            if (element == SYSTEM_SIGNAL_REF)
            {
                return new SystemSignalRefPopulator(this.currentSignalTiming, this.systemManager);
            }
            else if (element == SIGNAL_SEND_TYPE)
            {
                return new SignalSendTypePopulator(this.currentSignalTiming);
            }
            else if (element == RX_TIMEOUT)
            {
                return new RxTimeoutPopulator(this.currentSignalTiming);
            }

            return base.GetDataPopulator(element);
        }

        private class SignalSendTypePopulator : DataPopulator
        {
            private const string SIGNAL_SEND_TYPE__CYCLIC = "CYCLIC";
            private const string SIGNAL_SEND_TYPE__ON_WRITE = "ON-WRITE";
            private const string SIGNAL_SEND_TYPE__ON_WRITE_WITH_REPETITION = "ON-WRITE-WITH-REPETITION";
            private const string SIGNAL_SEND_TYPE__ON_CHANGE = "ON-CHANGE";
            private const string SIGNAL_SEND_TYPE__ON_CHANGE_WITH_REPETITION = "ON-CHANGE-WITH-REPETITION";
            private const string SIGNAL_SEND_TYPE__IF_ACTIVE = "IF-ACTIVE";
            private const string SIGNAL_SEND_TYPE__IF_ACTIVE_WITH_REPETITION = "IF-ACTIVE-WITH-REPETITION";
            private readonly ISignalTiming currentSignalTiming;

            public SignalSendTypePopulator(ISignalTiming currentSignalTiming)
            {
                this.currentSignalTiming = currentSignalTiming;
            }

            /// <summary>
            /// Matching is exact and case-sensitive. A value such as "cyclic", or one with
            /// surrounding spaces, matches nothing and leaves SignalSendType unchanged.
            /// </summary>
            public override String ElementValue
            {
                set
                {
                    // Each string maps to the like-named SignalSendType member, for example
                    // "ON-CHANGE-WITH-REPETITION" to OnChangeWithRepetition.
                    if (value == SIGNAL_SEND_TYPE__CYCLIC)
                    {
                        this.currentSignalTiming.SignalSendType = SignalSendType.Cyclic;
                    }
                    else if (value == SIGNAL_SEND_TYPE__ON_WRITE)
                    {
                        this.currentSignalTiming.SignalSendType = SignalSendType.OnWrite;
                    }
                    else if (value == SIGNAL_SEND_TYPE__ON_WRITE_WITH_REPETITION)
                    {
                        this.currentSignalTiming.SignalSendType = SignalSendType.OnWriteWithRepetition;
                    }
                    else if (value == SIGNAL_SEND_TYPE__ON_CHANGE)
                    {
                        this.currentSignalTiming.SignalSendType = SignalSendType.OnChange;
                    }
                    else if (value == SIGNAL_SEND_TYPE__ON_CHANGE_WITH_REPETITION)
                    {
                        this.currentSignalTiming.SignalSendType = SignalSendType.OnChangeWithRepetition;
                    }
                    else if (value == SIGNAL_SEND_TYPE__IF_ACTIVE)
                    {
                        this.currentSignalTiming.SignalSendType = SignalSendType.IfActive;
                    }
                    else if (value == SIGNAL_SEND_TYPE__IF_ACTIVE_WITH_REPETITION)
                    {
                        this.currentSignalTiming.SignalSendType = SignalSendType.IfActiveWithRepetition;
                    }
                }
            }
        }

        private class RxTimeoutPopulator : DataPopulator
        {
            private readonly ISignalTiming currentSignalTiming;
            public RxTimeoutPopulator(ISignalTiming currentSignalTiming)
            {
                this.currentSignalTiming = currentSignalTiming;
            }

            /// <summary>
            /// Parses with the invariant culture, so a dot is the decimal separator whatever the
            /// machine locale. "0.5" gives 0.5, and "1e-1" gives 0.1 through the exponent allowed
            /// by NumberStyles.Float.
            /// </summary>
            public override String ElementValue
            {
                set
                {
                    double d;
                    // Float permits surrounding whitespace, a leading sign, a decimal point and an
                    // exponent, but no thousands separator. So "1,5" fails and the previous
                    // RxTimeout, null if never set, is kept.
                    if (!Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        return;
                    }
                    this.currentSignalTiming.RxTimeout = d;
                }
            }
        }
    }
}
