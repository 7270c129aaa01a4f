/*
 * A CAN cluster object that only passes its collection and short name to the Identifiable base.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class CanCluster : Identifiable, ICanCluster
	{
		#region --- publics ---

        public CanCluster(ISortedIdentifiables allCanClusters, String shortName)
            : base(allCanClusters, shortName)
		{
		}

		#endregion
	}
}
