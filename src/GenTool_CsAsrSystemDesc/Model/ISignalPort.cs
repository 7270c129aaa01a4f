/*
 * A connector port for signals with an optional, settable timeout.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ISignalPort : ICommConnectorPort, IIdentifiable, IExtractable
	{
		Nullable<double> Timeout { get; set; }
	}
}
