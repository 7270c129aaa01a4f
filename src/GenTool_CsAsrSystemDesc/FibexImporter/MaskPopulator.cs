/*
 * Parses a string of binary digits into the Mask of a computation scale. The string is read
 * most-significant digit first.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class MaskPopulator: PropertyPopulator
	{
	    private readonly ICompuScale currentCompuScale;
	    
	    
	    public MaskPopulator( ICompuScale currentCompuScale )
	    {
	        this.currentCompuScale = currentCompuScale;
	    }
	    
	    
	    public override string ElementValue
	    {
	        set
	        {
        	    long mask = 0;
        	    // For example, "101" gives 1, then 2, then 5. Any character other than 0 or 1,
        	    // including a space, returns without setting Mask. Strings longer than 63 digits
        	    // overflow long.
        	    foreach ( char c in value )
        	    {
        	        if ( c == '0' ) mask = 2 * mask;
        	        else if ( c == '1' ) mask = 2 * mask + 1;
        	        else return;
        	    }
        	    
        	    currentCompuScale.Mask = mask;
	        }
	    }
	}
}
