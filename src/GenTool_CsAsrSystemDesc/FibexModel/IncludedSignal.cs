/*
 * Links one included-signal entry of an IncludedPdu to a signal instance, which stays null until
 * assigned.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class IncludedSignal : IIncludedSignal {
    private ISignalInstance signalInstance = null;

    public IncludedSignal() {}

    // BEGIN IIncludedSignal
    public ISignalInstance SignalInstance {
      get {
        return signalInstance;
      }

      set {
        signalInstance = value;
      }
    }
    // END IIncludedSignal
  }
}
