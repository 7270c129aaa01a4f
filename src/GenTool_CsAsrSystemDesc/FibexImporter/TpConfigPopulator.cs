/*
 * Top-level populator for a TP configuration. The ID attribute fetches the configuration from the
 * system manager and marks it resolved. Each container element (TP-ADDRESSES, TP-CHANNELS,
 * TP-NODES, TP-ECUS) reuses this populator, so its individual children are dispatched to dedicated
 * populators bound to the same configuration. CurrentObject exposes the configuration to the base
 * class.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class TpConfigPopulator: RootObjectPopulator
	{
	    private const string TP_ADDRESS		= "TP-ADDRESS";
	    private const string TP_ADDRESSES		= "TP-ADDRESSES";
	    private const string TP_CHANNEL		= "TP-CHANNEL";
	    private const string TP_CHANNELS		= "TP-CHANNELS";
	    private const string TP_ECU			= "TP-ECU";
	    private const string TP_ECUS		= "TP-ECUS";
	    private const string TP_NODE		= "TP-NODE";
	    private const string TP_NODES		= "TP-NODES";
	    
	    /// <summary>
	    /// Null until the ID attribute has been handled, and until then every child is refused.
	    /// </summary>
	    private ITpConfig currentTpConfig;
	    
	    
	    public TpConfigPopulator( SystemManager systemManager ): base( systemManager ) {}
	    
	    
	    protected override INamedElement CurrentObject
	    {
	        get { return currentTpConfig; }
	    }
	    
	    
	    public override DataPopulator GetDataPopulator( string element )
	    {
	        if ( currentTpConfig == null ) return null;
	        
	        // Returning this makes the children of the container come back through this method.
	        if ( element == TP_ADDRESSES ) return this;
	        if ( element == TP_ADDRESS ) return new TpAddressPopulator( currentTpConfig );
	        if ( element == TP_CHANNELS ) return this;
	        if ( element == TP_CHANNEL ) return new TpChannelPopulator( currentTpConfig, systemManager );
	        if ( element == TP_NODES ) return this;
	        if ( element == TP_NODE ) return new TpNodePopulator( currentTpConfig, systemManager );
	        if ( element == TP_ECUS ) return this;
	        if ( element == TP_ECU ) return new TpEcuPopulator( currentTpConfig, systemManager );
	        
	        return base.GetDataPopulator( element );
	    }
	    
	    
	    public override string AttributeValue
	    {
	        set
	        {
	            // Both final-type attributes are discarded, even before an ID is known.
	            if ( attribute == FINAL_TYPE ) return;
	            if ( attribute == FINAL_TYPE2 ) return;
	            
	            if ( attribute == ID )
	            {
	                // The result is used without a check, so GetTpConfig must return non-null for
	                // the given ID.
	                currentTpConfig = systemManager.GetTpConfig( value );
	                currentTpConfig.SetResolved();
	                return;
	            }
	            
	            // Other attributes that arrive before the ID are dropped. After it, they go to the
	            // base class.
	            if ( currentTpConfig == null ) return;
	            
	            base.AttributeValue = value;
	        }
	    }
	}
}
