/*
 * Builds identifier strings for generated elements: NM ECU names get a bus suffix, compu methods a
 * CM_ prefix, constants a name that encodes their bit range and code, and labels and network
 * element names lose spaces, dots or colons. Apart from makeValidValue, which delegates to
 * converterAR30, and setTpData, an empty hook for subclasses, the helpers are static and only
 * append or replace text.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model40;
using System;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class FibexConverter30
    {
        /// <summary>
        /// Empty by default, so a connection is left unchanged unless a subclass overrides this
        /// hook, as FibexConverter4IXVIVAN30 does.
        /// </summary>
        protected virtual void setTpData(ICanTpConnection arCanTpConnection)
        {
        }

        private Int64? makeValidValue(Double? value, ICoding fxCoding)
        {
            return converterAR30.makeValidValue(value, fxCoding);
        }

        private static String makeValidCanNmEcuName(String name)
        {
            // The suffix test ignores case, so "EcuCan" is returned as is, while "Ecu1" and
            // "Ecu1_" both become "Ecu1_CAN" without a doubled underscore.
            if (name.ToLower().EndsWith("can"))
            {
                return name;
            }
            if (name.EndsWith("_"))
            {
                return name + "CAN";
            }
            return name + "_CAN";
        }

        private static String makeValidFlexrayNmEcuName(String name)
        {
            // Both suffixes are tested because "flexray" does not end in "fr".
            if (name.ToLower().EndsWith("fr")||name.ToLower().EndsWith("flexray"))
            {
                return name;
            }
            if (name.EndsWith("_"))
            {
                return name + "FR";
            }
            return name + "_FR";
        }

        private static String makeValidCompuMethodName(String name)
        {
            if (name.Contains("__"))
            {
                return "CM_" + name.Replace("__", "_c");
            }
            return "CM_" + name;
        }

        private static String makeValidConstName(Int64 length, Int64? lowerLimit, Int64? upperLimit, String code, String name)
        {
            // Rounds the bit length up to whole hex digits: 12 bits give 3 and 13 bits give 4, and
            // ToString pads to at least that many.
            Int64 numHexDigits = (length + 3) / 4;
            String content = "C";
            if (lowerLimit.HasValue)
            {
                // A negative limit is written as its two's complement in length bits: with length
                // 8, -1 becomes -1 + 256 = 255, written "FF".
                if (lowerLimit < 0)
                {
                    lowerLimit = lowerLimit + (1L << (int)length);
                }
                content = content + "x" + lowerLimit.Value.ToString("X" + numHexDigits);
            }
            if (upperLimit.HasValue)
            {
                if (upperLimit < 0)
                {
                    upperLimit = upperLimit + (1L << (int)length);
                }
                // Compared after both limits were adjusted, so equal limits are written once: 8
                // bits with limits 5 and 5 give "Cx05".
                if (upperLimit != lowerLimit)
                {
                    content = content + "x" + upperLimit.Value.ToString("X" + numHexDigits);
                }
            }
            if (code != "")
            {
                content = content + "b" + code.Replace('-', 'x');
            }
            // Because the content ends in "_" at this point, leading separators in name are
            // dropped and each run of other characters becomes a single underscore: length 8,
            // limits 0 and 255, empty code and name "a b" give "Cx00xFF_a_b".
            content = content + "_";
            foreach (Char c in name)
            {
                if (c >= 'a' && c <= 'z')
                {
                    content = content + c;
                }
                else if (c >= 'A' && c <= 'Z')
                {
                    content = content + c;
                }
                else if (c >= '0' && c <= '9')
                {
                    content = content + c;
                }
                else if (c == (Char)228)
                {
                    content += "ae";
                }
                else if (c == (Char)246)
                {
                    content += "oe";
                }
                else if (c == (Char)252)
                {
                    content += "ue";
                }
                else if (c == (Char)196)
                {
                    content += "Ae";
                }
                else if (c == (Char)214)
                {
                    content += "Oe";
                }
                else if (c == (Char)220)
                {
                    content += "Ue";
                }
                else if (c == (Char)223)
                {
                    content += "ss";
                }
                else if (!content.EndsWith("_"))
                {
                    content = content + '_';
                }
            }
            return content;
        }

        private static String makeValidShortLabel(String label)
        {
            if (label.Contains(" "))
            {
                return label.Replace(" ", "_");
            }
            return label;
        }

        private static String makeValidNetworkElementName(String name)
        {
            // Only one kind of character is replaced per call, so a name with both dots and colons
            // keeps its colons.
            if (name.Contains("."))
            {
                return name.Replace(".", "_");
            }
            if (name.Contains(":"))
            {
                return name.Replace(":", "_");
            }
            return name;
        }
    }
}
