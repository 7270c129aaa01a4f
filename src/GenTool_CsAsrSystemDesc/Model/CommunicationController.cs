/*
 * A named model element tied to the EcuInstance given at construction. Parent exposes that
 * instance through IEcuInstance, and the field is readonly, so it cannot be replaced later.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class CommunicationController : Identifiable, ICommunicationController
	{
		public CommunicationController( EcuInstance parent, String package, String shortName, String desc )
			: base( package, shortName, desc )
		{
			this.parent = parent;
		}

		public IEcuInstance Parent
		{
			get { return parent; }
		}

		// can't be null at all times
		private readonly EcuInstance parent;
	}
}
