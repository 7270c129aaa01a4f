using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Separate J1939 and CAN properties mean nothing here stops both, or neither, from being set.
    /// Users must check the exactly-one rules.
    /// </summary>
    public interface ITpLowLevelRouting
    {
        IEcuInstance EcuInstance { get; set; }

        // exactly one source j1939/can cluster required
        IJ1939Cluster SourceJ1939Cluster { get; set; }
        ICanCluster SourceCanCluster { get; set; }

        // exactly one target j1939/can cluster required
        IJ1939Cluster TargetJ1939Cluster { get; set; }
        ICanCluster TargetCanCluster { get; set; }

        // at least one tp mapping below
        INPduMapping CreateNPduMapping();
        List<INPduMapping> NPduMappings { get; }
    }
}
