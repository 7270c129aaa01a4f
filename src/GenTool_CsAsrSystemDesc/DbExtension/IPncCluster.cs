/*
 * Holds CAN, J1939 and FlexRay cluster references and a read-only list of PNC ECUs; CreatePncEcu
 * returns an IPncEcu.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IPncCluster
	{
		ICanCluster CanCluster
		{
			get;
			set;
		}

		IJ1939Cluster J1939Cluster
		{
			get;
			set;
		}

		IFlexrayCluster FlexrayCluster
		{
			get;
			set;
		}

		List<IPncEcu> PncEcus
		{
			get;
		}

		IPncEcu CreatePncEcu();
	}
}
