/*
 * Links an ECU instance to a read-only list of sub-ECUs, with CreateSubEcu returning one sub-ECU.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISubCluster
	{
		IEcuInstance EcuInstance
		{
			get;
			set;
		}

		List<ISubEcu> SubEcus
		{
			get;
		}

		ISubEcu CreateSubEcu();
	}
}
