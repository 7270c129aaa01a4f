/*
 * Immutable element of an implementation data type, holding an optional array size, its semantics
 * and a link to an implementation data type, all fixed by the constructor.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Element of an ImplementationDataType.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class ImplementationDataTypeElement : Identifiable, IImplementationDataTypeElement
    {
        private readonly IImplementationDataType implementationDataType;
        /// <summary>
        /// Null means no array size was passed. The value is stored as given, with no check that it
        /// is positive or that the semantics are also set.
        /// </summary>
        private readonly Int64? arraySize = null;
        private readonly ArraySizeSemantics? arraySizeSemantics = null;

        public ImplementationDataTypeElement(String package, String shortName, String desc, Int64? arraySize, ArraySizeSemantics? arraySizeSemantics, IImplementationDataType implementationDataType)
            : base(package, shortName, desc)
        {
            this.arraySize = arraySize;
            this.arraySizeSemantics = arraySizeSemantics;
            this.implementationDataType = implementationDataType;
        }

        public Int64? ArraySize
        {
            get
            {
                return this.arraySize;
            }
        }

        public ArraySizeSemantics? ArraySizeSemantics
        {
            get
            {
                return this.arraySizeSemantics;
            }
        }

        /// <summary>
        /// Read-only link, fixed at construction.
        /// </summary>
        public IImplementationDataType ImplementationDataType
        {
            get
            {
                return this.implementationDataType;
            }
        }

    }
}
