/*
 * A set of SOME/IP transformation settings owned by a TransformationPropsSet. The parent is fixed
 * at construction and exposed only through its interface, while identity is handled by
 * Identifiable. The four serialization settings are nullable and start null, so a reader can tell
 * an unset value from zero or from any given byte order.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class ApSomeipTransformationProps : Identifiable, IApSomeipTransformationProps
    {
        private readonly TransformationPropsSet parent;
        /// <summary>
        /// Each setting can be set back to null after a value was given.
        /// </summary>
        private long? alignment = null;
        private ByteOrder? byteOrder = null;
        private long? sizeOfArrayLengthField = null;
        private long? sizeOfUnionTypeSelectorField = null;

        public ApSomeipTransformationProps(TransformationPropsSet parent, string package, string shortName, string desc)
            : base(package, shortName, desc)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Returned as ITransformationPropsSet, so callers have no access to the concrete parent
        /// through this property.
        /// </summary>
        public ITransformationPropsSet Parent
        {
            get
            {
                return this.parent;
            }
        }

        public long? Alignment
        {
            get
            {
                return this.alignment;
            }
            set
            {
                this.alignment = value;
            }
        }

        public ByteOrder? ByteOrder
        {
            get
            {
                return this.byteOrder;
            }
            set
            {
                this.byteOrder = value;
            }
        }

        public long? SizeOfArrayLengthField
        {
            get
            {
                return this.sizeOfArrayLengthField;
            }
            set
            {
                this.sizeOfArrayLengthField = value;
            }
        }

        public long? SizeOfUnionTypeSelectorField
        {
            get
            {
                return this.sizeOfUnionTypeSelectorField;
            }
            set
            {
                this.sizeOfUnionTypeSelectorField = value;
            }
        }
    }
}
