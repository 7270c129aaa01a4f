/*
 * Creates a scale constraint on a computation method and fills it from its element. The
 * constructor creates either a physical or an internal constraint. Lower and upper limit children
 * go to IntervalTypePopulator, along with cached reflection handles that say which limit and
 * interval-type properties to write. A VALIDITY attribute is parsed here into a
 * ScaleConstrValidity value.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class ScaleConstrPopulator: ElementPopulator
	{
	    private const string LOWER_LIMIT		= "LOWER-LIMIT";
	    private const string UPPER_LIMIT		= "UPPER-LIMIT";
	    private const string VALIDITY		= "VALIDITY";
	    private const string VALIDITY__VALID	= "VALID";
	    private const string VALIDITY__NOT_VALID	= "NOT-VALID";
	    private const string VALIDITY__NOT_AVAILABLE = "NOT-AVAILABLE";
	    private const string VALIDITY__NOT_DEFINED	= "NOT-DEFINED";
	    private const string VALIDITY__ERROR	= "ERROR";
	    private const string VALIDITY__OTHER	= "OTHER";
	    
	    /// <summary>
	    /// These four handles are static and shared by all instances. They are looked up from the
	    /// runtime type of the first constraint created and reused for every later one, so later
	    /// constraints must be of a type that has the same properties. A property that does not
	    /// exist is cached as null, since GetProperty returns null for it.
	    /// </summary>
	    private static PropertyInfo PROP_LOWER_LIMIT;
	    private static PropertyInfo PROP_LOWER_LIMIT_INTERVAL_TYPE;
	    private static PropertyInfo PROP_UPPER_LIMIT;
	    private static PropertyInfo PROP_UPPER_LIMIT_INTERVAL_TYPE;
	    
	    private readonly IScaleConstr currentScaleConstr;
	    
	    
	    public ScaleConstrPopulator( ICompuMethod currentCompuMethod, bool physConstr )
	    {
	        // The flag chooses the creation method, and the created object is kept for the life of
	        // this populator.
	        currentScaleConstr = physConstr ? currentCompuMethod.CreatePhysConstr() : currentCompuMethod.CreateInternalConstr();
	        
	        // Only the first handle is tested. All four are set in the same block, so they are
	        // filled together on the first construction.
	        if ( PROP_LOWER_LIMIT == null )
	        {
	            PROP_LOWER_LIMIT = currentScaleConstr.GetType().GetProperty( "LowerLimit" );
	            PROP_LOWER_LIMIT_INTERVAL_TYPE = currentScaleConstr.GetType().GetProperty( "LowerLimitIntervalType" );
	            PROP_UPPER_LIMIT = currentScaleConstr.GetType().GetProperty( "UpperLimit" );
	            PROP_UPPER_LIMIT_INTERVAL_TYPE = currentScaleConstr.GetType().GetProperty( "UpperLimitIntervalType" );
	        }
	    }
	    
	    
	    public override DataPopulator GetDataPopulator( string element )
	    {
	        // If the create call returned null, every child element is ignored.
	        if ( currentScaleConstr == null ) return null;
	        
	        // Both limits use the same populator class. The PropertyInfo pair decides whether it
	        // writes LowerLimit and LowerLimitIntervalType or the upper pair.
	        if ( element == LOWER_LIMIT ) return new IntervalTypePopulator( currentScaleConstr, PROP_LOWER_LIMIT, PROP_LOWER_LIMIT_INTERVAL_TYPE );
	        if ( element == UPPER_LIMIT ) return new IntervalTypePopulator( currentScaleConstr, PROP_UPPER_LIMIT, PROP_UPPER_LIMIT_INTERVAL_TYPE );
	        
	        return base.GetDataPopulator( element );
	    }
	    
	    
	    public override string AttributeValue
	    {
	        set
	        {
	            if ( currentScaleConstr == null ) return;
	            
	            if ( attribute == VALIDITY )
	            {
	                // Matching is exact and case-sensitive. Unrecognised validity text leaves
	                // Validity unchanged.
	                if ( value == VALIDITY__VALID ) currentScaleConstr.Validity = ScaleConstrValidity.Valid;
	                else if ( value == VALIDITY__NOT_VALID ) currentScaleConstr.Validity = ScaleConstrValidity.NotValid;
	                else if ( value == VALIDITY__NOT_AVAILABLE ) currentScaleConstr.Validity = ScaleConstrValidity.NotAvailable;
	                else if ( value == VALIDITY__NOT_DEFINED ) currentScaleConstr.Validity = ScaleConstrValidity.NotDefined;
	                else if ( value == VALIDITY__ERROR ) currentScaleConstr.Validity = ScaleConstrValidity.Error;
	                else if ( value == VALIDITY__OTHER ) currentScaleConstr.Validity = ScaleConstrValidity.Other;
	                // Returns for any VALIDITY value, recognised or not, so the attribute never
	                // reaches the base class.
	                return;
	            }
	            
	            // Every attribute other than VALIDITY goes to the base class.
	            base.AttributeValue = value;
	        }
	    }
	}
}
