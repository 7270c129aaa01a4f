/*
 * Reads the signal-type element of a signal into the ISignalType object that the signal returns. A
 * TYPE child routes back to this populator, so its text lands in ElementValue, where one of five
 * spellings sets Type. METHOD and ATTRIBUTES children are ignored.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class SignalTypePopulator: ElementPopulator
	{
	    private const string ATTRIBUTES		= "ATTRIBUTES";
	    private const string METHOD			= "METHOD";
	    private const string TYPE			= "TYPE";
	    private const string TYPE__ALIVE_COUNTER	= "ALIVE-COUNTER";
	    private const string TYPE__CHECKSUM		= "CHECKSUM";
	    private const string TYPE__OTHER		= "OTHER";
	    private const string TYPE__RESPONSE_ERROR	= "RESPONSE-ERROR";
	    private const string TYPE__REQUEST		= "REQUEST";
	    
	    private readonly ISignalType currentSignalType;
	    
	    
	    public SignalTypePopulator( ISignal currentSignal )
	    {
	        // Fetched once at construction. If GetSignalType returns null, every child element is
	        // refused.
	        currentSignalType = currentSignal.GetSignalType();
	    }
	    
	    
	    public override DataPopulator GetDataPopulator( string element )
	    {
	        if ( currentSignalType == null ) return null;
	        
	        // Returning this makes the TYPE text arrive at the ElementValue setter below.
	        if ( element == TYPE ) return this;
	        // Returning null before the base fallback drops these children.
	        if ( element == METHOD ) return null;
	        if ( element == ATTRIBUTES ) return null;
	        
	        return base.GetDataPopulator( element );
	    }
	    
	    
	    public override string ElementValue
	    {
	        set
	        {
	            // Spellings are compared whole and case-sensitively. The first match assigns Type
	            // and returns.
	            if ( value == TYPE__RESPONSE_ERROR )
	            {
	                currentSignalType.Type = SignalTypeType.ResponseError;
	                return;
	            }
	            if ( value == TYPE__REQUEST )
	            {
	                currentSignalType.Type = SignalTypeType.Request;
	                return;
	            }
	            if ( value == TYPE__ALIVE_COUNTER )
	            {
	                currentSignalType.Type = SignalTypeType.AliveCounter;
	                return;
	            }
	            if ( value == TYPE__CHECKSUM )
	            {
	                currentSignalType.Type = SignalTypeType.Checksum;
	                return;
	            }
	            // Text that passes every test without a match leaves Type unchanged.
	            if ( value == TYPE__OTHER )
	            {
	                currentSignalType.Type = SignalTypeType.Other;
	                return;
	            }
	        }
	    }
	}
}
