/*
 * Builds an AUTOSAR I-signal from a FIBEX signal by resolving its base type, compu method, unit
 * and system signal through the system manager, returning null when a needed lookup fails.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model40;
using SystemManager = GenTool_CsAsrSystemDesc.Model40.SystemManager;
using ICompuMethod = GenTool_CsAsrSystemDesc.Model40.ICompuMethod;
using IUnit = GenTool_CsAsrSystemDesc.Model40.IUnit;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal partial class FibexConverter30
    {
        private IISignal createISignal(ISignal fxSignal, double? siInitValue,string ipSuffix, SystemManager arSystemManager)
        {
            ISwBaseType swBaseType = null;
            if (fxSignal.Coding != null)
            {
                string baseTypeName = getBaseTypeName(fxSignal.Coding);
                // An empty base type name leaves swBaseType null, but a name the manager cannot
                // resolve aborts creation.
                if (baseTypeName != "")
                {
                    swBaseType = arSystemManager.GetSwBaseType(baseTypeName);
                    if (swBaseType == null)
                        return null;
                    
                }
            }
            long bitSize = 0;
            ICompuMethod baseCompuMethod = null;
            double? initialValue = null;
            IUnit unit = null;
            if (fxSignal.Coding != null)
            {
                // A coding without a bit length gives a size of zero.
                bitSize = fxSignal.Coding.BitLength ?? 0;
                string compuMethodName = makeValidCompuMethodName(fxSignal.Coding.ShortName);
                // Compu method and unit are resolved only in AR40 mode; otherwise both stay null.
                baseCompuMethod = arSystemManager.AR40 ? arSystemManager.GetCompuMethod(compuMethodName) : null;
                unit = baseCompuMethod == null ? null : baseCompuMethod.Unit;

                // The coding's invalid value, passed through makeValidValue, becomes the initial
                // value, separate from siInitValue.
                initialValue = makeValidValue(getInvalidValue(fxSignal.Coding), fxSignal.Coding);
            }
            
            // The lookup uses the unique name, not the short name.
            ISystemSignal systemSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
            if (systemSignal == null)
                return null;
            return arSystemManager.CreateISignal(PACKAGE_ISIGNAL, fxSignal.ShortName, ipSuffix, "", DataTypePolicy.Legacy, siInitValue, null, bitSize, swBaseType, baseCompuMethod, initialValue, unit, systemSignal);
        }
    }
}
