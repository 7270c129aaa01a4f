using System;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// Abstract superclass of all controller types: CanController, FlexrayController, ...
	///
	/// Version 3.0 network configuration model for padding
	/// </summary>

	internal abstract class
	CommunicationController : Identifiable, ICommunicationController
	{
		/// <summary>Holds the parent object of the CommunicationController - an EcuInstance</summary>
		private readonly EcuInstance parent;


		/// <summary>
		/// Only called by derived classes (CanController, FlexrayController).
		/// </summary>
		protected
		CommunicationController(EcuInstance parent, string package, string shortName, string desc) :
		base(package, shortName, desc)
		{
			// Stored as the concrete EcuInstance; Parent exposes it only as IEcuInstance, and it
			// cannot change after construction.
			this.parent = parent;
		} // ctor


		/// <summary>Returns the EcuInstance containing this CommunicationController.</summary>
		public IEcuInstance Parent
		{
			// May be null; the constructor does not check it.
			get { return this.parent; }
		} // Parent
	} // CommunicationController
} // namespace
