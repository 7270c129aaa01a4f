/*
 * Cluster content that adds an optional, settable CAN FD baud rate.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IAbstractCanClusterContent : ICommunicationClusterContent, IArObject
	{	
		Nullable<Int64> CanFDBaudrate { get; set; }		
	}
}
