/*
 * Groups five kinds of routing: PduR message, COM message, COM signal, TP high-level and TP
 * low-level. Each kind has a list property with a getter only and a matching Create method that
 * returns one element of that kind.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IGatewayRouting
	{
		List<IPduRMessageRouting> PduRMessageRoutings
		{
			get;
		}

		List<IComMessageRouting> ComMessageRoutings
		{
			get;
		}

		List<IComSignalRouting> ComSignalRoutings
		{
			get;
		}

		List<ITpHighLevelRouting> TpHighLevelRoutings
		{
			get;
		}

		List<ITpLowLevelRouting> TpLowLevelRoutings
		{
			get;
		}

		IPduRMessageRouting CreatePduRMessageRouting();

		IComMessageRouting CreateComMessageRouting();

		IComSignalRouting CreateComSignalRouting();

		ITpHighLevelRouting CreateTpHighLevelRouting();

		ITpLowLevelRouting CreateTpLowLevelRouting();
	}
}
