/*
 * Maps the text of a category element onto a CompuMethodCategory value and stores it on the compu
 * method passed in at construction. Only the ElementValue setter does any work, and each
 * recognised string sets Category once.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using FibexModel;

    internal class CompuMethodCategoryPopulator : PropertyPopulator
    {
        private const String CATEGORY__BITFIELD_TEXTTABLE = "BITFIELD-TEXTTABLE";
        private const String CATEGORY__FORMULA = "FORMULA";
        private const String CATEGORY__IDENTICAL = "IDENTICAL";
        private const String CATEGORY__LINEAR = "LINEAR";
        private const String CATEGORY__SCALE_LINEAR = "SCALE-LINEAR";
        private const String CATEGORY__TAB_NOINTP = "TAB-NOINTP";
        private const String CATEGORY__TEXTTABLE = "TEXTTABLE";

        /// <summary>
        /// The compu method whose Category this populator writes; it comes from the caller and is
        /// not created here.
        /// </summary>
        private readonly ICompuMethod currentCompuMethod;

        public CompuMethodCategoryPopulator(ICompuMethod currentCompuMethod)
        {
            this.currentCompuMethod = currentCompuMethod;
        }

        public override String ElementValue
        {
            set
            {
                // The comparison is exact and case-sensitive, so "formula" or "FORMULA " matches
                // nothing. A value outside the seven constants, or null, falls through every
                // branch and leaves Category as it was.
                if (value == CATEGORY__FORMULA)
                {
                    this.currentCompuMethod.Category = CompuMethodCategory.Formula;
                }
                else if (value == CATEGORY__IDENTICAL)
                {
                    this.currentCompuMethod.Category = CompuMethodCategory.Identical;
                }
                else if (value == CATEGORY__LINEAR)
                {
                    this.currentCompuMethod.Category = CompuMethodCategory.Linear;
                }
                else if (value == CATEGORY__SCALE_LINEAR)
                {
                    this.currentCompuMethod.Category = CompuMethodCategory.ScaleLinear;
                }
                else if (value == CATEGORY__TAB_NOINTP)
                {
                    this.currentCompuMethod.Category = CompuMethodCategory.TabNointp;
                }
                else if (value == CATEGORY__TEXTTABLE)
                {
                    this.currentCompuMethod.Category = CompuMethodCategory.Texttable;
                }
                else if (value == CATEGORY__BITFIELD_TEXTTABLE)
                {
                    this.currentCompuMethod.Category = CompuMethodCategory.BitfieldTexttable;
                }
            }
        }
    }
}
