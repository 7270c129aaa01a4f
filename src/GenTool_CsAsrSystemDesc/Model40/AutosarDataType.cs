/*
 * Models AUTOSAR data types. An abstract base holds the references every data type shares: base
 * type, calibration access, computation method, data constraint, and an implementation data type
 * used as a base. An implementation data type adds a type emitter and named sub-elements. An
 * abstract application data type always passes null for base type and implementation data type.
 * ECU registration is forwarded to an Extractable built from the data constraint and the
 * implementation data type.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>A generic abstract data type that can be a base for application data types and implementation data types.</summary>
	internal abstract class AutosarDataType : Identifiable, IExtractable, IAutosarDataType
	{
		private readonly Extractable extractable;
		private readonly ISwBaseType baseType;
		private readonly ICompuMethod compuMethod;
		private readonly IDataConstr dataConstr;
		private readonly IImplementationDataType implementationDataType;
		protected AutosarDataType(string package, string shortName, string desc, 
		                         ISwBaseType baseType, SwCalibrationAccess? swCalibrationAccess, 
		                         ICompuMethod compuMethod, IDataConstr dataConstr, IImplementationDataType implementationDataType) : base(package, shortName, desc)
		{
			// The constraint and the underlying implementation type are handed to the Extractable
			// helper as well as being stored below, and registration calls go through that helper.
			this.extractable = new Extractable(dataConstr, implementationDataType);
			this.baseType   = baseType;
			this.swCalibrationAccess = swCalibrationAccess;
			this.compuMethod    = compuMethod;
			this.dataConstr     = dataConstr;
			this.implementationDataType = implementationDataType;
		}
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		}

		public List<IEcuInstance> RegisteredEcus { get { return extractable.RegisteredEcus; } }
		public ISwBaseType BaseType { get { return this.baseType; } }
		public SwCalibrationAccess? SwCalibrationAccess { get { return this.swCalibrationAccess; } }
		public ICompuMethod CompuMethod { get { return this.compuMethod; } }
		public IDataConstr DataConstr { get { return this.dataConstr; } }
		public IImplementationDataType ImplementationDataType { get { return this.implementationDataType; } }

		/// <summary>
		/// The null initializer runs before the constructor body, which then overwrites it, so the
		/// stored value is always the constructor argument.
		/// </summary>
		private readonly SwCalibrationAccess? swCalibrationAccess = null;
	}

	/// <summary>An implementation data type.</summary>
	internal class ImplementationDataType : AutosarDataType, IImplementationDataType
	{
		private readonly string typeEmitter;

		/// <summary>
		/// Sub-elements are keyed by short name, and SortedDictionary order decides the order of
		/// SubElements.
		/// </summary>
		private readonly SortedDictionary<string, ImplementationDataTypeElement> allSubElements = new SortedDictionary<string, ImplementationDataTypeElement>();

		public ImplementationDataType(string package, string shortName, string desc, 
		                             ISwBaseType baseType, SwCalibrationAccess? swCalibrationAccess, 
		                             ICompuMethod compuMethod, IDataConstr dataConstr, 
		                             IImplementationDataType implementationDataType, //< using implementation data type as a base
		                             string typeEmitter) : base(package, shortName, desc, baseType, swCalibrationAccess, compuMethod, dataConstr, implementationDataType)
		{
			this.typeEmitter = typeEmitter;
		}

		public string TypeEmitter { get { return this.typeEmitter; } }

		public IImplementationDataTypeElement CreateSubElement(string shortName, string desc, long? arraySize, ArraySizeSemantics? arraySizeSemantics, IImplementationDataType implementationDataType)
		{
			ImplementationDataTypeElement updataElement;
			// An existing short name yields null without replacing the stored element, which stays
			// reachable through GetSubElement.
			if (this.allSubElements.TryGetValue(shortName, out updataElement))
				return null;

			// Elements inherit this type's package, and arraySize and arraySizeSemantics may be
			// null.
			var newElement = new ImplementationDataTypeElement(this.Package, shortName, desc, arraySize, arraySizeSemantics, implementationDataType);
			allSubElements.Add(shortName, newElement);
			return newElement;
		}

		public IImplementationDataTypeElement GetSubElement(string shortName)
		{
			ImplementationDataTypeElement iDataType;
			allSubElements.TryGetValue(shortName, out iDataType);
			return iDataType;
		}

		public List<IImplementationDataTypeElement> SubElements
		{
			get
			{
				// Rebuilt on each read, so callers get a snapshot they can change freely.
				var iList = new List<IImplementationDataTypeElement>();
				foreach(var pair in this.allSubElements)
					iList.Add(pair.Value);
				return iList;
			}
		}
	}

	/// <summary>An application data type.</summary>
	internal abstract class ApplicationDataType : AutosarDataType, IApplicationDataType
	{
		/// <summary>
		/// Passes null for baseType and implementationDataType, so BaseType and
		/// ImplementationDataType are always null on application types and the Extractable receives
		/// only the data constraint.
		/// </summary>
		protected ApplicationDataType(string package, string shortName, string desc, 
		                             SwCalibrationAccess? swCalibrationAccess, 
		                             ICompuMethod compuMethod, IDataConstr dataConstr) : 
						  base(package, shortName, desc, null, swCalibrationAccess, compuMethod, dataConstr, null)
		{
		}
	}
#pragma warning restore 1591
}
