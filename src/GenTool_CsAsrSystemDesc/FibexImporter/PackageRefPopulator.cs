/*
 * Resolves a package reference attribute through the SystemManager. The package becomes either the
 * parent of a package or the package of a service interface, depending on the constructor used;
 * other attributes go to the base.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents a reference to a PACKAGE.
  /// </summary>
  internal class PackageRefPopulator : PropertyPopulator
  {
    #region Members
    readonly IPackage currentPackage;
    readonly IServiceInterface currentServiceInterface;
    readonly SystemManager systemManager;
    #endregion
    
    #region Constructors
    public PackageRefPopulator(IPackage currentPackage, SystemManager systemManager)
    {
      this.currentPackage = currentPackage;
      this.systemManager = systemManager;
    }

    public PackageRefPopulator(IServiceInterface currentServiceInterface, SystemManager systemManager)
    {
      this.currentServiceInterface = currentServiceInterface;
      this.systemManager = systemManager;
    }
    #endregion
    
    public override string AttributeValue
    {
      set
      {
        // Each instance has only one non-null target, so only one branch runs and GetPackage is
        // called once per reference.
        if(attribute == ID_REF)
        {
          if(currentPackage != null)
          {
            currentPackage.ParentPackage = systemManager.GetPackage(value);
          }
          if(currentServiceInterface != null)
          {
            currentServiceInterface.Package = systemManager.GetPackage(value);
          }
          return;
        }
        base.AttributeValue = value;
      }
    }
  }
}
