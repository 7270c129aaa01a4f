/*
 * Converter for FIBEX 3.0 input in the Telbevo flavour. The base class does most of the work. Two
 * public calls pass work on to a companion converter that is built in the constructor and kept in
 * converterAR30. The three overrides switch on network management options that the base class
 * would otherwise leave unset.
 */
using arM40 = GenTool_CsAsrSystemDesc.Model40;
using fx = GenTool_CsAsrSystemDesc.FibexModel;
using xt = GenTool_CsAsrSystemDesc.DbExtension;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal class FibexConverter4TELBEVO30 : FibexConverter30
    {
        /// <summary>
        /// The companion is created here, so the casts in the two calls below depend on the type
        /// chosen in this line.
        /// </summary>
        public FibexConverter4TELBEVO30() : base(arM40.Oem.Telbevo, new GenTool_CsAsrSystemDesc.Db2SystemDesc.FibexConverter4TELBEVO30())
        {
        }

        public void SetManufacturerData(fx.SystemManager fxSystemManager, xt.ISystemManager xtSystemManager)
        {
            ((GenTool_CsAsrSystemDesc.Db2SystemDesc.FibexConverter4TELBEVO30)converterAR30).SetManufacturerData(fxSystemManager, xtSystemManager);
        }

        public void ReplicateSharedPdus(fx.SystemManager fxSystemManager, xt.ISystemManager xtSystemManager)
        {
            ((GenTool_CsAsrSystemDesc.Db2SystemDesc.FibexConverter4TELBEVO30)converterAR30).ReplicateSharedPdus(fxSystemManager, xtSystemManager);
        }

        /// <summary>
        /// Turns the control bit vector on for every FlexRay NM cluster, whatever the input says.
        /// </summary>
        protected override void setNmData(arM40.IFlexrayNmCluster arFlexrayNmCluster)
        {
            arFlexrayNmCluster.NmControlBitVectorActive = true;
        }

        protected override void setNmData(arM40.IFlexrayNmClusterCoupling arFlexrayNmClusterCoupling)
        {
            arFlexrayNmClusterCoupling.NmControlBitVectorEnabled = true;
        }

        protected override void setFlexrayNmData(arM40.INmEcu arNmEcu)
        {
            arNmEcu.NmNodeIdEnabled = true;
        }
    }
}
