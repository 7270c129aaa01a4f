/*
 * Holds the coding settings of a value: base data type, category, encoding, termination, bit and
 * length bounds and a PNC flag, plus an owned list of computation methods. The nullable settings
 * stay null until a caller sets them. The list grows only through CreateCompuMethod, which builds
 * a method, stores it and hands back that same instance to be filled in. CompuMethods returns a
 * fresh copy on each read, so changing that list leaves the stored methods unchanged.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Coding : NamedElement, ICoding
    {
        /// <summary>
        /// A null here means the value was never set, which is distinct from a set value such as a
        /// bit length of 0.
        /// </summary>
        private BaseDataType? baseDataType = null;
        private CodingCategory? category = null;
        private Encoding? encoding = null;
        private Termination? termination = null;
        private long? bitLength = null;
        private long? minLength = null;
        private long? maxLength = null;
        /// <summary>
        /// Unlike the settings above, this flag is a plain bool, so it reads false when never set.
        /// </summary>
        private bool isPncSignal = false;
        /// <summary>
        /// The list object is never replaced; only CreateCompuMethod appends to it, and insertion
        /// order is kept.
        /// </summary>
        private readonly List<CompuMethod> allCompuMethods = new List<CompuMethod>();

        public Coding(string id)
            : base(id)
        {
        }

        public BaseDataType? BaseDataType
        {
            get
            {
                return baseDataType;
            }
            set
            {
                baseDataType = value;
            }
        }

        public CodingCategory? Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        public Encoding? Encoding
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
            }
        }

        public Termination? Termination
        {
            get
            {
                return termination;
            }
            set
            {
                termination = value;
            }
        }

        public long? BitLength
        {
            get
            {
                return bitLength;
            }
            set
            {
                bitLength = value;
            }
        }

        public long? MinLength
        {
            get
            {
                return minLength;
            }
            set
            {
                minLength = value;
            }
        }

        public long? MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                maxLength = value;
            }
        }

        public bool IsPncSignal
        {
            get
            {
                return isPncSignal;
            }
            set
            {
                isPncSignal = value;
            }
        }

        /// <summary>
        /// Returns the stored instance, so fields set on it afterwards are visible through
        /// CompuMethods. Each call adds a new entry, so calling twice yields two separate methods.
        /// </summary>
        public ICompuMethod CreateCompuMethod()
        {
            CompuMethod compuMethod = new CompuMethod();
            allCompuMethods.Add(compuMethod);
            return compuMethod;
        }

        /// <summary>
        /// Copies the stored methods into a new list of the interface type on every read. Adding or
        /// removing items changes only that copy, but edits to the listed methods reach the stored
        /// ones.
        /// </summary>
        public List<ICompuMethod> CompuMethods
        {
            get
            {
                List<ICompuMethod> compuMethods = new List<ICompuMethod>();
                foreach (CompuMethod compuMethod in allCompuMethods)
                {
                    compuMethods.Add(compuMethod);
                }
                return compuMethods;
            }
        }
    }
}
