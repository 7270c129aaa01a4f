/*
 * Resolves an ID_REF attribute to a TP address through the system manager and stores it as the
 * ECU's ResponseAddress30, replacing any earlier value.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class TpAddressRefBasetypePopulator: PropertyPopulator
	{
	    private readonly IECU currentECU;
	    private readonly SystemManager systemManager;
	    
	    public TpAddressRefBasetypePopulator( IECU currentECU, SystemManager systemManager )
	    {
	        this.currentECU = currentECU;
	        this.systemManager = systemManager;
	    }
	    
	    public override string AttributeValue
	    {
	        set
	        {
	            if ( attribute == ID_REF )
	            {
	                // With no ECU the reference is not looked up at all. The attribute still stops
	                // here instead of reaching the base class.
	                if ( currentECU != null ) currentECU.ResponseAddress30 = systemManager.GetTpAddress( value );
	                return;
	            }
	            
	            base.AttributeValue = value;
	        }
	    }
	}
}
