/*
 * Named type bound to one compu method. Registering an ECU records it here and forwards it to the
 * compu method; a null compu method is skipped by Extractable.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class PrimitiveType : Identifiable, IPrimitiveType
	{
		public PrimitiveType( String package, String shortName, String desc, ICompuMethod compuMethod )
		    : base( package, shortName, desc )
		{
			extractable = new Extractable( compuMethod );
			this.compuMethod = compuMethod;
		}

		public void RegisterEcu( IEcuInstance ecuInstance )
		{
			extractable.RegisterEcu( ecuInstance );
		}

		public List<IEcuInstance> RegisteredEcus
		{
			get { return extractable.RegisteredEcus; }
		}

		public ICompuMethod CompuMethod
		{
			get { return compuMethod; }
		}

		// not null
		private readonly Extractable extractable;
		// not null
		private readonly ICompuMethod compuMethod;
	}
}
