/*
 * Records which ECU instances an element is registered for and forwards each new registration to
 * the elements it depends on. Registering one root element therefore spreads the ECU down through
 * a dependency graph.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class Extractable : IExtractable
	{
		public Extractable( params IExtractable[] dependentExtractables )
		{
			// Null dependencies are dropped here, so callers can pass optional members, such as an
			// absent multicast address, without adding a dependency.
			foreach ( IExtractable item in dependentExtractables )
			{
				if ( item != null )
					this.dependentExtractables.Add( item );
			}
		}

		public void RegisterEcu( IEcuInstance ecuInstance )
		{
			if ( registeredEcus.Contains( ecuInstance ) )
				return;

			// The ECU is recorded before forwarding. If the dependency graph loops back to this
			// element, the Contains check ends the recursion instead of revisiting it.
			registeredEcus.Add( ecuInstance );

			foreach ( IExtractable item in dependentExtractables )
			{
				item.RegisterEcu( ecuInstance );
			}
		}

		public List<IEcuInstance> RegisteredEcus
		{
			get { return registeredEcus; }
		}

		// should not be null after method RegisterEcu invocation
		private readonly List<IEcuInstance> registeredEcus = new List<IEcuInstance>();

		// should not be null after method RegisterEcu invocation
		private readonly List<IExtractable> dependentExtractables = new List<IExtractable>();
	}
}
