/*
 * Fills one controller of the ECU given at construction from the element and attribute events
 * routed to it. The ID attribute must come first: it selects the controller through the ECU, marks
 * it resolved and, on the first call, caches PropertyInfo handles for the controller's settings in
 * static fields. Child elements are then mapped by name to long, bool or double value populators
 * that write through those cached handles. KEY-SLOT-USAGE is handled by this same instance, so its
 * nested STARTUP-SYNC, SYNC and NONE are recognised here. Until a controller is selected, children
 * and non-ID attributes are ignored.
 */
using System;
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// IController populator.
    /// </summary>
    class ControllerPopulator : ObjectPopulator
    {
        /// <summary>
        /// Element names of the controller's children; GetDataPopulator matches them exactly and
        /// case-sensitively.
        /// </summary>
        private const string CHIP_NAME = "CHIP-NAME";
        private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
        private const string SYNC_JUMP_WIDTH = "SYNC-JUMP-WIDTH";
        private const string TIME_SEG0 = "TIME-SEG0";
        private const string TIME_SEG1 = "TIME-SEG1";
        private const string ACCEPTED_STARTUP_RANGE = "ACCEPTED-STARTUP-RANGE";
        private const string ALLOW_HALT_DUE_TO_CLOCK = "ALLOW-HALT-DUE-TO-CLOCK";
        private const string ALLOW_PASSIVE_TO_ACTIVE = "ALLOW-PASSIVE-TO-ACTIVE";
        private const string CLUSTER_DRIFT_DAMPING = "CLUSTER-DRIFT-DAMPING";
        private const string DECODING_CORRECTION = "DECODING-CORRECTION";
        private const string DELAY_COMPENSATION_A = "DELAY-COMPENSATION-A";
        private const string DELAY_COMPENSATION_B = "DELAY-COMPENSATION-B";
        private const string EXTERN_OFFSET_CORRECTION = "EXTERN-OFFSET-CORRECTION";
        private const string EXTERN_RATE_CORRECTION = "EXTERN-RATE-CORRECTION";
        private const string KEY_SLOT_USAGE = "KEY-SLOT-USAGE";
        private const string LATEST_TX = "LATEST-TX";
        private const string LISTEN_TIMEOUT = "LISTEN-TIMEOUT";
        private const string MACRO_INITIAL_OFFSET_A = "MACRO-INITIAL-OFFSET-A";
        private const string MACRO_INITIAL_OFFSET_B = "MACRO-INITIAL-OFFSET-B";
        private const string MAX_DRIFT = "MAX-DRIFT";
        private const string MAX_DYNAMIC_PAYLOAD_LENGTH = "MAX-DYNAMIC-PAYLOAD-LENGTH";
        private const string MICRO_INITIAL_OFFSET_A = "MICRO-INITIAL-OFFSET-A";
        private const string MICRO_INITIAL_OFFSET_B = "MICRO-INITIAL-OFFSET-B";
        private const string MICRO_PER_CYCLE = "MICRO-PER-CYCLE";
        private const string MICRO_PER_MACRO_NOM = "MICRO-PER-MACRO-NOM";
        private const string MICROTICK = "MICROTICK";
        /// <summary>
        /// Flag element inside KEY-SLOT-USAGE that carries no value of its own.
        /// </summary>
        private const string NONE = "NONE";
        private const string OFFSET_CORRECTION_OUT = "OFFSET-CORRECTION-OUT";
        private const string RATE_CORRECTION_OUT = "RATE-CORRECTION-OUT";
        private const string SAMPLES_PER_MICROTICK = "SAMPLES-PER-MICROTICK";
        private const string SINGLE_SLOT_ENABLED = "SINGLE-SLOT-ENABLED";
        private const string STARTUP_SYNC = "STARTUP-SYNC";
        private const string SYNC = "SYNC";
        private const string WAKE_UP_PATTERN = "WAKE-UP-PATTERN";

        /// <summary>
        /// Reflection handles shared by every ControllerPopulator. They stay null until the first
        /// ID attribute fills all of them in one pass from that controller's runtime type, and
        /// later controllers reuse them.
        /// </summary>
        private static PropertyInfo PROP_SYNC_JUMP_WIDTH = null;
        private static PropertyInfo PROP_TIME_SEG0 = null;
        private static PropertyInfo PROP_TIME_SEG1 = null;
        private static PropertyInfo PROP_ACCEPTED_STARTUP_RANGE = null;
        private static PropertyInfo PROP_ALLOW_HALT_DUE_TO_CLOCK = null;
        private static PropertyInfo PROP_ALLOW_PASSIVE_TO_ACTIVE = null;
        private static PropertyInfo PROP_CLUSTER_DRIFT_DAMPING = null;
        private static PropertyInfo PROP_DECODING_CORRECTION = null;
        private static PropertyInfo PROP_DELAY_COMPENSATION_A = null;
        private static PropertyInfo PROP_DELAY_COMPENSATION_B = null;
        private static PropertyInfo PROP_EXTERN_OFFSET_CORRECTION = null;
        private static PropertyInfo PROP_EXTERN_RATE_CORRECTION = null;
        private static PropertyInfo PROP_LATEST_TX = null;
        private static PropertyInfo PROP_LISTEN_TIMEOUT = null;
        private static PropertyInfo PROP_MACRO_INITIAL_OFFSET_A = null;
        private static PropertyInfo PROP_MACRO_INITIAL_OFFSET_B = null;
        private static PropertyInfo PROP_MAX_DRIFT = null;
        private static PropertyInfo PROP_MAX_DYNAMIC_PAYLOAD_LENGTH = null;
        private static PropertyInfo PROP_MICRO_INITIAL_OFFSET_A = null;
        private static PropertyInfo PROP_MICRO_INITIAL_OFFSET_B = null;
        private static PropertyInfo PROP_MICRO_PER_CYCLE = null;
        private static PropertyInfo PROP_MICRO_PER_MACRO_NOM = null;
        private static PropertyInfo PROP_MICROTICK = null;
        private static PropertyInfo PROP_OFFSET_CORRECTION_OUT = null;
        private static PropertyInfo PROP_RATE_CORRECTION_OUT = null;
        private static PropertyInfo PROP_SAMPLES_PER_MICROTICK = null;
        private static PropertyInfo PROP_SINGLE_SLOT_ENABLED = null;
        private static PropertyInfo PROP_STARTUP_SYNC = null;
        private static PropertyInfo PROP_SYNC = null;
        private static PropertyInfo PROP_WAKE_UP_PATTERN = null;

        /// <summary>
        /// ECU whose controllers are looked up by ID.
        /// </summary>
        private readonly IECU currentECU;
        /// <summary>
        /// Controller selected by the latest ID attribute. While it is null, GetDataPopulator
        /// returns null and non-ID attributes are dropped.
        /// </summary>
        private IController currentController;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentECU">current ECU</param>
        public ControllerPopulator(IECU currentECU)
        {
            // Only stores the ECU; no controller is chosen until an ID attribute arrives.
            this.currentECU = currentECU;
        }

        /// <see cref="ObjectPopulator.CurrentObject"/>
        protected override INamedElement CurrentObject
        {
            // Hands the selected controller to the ObjectPopulator base; it is null before an ID
            // attribute.
            get { return currentController; }
        }

        /// <see cref="DataPopulator.GetDataPopulator(
        /// System.String)"/>
        public override DataPopulator GetDataPopulator(string element)
        {
            // Returning null makes DataPopulatorManager push null, so this child's whole subtree
            // is skipped until it is released.
            if (currentController == null)
            {
                return null;
            }
            // CHIP-NAME and MANUFACTURER-EXTENSION are skipped along with their contents. Because
            // the result is null rather than an UnknownElementPopulator, the manager does not
            // record them as unknown elements.
            if (element == CHIP_NAME)
            {
                // Ignore.
                return null;
            }
            if (element == MANUFACTURER_EXTENSION)
            {
                // Ignore.
                return null;
            }
            // Each settings element gets a new value populator bound to the current controller and
            // to one cached PropertyInfo, which names the property that receives that element's
            // value. TIME-SEG0, TIME-SEG1 and SYNC-JUMP-WIDTH map to TimeSeg0, TimeSeg1 and
            // SyncJumpWidth.
            if (element == TIME_SEG0)
            {
                return new LongValuePopulator(currentController,
                    PROP_TIME_SEG0);
            }
            if (element == TIME_SEG1)
            {
                return new LongValuePopulator(currentController,
                    PROP_TIME_SEG1);
            }
            if (element == SYNC_JUMP_WIDTH)
            {
                return new LongValuePopulator(currentController,
                    PROP_SYNC_JUMP_WIDTH);
            }
            // Returning this keeps KEY-SLOT-USAGE on the same instance, so its children
            // STARTUP-SYNC, SYNC and NONE reach this method. When KEY-SLOT-USAGE is released, the
            // manager's stack again has this populator on top.
            if (element == KEY_SLOT_USAGE)
            {
                return this;
            }
            // STARTUP-SYNC and SYNC inside KEY-SLOT-USAGE write KeySlotUsage_StartupSync and
            // KeySlotUsage_Sync through long populators.
            if (element == STARTUP_SYNC)
            {
                return new LongValuePopulator(currentController,
                    PROP_STARTUP_SYNC);
            }
            if (element == SYNC)
            {
                return new LongValuePopulator(currentController,
                    PROP_SYNC);
            }
            // NONE has no value: its presence alone sets KeySlotUsage_None as soon as the element
            // opens, and returning null skips anything inside it.
            if (element == NONE)
            {
                currentController.KeySlotUsage_None = true;
                return null;
            }
            // The remaining timing and sync parameters go through long populators unless noted
            // below.
            if (element == MAX_DYNAMIC_PAYLOAD_LENGTH)
            {
                return new LongValuePopulator(currentController,
                    PROP_MAX_DYNAMIC_PAYLOAD_LENGTH);
            }
            if (element == CLUSTER_DRIFT_DAMPING)
            {
                return new LongValuePopulator(currentController,
                    PROP_CLUSTER_DRIFT_DAMPING);
            }
            if (element == DECODING_CORRECTION)
            {
                return new LongValuePopulator(currentController,
                    PROP_DECODING_CORRECTION);
            }
            if (element == LISTEN_TIMEOUT)
            {
                return new LongValuePopulator(currentController,
                    PROP_LISTEN_TIMEOUT);
            }
            if (element == MAX_DRIFT)
            {
                return new LongValuePopulator(currentController,
                    PROP_MAX_DRIFT);
            }
            if (element == EXTERN_OFFSET_CORRECTION)
            {
                return new LongValuePopulator(currentController,
                    PROP_EXTERN_OFFSET_CORRECTION);
            }
            if (element == EXTERN_RATE_CORRECTION)
            {
                return new LongValuePopulator(currentController,
                    PROP_EXTERN_RATE_CORRECTION);
            }
            if (element == LATEST_TX)
            {
                return new LongValuePopulator(currentController,
                    PROP_LATEST_TX);
            }
            if (element == MICRO_PER_CYCLE)
            {
                return new LongValuePopulator(currentController,
                    PROP_MICRO_PER_CYCLE);
            }
            if (element == OFFSET_CORRECTION_OUT)
            {
                return new LongValuePopulator(currentController,
                    PROP_OFFSET_CORRECTION_OUT);
            }
            if (element == RATE_CORRECTION_OUT)
            {
                return new LongValuePopulator(currentController,
                    PROP_RATE_CORRECTION_OUT);
            }
            if (element == SAMPLES_PER_MICROTICK)
            {
                return new LongValuePopulator(currentController,
                    PROP_SAMPLES_PER_MICROTICK);
            }
            // DELAY-COMPENSATION-A and -B, like the MACRO- and MICRO-INITIAL-OFFSET pairs further
            // down, map to separate A and B properties on the controller.
            if (element == DELAY_COMPENSATION_A)
            {
                return new LongValuePopulator(currentController,
                    PROP_DELAY_COMPENSATION_A);
            }
            if (element == DELAY_COMPENSATION_B)
            {
                return new LongValuePopulator(currentController,
                    PROP_DELAY_COMPENSATION_B);
            }
            if (element == WAKE_UP_PATTERN)
            {
                return new LongValuePopulator(currentController,
                    PROP_WAKE_UP_PATTERN);
            }
            // Bool-valued setting, like SINGLE-SLOT-ENABLED further down.
            if (element == ALLOW_HALT_DUE_TO_CLOCK)
            {
                return new BoolValuePopulator(currentController,
                    PROP_ALLOW_HALT_DUE_TO_CLOCK);
            }
            if (element == ALLOW_PASSIVE_TO_ACTIVE)
            {
                return new LongValuePopulator(currentController,
                    PROP_ALLOW_PASSIVE_TO_ACTIVE);
            }
            if (element == ACCEPTED_STARTUP_RANGE)
            {
                return new LongValuePopulator(currentController,
                    PROP_ACCEPTED_STARTUP_RANGE);
            }
            if (element == MACRO_INITIAL_OFFSET_A)
            {
                return new LongValuePopulator(currentController,
                    PROP_MACRO_INITIAL_OFFSET_A);
            }
            if (element == MACRO_INITIAL_OFFSET_B)
            {
                return new LongValuePopulator(currentController,
                    PROP_MACRO_INITIAL_OFFSET_B);
            }
            if (element == MICRO_INITIAL_OFFSET_A)
            {
                return new LongValuePopulator(currentController,
                    PROP_MICRO_INITIAL_OFFSET_A);
            }
            if (element == MICRO_INITIAL_OFFSET_B)
            {
                return new LongValuePopulator(currentController,
                    PROP_MICRO_INITIAL_OFFSET_B);
            }
            if (element == SINGLE_SLOT_ENABLED)
            {
                return new BoolValuePopulator(currentController,
                    PROP_SINGLE_SLOT_ENABLED);
            }
            // MICROTICK and MICRO-PER-MACRO-NOM are the only settings here that go through double
            // populators.
            if (element == MICROTICK)
            {
                return new DoubleValuePopulator(currentController,
                    PROP_MICROTICK);
            }
            if (element == MICRO_PER_MACRO_NOM)
            {
                return new DoubleValuePopulator(currentController,
                    PROP_MICRO_PER_MACRO_NOM);
            }
            // Any other name goes to the ObjectPopulator base, which receives it only after a
            // controller has been selected.
            return base.GetDataPopulator(element);
        }

        /// <see cref="DataPopulator.AttributeValue"/>
        public override string AttributeValue
        {
            set
            {
                // FINAL_TYPE, FINAL_TYPE2 and OID are swallowed so the base class never sees them,
                // whether or not a controller has been selected.
                if (attribute == FINAL_TYPE)
                {
                    // Ignore.
                    return;
                }
                else if (attribute == FINAL_TYPE2)
                {
                    // Ignore.
                    return;
                }
                else if (attribute == OID)
                {
                    // Ignore.
                    return;
                }
                else if (attribute == ID)
                {
                    // The ID is looked up on the ECU given at construction; a later ID attribute
                    // on the same instance replaces the selected controller.
                    currentController = currentECU.GetController(value);
                    currentController.SetResolved();
                    // A null PROP_TIME_SEG0 marks the cache as unfilled. All thirty static handles
                    // are assigned together in this block, so once TimeSeg0 has been found, later
                    // IDs skip reflection and reuse handles taken from this first controller's
                    // runtime type.
                    if (PROP_TIME_SEG0 == null)
                    {
                        // GetProperty matches a public property by exact, case-sensitive name and
                        // returns null when the runtime type has none. Such a null handle would
                        // then be passed on to the value populator.
                        PROP_TIME_SEG0 = currentController.GetType().
                            GetProperty("TimeSeg0");
                        PROP_TIME_SEG1 = currentController.GetType().
                            GetProperty("TimeSeg1");
                        PROP_SYNC_JUMP_WIDTH = currentController.GetType().
                            GetProperty("SyncJumpWidth");
                        // The key-slot values live on the controller as KeySlotUsage_StartupSync
                        // and KeySlotUsage_Sync, matching the nested STARTUP-SYNC and SYNC
                        // elements.
                        PROP_STARTUP_SYNC = currentController.GetType().
                            GetProperty("KeySlotUsage_StartupSync");
                        PROP_SYNC = currentController.GetType().
                            GetProperty("KeySlotUsage_Sync");
                        PROP_MAX_DYNAMIC_PAYLOAD_LENGTH =
                            currentController.GetType().
                            GetProperty("MaxDynamicPayloadLength");
                        PROP_CLUSTER_DRIFT_DAMPING =
                            currentController.GetType().
                            GetProperty("ClusterDriftDamping");
                        PROP_DECODING_CORRECTION =
                            currentController.GetType().
                            GetProperty("DecodingCorrection");
                        PROP_LISTEN_TIMEOUT = currentController.GetType().
                            GetProperty("ListenTimeout");
                        PROP_MAX_DRIFT = currentController.GetType().
                            GetProperty("MaxDrift");
                        PROP_EXTERN_OFFSET_CORRECTION =
                            currentController.GetType().
                            GetProperty("ExternOffsetCorrection");
                        PROP_EXTERN_RATE_CORRECTION =
                            currentController.GetType().
                            GetProperty("ExternRateCorrection");
                        PROP_LATEST_TX = currentController.GetType().
                            GetProperty("LatestTx");
                        PROP_MICRO_PER_CYCLE =
                            currentController.GetType().
                            GetProperty("MicroPerCycle");
                        PROP_OFFSET_CORRECTION_OUT =
                            currentController.GetType().
                            GetProperty("OffsetCorrectionOut");
                        PROP_RATE_CORRECTION_OUT =
                            currentController.GetType().
                            GetProperty("RateCorrectionOut");
                        PROP_SAMPLES_PER_MICROTICK =
                            currentController.GetType().
                            GetProperty("SamplesPerMicrotick");
                        PROP_DELAY_COMPENSATION_A =
                            currentController.GetType().
                            GetProperty("DelayCompensationA");
                        PROP_DELAY_COMPENSATION_B =
                            currentController.GetType().
                            GetProperty("DelayCompensationB");
                        PROP_WAKE_UP_PATTERN = currentController.GetType().
                            GetProperty("WakeUpPattern");
                        PROP_ALLOW_HALT_DUE_TO_CLOCK =
                            currentController.GetType().
                            GetProperty("AllowHaltDueToClock");
                        PROP_ALLOW_PASSIVE_TO_ACTIVE =
                            currentController.GetType().
                            GetProperty("AllowPassiveToActive");
                        PROP_ACCEPTED_STARTUP_RANGE =
                            currentController.GetType().
                            GetProperty("AcceptedStartupRange");
                        PROP_MACRO_INITIAL_OFFSET_A =
                            currentController.GetType().
                            GetProperty("MacroInitialOffsetA");
                        PROP_MACRO_INITIAL_OFFSET_B =
                            currentController.GetType().
                            GetProperty("MacroInitialOffsetB");
                        PROP_MICRO_INITIAL_OFFSET_A =
                            currentController.GetType().
                            GetProperty("MicroInitialOffsetA");
                        PROP_MICRO_INITIAL_OFFSET_B =
                            currentController.GetType().
                            GetProperty("MicroInitialOffsetB");
                        PROP_SINGLE_SLOT_ENABLED =
                            currentController.GetType().
                            GetProperty("SingleSlotEnabled");
                        PROP_MICROTICK =
                            currentController.GetType().
                            GetProperty("Microtick");
                        PROP_MICRO_PER_MACRO_NOM =
                            currentController.GetType().
                            GetProperty("MicroPerMacroNom");
                    }
                }
                else
                {
                    // Other attributes reach the base only after an ID has selected a controller;
                    // before that they are dropped.
                    if (currentController == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }
    }
}
