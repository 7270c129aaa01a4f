/*
 * Builds a gateway from a root-level element. The ID attribute fetches the gateway from the
 * SystemManager and marks it resolved, after which child elements and further attributes are
 * routed to their own populators or to the base. Until the ID arrives, child elements yield no
 * populator and other attributes are dropped.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents GATEWAY.
  /// </summary>
  internal class GatewayPopulator : RootObjectPopulator
  {
    #region Constants
    const string ECU_REF                  = "ECU-REF";
    const string MANUFACTURER_EXTENSION   = "MANUFACTURER-EXTENSION";
    #endregion
    
    #region Members
    IGateway currentGateway;
    #endregion
    
    #region Constructors
    public GatewayPopulator(SystemManager systemManager) : base(systemManager)
    {
    }
    #endregion
    
    protected override INamedElement CurrentObject
    {
      get
      {
        return currentGateway;
      }
    }
    
    public override DataPopulator GetDataPopulator(string element)
    {
      if(currentGateway == null)
      {
        return null;
      }
      if(element == ECU_REF)
      {
        return new ECURefPopulator(currentGateway, systemManager);
      }
      // Manufacturer extensions get the same null result as an unknown gateway, so no populator is
      // supplied for their content.
      if(element == MANUFACTURER_EXTENSION)
      {
        return null;
      }
      return base.GetDataPopulator(element);
    }
    
    public override string AttributeValue
    {
      set
      {
        // Both final-type attributes are ignored before the gateway check, so they are accepted
        // even when they come ahead of the ID.
        if(attribute == FINAL_TYPE)
        {
          return;
        }
        if(attribute == FINAL_TYPE2)
        {
          return;
        }
        if(attribute == ID)
        {
          // A later ID attribute would replace the current gateway with the one looked up for the
          // new id.
          currentGateway = systemManager.GetGateway(value);
          currentGateway.SetResolved();
          return;
        }
        if(currentGateway == null)
        {
          return;
        }
        base.AttributeValue = value;
      }
    }
  }
}
