/*
 * Represents one port of a communication connector: an identifiable element that keeps its owning
 * connector and a fixed communication direction, and tracks the ECUs registered for it.
 * Registration is delegated to a private Extractable helper, so each port keeps its own ECU list
 * apart from its parent's.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class CommConnectorPort : Identifiable, ICommConnectorPort
    {
        #region -- Attributes --
        private readonly Extractable extractable;
        /// <summary>
        /// Held as the concrete connector type but handed out only through the
        /// ICommunicationConnector interface by Parent.
        /// </summary>
        private readonly CommunicationConnector parent;
        private readonly CommunicationDirection direction;

        #endregion
        #region -- Constructors --
        public CommConnectorPort(CommunicationConnector parent,
                                 string package,
                                 string shortName,
                                 string desc,
                                 CommunicationDirection direction)
                                 : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.parent = ( parent );
            this.direction = ( direction );
        }
        #endregion
        #region -- IExtractable interface methods --
        /// <summary>
        /// Forwards unchanged to the helper, so how duplicates or null are treated is decided
        /// there.
        /// </summary>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }
        #endregion
        #region -- ICommConnectorPort interface methods --
        /// <summary>
        /// Returns the connector given at construction; no member here replaces it.
        /// </summary>
        public ICommunicationConnector Parent
        {
            get
            {
                return ( parent );
            }
        }

        public CommunicationDirection Direction
        {
            get
            {
                return ( direction );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
