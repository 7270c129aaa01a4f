/*
 * Declares package path names and category strings for a converter class, and hands consistency
 * checking, extension-data setup and source/target ECU assignment for a FIBEX system manager to a
 * wrapped converter of the same name in the parent namespace. The wrapped converter is the only
 * state these methods share.
 */
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model40;
using SystemManager = GenTool_CsAsrSystemDesc.FibexModel.SystemManager;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40 {
  partial class FibexConverter30 {

    public const string PACKAGE_NM = "NM";
    public const string PACKAGE_TP = "TP";
    public const string PACKAGE_CLUSTER = "Cluster";
    public const string PACKAGE_ECU = "ECU";
    public const string PACKAGE_GATEWAY = "Gateway";
    public const string PACKAGE_IPDUGROUP = "IPDUGroup";
    public const string PACKAGE_CANFRAME = "CanFrame";
    public const string PACKAGE_FLEXRAYFRAME = "FlexrayFrame";
    public const string PACKAGE_PDU = "PDU";
    public const string PACKAGE_ISIGNAL = "ISignal";
    /// <summary>
    /// A slash in these paths places a package under another, such as ServiceInstance under SWC.
    /// </summary>
    public const string PACKAGE_SERVICEINSTANCE = "SWC/ServiceInstance";
    public const string PACKAGE_SERVICEINTERFACE = "SWC/ServiceInterface";
    public const string PACKAGE_SERVICEMAPPING = "SWC/ServiceMapping";
    public const string PACKAGE_SERVICESERIALIZATION = "SWC/ServiceSerialization";
    public const string PACKAGE_DATATYPE = "DataType";
    public const string PACKAGE_IMPLEMENTATION = "DataType/Implementation";
    public const string PACKAGE_SEMANTICS = "DataType/Semantics";
    public const string PACKAGE_UNIT = "DataType/Unit";
    public const string PACKAGE_PHYSICALDIMENSION = "DataType/Dimension";
    public const string PACKAGE_SYSTEMSIGNAL = "Signal";

    /// <summary>
    /// Private, so only code in this partial class can use these category names.
    /// </summary>
    private const string CATEGORY_LINEAR = "LINEAR";
    private const string CATEGORY_TEXTTABLE = "TEXTTABLE";
    private const string CATEGORY_SCALE_LINEAR_AND_TEXTTABLE = "SCALE_LINEAR_AND_TEXTTABLE";

    protected readonly Db2SystemDesc.FibexConverter30 converterAR30;
    /// <summary>
    /// Stays null after the parameterless constructor; the other constructor may also pass null.
    /// </summary>
    protected readonly Oem? oem = null;

    /// <summary>
    /// Creates its own default wrapped converter and leaves oem null.
    /// </summary>
    public FibexConverter30() {
      this.converterAR30 = new Db2SystemDesc.FibexConverter30();
    }

    /// <summary>
    /// Stores both arguments without checks, so a null converter makes each forwarding method throw
    /// NullReferenceException.
    /// </summary>
    public FibexConverter30(Oem? oem, Db2SystemDesc.FibexConverter30 converterAR30) {
      this.oem = oem;
      this.converterAR30 = converterAR30;
    }

    /// <summary>
    /// Each of the three methods below only forwards its arguments, so their effects and any order
    /// of calls depend on the wrapped converter.
    /// </summary>
    public void CheckConsistency(SystemManager fxSystemManager) {
      converterAR30.CheckConsistency(fxSystemManager);
    }

    public void SetExtensionData(SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager) {
      converterAR30.SetExtensionData(fxSystemManager, xtSystemManager);
    }

    public void SetSourceTargetECUs(SystemManager fxSystemManager) {
      converterAR30.SetSourceTargetECUs(fxSystemManager);
    }
  }
}
