using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// Class describes the LinMaster that is used by AUTOSAR.
	///
	/// A special role is played by the entity called master that is responsible for schedule initiation. The
	/// LIN protocol is based on polling from the master node to slave nodes.
	///
	/// Version 3.0 network configuration model for padding
	/// </summary>

	internal class
	LinMaster : CommunicationController, ILinMaster
	{
		/// <summary> Holds the LIN master variants. </summary>
		private readonly List<LinMasterConditional>
		allLinMasterVariants = new List<LinMasterConditional>();


		/// <summary>
		/// Create a LIN master instance.
		/// </summary>
		///
		/// <param name="parent">The EcuInstance containing this LinMaster</param>
		///
		/// <param name="shortName">The shortName of the LinMaster</param>
		/// <param name="desc">A textual description for the LinMaster</param>
		///
		/// <param name="package">The package, in which the LinMaster is defined</param>
		public LinMaster(EcuInstance parent, string package, string shortName, string desc) :
		base(parent, package, shortName, desc)
		{
		} // ctor


		/// <summary>Creates a LIN master variant.</summary>
		///
		///<param name="protocolVersion">The version of the protocol specification referenced by usage.</param>
		///<param name="timeBase">The time base of the schedule table in [ms].</param>
		///<param name="timeBaseJitter">The jitter of the schedule table in [ms].</param>
		///
		/// <returns>The created variant.</returns>
		public ILinMasterConditional CreateLinMasterVariant(string protocolVersion, double timeBase, double timeBaseJitter)
		{
			// Variants are not deduplicated. Calls with identical arguments each append a new
			// variant.
			LinMasterConditional tmp = new LinMasterConditional(protocolVersion, timeBase, timeBaseJitter);
			allLinMasterVariants.Add(tmp);
			return tmp;
		} // CreateLinMasterVariant


		/// <summary>Returns a list of the different LIN master variants, in creation order.</summary>
		public List<ILinMasterConditional> LinMasterVariants
		{
			get
			{
				// A fresh list, so callers cannot add or remove variants through it. Creation
				// order is kept because the backing store is a List.
				List<ILinMasterConditional> tmp = new List<ILinMasterConditional>();

				foreach (LinMasterConditional lmc in this.allLinMasterVariants)
				{
					tmp.Add(lmc);
				}

				return tmp;
			}
		} // LinMasterVariants
	} // LinMaster
} // namespace
