/*
 * Converts the FIBEX system model's physical dimensions, units and codings into the AR system
 * manager's dimensions, units, computation methods and typed data types, skipping anything whose
 * name already exists there. Dimensions are created before units so each unit can resolve its
 * dimension, and units before codings so each computation method can resolve its unit. For each
 * coding with a bit length, the limits from its compu methods are intersected, fitted into the
 * range its bit length and encoding allow, and widened where a signal init value or a constant
 * falls outside them. Constants and rational formulas are attached to a "CM_" computation method,
 * and one boolean, opaque, integer, real, char or string type is created from the coding's
 * subtype. Source signals can be changed along the way: out-of-range init values are set to null
 * and missing formula denominators are filled with 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GenTool_CsAsrSystemDesc.Logging;
using FxCoding = GenTool_CsAsrSystemDesc.FibexModel.ICoding;
using FxCompuConst = GenTool_CsAsrSystemDesc.FibexModel.ICompuConst;
using FxCompuRationalCoeffs = GenTool_CsAsrSystemDesc.FibexModel.ICompuRationalCoeffs;
using FxSignal = GenTool_CsAsrSystemDesc.FibexModel.ISignal;
using FxSystemManager = GenTool_CsAsrSystemDesc.FibexModel.SystemManager;
using FxUnit = GenTool_CsAsrSystemDesc.FibexModel.IUnit;
using ScaleConstrValidity = GenTool_CsAsrSystemDesc.FibexModel.ScaleConstrValidity;
using BaseDataType = GenTool_CsAsrSystemDesc.FibexModel.BaseDataType;
using Encoding = GenTool_CsAsrSystemDesc.FibexModel.Encoding;
using ArCompuInternalToPhys = GenTool_CsAsrSystemDesc.Model.ICompuInternalToPhys;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	/// <summary>
	/// FibEx Converter Class
	/// </summary>
    internal partial class FibexConverter
    {
        #region converter

        /// <summary>
        /// Creates the data types for the ar system manager.
        /// </summary>
        public void CreateDataTypes(
            FxSystemManager fxSystemManager
            , Model.SystemManager arSystemManager)
        {
            // Each FIBEX physical dimension is created once under its short name; a dimension
            // already present in the AR model is left as it is, so repeated calls add nothing
            // twice.
            foreach (var fxPhysicalDimension in fxSystemManager.PhysicalDimensions)
            {
                var arPhysicalDimension = arSystemManager.GetPhysicalDimension(fxPhysicalDimension.ShortName);
                if (arPhysicalDimension == null)
                {
                    // The seven SI exponents are passed as nullable longs, so an exponent missing
                    // in the source stays unset instead of becoming zero.
                    arPhysicalDimension = arSystemManager.CreatePhysicalDimension(
                        PACKAGE_PHYSICALDIMENSION
                        , fxPhysicalDimension.ShortName
                        , ""
                        , (long?)fxPhysicalDimension.LengthExp
                        , (long?)fxPhysicalDimension.MassExp
                        , (long?)fxPhysicalDimension.TimeExp
                        , (long?)fxPhysicalDimension.CurrentExp
                        , (long?)fxPhysicalDimension.TemperatureExp
                        , (long?)fxPhysicalDimension.MolarAmountExp
                        , (long?)fxPhysicalDimension.LuminousIntensityExp);

                    // Creation may return null, so the long name and description are copied only
                    // onto a dimension that was really created.
                    if (arPhysicalDimension != null)
                    {
                        copyLongNameAndDesc(fxPhysicalDimension, arPhysicalDimension);
                    }
                }
            }

            // Units are handled after all dimensions so that the dimension lookup below finds
            // dimensions made in the loop above.
            foreach (var fxUnit in fxSystemManager.Units)
            {
                var arUnit = arSystemManager.GetUnit(fxUnit.ShortName);
                if (arUnit == null)
                {
                    // A unit with no dimension, or whose dimension is not in the AR model, is
                    // created with a null dimension.
                    Model.IPhysicalDimension arPhysicalDimension = null;

                    if (fxUnit.PhysicalDimension != null)
                    {
                        arPhysicalDimension = arSystemManager.GetPhysicalDimension(fxUnit.PhysicalDimension.ShortName);
                    }

                    // Display name, SI factor and SI offset are taken over unchanged from the
                    // FIBEX unit.
                    arUnit = arSystemManager.CreateUnit(
                        PACKAGE_UNIT
                        , fxUnit.ShortName
                        , ""
                        , fxUnit.DisplayName
                        , fxUnit.FactorSiToUnit
                        , fxUnit.OffsetSiToUnit
                        , arPhysicalDimension);

                    if (arUnit != null)
                    {
                        copyLongNameAndDesc(fxUnit, arUnit);
                    }
                }
            }

            // Signals are grouped by coding object before the coding loop, so each coding can
            // check the init values of every signal that uses it; signals without a coding are
            // left out.
            var signalsByCoding = new Dictionary<FxCoding, List<FxSignal>>();
            foreach (var fxSignal in fxSystemManager.Signals)
            {
                var fxSigCoding = fxSignal.Coding;
                if (fxSigCoding != null)
                {
                    if (!signalsByCoding.ContainsKey(fxSigCoding))
                    {
                        signalsByCoding.Add(
                            fxSigCoding
                            , new List<FxSignal>());
                    }

                    signalsByCoding[fxSigCoding].Add(fxSignal);
                }
            }

            // Each coding becomes at most one AR data type plus an optional computation method.
            foreach (var fxCoding in fxSystemManager.Codings)
            {
                // The converted name is used for both the duplicate lookup and the creation, so
                // two codings that convert to the same name yield only the first one's data type.
                var arDataTypeName = makeValidDataTypeName(fxCoding.ShortName);
                // A name already used by any of the six data type kinds skips the coding entirely,
                // which also keeps repeated runs from creating duplicates.
                if (
                       (arSystemManager.GetBooleanType(arDataTypeName) == null)
                    && (arSystemManager.GetOpaqueType(arDataTypeName) == null)
                    && (arSystemManager.GetIntegerType(arDataTypeName) == null)
                    && (arSystemManager.GetRealType(arDataTypeName) == null)
                    && (arSystemManager.GetCharType(arDataTypeName) == null)
                    && (arSystemManager.GetStringType(arDataTypeName) == null)
                   )
                {
                    // Codings without a bit length produce nothing, because every range and length
                    // computed below depends on it.
                    if (fxCoding.BitLength != null)
                    {
                        //  initial signal range
                        double factor = 0.0f;
                        // factor receives the constant term and offset the linear coefficient of a
                        // matching linear formula; with the defaults 0 and 1 the conversion below
                        // leaves the physical limits unchanged.
                        double offset = 1.0f;
                        // Each limit stays null until some compu method or scale supplies it; the
                        // invalid value holds the first single-point NotValid internal scale
                        // found.
                        double? lowerPhysLimit = null;
                        double? upperPhysLimit = null;
                        double? lowerIntLimit = null;
                        double? upperIntLimit = null;
                        double? invalidValueOpt = null;

                        // Only the first compu method that has a unit provides the unit; constants
                        // and formulas from all processed methods are collected for one AR
                        // computation method.
                        FxUnit fxUnit = null;
                        List<FxCompuConst> compuConsts = new List<FxCompuConst>();
                        List<FxCompuRationalCoeffs> compuRationalFormulas = new List<FxCompuRationalCoeffs>();
                        foreach (var fxCompuMethod in fxCoding.CompuMethods)
                        {
                            // A limit pair is used only when both ends are given.
                            if
                                (
                                fxCompuMethod.PhysConstrLowerLimit != null &&
                                fxCompuMethod.PhysConstrUpperLimit != null
                                )
                            {
                                // Limits are intersected: the highest lower and the lowest upper
                                // limit are kept, so methods with [0,100] and [10,200] give
                                // [10,100].
                                if (lowerPhysLimit == null || lowerPhysLimit < fxCompuMethod.PhysConstrLowerLimit)
                                    lowerPhysLimit = fxCompuMethod.PhysConstrLowerLimit;

                                if (upperPhysLimit == null || upperPhysLimit > fxCompuMethod.PhysConstrUpperLimit)
                                    upperPhysLimit = fxCompuMethod.PhysConstrUpperLimit;
                            }

                            if
                                (
                                fxCompuMethod.InternalConstrLowerLimit != null &&
                                fxCompuMethod.InternalConstrUpperLimit != null
                                )
                            {
                                if (lowerIntLimit == null || lowerIntLimit < fxCompuMethod.InternalConstrLowerLimit)
                                    lowerIntLimit = fxCompuMethod.InternalConstrLowerLimit;

                                if (upperIntLimit == null || upperIntLimit > fxCompuMethod.InternalConstrUpperLimit)
                                    upperIntLimit = fxCompuMethod.InternalConstrUpperLimit;
                            }

                            // Only scales marked Valid with both limits narrow the physical range,
                            // using the same intersection as the method limits.
                            foreach (var fxPhysScale in fxCompuMethod.PhysConstrs)
                            {
                                if
                                    (
                                    fxPhysScale.LowerLimit != null &&
                                    fxPhysScale.UpperLimit != null &&
                                    fxPhysScale.Validity == ScaleConstrValidity.Valid
                                    )
                                {
                                    if (lowerPhysLimit == null || lowerPhysLimit < fxPhysScale.LowerLimit)
                                        lowerPhysLimit = fxPhysScale.LowerLimit;

                                    if (upperPhysLimit == null || upperPhysLimit > fxPhysScale.UpperLimit)
                                        upperPhysLimit = fxPhysScale.UpperLimit;
                                }
                            }

                            // Valid internal scales narrow the internal range; NotValid scales do
                            // not.
                            foreach (var fxIntScale in fxCompuMethod.InternalConstrs)
                            {
                                if
                                    (
                                    fxIntScale.LowerLimit != null &&
                                    fxIntScale.UpperLimit != null &&
                                    fxIntScale.Validity == ScaleConstrValidity.Valid
                                    )
                                {
                                    if (lowerIntLimit == null || lowerIntLimit < fxIntScale.LowerLimit)
                                        lowerIntLimit = fxIntScale.LowerLimit;

                                    if (upperIntLimit == null || upperIntLimit > fxIntScale.UpperLimit)
                                        upperIntLimit = fxIntScale.UpperLimit;
                                }

                                // A NotValid scale whose lower and upper limits are equal marks a
                                // single invalid value; when several exist, the first one found is
                                // kept.
                                if
                                    (
                                    fxIntScale.LowerLimit != null &&
                                    fxIntScale.UpperLimit != null &&
                                    fxIntScale.Validity == ScaleConstrValidity.NotValid &&
                                    fxIntScale.LowerLimit == fxIntScale.UpperLimit
                                    )
                                {
                                    if (invalidValueOpt == null)
                                        invalidValueOpt = fxIntScale.LowerLimit;
                                }
                            }

                            // A method with a unit, found after the unit was already taken, is
                            // skipped before its compu scales are read, so its constants and
                            // formulas are not collected, though its limits were merged above.
                            if (fxCompuMethod.Unit != null)
                            {
                                if (fxUnit != null)
                                {
                                    continue;
                                }
                                else
                                {
                                    fxUnit = fxCompuMethod.Unit;
                                }
                            }

                            // One scale can add both a constant and a rational formula.
                            foreach (var fxCompuScale in fxCompuMethod.CompuScales)
                            {
                                // A constant is collected only when its VT text is not empty.
                                if (fxCompuScale.CompuConst.VT != "")
                                {
                                    compuConsts.Add(fxCompuScale.CompuConst);
                                }

                                if (fxCompuScale.CompuRationalCoeffs.CompuNumerator.Count > 0)
                                {
                                    // A formula without denominator terms gets a denominator of 1
                                    // added in the source model, so it is passed on as a
                                    // polynomial over 1.
                                    if (fxCompuScale.CompuRationalCoeffs.CompuDenominator.Count == 0)
                                    {
                                        fxCompuScale.CompuRationalCoeffs.CompuDenominator.Add(1.0d);
                                    }

                                    compuRationalFormulas.Add(fxCompuScale.CompuRationalCoeffs);
                                    // Only an exact linear form (n0 + n1*x)/1 with n1 non-zero
                                    // sets the conversion values, which keeps the division below
                                    // away from zero; when several scales match, the last one
                                    // wins.
                                    if (
                                           (fxCompuScale.CompuRationalCoeffs.CompuNumerator.Count == 2)
                                        && (fxCompuScale.CompuRationalCoeffs.CompuNumerator[1] != 0)
                                        && (fxCompuScale.CompuRationalCoeffs.CompuDenominator.Count == 1)
                                        && (fxCompuScale.CompuRationalCoeffs.CompuDenominator[0] == 1.0d)
                                    )
                                    {
                                        factor = fxCompuScale.CompuRationalCoeffs.CompuNumerator[0];
                                        offset = fxCompuScale.CompuRationalCoeffs.CompuNumerator[1];
                                    }
                                }
                            }
                        }

                        // When both physical limits exist they replace the internal limits.
                        // Example: numerator [10, 0.5] and physical [0,100] give (0-10)/0.5 = -20
                        // and (100-10)/0.5 = 180; Min and Max keep the order right when n1 is
                        // negative.
                        if (lowerPhysLimit != null && upperPhysLimit != null)
                        {
                            var intLimitA = (lowerPhysLimit.Value - factor) / offset;
                            var intLimitB = (upperPhysLimit.Value - factor) / offset;
                            lowerIntLimit = Math.Min(intLimitA, intLimitB);
                            upperIntLimit = Math.Max(intLimitA, intLimitB);
                        }

                        // The raw range is what the bit length can hold for the base type.
                        // Example: 8-bit UInt8 gives [0,255] and 8-bit Int8 gives [-128,127].
                        double? lowerRangeLimit = null;
                        double? upperRangeLimit = null;
                        switch (fxCoding.BaseDataType)
                        {
                            case BaseDataType.UInt8:
                            case BaseDataType.UInt16:
                            case BaseDataType.UInt32:
                            case BaseDataType.UInt64:
                            // Other is treated like an unsigned integer of the given bit length.
                            case BaseDataType.Other:
                                lowerRangeLimit = 0;
                                upperRangeLimit = Math.Pow(2, fxCoding.BitLength.Value) - 1;
                                break;

                            case BaseDataType.Int8:
                            case BaseDataType.Int16:
                            case BaseDataType.Int32:
                            case BaseDataType.Int64:
                                lowerRangeLimit = -Math.Pow(2, fxCoding.BitLength.Value - 1);
                                upperRangeLimit = Math.Pow(2, fxCoding.BitLength.Value - 1) - 1;
                                break;

                            // Float types use their full value range whatever the bit length.
                            case BaseDataType.Float32:
                                lowerRangeLimit = Single.MinValue;
                                upperRangeLimit = Single.MaxValue;
                                break;

                            case BaseDataType.Float64:
                                lowerRangeLimit = Double.MinValue;
                                upperRangeLimit = Double.MaxValue;
                                break;
                        }

                        // A null base type matches no case above, so the encoding decides: two's
                        // complement is signed and Unsigned is unsigned.
                        if (fxCoding.BaseDataType == null)
                        {
                            switch (fxCoding.Encoding)
                            {
                                case Encoding.twoC:
                                    lowerRangeLimit = -Math.Pow(2, fxCoding.BitLength.Value - 1);
                                    upperRangeLimit = Math.Pow(2, fxCoding.BitLength.Value - 1) - 1;
                                    break;

                                case Encoding.Unsigned:
                                    lowerRangeLimit = 0;
                                    upperRangeLimit = Math.Pow(2, fxCoding.BitLength.Value) - 1;
                                    break;
                            }
                        }

                        // If base type and encoding left the range open, a negative lower internal
                        // limit chooses a signed range, else unsigned. Example: 12 bits with lower
                        // limit -5 give [-2048,2047].
                        if (lowerRangeLimit == null || upperRangeLimit == null)
                        {
                            if (lowerIntLimit != null && lowerIntLimit < 0)
                            {
                                lowerRangeLimit = -Math.Pow(2, fxCoding.BitLength.Value - 1);
                                upperRangeLimit = Math.Pow(2, fxCoding.BitLength.Value - 1) - 1;
                            }
                            else
                            {
                                lowerRangeLimit = 0;
                                upperRangeLimit = Math.Pow(2, fxCoding.BitLength.Value) - 1;
                            }
                        }

                        // Internal limits wider than the raw range are clamped to it. Example:
                        // 8-bit unsigned with [-10,300] becomes [0,255] and the original range is
                        // reported.
                        if (lowerIntLimit != null && upperIntLimit != null)
                        {
                            if (lowerIntLimit < lowerRangeLimit || upperIntLimit > upperRangeLimit)
                            {
                                // Both ranges are printed with the invariant culture and G format,
                                // so the warning appears only when the clamped range prints
                                // differently from the original.
                                var invalidRange = string.Format(
                                    CultureInfo.InvariantCulture
                                    , "[{0:G},{1:G}]"
                                    , lowerIntLimit.Value
                                    , upperIntLimit.Value);

                                if (lowerIntLimit < lowerRangeLimit)
                                    lowerIntLimit = lowerRangeLimit;

                                if (upperIntLimit > upperRangeLimit)
                                    upperIntLimit = upperRangeLimit;

                                var validRange = string.Format(
                                    CultureInfo.InvariantCulture
                                    , "[{0:G},{1:G}]"
                                    , lowerIntLimit.Value
                                    , upperIntLimit.Value);

                                if (validRange != invalidRange)
                                {
                                    VConsole.WriteWarning(
                                        "{0:D}-bit coding {1} has invalid value range {2}"
                                        , fxCoding.BitLength.Value
                                        , fxCoding.ShortName
                                        , invalidRange);

                                    VConsole.AppndWarning(
                                        "The value range is reduced to {0}"
                                        , validRange);
                                }
                            }
                        }
                        else
                        {
                            // With no complete internal limits, the whole raw range is used.
                            lowerIntLimit = lowerRangeLimit;
                            upperIntLimit = upperRangeLimit;
                        }

                        // invalidMessage stays empty unless some value forces the internal limits
                        // to widen; it then keeps the range as it stood at the first widening and
                        // is passed to the created data type.
                        String invalidMessage = "";
                        if (signalsByCoding.ContainsKey(fxCoding))
                        {
                            foreach (var fxSignal in signalsByCoding[fxCoding])
                            {
                                if (fxSignal.DefaultValue != null)
                                {
                                    // An init value the bit length cannot hold is discarded in the
                                    // source signal and is not checked against the internal
                                    // limits.
                                    if (
                                           (fxSignal.DefaultValue < lowerRangeLimit.Value)
                                        || (fxSignal.DefaultValue > upperRangeLimit.Value)
                                       )
                                    {
                                        VConsole.WriteWarning(
                                            "{0:D}-bit signal {1} has invalid init value '{2:G}'"
                                            , fxCoding.BitLength.Value
                                            , fxSignal.ShortName
                                            , fxSignal.DefaultValue.Value);

                                        VConsole.AppndWarning(
                                            "The init value is discarded");

                                        fxSignal.DefaultValue = null;
                                        continue;
                                    }

                                    // An init value that fits the raw range but not the internal
                                    // limits widens the limits to the full raw range, after the
                                    // narrower range is stored in the message once.
                                    if (
                                           (fxSignal.DefaultValue < lowerIntLimit.Value)
                                        || (fxSignal.DefaultValue > upperIntLimit.Value)
                                       )
                                    {
                                        if (invalidMessage == "")
                                        {
                                            invalidMessage =
                                                string.Format(
                                                    CultureInfo.InvariantCulture
                                                    , "Source signal range: [{0:G},{1:G}]"
                                                    , lowerIntLimit.Value
                                                    , upperIntLimit.Value);
                                        }

                                        lowerIntLimit = lowerRangeLimit;
                                        upperIntLimit = upperRangeLimit;
                                    }
                                }
                            }
                        }

                        // A computation method is made only when there is a unit, a constant or a
                        // formula; otherwise the data type gets null.
                        ArCompuInternalToPhys arCompuInternalToPhys = null;
                        if (fxUnit != null || compuConsts.Count > 0 || compuRationalFormulas.Count > 0)
                        {
                            var mth = "CM_" + fxCoding.ShortName;
                            // The unit is looked up by short name in the AR model, where the unit
                            // loop above created it.
                            var unit = (fxUnit != null) ? arSystemManager.GetUnit(fxUnit.ShortName) : null;

                            arCompuInternalToPhys = arSystemManager.CreateCompuInternalToPhys(
                                PACKAGE_SEMANTICS, mth, "", unit);
                            // If the computation method cannot be created, the coding is skipped
                            // and no data type is made for it.
                            if (arCompuInternalToPhys == null)
                            {
                                continue;
                            }

                            // Constants with a lower limit are handled first; constants without
                            // one are added in a later pass, after all ranged ones.
                            foreach (var fxCompuConst in compuConsts)
                            {
                                if (fxCompuConst.LowerLimit != null)
                                {
                                    var lowerLimitConst = makeValidValue(
                                        fxCompuConst.LowerLimit, fxCoding);

                                    var upperLimitConst = makeValidValue(
                                        fxCompuConst.UpperLimit, fxCoding);

                                    // A constant with no upper limit covers the single value of
                                    // its lower limit.
                                    if (!upperLimitConst.HasValue)
                                    {
                                        upperLimitConst = lowerLimitConst;
                                    }

                                    // A constant outside the raw range is warned about and
                                    // dropped; the warning shows whichever end is out of range,
                                    // the lower end first.
                                    if (
                                           lowerLimitConst < lowerRangeLimit.Value
                                        || upperLimitConst > upperRangeLimit.Value)
                                    {
                                        VConsole.WriteWarning(
                                            "{0:D}-bit coding {1} has invalid constant '{2:G}'"
                                            , fxCoding.BitLength.Value
                                            , fxCoding.ShortName
                                            , (lowerLimitConst < lowerRangeLimit.Value) ?
                                                lowerLimitConst : upperLimitConst);

                                        VConsole.AppndWarning(
                                            "The constant is discarded");
                                    }
                                    else
                                    {
                                        // A constant that fits the raw range but lies outside the
                                        // internal limits widens those limits to the raw range,
                                        // keeping the first narrower range in the message, as done
                                        // for init values.
                                        if (
                                               lowerLimitConst < lowerIntLimit.Value
                                            || upperLimitConst > upperIntLimit.Value)
                                        {
                                            if (invalidMessage == "")
                                            {
                                                invalidMessage =
                                                    string.Format(
                                                        CultureInfo.InvariantCulture
                                                        , "Source signal range: [{0:G},{1:G}]"
                                                        , lowerIntLimit.Value
                                                        , upperIntLimit.Value);
                                            }

                                            lowerIntLimit = lowerRangeLimit;
                                            upperIntLimit = upperRangeLimit;
                                        }

                                        // Constants with a mask are reported and not created.
                                        if (fxCompuConst.Mask != null)
                                        {
                                            VConsole.WriteWarning(
                                                "Coding {0} constant '{1:G}' with a mask (0x{2:X}) is discarded",
                                                fxCoding.ShortName, lowerLimitConst,
                                                fxCompuConst.Mask.Value);
                                        }
                                        else
                                        {
                                            var constName = makeValidConstName(
                                                fxCoding.BitLength.Value, lowerLimitConst, upperLimitConst
                                                , fxCompuConst.DescCode, fxCompuConst.VT);

                                            // check that this compu const value is not already present
                                            var compuConstDuplicate = arCompuInternalToPhys.GetCompuConst(lowerLimitConst);
                                            // Constants are keyed by their lower value, so a
                                            // second constant with the same lower value is
                                            // reported and not created.
                                            if (compuConstDuplicate != null)
                                            {
                                                VConsole.WriteWarning(
                                                    "CompuMethod {0} already has a CompuConst {1} for its value '{2:D}'",
                                                    mth,
                                                    compuConstDuplicate.TextContent,
                                                    lowerLimitConst
                                                );
                                                VConsole.AppndWarning(
                                                    "Cannot create CompuConst {0}",
                                                    constName
                                                );
                                            }
                                            else
                                            {
                                                var arCompuConst = arCompuInternalToPhys.CreateCompuConst(
                                                    ""
                                                    , lowerLimitConst
                                                    , upperLimitConst
                                                    , constName);
                                                if (arCompuConst != null)
                                                {
                                                    copyDesc(fxCompuConst.Desc, arCompuConst);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Constants without a lower limit are created with null limits; they
                            // skip the range and duplicate checks.
                            foreach (var fxCompuConst in compuConsts)
                            {
                                if (fxCompuConst.LowerLimit == null)
                                {
                                    var constName = makeValidConstName(
                                        fxCoding.BitLength.Value
                                        , null
                                        , null
                                        , fxCompuConst.DescCode
                                        , fxCompuConst.VT);

                                    var arCompuConst = arCompuInternalToPhys.CreateCompuConst(
                                        ""
                                        , null
                                        , null
                                        , constName);

                                    if (arCompuConst != null)
                                    {
                                        copyDesc(fxCompuConst.Desc, arCompuConst);
                                    }
                                }
                            }

                            // Formula limits are cast to long, which drops any fraction toward
                            // zero, so 2.9 becomes 2 and -2.9 becomes -2.
                            foreach (var fxCompuRational in compuRationalFormulas)
                            {
                                var arCompuRational = arCompuInternalToPhys.CreateCompuRationalFormula(
                                    ""
                                    , (fxCompuRational.LowerLimit == null) ? null : (long?)fxCompuRational.LowerLimit.Value
                                    , (fxCompuRational.UpperLimit == null) ? null : (long?)fxCompuRational.UpperLimit.Value
                                    , fxCompuRational.CompuNumerator.ToArray()
                                    , fxCompuRational.CompuDenominator.ToArray());
                                if (arCompuRational != null)
                                {
                                    copyDesc(fxCompuRational.Desc, arCompuRational);
                                }
                            }
                        }

                        // The subtype from the coding decides which data type is made, except that
                        // a coding matching isPncOpaqueSignal is always made opaque.
                        var dataType = getSubType(fxCoding);
                        if (isPncOpaqueSignal(fxCoding, arSystemManager))
                        {
                            dataType = SubType.Opaque;
                        }

                        switch (dataType)
                        {
                            case SubType.Boolean:
                                // A non-zero invalid value becomes true and zero becomes false;
                                // with no invalid value none is set.
                                var arBooleanType = arSystemManager.CreateBooleanType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , invalidValueOpt.HasValue ? (bool?)(invalidValueOpt.Value != 0) : null
                                    );
                                if (arBooleanType != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arBooleanType);
                                }
                                break;

                            case SubType.Opaque:
                                // The byte length is the bit length rounded up, so 12 bits give 2
                                // bytes; the invalid value, if any, is cast to ulong before being
                                // turned into the opaque init value.
                                var lengthInByte = (fxCoding.BitLength.Value + 7) / 8;
                                var initValueOpaque = "";
                                if (invalidValueOpt != null)
                                    initValueOpaque = getOpaqueValue(lengthInByte, (ulong)invalidValueOpt.Value);
                                var arOpaqueType = arSystemManager.CreateOpaqueType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , initValueOpaque
                                    , fxCoding.BitLength.Value);
                                if (arOpaqueType != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arOpaqueType);
                                }
                                break;

                            case SubType.Integer:
                                // Integer limits are rounded by Math.Round, which rounds halves to
                                // the nearest even number, so 2.5 becomes 2 and 3.5 becomes 4,
                                // then cast to long.
                                var invalidValueInt = makeValidValue(invalidValueOpt, fxCoding);
                                var arIntegerType = arSystemManager.CreateIntegerType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , invalidValueInt
                                    , (long)Math.Round(lowerIntLimit.Value)
                                    , (long)Math.Round(upperIntLimit.Value));
                                if (arIntegerType != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arIntegerType);
                                }
                                break;

                            case SubType.RealSingle:
                                // Real types keep the limits as doubles without rounding.
                                var arRealTypeSingle = arSystemManager.CreateRealType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , invalidValueOpt
                                    , lowerIntLimit.Value
                                    , upperIntLimit.Value
                                    , Model.RealTypeEncoding.Single);
                                if (arRealTypeSingle != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arRealTypeSingle);
                                }
                                break;

                            case SubType.RealDouble:
                                var arRealTypeDouble = arSystemManager.CreateRealType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , invalidValueOpt
                                    , lowerIntLimit.Value
                                    , upperIntLimit.Value
                                    , Model.RealTypeEncoding.Double);
                                if (arRealTypeDouble != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arRealTypeDouble);
                                }
                                break;

                            case SubType.CharAscii:
                                char? invalidValueCharAscii = null;
                                if (invalidValueOpt != null)
                                {
                                    // The invalid value is cast to long, dropping any fraction,
                                    // and then to char, which keeps only the low 16 bits.
                                    invalidValueCharAscii = (char)(long)invalidValueOpt;
                                }
                                var arCharTypeAscii = arSystemManager.CreateCharType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , invalidValueCharAscii
                                    , Model.CharacterEncoding.ISO_8859_1);
                                if (arCharTypeAscii != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arCharTypeAscii);
                                }
                                break;

                            case SubType.CharUnicode2:
                            {
                                char? invalidValueCharUnicode2 = null;
                                if (invalidValueOpt != null)
                                {
                                    invalidValueCharUnicode2 = (char)(long)invalidValueOpt;
                                }
                                var arCharTypeUnicode2 = arSystemManager.CreateCharType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , invalidValueCharUnicode2
                                    , Model.CharacterEncoding.UTF_16);
                                if (arCharTypeUnicode2 != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arCharTypeUnicode2);
                                }
                                break;
                            }
                            case SubType.StringAscii:
                            {
                                // The length in characters is the bit length rounded up to whole
                                // bytes, so 24 bits give 3 characters.
                                long lengthCharStringAscii = (fxCoding.BitLength.Value + 7) / 8;
                                var invalidValueCharElement = "";
                                if (invalidValueOpt != null)
                                {
                                    // The invalid value's decimal text is used only if it fits the
                                    // length: with 3 characters, 123 is kept but 1234 leaves the
                                    // init text empty.
                                    if (((long)invalidValueOpt).ToString().Length <= lengthCharStringAscii)
                                        invalidValueCharElement = ((long)invalidValueOpt).ToString();
                                }

                                var arStringTypeAscii = arSystemManager.CreateStringType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , invalidValueCharElement
                                    , Model.CharacterEncoding.ISO_8859_1
                                    , lengthCharStringAscii);
                                if (arStringTypeAscii != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arStringTypeAscii);
                                }
                                break;
                            }
                            case SubType.StringUnicode2:
                            {
                                // Each character takes 16 bits, so the length is the bit length
                                // rounded up to 16-bit units: 40 bits give 3 characters.
                                var lengthCharStringUnicode2 = (fxCoding.BitLength.Value + 15) / 16;
                                var invalidValueCharElement = "";
                                if (invalidValueOpt != null)
                                {
                                    // As for ASCII strings, the invalid value's decimal text is
                                    // used only if it is no longer than the character count.
                                    if (((long)invalidValueOpt).ToString().Length <= lengthCharStringUnicode2)
                                        invalidValueCharElement = ((long)invalidValueOpt).ToString();
                                }

                                var arStringTypeUnicode2 = arSystemManager.CreateStringType(
                                    PACKAGE_DATATYPE
                                    , arDataTypeName
                                    , invalidMessage
                                    , arCompuInternalToPhys
                                    , invalidValueCharElement
                                    , Model.CharacterEncoding.UTF_16
                                    , lengthCharStringUnicode2);
                                if (arStringTypeUnicode2 != null)
                                {
                                    copyLongNameAndDesc(fxCoding, arStringTypeUnicode2);
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
