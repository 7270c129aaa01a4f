/*
 * Holds one application endpoint of a connector: its optional TCP and UDP port numbers, its
 * network endpoint, and the provided and consumed service instances attached to it, each kept once
 * per id. Provided instances come from the shared SystemManager and are then bound to this
 * endpoint by setting their Parent. Consumed instances are constructed here with this endpoint as
 * owner. The list properties return fresh copies, so callers can iterate them while later Get
 * calls add entries.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class ApplicationEndpoint : Element, IApplicationEndpoint {
    private readonly SystemManager systemManager;
    private Connector parent;
    private INetworkEndpoint networkEndpoint = null;
    private long? tcpPortNumber = null;
    private long? udpPortNumber = null;
    /// <summary>
    /// Keyed by id, and filled only through GetProvidedServiceInstance.
    /// </summary>
    private readonly Dictionary<string, IProvidedServiceInstance> allProvidedServiceInstances = new Dictionary<string, IProvidedServiceInstance>();
    private readonly Dictionary<string, ConsumedServiceInstance> allConsumedServiceInstances = new Dictionary<string, ConsumedServiceInstance>();

    public ApplicationEndpoint(SystemManager systemManager, Connector parent, string id) : base(id) {
      this.systemManager = systemManager;
      this.parent = parent;
    }

    // BEGIN IApplicationEndpoint
    public IConnector Parent {
      get {
        return parent;
      }
    }

    public long? TcpPortNumber {
      get {
        return tcpPortNumber;
      }

      set {
        tcpPortNumber = value;
      }
    }

    public long? UdpPortNumber {
      get {
        return udpPortNumber;
      }

      set {
        udpPortNumber = value;
      }
    }

    public INetworkEndpoint NetworkEndpoint {
      get {
        return networkEndpoint;
      }

      set {
        networkEndpoint = value;
      }
    }

    public IProvidedServiceInstance GetProvidedServiceInstance(string id) {
      IProvidedServiceInstance result;
      if (allProvidedServiceInstances.TryGetValue(id, out result)) {
        return result;
      }

      // On a miss the SystemManager supplies the instance and its Parent is overwritten with this
      // endpoint. A later call with the same id returns the cached object without asking the
      // SystemManager again.
      result = systemManager.GetProvidedServiceInstance(id);
      result.Parent = this;
      allProvidedServiceInstances.Add(id, result);
      return result;
    }

    /// <summary>
    /// Builds a new list on each read. Its order follows dictionary enumeration, which the
    /// Dictionary type does not promise to be insertion order.
    /// </summary>
    public List<IProvidedServiceInstance> ProvidedServiceInstances {
      get {
        var result = new List<IProvidedServiceInstance>();
        foreach (var v in allProvidedServiceInstances) {
          result.Add(v.Value);
        }
        return result;
      }
    }

    public IConsumedServiceInstance GetConsumedServiceInstance(string id) {
      ConsumedServiceInstance result;
      if (allConsumedServiceInstances.TryGetValue(id, out result)) {
        return result;
      }

      // A consumed instance is constructed here and kept per endpoint, so asking two endpoints for
      // the same id gives two distinct objects.
      result = new ConsumedServiceInstance(systemManager, this, id);
      allConsumedServiceInstances.Add(id, result);
      return result;
    }

    public List<IConsumedServiceInstance> ConsumedServiceInstances {
      get {
        var result = new List<IConsumedServiceInstance>();
        foreach (var v in allConsumedServiceInstances) {
          result.Add(v.Value);
        }
        return result;
      }
    }
    // END IApplicationEndpoint
  }
}
