/*
 * Lets a model element register ECU instances and list those registered.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IExtractable
	{
		void RegisterEcu(IEcuInstance ecuInstance);
		List<IEcuInstance> RegisteredEcus { get; }
	}
}
