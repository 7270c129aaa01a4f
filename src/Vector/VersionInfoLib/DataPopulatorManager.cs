/*
 * Tracks XML element nesting as a stack holding exactly one entry, possibly null, per open
 * element, and hands each element to the populator chosen by its parent's populator.
 */
using System.Collections.Generic;

namespace Vector.VersionInfoLib
{
  class DataPopulatorManager
  {
    private const string CANBEDDED_VERSION_INFO = "CANbeddedVersionInfo";

    private readonly VersionInfoData versionInfoData;
    private readonly Stack<DataPopulator> activeDataPopulators = new Stack<DataPopulator>();

    #region (Ctor)

    public DataPopulatorManager(VersionInfoData versionInfoData)
    {
      this.versionInfoData = versionInfoData;
    }

    #endregion

    #region API

    public void RequestDataPopulator(string element)
    {
      DataPopulator dataPopulator = null;

      // The stack is enumerated from top to bottom; if every level is null, population has not
      // started yet, and only the root element name can start it.
      foreach (DataPopulator dp in this.activeDataPopulators)
      {
        if (null != dp)
        {
          dataPopulator = dp;
          break;
        }
      }

      if (null == dataPopulator)
      {
        if (element == CANBEDDED_VERSION_INFO) // IMPORTANT: ROOT
        {
          this.activeDataPopulators.Push(new VersionInfoPopulator(this.versionInfoData));
        }
        else
        {
          this.activeDataPopulators.Push(null);
        }
      }
      else
      {
        DataPopulator current = this.activeDataPopulators.Peek();
        // A null top marks an ignored ancestor, so the child is ignored too. E.g. nesting
        // CANbeddedVersionInfo, Properties, CBD pushes the root populator twice, then a CBD
        // populator.
        this.activeDataPopulators.Push((null != current) ? (current.GetDataPopulator(element)) : (null));
      }
    }

    public void ReleaseDataPopulator()
    {
      if (this.activeDataPopulators.Count == 0)
      {
        return;
      }

      this.activeDataPopulators.Pop();
    }

    public IDataPopulator CurrentDataPopulator
    {
      get
      {
        return (this.activeDataPopulators.Count > 0) ? (this.activeDataPopulators.Peek()) : (null);
      }
    }

    #endregion
  }
}
