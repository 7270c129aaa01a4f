/*
 * Adds a long name to the element given to the constructor, tagged with the language taken from
 * the lang attribute.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class LongNamePopulator: PropertyPopulator
	{
	    private const string LANG = "lang";
	    
	    private readonly INamedElement currentObject;
	    /// <summary>
	    /// Keeps its initial value unless a lang attribute is set before the text arrives. The text
	    /// is added with whatever lang holds at that moment.
	    /// </summary>
	    private string lang = "";
	    
	    public LongNamePopulator( INamedElement currentObject )
	    {
	        this.currentObject = currentObject;
	    }
	    
	    public override string AttributeValue
	    {
	        set
	        {
	            if ( attribute == LANG ) lang = value;
	            else base.AttributeValue = value;
	        }
	    }
	    
	    public override string ElementValue
	    {
	        set
	        {
	            currentObject.AddLongName( lang, value );
	        }
	    }
	}
}
