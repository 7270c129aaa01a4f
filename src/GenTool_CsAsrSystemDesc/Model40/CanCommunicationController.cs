/*
 * Represents a CAN communication controller owned by an ECU instance that collects conditional
 * variants. Each call to CreateCanCommunicationControllerVariant makes a new empty variant, stores
 * it and hands it back for the caller to fill.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
  class CanCommunicationController : CommunicationController, ICanCommunicationController
  {
    private readonly List<CanCommunicationControllerConditional> allCanCommunicationControllerVariants = new List<CanCommunicationControllerConditional>();

    public CanCommunicationController(
      EcuInstance parent,
      string package,
      string shortName,
      string desc
      )
      : base(parent, package, shortName, desc)
    {
    }

    /// <summary>
    /// There is no duplicate check, so two calls always give two separate stored variants.
    /// </summary>
    public ICanCommunicationControllerConditional CreateCanCommunicationControllerVariant()
    {
      CanCommunicationControllerConditional retval = new CanCommunicationControllerConditional();
      allCanCommunicationControllerVariants.Add(retval);
      return retval;
    }

    public List<ICanCommunicationControllerConditional> CanCommunicationControllerVariants
    {
      get
      {
        // A fresh list is built on each read, in creation order, so adding to or removing from the
        // returned list leaves the stored variants unchanged.
        List<ICanCommunicationControllerConditional> canCCVariants = new List<ICanCommunicationControllerConditional>();
        foreach (CanCommunicationControllerConditional canCCVariant in allCanCommunicationControllerVariants)
        {
          canCCVariants.Add(canCCVariant);
        }
        return canCCVariants;
      }
    }
  }
}
