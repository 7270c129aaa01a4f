/*
 * A referrable item carrying one symbol string, which is empty until set through Symbol. Only the
 * package and short name go to Referrable.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    
    internal class SymbolProps : Referrable, ISymbolProps {
        private String symbol = "";
        
        public SymbolProps(String package, String shortName):
                base(package, shortName) {
        }
        
        public String Symbol {
            get { return symbol; }
            set { symbol = value; }
        }
    }
}
