/*
 * Top-level PNC settings: a nullable vector length, vector offset and adjust flag, a dictionary of
 * PNCs keyed by string, and a list of PNC clusters.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IPncConfiguration
	{
		long? PncVectorLength
		{
			get;
			set;
		}

		long? PncVectorOffset
		{
			get;
			set;
		}

		bool? AdjustPncIdentifiers
		{
			get;
			set;
		}

		/// <summary>
		/// Each string key maps to a pair of a long and a string.
		/// </summary>
		Dictionary<string, KeyValuePair<long, string>> Pncs
		{
			get;
		}

		List<IPncCluster> PncClusters
		{
			get;
		}

		IPncCluster CreatePncCluster();
	}
}
