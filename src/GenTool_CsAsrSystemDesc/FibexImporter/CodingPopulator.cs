/*
 * Fills a coding of the FIBEX model from an XML element's attributes and children. The ID
 * attribute fetches the coding from the system manager and marks it resolved; the base data type,
 * category, encoding and termination attributes then map their text onto enum values, and length
 * children are handed to LongValuePopulator together with property handles obtained by reflection.
 * The coding is chosen only when the ID arrives, so attributes arriving earlier are dropped and
 * child elements get null. An ID containing "_diag" puts the populator into a skip state for the
 * rest of the element.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class CodingPopulator : RootObjectPopulator
    {
        /// <summary>
        /// Child element names; all comparisons against them are exact and case-sensitive.
        /// </summary>
        private const string BIT_LENGTH = "BIT-LENGTH";
        private const string MIN_LENGTH = "MIN-LENGTH";
        private const string MAX_LENGTH = "MAX-LENGTH";
        private const string CODED_TYPE = "CODED-TYPE";
        private const string COMPU_METHOD = "COMPU-METHOD";
        private const string COMPU_METHODS = "COMPU-METHODS";
        private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
        private const string PHYSICAL_TYPE = "PHYSICAL-TYPE";

        /// <summary>
        /// Attribute names read by the AttributeValue setter once a coding is selected.
        /// </summary>
        private const string BASE_DATA_TYPE = "BASE-DATA-TYPE";
        private const string CATEGORY = "CATEGORY";
        private const string ENCODING = "ENCODING";
        private const string TERMINATION = "TERMINATION";
        private const string BYTE_ORDER_MARK = "BYTE-ORDER-MARK";

        /// <summary>
        /// Accepted base data type texts, each mapped one-to-one onto a BaseDataType member; any
        /// other text leaves the current value untouched.
        /// </summary>
        private const string BASE_DATA_TYPE__A_UINT8 = "A_UINT8";
        private const string BASE_DATA_TYPE__A_INT8 = "A_INT8";
        private const string BASE_DATA_TYPE__A_UINT16 = "A_UINT16";
        private const string BASE_DATA_TYPE__A_INT16 = "A_INT16";
        private const string BASE_DATA_TYPE__A_UINT32 = "A_UINT32";
        private const string BASE_DATA_TYPE__A_INT32 = "A_INT32";
        private const string BASE_DATA_TYPE__A_UINT64 = "A_UINT64";
        private const string BASE_DATA_TYPE__A_INT64 = "A_INT64";
        private const string BASE_DATA_TYPE__A_FLOAT32 = "A_FLOAT32";
        private const string BASE_DATA_TYPE__A_FLOAT64 = "A_FLOAT64";
        private const string BASE_DATA_TYPE__A_ASCIISTRING = "A_ASCIISTRING";
        private const string BASE_DATA_TYPE__A_UNICODE2STRING = "A_UNICODE2STRING";
        private const string BASE_DATA_TYPE__A_BYTEFIELD = "A_BYTEFIELD";
        private const string BASE_DATA_TYPE__A_BITFIELD = "A_BITFIELD";
        private const string BASE_DATA_TYPE__OTHER = "OTHER";

        /// <summary>
        /// Category texts mapped onto CodingCategory members; unknown text is ignored.
        /// </summary>
        private const string CATEGORY__LEADING_LENGTH_INFO_TYPE = "LEADING-LENGTH-INFO-TYPE";
        private const string CATEGORY__END_OF_PDU = "END-OF-PDU";
        private const string CATEGORY__MIN_MAX_LENGTH_TYPE = "MIN-MAX-LENGTH-TYPE";
        private const string CATEGORY__STANDARD_LENGTH_TYPE = "STANDARD-LENGTH-TYPE";

        /// <summary>
        /// Encoding texts mapped onto the model's Encoding enum, for example "2C" becomes twoC and
        /// "BCD-P" becomes BcdP.
        /// </summary>
        private const string ENCODING__SIGNED = "SIGNED";
        private const string ENCODING__UNSIGNED = "UNSIGNED";
        private const string ENCODING__BIT = "BIT";
        private const string ENCODING__IEEE_FLOATING_TYPE = "IEEE-FLOATING-TYPE";
        private const string ENCODING__BCD = "BCD";
        private const string ENCODING__DSP_FRACTIONAL = "DSP-FRACTIONAL";
        private const string ENCODING__SM = "SM";
        private const string ENCODING__BCD_P = "BCD-P";
        private const string ENCODING__BCD_UP = "BCD-UP";
        private const string ENCODING__1C = "1C";
        private const string ENCODING__2C = "2C";
        private const string ENCODING__UTF_8 = "UTF-8";
        private const string ENCODING__UCS_2 = "UCS-2";
        private const string ENCODING__ISO_8859_1 = "ISO-8859-1";
        private const string ENCODING__ISO_8859_2 = "ISO-8859-2";
        private const string ENCODING__WINDOWS_1252 = "WINDOWS-1252";

        /// <summary>
        /// Termination texts mapped onto the model's Termination enum.
        /// </summary>
        private const string TERMINATION__NONE = "NONE";
        private const string TERMINATION__ZERO = "ZERO";
        private const string TERMINATION__HEX_FF = "HEX-FF";
        private const string TERMINATION__LENGTH = "LENGTH";

        private const string BYTE_ORDER_MARK__NONE = "NONE";

        /// <summary>
        /// Reflection handles shared by all instances; they stay null until the first ID is
        /// processed and are then taken from that coding's runtime type, so later codings are
        /// expected to expose the same BitLength, MinLength and MaxLength properties.
        /// </summary>
        private static PropertyInfo PROP_BIT_LENGTH;
        private static PropertyInfo PROP_MIN_LENGTH;
        private static PropertyInfo PROP_MAX_LENGTH;
        /// <summary>
        /// Coding selected by the ID attribute; while it is null, child elements get no handler and
        /// further attributes are dropped.
        /// </summary>
        private ICoding currentCoding;
        /// <summary>
        /// Set when the ID contains "_diag" and never cleared, so from then on this instance
        /// returns null for every child element.
        /// </summary>
        private bool skipElement;

        public CodingPopulator(SystemManager systemManager) : base(systemManager)
        {
        }

        /// <summary>
        /// Gives the base class the selected coding, which is null before the ID is read.
        /// </summary>
        protected override INamedElement CurrentObject
        {
            get { return currentCoding; }
        }

        /// <summary>
        /// The skip and null-coding checks come first, so none of the branches below runs for a
        /// diagnostic coding or for one not yet identified.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (skipElement)
            {
                return null;
            }

            if (currentCoding == null)
            {
                return null;
            }

            // CODED-TYPE returns this populator, so the wrapper's attributes and children are
            // handled against the same coding.
            if (element == CODED_TYPE)
            {
                return this;
            }

            // Each length child gets a LongValuePopulator bound to this coding and the matching
            // cached property handle, for example BIT-LENGTH with PROP_BIT_LENGTH for BitLength.
            if (element == BIT_LENGTH)
            {
                return new LongValuePopulator(currentCoding, PROP_BIT_LENGTH);
            }

            if (element == MIN_LENGTH)
            {
                return new LongValuePopulator(currentCoding, PROP_MIN_LENGTH);
            }

            if (element == MAX_LENGTH)
            {
                return new LongValuePopulator(currentCoding, PROP_MAX_LENGTH);
            }

            // COMPU-METHODS is only a container; returning this lets each nested COMPU-METHOD
            // reach the next branch and get its own CompuMethodPopulator for the same coding.
            if (element == COMPU_METHODS)
            {
                return this;
            }

            if (element == COMPU_METHOD)
            {
                return new CompuMethodPopulator(currentCoding, systemManager);
            }

            // Manufacturer extensions get null rather than the base class's handling of unknown
            // elements.
            if (element == MANUFACTURER_EXTENSION)
            {
                return null;
            }

            return base.GetDataPopulator(element);
        }

        /// <summary>
        /// Reads the protected attribute field, so Attribute must be set with the matching name
        /// before each value is assigned.
        /// </summary>
        public override string AttributeValue
        {
            set
            {
                // Namespace-related attributes and OID are consumed before the ID check and never
                // reach the base handler.
                if (attribute == XMLNS)
                {
                    return;
                }

                if (attribute == EXSLT)
                {
                    return;
                }

                if (attribute == OID)
                {
                    return;
                }

                // The ID decides which coding this element fills; an ID such as "C1_diag" sets
                // skipElement and selects nothing, while "C1_Diag" does not match because Contains
                // is case-sensitive.
                if (attribute == ID)
                {
                    if (value.Contains("_diag"))
                    {
                        skipElement = true;
                        return;
                    }

                    currentCoding = systemManager.GetCoding(value);
                    currentCoding.SetResolved();

                    // The handles are filled only for the first ID seen by any instance, and
                    // PROP_BIT_LENGTH being non-null stands for all three being set.
                    if (PROP_BIT_LENGTH != null)
                    {
                        return;
                    }

                    PROP_BIT_LENGTH = currentCoding.GetType().GetProperty("BitLength");
                    PROP_MIN_LENGTH = currentCoding.GetType().GetProperty("MinLength");
                    PROP_MAX_LENGTH = currentCoding.GetType().GetProperty("MaxLength");
                    return;
                }

                // Without a selected coding, every remaining attribute, recognised or not, is
                // dropped instead of reaching the base class.
                if (currentCoding == null)
                {
                    return;
                }

                // A matching text sets the enum and returns at once; unmatched text such as
                // "A_UINT24" falls through to the final return and leaves BaseDataType as it was.
                if (attribute == BASE_DATA_TYPE)
                {
                    if (value == BASE_DATA_TYPE__A_UINT8)
                    {
                        currentCoding.BaseDataType = BaseDataType.UInt8;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_INT8)
                    {
                        currentCoding.BaseDataType = BaseDataType.Int8;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_UINT16)
                    {
                        currentCoding.BaseDataType = BaseDataType.UInt16;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_INT16)
                    {
                        currentCoding.BaseDataType = BaseDataType.Int16;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_UINT32)
                    {
                        currentCoding.BaseDataType = BaseDataType.UInt32;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_INT32)
                    {
                        currentCoding.BaseDataType = BaseDataType.Int32;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_UINT64)
                    {
                        currentCoding.BaseDataType = BaseDataType.UInt64;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_INT64)
                    {
                        currentCoding.BaseDataType = BaseDataType.Int64;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_FLOAT32)
                    {
                        currentCoding.BaseDataType = BaseDataType.Float32;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_FLOAT64)
                    {
                        currentCoding.BaseDataType = BaseDataType.Float64;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_ASCIISTRING)
                    {
                        currentCoding.BaseDataType = BaseDataType.AsciiString;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_UNICODE2STRING)
                    {
                        currentCoding.BaseDataType = BaseDataType.Unicode2String;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_BYTEFIELD)
                    {
                        currentCoding.BaseDataType = BaseDataType.ByteField;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__A_BITFIELD)
                    {
                        currentCoding.BaseDataType = BaseDataType.BitField;
                        return;
                    }

                    if (value == BASE_DATA_TYPE__OTHER)
                    {
                        currentCoding.BaseDataType = BaseDataType.Other;
                    }

                    return;
                }

                // Same pattern for the category: an unmatched value keeps the previous category.
                if (attribute == CATEGORY)
                {
                    if (value == CATEGORY__LEADING_LENGTH_INFO_TYPE)
                    {
                        currentCoding.Category = CodingCategory.LeadingLengthInfoType;
                        return;
                    }

                    if (value == CATEGORY__END_OF_PDU)
                    {
                        currentCoding.Category = CodingCategory.EndOfPdu;
                        return;
                    }

                    if (value == CATEGORY__MIN_MAX_LENGTH_TYPE)
                    {
                        currentCoding.Category = CodingCategory.MinMaxLengthType;
                        return;
                    }

                    if (value == CATEGORY__STANDARD_LENGTH_TYPE)
                    {
                        currentCoding.Category = CodingCategory.StandardLengthType;
                    }

                    return;
                }

                // Encoding texts are compared exactly, so "utf-8" in lower case matches nothing
                // and leaves Encoding unchanged.
                if (attribute == ENCODING)
                {
                    if (value == ENCODING__SIGNED)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Signed;
                        return;
                    }

                    if (value == ENCODING__UNSIGNED)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Unsigned;
                        return;
                    }

                    if (value == ENCODING__BIT)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Bit;
                        return;
                    }

                    if (value == ENCODING__IEEE_FLOATING_TYPE)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.IeeeFloatingType;
                        return;
                    }

                    if (value == ENCODING__BCD)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Bcd;
                        return;
                    }

                    if (value == ENCODING__DSP_FRACTIONAL)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.DspFractional;
                        return;
                    }

                    if (value == ENCODING__SM)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Sm;
                        return;
                    }

                    if (value == ENCODING__BCD_P)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.BcdP;
                        return;
                    }

                    if (value == ENCODING__BCD_UP)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.BcdUp;
                        return;
                    }

                    if (value == ENCODING__1C)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.oneC;
                        return;
                    }

                    if (value == ENCODING__2C)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.twoC;
                        return;
                    }

                    if (value == ENCODING__UTF_8)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Utf8;
                        return;
                    }

                    if (value == ENCODING__UCS_2)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Ucs2;
                        return;
                    }

                    if (value == ENCODING__ISO_8859_1)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Iso88591;
                        return;
                    }

                    if (value == ENCODING__ISO_8859_2)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Iso88592;
                        return;
                    }

                    if (value == ENCODING__WINDOWS_1252)
                    {
                        currentCoding.Encoding = global::GenTool_CsAsrSystemDesc.FibexModel.Encoding.Windows1252;
                    }

                    return;
                }

                // Termination follows the same exact-match pattern, for example "HEX-FF" becomes
                // HexFF and any other text is ignored.
                if (attribute == TERMINATION)
                {
                    if (value == TERMINATION__NONE)
                    {
                        currentCoding.Termination = global::GenTool_CsAsrSystemDesc.FibexModel.Termination.None;
                        return;
                    }

                    if (value == TERMINATION__ZERO)
                    {
                        currentCoding.Termination = global::GenTool_CsAsrSystemDesc.FibexModel.Termination.Zero;
                        return;
                    }

                    if (value == TERMINATION__HEX_FF)
                    {
                        currentCoding.Termination = global::GenTool_CsAsrSystemDesc.FibexModel.Termination.HexFF;
                        return;
                    }

                    if (value == TERMINATION__LENGTH)
                    {
                        currentCoding.Termination = global::GenTool_CsAsrSystemDesc.FibexModel.Termination.Length;
                    }

                    return;
                }

                // The byte order mark attribute is consumed without effect, so it does not reach
                // the base handler.
                if (attribute == BYTE_ORDER_MARK)
                {
                    return;
                }

                // Only attributes not consumed above reach the base class, and only once a coding
                // is selected.
                base.AttributeValue = value;
            }
        }
    }
}
