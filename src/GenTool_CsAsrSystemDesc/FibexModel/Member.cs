/*
 * Describes one member of a datatype: the member's own datatype and its optional array settings
 * (dimension, minimum size and maximum size). The owning datatype is fixed at construction and
 * exposed through Parent. The member's own type is the separate, settable Datatype property.
 */
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Member : NamedElement, IMember
    {
        private readonly Datatype parent;
        private IDatatype datatype = null;
        /// <summary>
        /// Null means the setting was not given. The three array settings are set independently and
        /// stored as given.
        /// </summary>
        private long? arrayDimension = null;
        private long? arrayMinimumSize = null;
        private long? arrayMaximumSize = null;

        public Member(Datatype parent, string id)
            : base(id)
        {
            this.parent = parent;
        }

        public IDatatype Parent
        {
            get
            {
                return parent;
            }
        }

        public IDatatype Datatype
        {
            get
            {
                return datatype;
            }
            set
            {
                datatype = value;
            }
        }

        public long? ArrayDimension
        {
            get
            {
                return arrayDimension;
            }
            set
            {
                arrayDimension = value;
            }
        }

        public long? ArrayMinimumSize
        {
            get
            {
                return arrayMinimumSize;
            }
            set
            {
                arrayMinimumSize = value;
            }
        }

        public long? ArrayMaximumSize
        {
            get
            {
                return arrayMaximumSize;
            }
            set
            {
                arrayMaximumSize = value;
            }
        }
    }
}
