/*
 * An ECU instance whose whole behaviour comes from Identifiable, which is given the shared
 * collection and the short name.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class EcuInstance:Identifiable, IEcuInstance
    {
        public EcuInstance(ISortedIdentifiables allEcuInstances, string shortName)
            : base(allEcuInstances, shortName)
        {
        }
    }
}
