/*
 * Fills a signal from imported elements. An ID attribute fetches the signal from the
 * SystemManager, marks it resolved and, the first time, caches its DefaultValue property through
 * reflection for all instances. Child elements then map to populators bound to that signal: coding
 * reference, default value parsed as a double, signal type, ECU sending behavior and signal
 * activation. MANUFACTURER-EXTENSION and ECU-SENDING-BEHAVIORS return this populator itself, so
 * their children are dispatched here too. Before any ID arrives, children get no populator and
 * other attributes are dropped.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using System.Reflection;

    using FibexModel;

    internal class SignalPopulator : RootObjectPopulator
    {
        private const String CODING_REF = "CODING-REF";
        private const String DEFAULT_VALUE = "DEFAULT-VALUE";
        private const String ECU_SENDING_BEHAVIOR = "ECU-SENDING-BEHAVIOR";
        private const String ECU_SENDING_BEHAVIORS = "ECU-SENDING-BEHAVIORS";
        private const String MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
        private const String SIGNAL_ACTIVATION = "SIGNAL-ACTIVATION";
        private const String SIGNAL_TYPE = "SIGNAL-TYPE";

        /// <summary>
        /// This is taken from the runtime type of the first signal resolved and reused for every
        /// later signal.
        /// </summary>
        private static PropertyInfo PROP_DEFAULT_VALUE;

        /// <summary>
        /// This is null until an ID attribute arrives; GetDataPopulator and the attribute setter
        /// both check it.
        /// </summary>
        private ISignal currentSignal;

        public SignalPopulator(SystemManager systemManager)
            : base(systemManager)
        {
        }

        protected override INamedElement CurrentObject
        {
            get { return this.currentSignal; }
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (this.currentSignal == null)
            {
                return null;
            }
            if (element == CODING_REF)
            {
                return new CodingRefPopulator(this.currentSignal, systemManager);
            }
            else if (element == DEFAULT_VALUE)
            {
                return new DoubleValuePopulator(this.currentSignal, PROP_DEFAULT_VALUE);
            }
            else if (element == SIGNAL_TYPE)
            {
                return new SignalTypePopulator(this.currentSignal);
            }
            else if (element == MANUFACTURER_EXTENSION)
            {
                // Returning itself flattens the extension wrapper, so elements inside it, such as
                // the sending behaviors, are matched by this method.
                return this;
            }
            else if (element == ECU_SENDING_BEHAVIORS)
            {
                // The list wrapper yields this populator, so each ECU-SENDING-BEHAVIOR inside it
                // gets its own populator from the branch below.
                return this;
            }
            else if (element == ECU_SENDING_BEHAVIOR)
            {
                return new EcuSendingBehaviorPopulator(this.currentSignal);
            }
            else if (element == SIGNAL_ACTIVATION)
            {
                return new SignalActivationPopulator(this.currentSignal);
            }
            else
            {
                // Element names not listed above fall through to the base populator, which
                // receives them only once a signal is set.
                return base.GetDataPopulator(element);
            }
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == ID)
                {
                    this.currentSignal = systemManager.GetSignal(value);
                    this.currentSignal.SetResolved();
                    if (PROP_DEFAULT_VALUE == null)
                    {
                        PROP_DEFAULT_VALUE = this.currentSignal.GetType().GetProperty("DefaultValue");
                    }
                }
                else
                {
                    // An attribute seen before the ID has no signal to land on and is ignored.
                    if (this.currentSignal == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }
    }
}
