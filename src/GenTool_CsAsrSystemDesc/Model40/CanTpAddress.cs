/*
 * Represents one transport-protocol address that belongs to a CAN-TP configuration: it holds the
 * numeric address and a back link to the owning config. Any ECU that uses the address can be
 * recorded against it, and that record is kept in an Extractable object.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// CAN-TP-ADDRESS (Part 3, 6.13.12)
    /// </summary>
    internal class CanTpAddress : Identifiable, ICanTpAddress
    {
        //
        // fields
        //
        Extractable extractable;
        CanTpConfig parent;
        Int64 tpAddress;

        //
        // constructors
        //
        public CanTpAddress(CanTpConfig parent, String package, String shortName, String desc, Int64 tpAddress)
            : base(package, shortName, desc)
        {   // parameters are never NULL
            // The Extractable is built with no referenced objects, so it only serves to record
            // which ECUs use this address.
            extractable = new Extractable();
            this.parent = parent;
            this.tpAddress = tpAddress;
        }
        
        //
        // interface methods
        //
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            // Registration is handed to the Extractable, so RegisteredEcus reports exactly what
            // this object stored.
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        /// <summary>
        /// Points to the CAN-TP-CONFIG object.
        /// </summary>
        public ICanTpConfig Parent
        {
            get { return parent; }
        }

        public Int64 TpAddress
        {
            get { return tpAddress; }
        }
    }
}
