/*
 * A plain holder that pairs a FlexRay cluster reference with a short name.
 */
using System;
using GenTool_CsAsrSystemDesc.DbExtension;

namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class FlexrayClusterName : IFlexrayClusterName
    {
        private IFlexrayCluster flexrayCluster = null;
        /// <summary>
        /// Starts as an empty string rather than null, so reading ShortName before it is set does
        /// not yield null.
        /// </summary>
        private String shortName = "";

        // --- Constructors ---

        public FlexrayClusterName()
        {
        }

        // --- Properties ---

        public IFlexrayCluster FlexrayCluster
        {
            get { return this.flexrayCluster; }
            set { this.flexrayCluster = value; }
        }

        public String ShortName
        {
            get { return this.shortName; }
            set { this.shortName = value; }
        }
    }
}
