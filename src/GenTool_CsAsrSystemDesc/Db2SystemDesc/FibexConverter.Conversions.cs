/*
 * Helpers for the FIBEX converter that turn coding and timing data into model values and names.
 * Codings are sorted into a value kind, raw integers are cut to the bit width of their coding or
 * shown as colon-separated hex bytes, duration strings become seconds or microseconds, and names
 * get prefixes or are cleaned into identifiers. The methods keep no state of their own, so they
 * can be called in any order; the virtual ones let derived converters change repeat counting and
 * CAN TP addressing.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
internal partial class FibexConverter
{
    private enum SubType
    {
        Boolean,
        Opaque,
        Integer,
        RealSingle,
        RealDouble,
        CharAscii,
        CharUnicode2,
        StringAscii,
        StringUnicode2,
    }

    /// <summary>
    /// With no base type, the kind comes from bit length alone: 1 bit gives Boolean, more than 32
    /// gives StringAscii, anything else Integer. 64-bit integers also map to StringAscii. Strings
    /// of one unit (8 bits ASCII, 16 bits Unicode2) become single characters, byte and bit fields
    /// become Opaque, and other base types fall back to the bit-length rule.
    /// </summary>
    private SubType getSubType(FibexModel.ICoding fxCoding)
    {
        if (fxCoding.BaseDataType == null)
        {
            return fxCoding.BitLength.Value == 1 ? SubType.Boolean : fxCoding.BitLength.Value > 32 ? SubType.StringAscii : SubType.Integer;
        }
        return
            fxCoding.BaseDataType == FibexModel.BaseDataType.UInt8 || fxCoding.BaseDataType == FibexModel.BaseDataType.Int8 ?
                (fxCoding.BitLength.Value == 1 ? SubType.Boolean : SubType.Integer) :
            fxCoding.BaseDataType == FibexModel.BaseDataType.UInt16 || fxCoding.BaseDataType == FibexModel.BaseDataType.Int16 || 
            fxCoding.BaseDataType == FibexModel.BaseDataType.UInt32 || fxCoding.BaseDataType == FibexModel.BaseDataType.Int32 ?
                SubType.Integer :
            fxCoding.BaseDataType == FibexModel.BaseDataType.UInt64 || fxCoding.BaseDataType == FibexModel.BaseDataType.Int64 ?
                SubType.StringAscii :
            fxCoding.BaseDataType == FibexModel.BaseDataType.Float32 ?
                SubType.RealSingle :
            fxCoding.BaseDataType == FibexModel.BaseDataType.Float64 ?
                SubType.RealDouble :
            fxCoding.BaseDataType == FibexModel.BaseDataType.AsciiString ?
                (fxCoding.BitLength.Value > 8 ? SubType.StringAscii : SubType.CharAscii) :
            fxCoding.BaseDataType == FibexModel.BaseDataType.Unicode2String ?
                (fxCoding.BitLength.Value > 16 ? SubType.StringUnicode2 : SubType.CharUnicode2) :
            fxCoding.BaseDataType == FibexModel.BaseDataType.ByteField ? 
                SubType.Opaque :
            fxCoding.BaseDataType == FibexModel.BaseDataType.BitField ? 
                SubType.Opaque :
            fxCoding.BitLength.Value == 1 ? SubType.Boolean : SubType.Integer;
    }

    /// <summary>
    /// Writes the low bytes of data as two hex digits each, least significant byte first and joined
    /// by colons; with bytes = 3 and data = 0x123456 the result is "56:34:12". Positions from 8 on
    /// print "00", and zero or negative bytes gives an empty string.
    /// </summary>
    private string getOpaqueValue(long bytes, ulong data)
    {
        string strValue = "";
        for (long idx = 0; idx < bytes; idx++)
        {
            if (idx == 0)
            {
                strValue += (data & 0xFF).ToString("X2");
            }
            else
            if (idx == 1)
            {
                strValue += ":" + ((data >> 8) & 0xFF).ToString("X2");
            }
            else
            if (idx == 2)
            {
                strValue += ":" + ((data >> 16) & 0xFF).ToString("X2");
            }
            else
            if (idx == 3)
            {
                strValue += ":" + ((data >> 24) & 0xFF).ToString("X2");
            }
            else
            {
                strValue += ":" + (idx < 8 ? ((data >> (int)(8 * idx)) & 0xFF) : 0UL).ToString("X2");
            }
        }
        return strValue;
    }

    /// <summary>
    /// Only an explicit true means most significant byte first; null and false both give most
    /// significant byte last.
    /// </summary>
    protected Model.ByteOrder getByteOrder(bool? isHighLowByteOrder)
    {
        return isHighLowByteOrder != null && isHighLowByteOrder.Value ? Model.ByteOrder.MostSignificantByteFirst : Model.ByteOrder.MostSignificantByteLast;
    }

    /// <summary>
    /// Adds the "SG_" prefix unless it is already there, so calling it twice does not double the
    /// prefix.
    /// </summary>
    protected string getSignalGroupName(string sgName)
    {
        return sgName.StartsWith("SG_") ? sgName : "SG_" + sgName;
    }

    protected string getSignalGroupName(FibexModel.ISignalGroup fxSignalGroup)
    {
        return fxSignalGroup.ShortName.StartsWith("SG_") ? fxSignalGroup.ShortName : "SG_" + fxSignalGroup.ShortName;
    }

    /// <summary>
    /// A final repetition count of 3 gives 2 repeats; zero and negative counts pass through
    /// unchanged.
    /// </summary>
    protected virtual long getNumberOfRepeats(long finalRepetitions)
    {
        return finalRepetitions > 0 ? finalRepetitions - 1 : finalRepetitions;
    }

    protected double? getDouble(long? value)
    {
        if (value == null)
        {
            return null;
        }
        else
        {
            return value.Value;
        }
    }

    /// <summary>
    /// Parses an xs:duration such as "PT0.1S" into 1,000,000 ticks of 100 ns and divides by
    /// 10,000,000 to get 0.1 seconds. An empty string or a FormatException gives null.
    /// </summary>
    public double? getSeconds(string duration)
    {
        if (duration == "")
        {
            return null;
        }
        try
        {
            System.TimeSpan ts = System.Xml.XmlConvert.ToTimeSpan(duration);
            return ts.Ticks / (1000.0 * 10000);
        }
        catch (System.FormatException)
        {
            return null;
        }
    }

    protected long? getMicroSeconds(string duration)
    {
        if (duration == "")
        {
            return null;
        }
        try
        {
            // Ten ticks make one microsecond, so "PT0.1S" gives 100000; the integer division drops
            // anything below a microsecond.
            System.TimeSpan ts = System.Xml.XmlConvert.ToTimeSpan(duration);
            return ts.Ticks / 10;
        }
        catch (System.FormatException)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns duration1 minus duration0 in seconds, so "PT1S" and "PT1.5S" give 0.5; the result is
    /// negative when duration1 is the shorter one.
    /// </summary>
    protected double? getSecondsDiff(string duration0, string duration1)
    {
        if (duration0 == "")
        {
            return null;
        }
        if (duration1 == "")
        {
            return null;
        }
        try
        {
            System.TimeSpan ts0 = System.Xml.XmlConvert.ToTimeSpan(duration0);
            System.TimeSpan ts1 = System.Xml.XmlConvert.ToTimeSpan(duration1);
            long ticksDiff = ts1.Ticks - ts0.Ticks;
            return ticksDiff / (1000.0 * 10000);
        }
        catch (System.FormatException)
        {
            return null;
        }
    }

    protected virtual Model.CanTpAddressingFormat getAddressingFormat()
    {
        return Model.CanTpAddressingFormat.Standard;
    }

    /// <summary>
    /// Cuts a physical value to the bit width of its coding, reading the result as signed or
    /// unsigned.
    /// </summary>
    public long? makeValidValue(double? value, FibexModel.ICoding fxCoding)
    {
        if (value == null)
        {
            return null;
        }

        // UInt64.MaxValue maps to -1, which has all 64 bits set; other values are truncated toward
        // zero by the cast.
        long iValue = (value == System.UInt64.MaxValue) ? -1 : (long) value;
        if (fxCoding.BitLength == null)
        {
            return iValue;
        }

        // Signedness comes from the base type when one is given, otherwise from the encoding; with
        // neither, the value is treated as unsigned.
        bool isSigned = false;
        if (fxCoding.BaseDataType != null)
        {
            isSigned = fxCoding.BaseDataType == FibexModel.BaseDataType.Int8
                || fxCoding.BaseDataType == FibexModel.BaseDataType.Int16
                || fxCoding.BaseDataType == FibexModel.BaseDataType.Int32
                || fxCoding.BaseDataType == FibexModel.BaseDataType.Int64;
        }
        else
        if (fxCoding.Encoding != null)
        {
            isSigned = fxCoding.Encoding == FibexModel.Encoding.Signed;
        }

        if (isSigned)
        {
            const long signBit = long.MaxValue;
            const long bitsOfLong = 64;
            // For 8 bits this shifts long.MaxValue right by 56, giving 0x7F, so signMask + 1 is
            // the field's sign bit 0x80.
            long signMask = signBit >> (int)(bitsOfLong - fxCoding.BitLength.Value);
            if ((iValue & (signMask + 1)) == 0)
            {
                return iValue & signMask;
            }
            else
            {
                // Sign-extends: for Int8, 200 (0xC8) has bit 0x80 set, and 0xC8 | ~0x7F gives -56.
                return iValue | ~signMask;
            }
        }
        else
        {
            const ulong universeBits = 0xFFFFFFFFFFFFFFFF;
            const long bitsOfUlong = 64;
            // For 8 bits the mask is 0xFF, so -1 becomes 255.
            ulong sizeMask = universeBits >> (int)(bitsOfUlong - fxCoding.BitLength.Value);
            return iValue & (long) sizeMask;
        }
    }

    /// <summary>
    /// Prefixes "C" when the name does not start with an ASCII letter, so "1Foo" becomes "C1Foo";
    /// an empty name is returned as is.
    /// </summary>
    private static string makeValidDataTypeName(string name)
    {
        if (name.Length == 0)
        {
            return name;
        }
        if (name[0] >= 'a' && name[0] <= 'z')
        {
            return name;
        }
        if (name[0] >= 'A' && name[0] <= 'Z')
        {
            return name;
        }

        return "C" + name;
    }

    private static string makeValidConstName(long length, long? lowerLimit, long? upperLimit, string code, string name)
    {
        // Rounds the bit length up to whole hex digits, so 10 bits print as 3 digits.
        long lengthInNibbles = (length + 3) / 4;
        string res = "C";
        if (lowerLimit != null)
        {
            if (lowerLimit.Value < 0)
            {
                // Negative limits are turned into their two's complement within length bits; with
                // length 8, -1 becomes 255 and prints as "xFF".
                lowerLimit = lowerLimit.Value + (1L << (int) length);
            }
            res += "x" + lowerLimit.Value.ToString("X" + lengthInNibbles);
        }
        if (upperLimit != null)
        {
            if (upperLimit.Value < 0)
            {
                upperLimit = upperLimit.Value + (1L << (int) length);
            }
            // A range of a single value prints its limit only once.
            if (upperLimit != lowerLimit)
            {
                res += "x" + upperLimit.Value.ToString("X" + lengthInNibbles);
            }
        }

        if (code != "")
        {
            res += "b" + code.Replace('-','x');
        }

        res += "_";
        // ASCII letters and digits are kept and German umlauts and ß are spelled out. Any other
        // character becomes one underscore, and runs collapse because an underscore is only added
        // after a non-underscore. With length 8, both limits 1, no code and the name "On State",
        // the result is "Cx01_On_State".
        foreach (char cch in name)
        {
            if (cch >= 'a' && cch <= 'z')
            {
                res += cch;
            }
            else
            if (cch >= 'A' && cch <= 'Z')
            {
                res += cch;
            }
            else
            if (cch >= '0' && cch <= '9')
            {
                res += cch;
            }
            else
            if (cch == 'ä')
            {
                res += "ae";
            }
            else
            if (cch == 'ö')
            {
                res += "oe";
            }
            else
            if (cch == 'ü')
            {
                res += "ue";
            }
            else
            if (cch == 'Ä')
            {
                res += "Ae";
            }
            else
            if (cch == 'Ö')
            {
                res += "Oe";
            }
            else
            if (cch == 'Ü')
            {
                res += "Ue";
            }
            else
            if (cch == 'ß')
            {
                res += "ss";
            }
            else
            if (!res.EndsWith("_"))
            {
                res += '_';
            }
        }
        return res;
    }
}
}
