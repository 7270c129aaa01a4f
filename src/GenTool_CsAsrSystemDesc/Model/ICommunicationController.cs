namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationController
	/// </summary>
	public interface ICommunicationController : IIdentifiable
	{
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port > ctrlRef <refers to /CommunicationController>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port > instance ref: /communicationConnector
		/// </summary>
		IEcuInstance Parent { get; }
	}
}
