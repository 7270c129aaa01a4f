/*
 * Abstract base for scales. It holds optional lower and upper Int64 limits, which are fixed by the
 * constructor, and an optional description, which stays settable.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal abstract class CompuScale : ICompuScale
	{
		protected CompuScale( String desc, Int64? lowerLimit, Int64? upperLimit )
		{
			// Trim is used only for this test. The stored text keeps its spaces, so " Speed " is
			// kept exactly as given, while "   " leaves Desc null.
			if ( desc.Trim() != "" )
			{
				this.desc = new SortedDictionary<String, String>();
				this.desc.Add( "", desc );
			}
			this.lowerLimit = lowerLimit;
			this.upperLimit = upperLimit;
		}

		public SortedDictionary<String, String> Desc
		{
			get { return desc; }
			set { desc = value; }
		}

		public Int64? LowerLimit
		{
			get { return lowerLimit; }
		}

		public Int64? UpperLimit
		{
			get { return upperLimit; }
		}

		// null if no description was given
		private SortedDictionary<String, String> desc = null;
		// can be null
		private readonly Int64? lowerLimit = null;
		// can be null
		private readonly Int64? upperLimit = null;
	}
}
