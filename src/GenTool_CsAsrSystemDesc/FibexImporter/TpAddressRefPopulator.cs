/*
 * Handles a TP address reference for either an ECU or a TP node, depending on which constructor
 * was used. The reference and its ADDRESSING attribute can arrive in either order. Each is kept in
 * a field, and for an ECU, whichever arrives second adds the pair to DiagnosticAddresses30. For a
 * node, the address and the addressing are each set as soon as they arrive.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class TpAddressRefPopulator: PropertyPopulator
	{
	    private const string ADDRESSING		= "ADDRESSING";
	    private const string ADDRESSING__PHYSICAL	= "PHYSICAL";
	    private const string ADDRESSING__FUNCTIONAL	= "FUNCTIONAL";
	    private const string ADDRESSING__TESTER	= "TESTER";
	    private const string ADDRESSING__OTHER	= "OTHER";
	    
	    private readonly IECU currentECU;
	    private readonly ITpNode currentTpNode;
	    private readonly SystemManager systemManager;
	    
	    /// <summary>
	    /// Stays null until ID_REF is seen. It is checked in the ADDRESSING branch to tell whether
	    /// the pair is complete.
	    /// </summary>
	    private ITpAddress tpAddress;
	    /// <summary>
	    /// Nullable so the code can tell that no recognised ADDRESSING value has been seen yet.
	    /// </summary>
	    private AddressingType? addressing;
	    
	    
	    /// <summary>
	    /// Each constructor sets only one of currentECU and currentTpNode, so only one target
	    /// branch can run.
	    /// </summary>
	    public TpAddressRefPopulator( IECU currentECU, SystemManager systemManager )
	    {
	        this.currentECU = currentECU;
	        this.systemManager = systemManager;
	    }
	    
	    
	    public TpAddressRefPopulator( ITpNode currentTpNode, SystemManager systemManager )
	    {
	        this.currentTpNode = currentTpNode;
	        this.systemManager = systemManager;
	    }
	    
	    
	    public override string AttributeValue
	    {
	        set
	        {
	            if ( attribute == ID_REF )
	            {
	                tpAddress = systemManager.GetTpAddress( value );
	                
	                // Example: ADDRESSING "PHYSICAL" arrives first and is stored, and nothing is
	                // added because tpAddress is still null. When ID_REF then arrives, the pair
	                // (address, Physical) is added here.
	                if ( currentECU != null && addressing != null )
	                {
	                    // An address that is already a key keeps its first addressing type, and a
	                    // repeat does not overwrite it.
	                    if ( currentECU.DiagnosticAddresses30.ContainsKey( tpAddress ) ) return;
	                    currentECU.DiagnosticAddresses30.Add( tpAddress, addressing.Value );
	                }
	                
	                if ( currentTpNode != null )
	                {
	                    currentTpNode.TpAddress = tpAddress;
	                }
	                return;
	            }
	            
	            if ( attribute == ADDRESSING )
	            {
	                // Unrecognised addressing text returns before anything is stored, so
	                // addressing keeps its earlier value and no ECU entry is made.
	                if ( value == ADDRESSING__PHYSICAL ) addressing = AddressingType.Physical;
	                else if ( value == ADDRESSING__FUNCTIONAL ) addressing = AddressingType.Functional;
	                else if ( value == ADDRESSING__TESTER ) addressing = AddressingType.Tester;
	                else if ( value == ADDRESSING__OTHER ) addressing = AddressingType.Other;
	                else return;
	                
	                // This is the mirror of the ID_REF case: the entry is added here when the
	                // address arrived first.
	                if ( currentECU != null && tpAddress != null )
	                {
	                    if ( currentECU.DiagnosticAddresses30.ContainsKey( tpAddress ) ) return;
	                    currentECU.DiagnosticAddresses30.Add( tpAddress, addressing.Value );
	                }
	                
	                if ( currentTpNode != null )
	                {
	                    currentTpNode.Addressing = addressing;
	                }
	                return;
	            }
	            
	            base.AttributeValue = value;
	        }
	    }
	}
}
