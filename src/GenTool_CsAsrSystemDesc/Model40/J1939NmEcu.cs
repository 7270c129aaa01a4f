namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// This element defines a container for describing all NM specific ECU instance
	/// parameters.
	/// </summary>
	internal class J1939NmEcu : ArObject, IJ1939NmEcu
	{
		/// <summary>
		/// Declares no members and adds no state beyond ArObject.
		/// </summary>
		public J1939NmEcu()
		{
		}
	}
}
