/*
 * Fills one switched PDU instance of a dynamic part. The ID attribute fetches the instance from
 * the dynamic part and marks it resolved. PDU-REF is then delegated to a reference populator.
 * SWITCH-CODE goes to a long-value populator that writes through a reflected SwitchCode property.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class SwitchedPduInstancePopulator: ElementPopulator
	{
	    private const string PDU_REF		= "PDU-REF";
	    private const string SWITCH_CODE		= "SWITCH-CODE";
	    
	    /// <summary>
	    /// A static cache filled from the runtime type of the first instance resolved, then reused
	    /// by all instances.
	    /// </summary>
	    private static PropertyInfo PROP_SWITCH_CODE;
	    
	    private readonly IDynamicPart currentDynamicPart;
	    private ISwitchedPduInstance currentSwitchedPduInstance;
	    private readonly SystemManager systemManager;
	    
	    
	    public SwitchedPduInstancePopulator( IDynamicPart currentDynamicPart, SystemManager systemManager )
	    {
	        this.currentDynamicPart = currentDynamicPart;
	        this.systemManager = systemManager;
	    }
	    
	    
	    public override DataPopulator GetDataPopulator( string element )
	    {
	        // Children are refused until an ID has resolved an instance. This also means
	        // PROP_SWITCH_CODE has been looked up before SWITCH-CODE is handled.
	        if ( currentSwitchedPduInstance == null ) return null;
	        
	        if ( element == PDU_REF ) return new PduRefPopulator( currentSwitchedPduInstance, systemManager );
	        if ( element == SWITCH_CODE ) return new LongValuePopulator( currentSwitchedPduInstance, PROP_SWITCH_CODE );
	        
	        return base.GetDataPopulator( element );
	    }
	    
	    
	    public override string AttributeValue
	    {
	        set
	        {
	            if ( attribute == ID )
	            {
	                // The result is used without a check, so the lookup must return non-null.
	                currentSwitchedPduInstance = currentDynamicPart.GetSwitchedPduInstance( value );
	                currentSwitchedPduInstance.SetResolved();
	                if ( PROP_SWITCH_CODE == null )
	                    PROP_SWITCH_CODE = currentSwitchedPduInstance.GetType().GetProperty( "SwitchCode" );
	                return;
	            }
	            
	            // Attributes that arrive before the ID are dropped. After it, they go to the base
	            // class.
	            if ( currentSwitchedPduInstance == null ) return;
	            
	            base.AttributeValue = value;
	        }
	    }
	}
}
