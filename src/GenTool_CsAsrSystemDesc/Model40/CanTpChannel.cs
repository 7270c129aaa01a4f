/*
 * Models a CAN transport-protocol channel owned by a CanTpConfig, with an optional channel ID and
 * mode that are fixed at construction. ECU registration goes to a private Extractable created for
 * each channel, so RegisterEcu and RegisteredEcus act only on that helper's state.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	internal class CanTpChannel : Identifiable, ICanTpChannel
	{
		private readonly Extractable extractable;
		private readonly CanTpConfig  parent;
		private readonly long?        channelID;
		private readonly CanTpChannelMode?   channelMode;
	   

		public CanTpChannel(CanTpConfig  parent,
			string  package,
			string  shortName,
			string  desc,
			long?  channelID,
			CanTpChannelMode?  channelMode)
			: base(package,
				shortName,
				desc)
		{
			extractable = new Extractable();
			this.parent = parent;
			this.channelID = channelID;
			this.channelMode = channelMode;

		}

        public void RegisterEcu(IEcuInstance ecuInstance) => extractable.RegisterEcu(ecuInstance);
        public List<IEcuInstance> RegisteredEcus => extractable.RegisteredEcus;

        /// <summary>
        /// Returns the concrete CanTpConfig parent through its interface type; it is set once in
        /// the constructor and cannot change.
        /// </summary>
        public ICanTpConfig Parent => parent;
        public long? ChannelID => channelID;
		public CanTpChannelMode? ChannelMode => channelMode;
	}
}
