namespace GenTool_CsAsrSystemDesc.Model40 {
    using System;
    
    internal class CompuScaleRationalFormula : CompuScale, ICompuScaleRationalFormula {
        
        private readonly Double[] numerator;
        
        private readonly Double[] denominator;
        
        public CompuScaleRationalFormula(String shortLabel, String symbol, String desc, System.Nullable<System.Int64> mask, System.Nullable<System.Int64> lowerLimit, System.Nullable<System.Int64> upperLimit, Double[] numerator, Double[] denominator):
                base(shortLabel, symbol, desc, mask, lowerLimit, upperLimit) {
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
