using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// This element shall be used to specify which data shall be transformed by a
	/// SOME/IP data transformation. It is used for selecting the targeted data and
	/// specifies in which order to serialize them.
	/// 
	/// Data from the V-M allowed in the element targetAPrototypes are:
	/// 
	/// *
	///    AbstractProvidedPort,fastArray
	/// 
	/// *
	///    AbstractProvidedPort,fastStruct
	/// 
	/// *
	///    AbstractProvidedPort,fastUnion
	/// 
	/// *
	///    AbstractRequiredPort,fastArray
	/// 
	/// *
	///    AbstractRequiredPort,fastStruct
	/// 
	/// *
	///    AbstractRequiredPort,fastUnion
	/// 
	/// *
	///    AutosarDataPrototype
	/// 
	/// *
	///    AutosarParameterRef
	/// 
	/// *
	///    var
	/// 
	/// *
	///    BswModuleClientServerEntry
	/// 
	/// *
	///    CalPrmElemPrototype
	/// 
	/// *
	///    CalibrationParameterValueSet
	/// 
	/// *
	///    ClientServerOperation
	/// 
	/// *
	///    ConstantSpecification,constant
	/// 
	/// *
	///    ConstantSpecificationMappingSet,constant
	/// 
	/// *
	///    DataTransformation
	/// 
	/// *
	///    ParameterAccess
	/// 
	/// *
	///    ParameterDataPrototype
	/// 
	/// *
	///    ParameterRequireComMapping
	/// 
	/// *
	///    SenderReceiverToSignalGroupMapping
	/// 
	/// *
	///    VariableAccess
	/// 
	/// *
	///    VariableDataPrototype
	/// </summary>
	internal class SomeipDataPrototypeTransformationProps : Identifiable, ISomeipDataPrototypeTransformationProps
	{
		/// <summary>
		/// ECU registration goes to an Extractable created per instance, so registrations are not
		/// shared between instances.
		/// </summary>
		private readonly Extractable extractable;

		private readonly IApSomeipTransformationProps someipTransformationProps;

		/// <summary>
		/// Kept in creation order, which matters because this element also fixes the order in which
		/// the selected data is serialized.
		/// </summary>
		private readonly List<CompositionDataPrototypeRef> allDataPrototypes = new List<CompositionDataPrototypeRef>();

		public SomeipDataPrototypeTransformationProps(string package, string shortName, string desc, IApSomeipTransformationProps someipTransformationProps) : base(package, shortName, desc)
		{
			extractable = new Extractable();
			this.someipTransformationProps = someipTransformationProps;
		}

		/// <!-- method implementation ISomeipDataPrototypeTransformationProps -->
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			extractable.RegisterEcu(ecuInstance);
		}

		/// <!-- method implementation ISomeipDataPrototypeTransformationProps -->
		public List<IEcuInstance> RegisteredEcus
		{
			get
			{
				return extractable.RegisteredEcus;
			}
		}

		/// <!-- method implementation ISomeipDataPrototypeTransformationProps -->
		public IApSomeipTransformationProps SomeipTransformationProps
		{
			get
			{
				return someipTransformationProps;
			}
		}

		/// <!-- method implementation ISomeipDataPrototypeTransformationProps -->
		public ICompositionDataPrototypeRef CreateDataPrototype(IDataPrototype targetDataPrototype)
		{
			// No duplicate check: the same prototype added twice gives two entries.
			CompositionDataPrototypeRef cD = new CompositionDataPrototypeRef(targetDataPrototype);
			allDataPrototypes.Add(cD);
			return cD;
		}

		/// <!-- method implementation ISomeipDataPrototypeTransformationProps -->
		public List<ICompositionDataPrototypeRef> DataPrototypes
		{
			get
			{
				// Fresh copy in insertion order; changing it does not alter the stored prototypes.
				List<ICompositionDataPrototypeRef> result = new List<ICompositionDataPrototypeRef>();
				foreach (CompositionDataPrototypeRef cD in allDataPrototypes)
				{
					result.Add(cD);
				}

				return result;
			}
		}
	}
}
