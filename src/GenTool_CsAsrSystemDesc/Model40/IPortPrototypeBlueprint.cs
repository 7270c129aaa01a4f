/*
 * Declares a port blueprint bound to one port interface and carrying initial values; each value
 * pairs a data prototype with a Double.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPortPrototypeBlueprint

    public interface IPortPrototypeBlueprint : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IPortInterface Interface { get; }

        IPortPrototypeBlueprintInitValue CreateInitValue(IAutosarDataPrototype dataPrototype, Double value);
        List<IPortPrototypeBlueprintInitValue> InitValues { get; }
    }

    #endregion IPortPrototypeBlueprint

    #region IPortPrototypeBlueprintInitValue

#pragma warning disable CA1040 // Avoid empty interfaces

    public interface IPortPrototypeBlueprintInitValue : IArObject
#pragma warning restore CA1040 // Avoid empty interfaces
    {
        IAutosarDataPrototype DataPrototype { get; }

        Double Value { get; }
    }

    #endregion IPortPrototypeBlueprintInitValue
}
