namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port
	/// </summary>
	public interface ICommConnectorPort : IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port > instance ref: /CommConnectorPort
		/// </summary>
		ICommunicationConnector Parent { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port > Attributes
		/// </summary>
		CommunicationDirection Direction { get; }
	}
}
