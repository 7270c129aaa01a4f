/*
 * Holds a communication connector port with its parent connector and direction, both fixed at
 * construction. ECU registration is delegated to its own Extractable, which has no dependents, so
 * registering an ECU here records it only on this port.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
  class CommConnectorPort : Identifiable, ICommConnectorPort
  {
    private readonly Extractable extractable;
    private readonly CommunicationConnector parent;
    private readonly CommunicationDirection direction;

    public CommConnectorPort(
      CommunicationConnector parent, 
      string package, 
      string shortName, 
      string desc, 
      CommunicationDirection direction
      ) : base(package, shortName, desc)
    {
      extractable = new Extractable();

      this.parent = parent;
      this.direction = direction;
    }

    public void RegisterEcu(IEcuInstance ecuInstance)
    {
      extractable.RegisterEcu(ecuInstance);
    }

    public List<IEcuInstance> RegisteredEcus
    {
      // This returns the Extractable's own list rather than a copy.
      get { return extractable.RegisteredEcus; }
    }

    public ICommunicationConnector Parent
    {
      get { return parent; }
    }

    public CommunicationDirection Direction
    {
      get { return direction; }
    }


  }
}
