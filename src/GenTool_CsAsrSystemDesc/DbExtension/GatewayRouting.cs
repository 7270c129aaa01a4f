/*
 * Collects a gateway's routing records in five separate lists: PDU router message routings, COM
 * message routings, COM signal routings, and TP high-level and low-level routings. Every kind has
 * a Create method that builds an empty record, appends it and returns it through its interface.
 * Every kind also has a property that returns a new list copy in creation order. Populators such
 * as ComMessageRoutingPopulator and TpLowLevelRoutingPopulator call Create once, in their
 * constructor, and then fill the returned object.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
	class GatewayRouting : IGatewayRouting
    {
	    #region --- publics ---

        /// <summary>
        /// Appends before returning, so the routing is kept even if the caller sets nothing on it.
        /// </summary>
        public IPduRMessageRouting CreatePduRMessageRouting()
        {
            PduRMessageRouting pduRMessageRouting = new PduRMessageRouting();
            this.allPduRMessageRoutings.Add(pduRMessageRouting);
            return pduRMessageRouting;
        }

        /// <summary>
        /// Returns a fresh list each time, so callers cannot add or remove routings through it. The
        /// routing objects inside are shared, not copied.
        /// </summary>
        public List<IPduRMessageRouting> PduRMessageRoutings
        { 
            get 
            { 
                List<IPduRMessageRouting> pduRMessageRoutings = new List<IPduRMessageRouting>();
                foreach (PduRMessageRouting pduRMessageRouting in this.allPduRMessageRoutings)
                {
                    pduRMessageRoutings.Add(pduRMessageRouting);    
                }
                return pduRMessageRoutings;
            }
        }

        /// <summary>
        /// Same create-and-register pattern as above. Two calls give two distinct routings, listed
        /// in that order.
        /// </summary>
        public IComMessageRouting CreateComMessageRouting()
        {
            ComMessageRouting comMessageRouting = new ComMessageRouting();
            this.allComMessageRoutings.Add(comMessageRouting);

            return comMessageRouting;
        }

        /// <summary>
        /// Copy in creation order; an empty list, not null, when nothing was created.
        /// </summary>
        public List<IComMessageRouting> ComMessageRoutings
        {
            get
            {
                List<IComMessageRouting> comMessageRoutings = new List<IComMessageRouting>();
                foreach (ComMessageRouting comMessageRouting in this.allComMessageRoutings)
                {
                    comMessageRoutings.Add(comMessageRouting);
                }

                return comMessageRoutings;
            }
        }

	    /// <summary>
	    /// Creates and registers a COM signal routing; nothing checks for duplicates.
	    /// </summary>
	    public IComSignalRouting CreateComSignalRouting()
		{
			ComSignalRouting comSignalRouting = new ComSignalRouting();
			this.allComSignalRoutings.Add(comSignalRouting);
			return comSignalRouting;
		}

	    /// <summary>
	    /// Copy of the signal routings, following the same rules as the other list properties.
	    /// </summary>
	    public List<IComSignalRouting> ComSignalRoutings
		{ 
			get 
			{ 
				List<IComSignalRouting> comSignalRoutings = new List<IComSignalRouting>();
				foreach (ComSignalRouting comSignalRouting in this.allComSignalRoutings)
				{
					comSignalRoutings.Add(comSignalRouting);	
				}
				return comSignalRoutings;
			}
		}

        /// <summary>
        /// Creates and registers a TP high-level routing, which LinTpConnectionRefPopulator later
        /// fills with source and target LIN TP connections.
        /// </summary>
        public ITpHighLevelRouting CreateTpHighLevelRouting()
		{
			TpHighLevelRouting tpHighLevelRouting = new TpHighLevelRouting();
			this.allTpHighLevelRoutings.Add(tpHighLevelRouting);
			return tpHighLevelRouting;
		}

        /// <summary>
        /// Fresh copy of the high-level routings in creation order.
        /// </summary>
        public List<ITpHighLevelRouting> TpHighLevelRoutings
		{ 
			get 
			{ 
				List<ITpHighLevelRouting> tpHighLevelRoutings = new List<ITpHighLevelRouting>();
				foreach (TpHighLevelRouting tpHighLevelRouting in this.allTpHighLevelRoutings)
				{
					tpHighLevelRoutings.Add(tpHighLevelRouting);	
				}
				return tpHighLevelRoutings;
			}
		}

        /// <summary>
        /// Creates and registers a TP low-level routing, as done by TpLowLevelRoutingPopulator's
        /// constructor.
        /// </summary>
        public ITpLowLevelRouting CreateTpLowLevelRouting()
		{
			TpLowLevelRouting tpLowLevelRouting = new TpLowLevelRouting();
			this.allTpLowLevelRoutings.Add(tpLowLevelRouting);           
			return tpLowLevelRouting;
		}

        /// <summary>
        /// Fresh copy of the low-level routings in creation order.
        /// </summary>
        public List<ITpLowLevelRouting> TpLowLevelRoutings
		{ 
			get 
			{ 
				List<ITpLowLevelRouting> tpLowLevelRoutings = new List<ITpLowLevelRouting>();
                foreach (TpLowLevelRouting tpLowLevelRouting in this.allTpLowLevelRoutings)
				{
					tpLowLevelRoutings.Add(tpLowLevelRouting);	
				}
				return tpLowLevelRoutings;
			}
		}	

		#endregion

		#region --- privates ---

        /// <summary>
        /// Concrete-typed lists written only by the Create methods. They are never replaced, so all
        /// copies come from the same storage.
        /// </summary>
        private readonly List<PduRMessageRouting> allPduRMessageRoutings = new List<PduRMessageRouting>();
        private readonly List<ComMessageRouting> allComMessageRoutings = new List<ComMessageRouting>();
        private readonly List<ComSignalRouting> allComSignalRoutings = new List<ComSignalRouting>();
        private readonly List<TpHighLevelRouting> allTpHighLevelRoutings = new List<TpHighLevelRouting>();
        private readonly List<TpLowLevelRouting> allTpLowLevelRoutings = new List<TpLowLevelRouting>();

		#endregion

	}
}
