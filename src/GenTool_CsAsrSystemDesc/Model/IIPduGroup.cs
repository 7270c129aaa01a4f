using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > IPdu Group (WARNING: works only with EcuInstance)
	/// </summary>
	public interface IIPduGroup : IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > IPdu Group > Attributes > communicationDirection
		/// </summary>
		CommunicationDirection Direction { get; }

		/// <summary>
		/// Groups can contain other groups as well as signal I-PDUs. The Contains methods let a
		/// caller check membership before adding, since the Add methods declare no duplicate rule.
		/// </summary>
		void AddContainedIPduGroup(IIPduGroup iPduGroup);
		bool ContainsIPduGroup(IIPduGroup iPduGroup);
		List<IIPduGroup> ContainedIPduGroups { get; }
		void AddIPdu(ISignalIPdu iPdu);
		bool ContainsIPdu(ISignalIPdu iPdu);
		List<ISignalIPdu> IPdus { get; }
	}
}
