/*
 * Declares an NM ECU owned by an NM configuration and linked to an ECU instance, with a
 * bus-specific part. It has eight nullable feature flags that stay null until set. Its coordinator
 * is exposed as a single property next to CreateNmCoordinator.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INmEcu

    public interface INmEcu : IIdentifiable, IReferrable, IArObject
    {
        INmConfig Parent { get; }

        IBusSpecificNmEcu BusSpecificNmEcu { get; }

        IEcuInstance EcuInstance { get; }

        Boolean? NmBusSynchronizationEnabled { get; set; }
        Boolean? NmMultipleChannelsEnabled { get; set; }
        Boolean? NmNodeDetectionEnabled { get; set; }
        Boolean? NmNodeIdEnabled { get; set; }
        Boolean? NmPassiveModeEnabled { get; set; }
        Boolean? NmPduRxIndicationEnabled { get; set; }
        Boolean? NmRepeatMsgIndEnabled { get; set; }
        Boolean? NmUserDataEnabled { get; set; }

        INmCoordinator CreateNmCoordinator();
        INmCoordinator NmCoordinator { get; }
    }

    #endregion INmEcu
}
