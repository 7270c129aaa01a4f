/*
 * Named transport-protocol address value on a physical channel. Its Extractable has no
 * dependencies, so RegisterEcu only records the ECU and ignores a repeated one.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class TpAddress_ : Identifiable, ITpAddress
	{
		public TpAddress_( PhysicalChannel parent, String package, String shortName, String desc, Int64 tpAddress )
			: base( package, shortName, desc )
		{
			// No dependents are passed, so registration ends at this address. TpNode and
			// FlexRayIsoTpConnection pass their TP addresses to Extractable as dependencies.
			extractable = new Extractable();
			this.parent = parent;
			this.tpAddress = tpAddress;
		}

		public void RegisterEcu( IEcuInstance ecuInstance )
		{
			extractable.RegisterEcu( ecuInstance );
		}

		public List<IEcuInstance> RegisteredEcus
		{
			get { return extractable.RegisteredEcus; }
		}

		public IPhysicalChannel Parent
		{
			get { return parent; }
		}

		public Int64 TpAddress
		{
			get { return tpAddress; }
		}

		// not null
		private readonly Extractable extractable;
		// not null
		private readonly PhysicalChannel parent;
		// not null
		private readonly Int64 tpAddress;
	}
}
