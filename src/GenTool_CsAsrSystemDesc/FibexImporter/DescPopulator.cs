/*
 * Stores description text for one of several kinds of target. Each constructor sets a single
 * target field and leaves the others null. The lang and TYPE attributes are remembered, and the
 * element text is then routed by TYPE: a standard or missing TYPE adds a per-language description
 * to the target, and CRC-ID parses the text as a number into the signal's CrcID.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// DESC populator.
    /// </summary>
    class DescPopulator : PropertyPopulator
    {
        private const string LANG = "lang";
        private const string TYPE = "TYPE";
        private const string TYPE__CRC_ID = "CRC-ID";
        private const string TYPE__STANDARD = "Standard";
        /// <summary>
        /// Generic target whose descriptions go through AddDesc; for the timing and ECU port
        /// targets below, the Desc dictionary is filled directly instead.
        /// </summary>
        private readonly INamedElement currentObject;
        /// <summary>
        /// lang and type hold the last value this instance has seen, and stay empty when the
        /// attribute never arrived.
        /// </summary>
        private string lang = "";
        private readonly ICyclicTiming currentCyclicTiming;
        private readonly IEventControlledTiming currentEventControlledTiming;
        private readonly IRequestControlledTiming currentRequestControlledTiming;
        private readonly IAbsolutelyScheduledTiming currentAbsolutelyScheduledTiming;
        private readonly IECUPort currentECUPort;
        private string type = "";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentObject">current object</param>
        public DescPopulator(INamedElement currentObject)
        {
            // Each constructor fills exactly one target, and overload resolution picks the
            // constructor from the static type of the argument.
            this.currentObject = currentObject;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentCyclicTiming">current Cyclic Timing</param>
        public DescPopulator(ICyclicTiming currentCyclicTiming)
        {
            this.currentCyclicTiming = currentCyclicTiming;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentEventControlledTiming">current event controlled
        /// Timing</param>
        public DescPopulator(IEventControlledTiming currentEventControlledTiming)
        {
            this.currentEventControlledTiming = currentEventControlledTiming;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentRequestControlledTiming">current request controlled
        /// Timing</param>
        public DescPopulator(IRequestControlledTiming currentRequestControlledTiming)
        {
            this.currentRequestControlledTiming = currentRequestControlledTiming;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentAbsolutelyScheduledTiming">current absolutely scheduled Timing</param>
        public DescPopulator(IAbsolutelyScheduledTiming currentAbsolutelyScheduledTiming)
        {
            this.currentAbsolutelyScheduledTiming = currentAbsolutelyScheduledTiming;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentECUPort">current ECUPort</param>
        public DescPopulator(IECUPort currentECUPort)
        {
            this.currentECUPort = currentECUPort;
        }


        /// <see cref="DataPopulator.AttributeValue"/>
        public override string AttributeValue
        {
            set
            {
                if (attribute == LANG)
                {
                    lang = value;
                }
                else if (attribute == TYPE)
                {
                    type = value;
                }
                else
                {
                    // Attributes other than lang and TYPE go to the PropertyPopulator base.
                    base.AttributeValue = value;
                }
            }
        }

        /// <see cref="DataPopulator.ElementValue"/>
        public override string ElementValue
        {
            set
            {
                // An empty type, meaning no TYPE attribute, is treated as Standard; a TYPE other
                // than Standard or CRC-ID drops the text.
                if (type == "" || type == TYPE__STANDARD)
                {
                    // Duplicate handling for this target is left to AddDesc.
                    if (currentObject != null)
                    {
                        currentObject.AddDesc(lang, value);
                    }
                    // Each dictionary target is created on first use and keeps only the first text
                    // per language. For two descriptions with lang "de", the second returns here
                    // instead of reaching SortedDictionary.Add, which throws for a repeated key.
                    if (currentCyclicTiming != null)
                    {
                        if (currentCyclicTiming.Desc == null)
                        {
                            currentCyclicTiming.Desc = new SortedDictionary<string, string>();
                        }
                        else if (currentCyclicTiming.Desc.ContainsKey(lang))
                        {
                            // Returning ends the whole setter and skips the later target checks;
                            // since each instance has only one target, there is nothing left to
                            // skip.
                            return;
                        }

                        currentCyclicTiming.Desc.Add(lang, value);
                    }
                    if (currentEventControlledTiming != null)
                    {
                        if (currentEventControlledTiming.Desc == null)
                        {
                            currentEventControlledTiming.Desc = new SortedDictionary<string, string>();
                        }
                        else if (currentEventControlledTiming.Desc.ContainsKey(lang))
                        {
                            return;
                        }

                        currentEventControlledTiming.Desc.Add(lang, value);
                    }
                    if (currentRequestControlledTiming != null)
                    {
                        if (currentRequestControlledTiming.Desc == null)
                        {
                            currentRequestControlledTiming.Desc = new SortedDictionary<string, string>();
                        }
                        else if (currentRequestControlledTiming.Desc.ContainsKey(lang))
                        {
                            return;
                        }

                        currentRequestControlledTiming.Desc.Add(lang, value);
                    }
                    if (currentAbsolutelyScheduledTiming != null)
                    {
                        if (currentAbsolutelyScheduledTiming.Desc == null)
                        {
                            currentAbsolutelyScheduledTiming.Desc = new SortedDictionary<string, string>();
                        }
                        else if (currentAbsolutelyScheduledTiming.Desc.ContainsKey(lang))
                        {
                            return;
                        }

                        currentAbsolutelyScheduledTiming.Desc.Add(lang, value);
                    }
                    // ECU port descriptions follow the same first-per-language rule as the
                    // timings.
                    if (currentECUPort != null)
                    {
                        if (currentECUPort.Desc == null)
                        {
                            currentECUPort.Desc = new SortedDictionary<string, string>();
                        }
                        else if (currentECUPort.Desc.ContainsKey(lang))
                        {
                            return;
                        }

                        currentECUPort.Desc.Add(lang, value);
                    }
                }
                else if (type == TYPE__CRC_ID)
                {
                    // CRC-ID applies only to the generic target, and only when it is a signal; any
                    // other target ignores it.
                    if (currentObject == null)
                    {
                        return;
                    }
                    if (!(currentObject is ISignal))
                    {
                        return;
                    }
                    ISignal signal = (ISignal)currentObject;

                    long crcId;
                    // Text that is not a whole number in long range, such as "0x2A" or "12.5",
                    // leaves CrcID unchanged; "42" sets it to 42.
                    if (!long.TryParse(value, out crcId))
                    {
                        return;
                    }

                    signal.CrcID = crcId;
                }
            }
        }
    }
}
