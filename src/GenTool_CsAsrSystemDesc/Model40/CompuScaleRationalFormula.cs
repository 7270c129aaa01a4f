/*
 * Holds a rational compu scale. The label, symbol, mask and limits go to CompuScale, and this
 * class keeps the numerator and denominator coefficient arrays.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    
    internal class CompuScaleRationalFormula : CompuScale, ICompuScaleRationalFormula {
        
        private readonly Double[] numerator;
        
        private readonly Double[] denominator;
        
        public CompuScaleRationalFormula(String shortLabel, String symbol, String desc, global::System.Nullable<global::System.Int64> mask, global::System.Nullable<global::System.Int64> lowerLimit, global::System.Nullable<global::System.Int64> upperLimit, Double[] numerator, Double[] denominator):
                base(shortLabel, symbol, desc, mask, lowerLimit, upperLimit) {
            // The arrays are stored as given, and the getters return the same references, so
            // changing an element after construction also changes this scale.
            this.numerator = numerator;
            this.denominator = denominator;
        }
        
        public Double[] Numerator {
            get { return numerator; }
        }
        
        public Double[] Denominator {
            get { return denominator; }
        }
    }
}
