namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// Describes an AUTOSAR field prototype.
	/// Field prototypes can be contained in ServiceInterface instances.
	///
	/// Field prototypes have the same syntax and semantics as VariableDataPrototypes.
	/// In addition, each field prototype defines up to three 'directions': set, get and notify.
	///
	/// Network3.0 Model
	/// </summary>

	internal class
	Field : AutosarDataPrototype, IField
	{
		/// <summary>Specifies if this field has a getter method.</summary>
		private readonly bool hasGetter;

		/// <summary>Specifies if this field has a notifier method.</summary>
		private readonly bool hasNotifier;

		/// <summary>Specifies if this field has a setter method.</summary>
		private readonly bool hasSetter;


		/// <summary>
		/// Initialise a Field instance.
		/// </summary>
		///
		/// <param name="parent">The parent.</param>
		/// <param name="package">The AUTOSAR package path.</param>
		/// <param name="shortName">The autosar short name.</param>
		/// <param name="desc">A description of the field.</param>
		///
		/// <param name="type">
		/// The data type of an autosar data prototype.
		/// </param>
		///
		/// <param name="hasGetter">Specifies if this field has a getter method.</param>
		/// <param name="hasNotifier">Specifies if this field has a notifier method.</param>
		/// <param name="hasSetter">Specifies if this field has a setter method.</param>
		public
		Field
		(
			ServiceInterface parent, string package, string shortName, string desc,
			IAutosarDataType type, bool hasGetter, bool hasNotifier, bool hasSetter
		) :
		base(parent, package, shortName, desc, null, null, null, type)
		{
			// The three direction flags are independent and fixed after construction. Any
			// combination is accepted, including all false, in which case the field declares none
			// of set, get or notify.
			this.hasGetter = hasGetter;
			this.hasNotifier = hasNotifier;
			this.hasSetter = hasSetter;
		} // ctor


		/// <summary>Returns whether this field has a getter method.</summary>
		public bool HasGetter
		{
			// No setter exists; to change a direction, a new Field has to be created under the
			// ServiceInterface.
			get { return this.hasGetter; }
		} // HasGetter


		/// <summary>Returns whether this field has a notifier method.</summary>
		public bool HasNotifier
		{
			get { return this.hasNotifier; }
		} // HasNotifier


		/// <summary>Returns whether this field has a setter method.</summary>
		public bool HasSetter
		{
			get { return this.hasSetter; }
		} // HasSetter
	} // Field
} // namespace
