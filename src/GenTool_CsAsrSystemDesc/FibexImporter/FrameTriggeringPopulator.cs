/*
 * Fills one frame triggering of a channel from its element. The ID attribute selects the
 * triggering through the channel and marks it resolved. Child elements are then handed to
 * dedicated populators that write into that triggering. The TIMINGS container reuses this
 * populator, so its timing children are dispatched by the same method. An ID beginning with
 * "diag_" puts the populator into skip mode, after which the whole subtree is ignored.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class FrameTriggeringPopulator: ElementPopulator
	{
	    private const string ABSOLUTELY_SCHEDULED_TIMING = "ABSOLUTELY-SCHEDULED-TIMING";
	    private const string CYCLIC_TIMING			= "CYCLIC-TIMING";
	    private const string EVENT_CONTROLLED_TIMING	= "EVENT-CONTROLLED-TIMING";
	    private const string FRAME_REF			= "FRAME-REF";
	    private const string IDENTIFIER			= "IDENTIFIER";
	    private const string MANUFACTURER_EXTENSION	= "MANUFACTURER-EXTENSION";
	    private const string REQUEST_CONTROLLED_TIMING	= "REQUEST-CONTROLLED-TIMING";
	    private const string SUB_FRAME_REF		= "SUB-FRAME-REF";
	    private const string TIMINGS			= "TIMINGS";
	    
	    private readonly IChannel currentChannel;
	    /// <summary>
	    /// Null until an ID attribute has resolved a triggering. Children and attributes that
	    /// arrive while it is null are dropped.
	    /// </summary>
	    private IFrameTriggering currentFrameTriggering;
	    private readonly SystemManager systemManager;
	    /// <summary>
	    /// Once set, it stays set for this instance, so nothing further from the element is
	    /// processed.
	    /// </summary>
	    private bool skipElement = false;
	    
	    
	    public FrameTriggeringPopulator( IChannel currentChannel, SystemManager systemManager )
	    {
	        this.currentChannel = currentChannel;
	        this.systemManager = systemManager;
	    }
	    
	    
	    public override DataPopulator GetDataPopulator( string element )
	    {
	        // In skip mode every child, TIMINGS included, gets no populator. Children that arrive
	        // before the ID are also refused.
	        if ( skipElement ) return null;
	        if ( currentFrameTriggering == null ) return null;
	        
	        // Returning this makes the children of TIMINGS come back through this method with the
	        // same triggering.
	        if ( element == TIMINGS ) return this;
	        if ( element == CYCLIC_TIMING ) return new CyclicTimingPopulator( currentFrameTriggering, systemManager );
	        if ( element == EVENT_CONTROLLED_TIMING ) return new EventControlledTimingPopulator( currentFrameTriggering, systemManager );
	        if ( element == REQUEST_CONTROLLED_TIMING ) return new RequestControlledTimingPopulator( currentFrameTriggering );
	        if ( element == ABSOLUTELY_SCHEDULED_TIMING ) return new AbsolutelyScheduledTimingPopulator( currentFrameTriggering );
	        if ( element == IDENTIFIER ) return new IdentifierPopulator( currentFrameTriggering );
	        if ( element == FRAME_REF ) return new FrameRefPopulator( currentFrameTriggering, systemManager );
	        if ( element == SUB_FRAME_REF ) return new SubFrameRefPopulator( currentFrameTriggering, systemManager );
	        // Returning null before the base call ensures that manufacturer extensions never reach
	        // the base class handling.
	        if ( element == MANUFACTURER_EXTENSION ) return null;
	        
	        return base.GetDataPopulator( element );
	    }
	    
	    
	    public override string AttributeValue
	    {
	        set
	        {
	            // The EXSLT attribute is dropped before the ID check, whether or not a triggering
	            // has been selected.
	            if ( attribute == EXSLT ) return;
	        
	            if ( attribute == ID )
	            {
	                // Skip diagnostic frames
	                if ( value.StartsWith( "diag_" ) )
	                {
	                    // Set before any lookup, so currentFrameTriggering stays null. Later
	                    // attributes and children are then dropped as well.
	                    skipElement = true;
	                    return;
	                }
	                
	                // The raw ID text is passed to the channel. SetResolved is called on the
	                // result without a check, so the lookup must return non-null.
	                currentFrameTriggering = currentChannel.GetFrameTriggering( value );
	                currentFrameTriggering.SetResolved();
	                return;
	            }
	            
	            // Any other attribute reaches the base class only after a triggering has been
	            // selected.
	            if ( currentFrameTriggering == null ) return;
	            
	            base.AttributeValue = value;
	        }
	    }
	}
}
