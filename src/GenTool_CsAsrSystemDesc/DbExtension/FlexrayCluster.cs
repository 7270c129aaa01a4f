/*
 * A FlexRay cluster object that only passes its collection and short name to Identifiable.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class FlexrayCluster : Identifiable, IFlexrayCluster
	{
        public FlexrayCluster(ISortedIdentifiables allFlexrayClusters, String shortName)
            : base(allFlexrayClusters, shortName)
		{
		}
	}
}
