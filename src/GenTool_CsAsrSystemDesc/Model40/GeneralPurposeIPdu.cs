/*
 * An I-PDU type that only adds a category, set once at construction through the inherited Category
 * property. The names, description and length go to IPdu_.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    using global::System;
    
    internal class GeneralPurposeIPdu : IPdu_, IGeneralPurposeIPdu
    {
        public GeneralPurposeIPdu(String package, String shortName, String suffix, String desc, String category, long length)
            : base(package, shortName, suffix, desc, length)
        {
            this.Category = category;
        }
        
    }
}
