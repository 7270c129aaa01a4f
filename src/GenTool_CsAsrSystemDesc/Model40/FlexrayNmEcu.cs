namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class FlexrayNmEcu
	/// <summary>
	/// Implementation of interface <see cref="IFlexrayNmEcu"/>
	/// </summary>
	internal class FlexrayNmEcu : ArObject, IFlexrayNmEcu
	{
		#region variables
		#endregion variables

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="FlexrayNmEcu"/>.
		/// </summary>
		public FlexrayNmEcu()
		{
		}
		#endregion constructor
	}
	#endregion class FlexrayNmEcu
}
