/*
 * Records diagnostic addresses on an ECU by pairing each numeric element value with the addressing
 * kind read from the ADDRESSING attribute. The attribute must arrive before the element text,
 * because the value is stored only once an addressing kind is known.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class DiagnosticAddressPopulator : PropertyPopulator
    {
        private const String ADDRESSING = "ADDRESSING";
        private const String ADDRESSING__PHYSICAL = "PHYSICAL";
        private const String ADDRESSING__FUNCTIONAL = "FUNCTIONAL";
        private const String ADDRESSING__TESTER = "TESTER";
        private const String ADDRESSING__OTHER = "OTHER";

        private readonly IECU currentECU;
        /// <summary>
        /// This stays null until a recognised ADDRESSING value arrives. An unknown value leaves it
        /// null, and the address that follows is dropped.
        /// </summary>
        private AddressingType? addressing = null;

        public DiagnosticAddressPopulator(IECU currentECU)
        {
            this.currentECU = currentECU;
        }

        public override String AttributeValue
        {
            set
            {
                // Attributes other than ADDRESSING go to the base setter unchanged.
                if (this.attribute == ADDRESSING)
                {
                    if (value == ADDRESSING__PHYSICAL)
                    {
                        this.addressing = AddressingType.Physical;
                    }
                    else if (value == ADDRESSING__FUNCTIONAL)
                    {
                        this.addressing = AddressingType.Functional;
                    }
                    else if (value == ADDRESSING__TESTER)
                    {
                        this.addressing = AddressingType.Tester;
                    }
                    else if (value == ADDRESSING__OTHER)
                    {
                        this.addressing = AddressingType.Other;
                    }
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }

        public override String ElementValue
        {
            set
            {
                Int64 diagId;
                // Text that is not a plain decimal, such as "0x7E0", fails TryParse and is
                // ignored. "2016" parses to 2016.
                if (Int64.TryParse(value, out diagId))
                {
                    if (this.addressing != null)
                    {
                        // A repeated address keeps its first addressing kind. The duplicate is
                        // skipped here, so Add never sees an existing key.
                        if (!this.currentECU.DiagnosticAddresses.ContainsKey(diagId))
                        {
                            this.currentECU.DiagnosticAddresses.Add(diagId, (AddressingType)this.addressing);
                        }
                    }
                }
            }
        }
    }
}
