/*
 * Turns the text of a signal-state element into an ExecuteConditionSignalState and records it on
 * the trigger passed to the constructor. The state becomes a key of the trigger's
 * SignalStatesAndInstances map, with a null value. Text that matches none of the five spellings is
 * dropped without error.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class ExecuteConditionSignalStatePopulator: PropertyPopulator
	{
	    private const string SIGNAL_STATE__VALUE_CHANGED	= "VALUE_CHANGED";
	    private const string SIGNAL_STATE__VALUE_NOT_CHANGED	= "VALUE_NOT_CHANGED";
	    private const string SIGNAL_STATE__VALUE_DEFAULT	= "VALUE_DEFAULT";
	    private const string SIGNAL_STATE__VALUE_NOT_DEFAULT	= "VALUE_NOT_DEFAULT";
	    private const string SIGNAL_STATE__OTHER		= "OTHER";
	    
	    /// <summary>
	    /// Shared with the code that built this populator. Every recognised state is written into
	    /// this trigger's map.
	    /// </summary>
	    private readonly ExecuteConditionSignalTrigger currentSignalTrigger;
		
		
	    public ExecuteConditionSignalStatePopulator( ExecuteConditionSignalTrigger currentSignalTrigger )
	    {
	        this.currentSignalTrigger = currentSignalTrigger;
	    }
	    
	    
	    public override string ElementValue
	    {
	        set
	        {
	            ExecuteConditionSignalState k;
	            
	            // Comparison is exact and case-sensitive, so lower-case text or text with
	            // surrounding spaces matches no constant and the setter returns early.
	            if ( value == SIGNAL_STATE__VALUE_CHANGED )
	            {
	                k = ExecuteConditionSignalState.ValueChanged;
	            }
	            else if ( value == SIGNAL_STATE__VALUE_NOT_CHANGED )
	            {
	                k = ExecuteConditionSignalState.ValueNotChanged;
	            }
	            else if ( value == SIGNAL_STATE__VALUE_DEFAULT )
	            {
	                k = ExecuteConditionSignalState.ValueDefault;
	            }
	            else if ( value == SIGNAL_STATE__VALUE_NOT_DEFAULT )
	            {
	                k = ExecuteConditionSignalState.ValueNotDefault;
	            }
	            else if ( value == SIGNAL_STATE__OTHER )
	            {
	                k = ExecuteConditionSignalState.Other;
	            }
	            else return;
	            
	            // A state that arrives twice keeps its first entry rather than being added again.
	            if ( currentSignalTrigger.SignalStatesAndInstances.ContainsKey( k ) ) return;
	            
	            // Only the state is known from this element, so its instance slot starts as null.
	            currentSignalTrigger.SignalStatesAndInstances.Add( k, null );
	        }
	    }
	}
}
