namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class CanCommunicationControllerConditional
	/// <summary>
	/// Implementation of interface <see cref="ICanCommunicationControllerConditional"/>
	/// </summary>
	internal class CanCommunicationControllerConditional : AbstractCanCommunicationControllerContent, ICanCommunicationControllerConditional
	{
		#region constructor
		/// <summary>
		/// Constructor of class <see cref="CanCommunicationControllerConditional"/>.
		/// </summary>
		public CanCommunicationControllerConditional() 
		{
		}
		#endregion constructor
	}
	#endregion class CanCommunicationControllerConditional
}
