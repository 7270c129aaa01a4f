using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   MultilanguageReferrable, Identifiable
     * 
     * Indirect Sub-classes:
     *   [ Too many to list ]
     * 
     * Super Classes:
     *   Referrable, ArObject
     */
    public interface IIdentifiable: IReferrable, IArObject
    {
        string Category { get; set; }
        /// <summary>
        /// Long names and descriptions are stored per language in a SortedDictionary, so they
        /// iterate in key order.
        /// </summary>
        void AddLongName(string lang, string value);
        void SetLongName();
        bool HasLongName { get; }
        SortedDictionary<string, string> LongName { get; }
        void AddDesc(string lang, string value);
        void SetDesc();
        bool HasDesc { get; }
        SortedDictionary<string, string> Desc { get; }
    }
}
