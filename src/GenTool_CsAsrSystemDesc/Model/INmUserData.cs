/*
 * Records one NM user data entry: its type text, the signal I-PDU that carries it and a repeated
 * flag.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface INmUserData
	{
		String Type { get; }
		ISignalIPdu Data { get; }
		bool Repeated { get; }
	}
}
