using System;
using System.Collections.Generic;
using System.Linq;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// NOTE THAT THIS CLASS IS DERIVED FROM ArObject = NOT a COM object!
    /// </summary>
    internal abstract class TpConnection : ArObject, ITpConnection
    {
        //
        // fields
        //
        protected Extractable extractable;
        /// <summary>
        /// This attribute is supposed to be a ShortLabel. Meaning tha both the 
        /// package and shortname are constructed from the Pdus.
        /// Service reports are supposed to use this to be printed and automatically create a package and short name that are unique and print-friendly.
        /// </summary>
        readonly String shortName;

        //
        // constructors
        //
        protected TpConnection(String shortName)
        {   // parameters are never NULL
            // extractable is not assigned in this class. A derived constructor must assign it, or
            // RegisterEcu and RegisteredEcus throw NullReferenceException.
            this.shortName = shortName;
        }

        //
        // interface methods
        //
        /// <summary>
        /// CanTpChannel, TpSdus, TpAddresses are extractable -> they must be used inside an ECU.
        /// </summary>
        /// <param name="ecuInstance"></param>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            // Relies on the derived class having set extractable.
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        public String ShortName
        {
            get { return shortName; }
        }
    }
}
