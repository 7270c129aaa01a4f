/*
 * Primitive type that adds an invalid-value string and a bit count, both fixed at construction.
 * The compu method goes to PrimitiveType, which forwards ECU registration to it.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class OpaqueType : PrimitiveType, IOpaqueType
	{
		public OpaqueType( String package, String shortName, String desc, ICompuMethod compuMethod, String invalidValue, Int64 numberOfBits )
			: base( package, shortName, desc, compuMethod )
		{
			this.invalidValue = invalidValue;
			this.numberOfBits = numberOfBits;
		}

		public String InvalidValue
		{
			get { return invalidValue; }
		}

		public Int64 NumberOfBits
		{
			get { return numberOfBits; }
		}

		// null or ""
		private readonly String invalidValue;
		// at least 0
		private readonly Int64 numberOfBits;
	}
}
