/*
 * Fills a TP node of the TP config from a TP-NODE element. The ID attribute must come first: it
 * fetches the node from the config, marks it resolved and fills the static property handles for
 * all instances; before that, every child element yields null. Afterwards, timing and limit
 * elements go to long or string value populators that write through those handles. CONNECTOR-REF
 * and TP-ADDRESS-REF go to reference populators that use the system manager, and SHORT-NAME,
 * LONG-NAME and DESC reach the ObjectPopulator handling.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// Description:    This class is the populator for the TP-NODE.<br/>
    /// </summary>
    internal class TpNodePopulator : ObjectPopulator
    {
        #region Constants

        private const string CONNECTOR_REF = "CONNECTOR-REF";

        private const string CONNECTOR_REFS = "CONNECTOR-REFS";

        private const string STMIN = "STMIN";

        private const string TIMEOUT_AR = "TIMEOUT-AR";

        private const string TIMEOUT_AS = "TIMEOUT-AS";

        private const string TP_ADDRESS_REF = "TP-ADDRESS-REF";


        private const string BUFFER_REQUEST = "BUFFER-REQUEST";

        private const string MAX_AR = "MAX-AR";

        private const string MAX_AS = "MAX-AS";

        private const string MAX_FRIF = "MAX-FRIF";

        private const string TIME_BUFFER = "TIME-BUFFER";

        private const string TIME_FRIF = "TIME-FRIF";

        #endregion

        #region PropertyInfo

        /// <summary>
        /// All TP-NODEs for PDU-TRIGGERINGS:
        /// 
        /// STMIN: Timing-Parameter
        /// This specifies the SEPARATION-TIME in SECONDS, time between two consecutive frames
        /// sent by the receiver specified in this element (for TCP/IP, this is the element STMIN)
        /// 
        /// TIMEOUT-AR: Timing parameter 
        /// this specifies the receptation time of an isignal upon rx
        /// 
        /// TIMEOUT-AS: Timing parameter 
        /// this specifies the sendout time of an isignal upon tx
        /// </summary>
        /// 
        private static PropertyInfo PROP_STMIN = null;

        /// <summary>
        /// Like PROP_STMIN above, these are static and shared by every TpNodePopulator; all nine
        /// stay null until the first TP node is resolved.
        /// </summary>
        private static PropertyInfo PROP_TIMEOUT_AR = null;

        private static PropertyInfo PROP_TIMEOUT_AS = null;

        private static PropertyInfo PROP_BUFFER_REQUEST = null;

        private static PropertyInfo PROP_MAX_AR = null;

        private static PropertyInfo PROP_MAX_AS = null;

        private static PropertyInfo PROP_MAX_FRIF = null;

        private static PropertyInfo PROP_TIME_BUFFER = null;

        private static PropertyInfo PROP_TIME_FRIF = null;

        #endregion

        #region Fields

        /// <summary>
        /// holds the tp-config of the FIBEX
        /// </summary>
        private readonly ITpConfig currentTpConfig;

        /// <summary>
        /// Set by the ID attribute; CurrentObject also returns it, so the name populators of the
        /// base class write into it.
        /// </summary>
        private ITpNode currentTpNode;

        private readonly SystemManager systemManager;

        #endregion

        #region .ctor

        /// <summary>
        /// Only stores the context; the node itself is not known until the ID attribute arrives.
        /// </summary>
        public TpNodePopulator(ITpConfig currentTpConfig,
            SystemManager systemManager)
        {
            this.currentTpConfig = currentTpConfig;
            this.systemManager = systemManager;
        }

        #endregion

        protected override GenTool_CsAsrSystemDesc.FibexModel.INamedElement CurrentObject
        {
            get { return this.currentTpNode; }
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            /***
            * if there is no related fibex object, then it makes no sense to handle any data.
            */
            if (this.currentTpNode == null)
            {
                // This check comes before the base-class routing, so SHORT-NAME, LONG-NAME and
                // DESC are dropped too when they precede the ID; null here differs from the
                // unknown-element populator given to unlisted names.
                return null;
            }

            // STMIN, BUFFER-REQUEST and the MAX values are parsed as long, while TIMEOUT-AR,
            // TIMEOUT-AS, TIME-BUFFER and TIME-FRIF are kept as strings.
            if (element == STMIN)
            {
                return new LongValuePopulator(currentTpNode,
                    PROP_STMIN);
            }

            if (element == TIMEOUT_AR)
            {
                return new StringValuePopulator(currentTpNode,
                    PROP_TIMEOUT_AR);
            }

            if (element == TIMEOUT_AS)
            {
                return new StringValuePopulator(currentTpNode,
                    PROP_TIMEOUT_AS);
            }


            // CONNECTOR-REFS only groups CONNECTOR-REF children, so this populator keeps handling
            // them, and each CONNECTOR-REF then gets its own reference populator on the same node.
            if (element == CONNECTOR_REFS)
            {
                return this;
            }

            if (element == CONNECTOR_REF)
            {
                return new ConnectorRefPopulator(currentTpNode,
                    systemManager);
            }

            if (element == TP_ADDRESS_REF)
            {
                return new TpAddressRefPopulator(currentTpNode,
                    systemManager);
            }

            if (element == BUFFER_REQUEST)
            {
                return new LongValuePopulator(currentTpNode,
                    PROP_BUFFER_REQUEST);
            }

            if (element == MAX_AR)
            {
                return new LongValuePopulator(currentTpNode,
                    PROP_MAX_AR);
            }

            if (element == MAX_AS)
            {
                return new LongValuePopulator(currentTpNode,
                    PROP_MAX_AS);
            }

            if (element == MAX_FRIF)
            {
                return new LongValuePopulator(currentTpNode,
                    PROP_MAX_FRIF);
            }

            if (element == TIME_BUFFER)
            {
                return new StringValuePopulator(currentTpNode,
                    PROP_TIME_BUFFER);
            }

            if (element == TIME_FRIF)
            {
                return new StringValuePopulator(currentTpNode,
                    PROP_TIME_FRIF);
            }

            // Unlisted names go to ObjectPopulator, which handles the name and description
            // elements and otherwise returns an unknown-element populator.
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                /**
                 * Map the ID only to the TP-NODE
                 */
                if (this.attribute == ID)
                {
                    // The node is looked up on the config by the ID text and flagged with
                    // SetResolved; this branch does not pass the ID on to ObjectPopulator.
                    this.currentTpNode = this.currentTpConfig.GetTpNode(value);
                    this.currentTpNode.SetResolved();

                    // PROP_STMIN marks the cache as filled; all nine handles come from the runtime
                    // type of the first node resolved, and if "StMin" is not found the full lookup
                    // repeats at the next ID.
                    if (PROP_STMIN != null)
                    {
                        return;
                    }

                    PROP_STMIN = this.currentTpNode.GetType().GetProperty("StMin");
                    PROP_TIMEOUT_AR = this.currentTpNode.GetType().GetProperty("TimeoutAr");
                    PROP_TIMEOUT_AS = this.currentTpNode.GetType().GetProperty("TimeoutAs");
                    PROP_BUFFER_REQUEST = this.currentTpNode.GetType().GetProperty("BufferRequest");
                    PROP_MAX_AR = this.currentTpNode.GetType().GetProperty("MaxAr");
                    PROP_MAX_AS = this.currentTpNode.GetType().GetProperty("MaxAs");
                    PROP_MAX_FRIF = this.currentTpNode.GetType().GetProperty("MaxFrif");
                    PROP_TIME_BUFFER = this.currentTpNode.GetType().GetProperty("TimeBuffer");
                    PROP_TIME_FRIF = this.currentTpNode.GetType().GetProperty("TimeFrif");
                }

                else
                {
                    /**
                     * if there is no tp-node, then it makes no sense
                     * to try to put in data.
                     */
                    if (currentTpNode == null)
                    { }
                    else
                    {
                        // ObjectPopulator drops OID attributes, and then the DataPopulator
                        // handling ignores xmlns, type and Type.
                        base.AttributeValue = value;
                    }
                }
            }
        }
    }
}
