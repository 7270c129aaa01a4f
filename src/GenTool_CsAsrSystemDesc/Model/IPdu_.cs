/*
 * Abstract base for I-PDUs that adds a fixed length and a settable routing signature to the common
 * Pdu data; MultiplexedIPdu builds on it.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal abstract class IPdu_ : Pdu, IIPdu
    {
        #region -- Attributes --
        /// <summary>
        /// MultiplexedIPdu treats this as a bit count and rounds it up to whole bytes.
        /// </summary>
        private readonly long length;
        /// <summary>
        /// The only mutable field here; the RoutingSignature setter can replace it at any time
        /// after construction.
        /// </summary>
        private String routingSignature = ( "" );

        #endregion
        #region -- Constructors --
        protected IPdu_(string package, string shortName, string suffix, string desc, long length)
                      : base(package, shortName, suffix, desc)
        {
            this.length = ( length );
        }
        #endregion
        #region -- IPdu interface methods --
        public long Length
        {
            get
            {
                return ( length );
            }
        }
        #endregion
        #region -- IIPdu interface methods --
        public String RoutingSignature
        {
            get
            {
                return ( routingSignature );
            }
            set
            {
                this.routingSignature = ( value );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
