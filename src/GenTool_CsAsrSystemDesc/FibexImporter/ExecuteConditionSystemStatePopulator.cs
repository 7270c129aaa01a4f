/*
 * Turns the text of a system-state element into one of sixteen ExecuteConditionSystemState values
 * and adds it to the SystemStates collection of the trigger given to the constructor. The setter
 * runs a chain of exact string comparisons. Text that matches none of them returns without
 * touching the trigger. A state already in the collection is not added a second time, so each
 * recognised state appears there at most once.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class ExecuteConditionSystemStatePopulator: PropertyPopulator
	{
	    /// <summary>
	    /// Each spelling is compared whole and case-sensitively against the element text. Each
	    /// ON/OFF pair maps to two separate enum members, not to one member plus a flag.
	    /// </summary>
	    private const string SYSTEM_STATE__CHANNEL_ACTIVE_ON	= "CHANNEL_ACTIVE_ON";
	    private const string SYSTEM_STATE__CHANNEL_ACTIVE_OFF	= "CHANNEL_ACTIVE_OFF";
	    private const string SYSTEM_STATE__CLAMP_15_ON		= "CLAMP_15_ON";
	    private const string SYSTEM_STATE__CLAMP_15_OFF		= "CLAMP_15_OFF";
	    private const string SYSTEM_STATE__CLAMP_30_ON		= "CLAMP_30_ON";
	    private const string SYSTEM_STATE__CLAMP_30_OFF		= "CLAMP_30_OFF";
	    private const string SYSTEM_STATE__CLAMP_87_ON		= "CLAMP_87_ON";
	    private const string SYSTEM_STATE__CLAMP_87_OFF		= "CLAMP_87_OFF";
	    private const string SYSTEM_STATE__CLAMP_RADIO_ON		= "CLAMP_RADIO_ON";
	    private const string SYSTEM_STATE__CLAMP_RADIO_OFF		= "CLAMP_RADIO_OFF";
	    private const string SYSTEM_STATE__KEY_PRESSED		= "KEY_PRESSED";
	    private const string SYSTEM_STATE__KEY_RELEASED		= "KEY_RELEASED";
	    private const string SYSTEM_STATE__NO_OTHER_TRIGGERING_RUNNING	= "NO_OTHER_TRIGGERING_RUNNING";
	    private const string SYSTEM_STATE__OTHER_TRIGGERING_RUNNING	= "OTHER_TRIGGERING_RUNNING";
	    private const string SYSTEM_STATE__NONE			= "NONE";
	    private const string SYSTEM_STATE__OTHER			= "OTHER";
	    
	    /// <summary>
	    /// Must be non-null, because it is dereferenced without a check as soon as a state is
	    /// recognised.
	    /// </summary>
	    private readonly ExecuteConditionSystemTrigger currentSystemTrigger;
		
		
	    public ExecuteConditionSystemStatePopulator( ExecuteConditionSystemTrigger currentSystemTrigger )
	    {
	        this.currentSystemTrigger = currentSystemTrigger;
	    }
	    
	    
	    /// <summary>
	    /// Receives the element's text content. The value is only matched here and is never stored
	    /// on this populator.
	    /// </summary>
	    public override string ElementValue
	    {
	        set
	        {
	            ExecuteConditionSystemState m;
	            
	            // Tests run in order and the first match wins. No two constants are equal, so the
	            // order does not change the result.
	            if ( value == SYSTEM_STATE__CHANNEL_ACTIVE_ON )
	            {
	                m = ExecuteConditionSystemState.ChannelActiveOn;
	            }
	            else if ( value == SYSTEM_STATE__CHANNEL_ACTIVE_OFF )
	            {
	                m = ExecuteConditionSystemState.ChannelActiveOff;
	            }
	            else if ( value == SYSTEM_STATE__CLAMP_15_ON )
	            {
	                m = ExecuteConditionSystemState.Clamp15On;
	            }
	            else if ( value == SYSTEM_STATE__CLAMP_15_OFF )
	            {
	                m = ExecuteConditionSystemState.Clamp15Off;
	            }
	            else if ( value == SYSTEM_STATE__CLAMP_30_ON )
	            {
	                m = ExecuteConditionSystemState.Clamp30On;
	            }
	            else if ( value == SYSTEM_STATE__CLAMP_30_OFF )
	            {
	                m= ExecuteConditionSystemState.Clamp30Off;
	            }
	            else if ( value == SYSTEM_STATE__CLAMP_87_ON )
	            {
	                m = ExecuteConditionSystemState.Clamp87On;
	            }
	            else if ( value == SYSTEM_STATE__CLAMP_87_OFF )
	            {
	                m = ExecuteConditionSystemState.Clamp87Off;
	            }
	            else if ( value == SYSTEM_STATE__CLAMP_RADIO_ON )
	            {
	                m = ExecuteConditionSystemState.ClampRadioOn;
	            }
	            else if ( value == SYSTEM_STATE__CLAMP_RADIO_OFF )
	            {
	                m = ExecuteConditionSystemState.ClampRadioOff;
	            }
	            else if ( value == SYSTEM_STATE__KEY_PRESSED )
	            {
	                m = ExecuteConditionSystemState.KeyPressed;
	            }
	            else if ( value == SYSTEM_STATE__KEY_RELEASED )
	            {
	                m = ExecuteConditionSystemState.KeyReleased;
	            }
	            else if ( value == SYSTEM_STATE__NO_OTHER_TRIGGERING_RUNNING )
	            {
	                m = ExecuteConditionSystemState.NoOtherTriggeringRunning;
	            }
	            else if ( value == SYSTEM_STATE__OTHER_TRIGGERING_RUNNING )
	            {
	                m = ExecuteConditionSystemState.OtherTriggeringRunning;
	            }
	            else if ( value == SYSTEM_STATE__NONE )
	            {
	                // NONE maps to its own member and is stored like any other state, so None can
	                // sit in the collection alongside real states.
	                m = ExecuteConditionSystemState.None;
	            }
	            else if ( value == SYSTEM_STATE__OTHER )
	            {
	                // OTHER is the last recognised spelling. Any other text returns before the
	                // collection is reached.
	                m = ExecuteConditionSystemState.Other;
	            }
	            else return;
	            
	            // For example, CLAMP_15_ON arriving twice leaves a single Clamp15On entry, because
	            // the second arrival returns here.
	            if ( currentSystemTrigger.SystemStates.Contains( m ) ) return;
	            
	            currentSystemTrigger.SystemStates.Add( m );
	        }
	    }
	}
}
