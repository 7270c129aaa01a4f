/*
 * Describes an implementation data type with a type emitter and named sub-elements. Each
 * sub-element is created with a nullable array size and semantics and an element data type, and
 * GetSubElement finds it again by short name.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   ImplementationDataType
     * 
     * Specializations of:
     *   AutosarDataType
     * 
     * Super Classes:
     *   AutosarDataType
     */
    public interface IImplementationDataType: IAutosarDataType, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        string TypeEmitter { get; }
        IImplementationDataTypeElement CreateSubElement(
            string shortName,
            string desc,
            long? arraySize,
            ArraySizeSemantics? arraySizeSemantics,
            IImplementationDataType implementationDataType);
        IImplementationDataTypeElement GetSubElement(
            string shortName);
        List<IImplementationDataTypeElement> SubElements
        {
            get;
        }
    }
}
