/*
 * Converts the physical dimensions, units, codings, signals and data types of a FIBEX system
 * manager into AUTOSAR dimensions, units, software base types, CompuMethods and implementation
 * data types. Each stage runs in turn, and later stages look up by short name what earlier stages
 * created: units find their dimensions, CompuMethods find their units, and implementation data
 * types find their base types. Every creation step is skipped when an element of that name already
 * exists, so the first FIBEX element that yields a name decides its content. Some FIBEX objects
 * are changed along the way: signal init values may be cleared and empty denominators get a
 * default of 1.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40 {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using GenTool_CsAsrSystemDesc.Model40;
    using GenTool_CsAsrSystemDesc.Logging;

    /// <summary>
    /// Converts a system description in FIBEX 3.0 format into an AUTOSAR 4.0
    /// system description.
    /// </summary>
    partial class FibexConverter30 {
        /// <summary>
        /// Creates the data types of an AUTOSAR <see cref="SystemManager"/>
        /// from the data types defined in a FIBEX <see cref="SystemManager"/>.
        /// </summary>
        /// <param name="fxSystemManager">FIBEX <see cref="SystemManager"/></param>
        /// <param name="arSystemManager">AUTOSAR <see cref="SystemManager"/></param>
        public void CreateDataTypes(FibexModel.SystemManager fxSystemManager, SystemManager arSystemManager) {
            // Create the physical dimensions.

            foreach (FibexModel.IPhysicalDimension fxPhysDim in fxSystemManager.PhysicalDimensions) {
                // A dimension is created only if none with this short name exists yet, so a
                // repeated short name keeps the first dimension's exponents.
                if (arSystemManager.GetPhysicalDimension(fxPhysDim.ShortName) == null) {
                    IPhysicalDimension arPhysDim = arSystemManager.CreatePhysicalDimension(
                        PACKAGE_PHYSICALDIMENSION,
                        fxPhysDim.ShortName, "",
                        fxPhysDim.LengthExp,
                        fxPhysDim.MassExp,
                        fxPhysDim.TimeExp,
                        fxPhysDim.CurrentExp,
                        fxPhysDim.TemperatureExp,
                        fxPhysDim.MolarAmountExp,
                        fxPhysDim.LuminousIntensityExp
                    );
                    // Creation can return null, and then there is nothing to copy the long name
                    // and description onto.
                    if (arPhysDim != null) {
                        copyLongNameAndDesc(fxPhysDim, arPhysDim);
                    }
                }
            }

            // Create the units.

            foreach (FibexModel.IUnit fxUnit in fxSystemManager.Units) {
                if (arSystemManager.GetUnit(fxUnit.ShortName) == null) {
                    // The unit's dimension is found by short name among the AUTOSAR dimensions
                    // built by the previous loop. The result is null when the FIBEX unit has no
                    // dimension or no dimension of that name was created.
                    IPhysicalDimension arPhysDim = fxUnit.PhysicalDimension != null ? arSystemManager.GetPhysicalDimension(fxUnit.PhysicalDimension.ShortName) : null;
                    IUnit arUnit = arSystemManager.CreateUnit(
                        PACKAGE_UNIT,
                        fxUnit.ShortName, "",
                        fxUnit.DisplayName,
                        fxUnit.FactorSiToUnit,
                        fxUnit.OffsetSiToUnit,
                        arPhysDim
                    );
                    // Only a unit that was actually created gets the long name and description.
                    if (arUnit != null) {
                        copyLongNameAndDesc(fxUnit, arUnit);
                    }
                }
            }

            // Create the base types.

            // NOTE: number of bytes must be an integer, so we round up if
            // coding's bit length is not a multiple of 8. Examples: 12-bit
            // value -> uint8_2, 19-bit value -> uint8_3

            foreach (FibexModel.ICoding fxCoding in fxSystemManager.Codings) {
                // Each branch below either fills name, bitLength and encoding or skips the coding
                // with continue. maxBitLength is filled later for every branch that gets through.
                string name = "";
                long? bitLength = null;
                long? maxBitLength = null;
                BaseTypeEncoding? encoding = null;
                // This flag wins over the base data type and the encoding. The coding becomes a
                // byte array whose byte count is rounded up, and it is skipped when it has no bit
                // length.
                if (fxCoding.IsPncSignal) {
                    if (!fxCoding.BitLength.HasValue) {
                        continue;
                    }
                    name = "uint8_" + ((fxCoding.BitLength + 7) / 8) + "_iso_8859_1";
                    // Adding 7 and clearing the low three bits rounds the length to whole bytes.
                    // For example, 12 bits gives 19 and then 16, and 19 bits gives 26 and then 24.
                    bitLength = (fxCoding.BitLength + 7) & 0xFFF8;
                    encoding = BaseTypeEncoding.ISO_8859_1;
                } else if (fxCoding.BaseDataType != null) {
                    // Selector base type: UInt8, Int8, OTHER 1 bit long ==> boolean
                    if ((fxCoding.BaseDataType == FibexModel.BaseDataType.UInt8 || fxCoding.BaseDataType == FibexModel.BaseDataType.Int8 || fxCoding.BaseDataType == FibexModel.BaseDataType.Other) && fxCoding.BitLength == 1) {
                        name = "boolean";
                        bitLength = 8;
                        encoding = BaseTypeEncoding.Boolean;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.UInt8) {
                        name = "uint8";
                        bitLength = 8;
                        encoding = BaseTypeEncoding.None;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Int8) {
                        name = "sint8";
                        bitLength = 8;
                        encoding = BaseTypeEncoding.TwoC;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.UInt16) {
                        name = "uint16";
                        bitLength = 16;
                        encoding = BaseTypeEncoding.None;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Int16) {
                        name = "sint16";
                        bitLength = 16;
                        encoding = BaseTypeEncoding.TwoC;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.UInt32) {
                        name = "uint32";
                        bitLength = 32;
                        encoding = BaseTypeEncoding.None;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Int32) {
                        name = "sint32";
                        bitLength = 32;
                        encoding = BaseTypeEncoding.TwoC;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.UInt64) {
                        name = "uint64";
                        bitLength = 64;
                        encoding = BaseTypeEncoding.None;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Int64) {
                        name = "sint64";
                        bitLength = 64;
                        encoding = BaseTypeEncoding.TwoC;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Float32) {
                        name = "float32";
                        bitLength = 32;
                        encoding = BaseTypeEncoding.IEEE754;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Float64) {
                        name = "float64";
                        bitLength = 64;
                        encoding = BaseTypeEncoding.IEEE754;
                    } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.AsciiString || fxCoding.BaseDataType == FibexModel.BaseDataType.Unicode2String || fxCoding.BaseDataType == FibexModel.BaseDataType.ByteField || fxCoding.BaseDataType == FibexModel.BaseDataType.BitField || fxCoding.BaseDataType == FibexModel.BaseDataType.Other) {
                        if (fxCoding.BitLength.HasValue) {
                            // A 20-bit string gives (20+7)/8 = 3 bytes and the name
                            // "uint8_3_iso_8859_1". Its bitLength is 27 with the low bits cleared,
                            // which is 24.
                            name = "uint8_" + ((fxCoding.BitLength + 7) / 8) + "_iso_8859_1";
                            bitLength = (fxCoding.BitLength + 7) & 0xFFF8;
                            encoding = BaseTypeEncoding.ISO_8859_1;
                        } else if (fxCoding.MinLength != null && fxCoding.MaxLength == null) {
                            // With only a minimum length there is no fixed bitLength. A MinLength
                            // of 16 gives the name "uint8_min2_iso_8859_1".
                            name = "uint8_min" + ((fxCoding.MinLength + 7) / 8) + "_iso_8859_1";
                            encoding = BaseTypeEncoding.ISO_8859_1;
                        } else if (fxCoding.MinLength != null && fxCoding.MaxLength != null) {
                            // A MinLength of 8 and a MaxLength of 64 give
                            // "uint8_min1_max8_iso_8859_1". bitLength stays null, and the maximum
                            // is set further down.
                            name = "uint8_min" + ((fxCoding.MinLength + 7) / 8) + "_max" + ((fxCoding.MaxLength + 7) / 8) + "_iso_8859_1";
                            encoding = BaseTypeEncoding.ISO_8859_1;
                        } else {
                            continue;
                        }
                    } else {
                        // A selector with no mapping here produces no base type.
                        continue;
                    }
                } else if (fxCoding.Encoding != null) {
                    // Non-selector base type.

                    if (!fxCoding.BitLength.HasValue) {
                        // Encoding-based codings need a bit length to pick a width, so codings
                        // without one are skipped.
                        continue;
                    }
                    if (fxCoding.Encoding == FibexModel.Encoding.twoC) {
                        // In this branch the 1-bit boolean leaves bitLength null, while the
                        // selector branch above sets it to 8.
                        if (fxCoding.BitLength.Value == 1) {
                            name = "boolean";
                            encoding = BaseTypeEncoding.Boolean;
                        } else if (fxCoding.BitLength.Value <= 8) {
                            name = "sint8";
                            bitLength = 8;
                            encoding = BaseTypeEncoding.TwoC;
                        } else if (fxCoding.BitLength.Value <= 16) {
                            name = "sint16";
                            bitLength = 16;
                            encoding = BaseTypeEncoding.TwoC;
                        } else if (fxCoding.BitLength.Value <= 32) {
                            name = "sint32";
                            bitLength = 32;
                            encoding = BaseTypeEncoding.TwoC;
                        } else if (fxCoding.BitLength.Value <= 64) {
                            // BaseTypeEncoding.TwoC is not supported for data
                            // type sizes > 32 bits.
                            name = "uint8_8_iso_8859_1";
                            // Widths from 33 to 64 bits become an 8-byte ISO 8859-1 array instead
                            // of a 64-bit integer.
                            bitLength = 64;
                            encoding = BaseTypeEncoding.ISO_8859_1;
                        } else {
                            // Codings longer than 64 bits get no base type.
                            continue;
                        }
                    } else if (fxCoding.Encoding == FibexModel.Encoding.Unsigned) {
                        // Unsigned codings follow the same width thresholds as two's complement,
                        // but use no encoding.
                        if (fxCoding.BitLength.Value == 1) {
                            name = "boolean";
                            encoding = BaseTypeEncoding.Boolean;
                        } else if (fxCoding.BitLength.Value <= 8) {
                            name = "uint8";
                            bitLength = 8;
                            encoding = BaseTypeEncoding.None;
                        } else if (fxCoding.BitLength.Value <= 16) {
                            name = "uint16";
                            bitLength = 16;
                            encoding = BaseTypeEncoding.None;
                        } else if (fxCoding.BitLength.Value <= 32) {
                            name = "uint32";
                            bitLength = 32;
                            encoding = BaseTypeEncoding.None;
                        } else if (fxCoding.BitLength.Value <= 64) {
                            // BaseTypeEncoding.TwoC is not supported for data
                            // type sizes > 32 bits.
                            name = "uint8_8_iso_8859_1";
                            bitLength = 64;
                            encoding = BaseTypeEncoding.ISO_8859_1;
                        } else {
                            continue;
                        }
                    } else {
                        // Any other encoding produces no base type.
                        continue;
                    }
                } else if (fxCoding.BitLength == null && fxCoding.MinLength != null && fxCoding.MaxLength != null) {
                    name = "uint8_min" + ((fxCoding.MinLength + 7) / 8) + "_max" + ((fxCoding.MaxLength + 7) / 8) + "_iso_8859_1";
                    encoding = BaseTypeEncoding.ISO_8859_1;
                } else if (fxCoding.BitLength != null) {
                    // A coding with only a bit length becomes a fixed byte array, rounded up to
                    // whole bytes.
                    name = "uint8_" + ((fxCoding.BitLength + 7) / 8) + "_iso_8859_1";
                    bitLength = (fxCoding.BitLength + 7) & 0xFFF8;
                    encoding = BaseTypeEncoding.ISO_8859_1;
                } else {
                    // A coding with none of these properties gets no base type.
                    continue;
                }
                if (fxCoding.MaxLength != null) {
                    // MaxLength is rounded to whole bytes just like bitLength, so 60 gives 67 and
                    // then 64. This runs for every branch, including fixed-width types, whenever
                    // MaxLength is set.
                    maxBitLength = (fxCoding.MaxLength + 7) & 0xFFF8;
                }
                // Base types are shared by name, for example every 8-bit unsigned coding yields
                // "uint8". The first coding to reach a name therefore fixes its bit lengths and
                // category.
                if (arSystemManager.GetSwBaseType(name) == null) {
                    ISwBaseType arBaseType = arSystemManager.CreateSwBaseType(
                        PACKAGE_DATATYPE,
                        name, "",
                        bitLength,
                        maxBitLength,
                        encoding
                    );
                    if (arBaseType != null) {
                        // A coding category that is null or StandardLengthType gives FIXED_LENGTH.
                        // Any other category gives VARIABLE_LENGTH.
                        arBaseType.Category =  fxCoding.Category != null && fxCoding.Category != FibexModel.CodingCategory.StandardLengthType ? "VARIABLE_LENGTH" : "FIXED_LENGTH";
                    }
                }
            }

            // Create the semantics (CompuMethods, CompuConsts, CompuScales).

            // NOTE: Semantics need to be built before implementation data types
            // so that we know if we need cat-2 or cat-3 implementation data
            // types.

            // Convert the list of signals into a map that uses the coding as
            // key. We need this map to find the constraints for a coding.

            var signalMap = new Dictionary<FibexModel.ICoding,  List<FibexModel.ISignal>>();
            // The signals are grouped by their coding so that the CompuMethod pass can check each
            // signal's init value against that coding's range. Signals without a coding are left
            // out.
            foreach (FibexModel.ISignal fxSignal in fxSystemManager.Signals) {
                FibexModel.ICoding fxCoding = fxSignal.Coding;
                if (fxCoding != null) {
                    if (!signalMap.ContainsKey(fxCoding)) {
                        signalMap.Add(fxCoding, new List<FibexModel.ISignal>());
                    }
                    signalMap[fxCoding].Add(fxSignal);
                }
            }

            // This second pass over the codings builds one CompuMethod per coding, named from the
            // coding's short name.
            foreach (FibexModel.ICoding fxCoding in fxSystemManager.Codings) {
                string arCompuMethodName = makeValidCompuMethodName(fxCoding.ShortName);
                // A name that already exists is skipped. That includes two coding short names that
                // makeValidCompuMethodName turns into the same name.
                if (arSystemManager.GetCompuMethod(arCompuMethodName) == null) {
                    // Collect the constraints in the CompuMethods into two pairs
                    // of ranges: contraints of the physical value and
                    // constraints of the interanl value and at the same time
                    // find the unit and the compu-scale definitions.

                    double compuNumerator0 = 0;
                    // Offset 0 and factor 1 make the physical-to-internal conversion below an
                    // identity when no linear formula is found.
                    double compuNumerator1 = 1;
                    // The "1" limits hold physical values and the "0" limits hold internal values.
                    // A limit pair is only taken when both its lower and upper values are set.
                    double? intMin1 = null;
                    double? intMax1 = null;
                    double? intMin0 = null;
                    double? intMax0 = null;
                    FibexModel.IUnit fxUnit = null;
                    List<FibexModel.ICompuConst> fxConsts = new List<FibexModel.ICompuConst>();
                    List<FibexModel.ICompuRationalCoeffs> fxFormulas = new List<FibexModel.ICompuRationalCoeffs>();
                    foreach (FibexModel.ICompuMethod fxCompuMethod in fxCoding.CompuMethods) {
                        if (fxCompuMethod.PhysConstrLowerLimit != null && fxCompuMethod.PhysConstrUpperLimit != null) {
                            // Limits are intersected: the highest lower limit and the lowest upper
                            // limit win. For example, [0,100] and [10,200] give [10,100].
                            if (intMin1 == null || intMin1 < fxCompuMethod.PhysConstrLowerLimit) {
                                intMin1 = fxCompuMethod.PhysConstrLowerLimit;
                            }
                            if (intMax1 == null || intMax1 > fxCompuMethod.PhysConstrUpperLimit) {
                                intMax1 = fxCompuMethod.PhysConstrUpperLimit;
                            }
                        }
                        if (fxCompuMethod.InternalConstrLowerLimit != null && fxCompuMethod.InternalConstrUpperLimit != null) {
                            if (intMin0 == null || intMin0 < fxCompuMethod.InternalConstrLowerLimit) {
                                intMin0 = fxCompuMethod.InternalConstrLowerLimit;
                            }
                            if (intMax0 == null || intMax0 > fxCompuMethod.InternalConstrUpperLimit) {
                                intMax0 = fxCompuMethod.InternalConstrUpperLimit;
                            }

                        }
                        // Scale constraints narrow the range as well, but only those marked Valid
                        // and with both limits set.
                        foreach (FibexModel.IScaleConstr fxConstr in fxCompuMethod.PhysConstrs) {
                            if (fxConstr.LowerLimit != null && fxConstr.UpperLimit != null && fxConstr.Validity == FibexModel.ScaleConstrValidity.Valid) {
                                if (intMin1 == null || intMin1 < fxConstr.LowerLimit) {
                                    intMin1 = fxConstr.LowerLimit;
                                }
                                if (intMax1 == null || intMax1 > fxConstr.UpperLimit) {
                                    intMax1 = fxConstr.UpperLimit;
                                }
                            }
                        }
                        foreach (FibexModel.IScaleConstr fxConstr in fxCompuMethod.InternalConstrs) {
                            if (fxConstr.LowerLimit != null && fxConstr.UpperLimit != null && fxConstr.Validity == FibexModel.ScaleConstrValidity.Valid) {
                                if (intMin0 == null || intMin0 < fxConstr.LowerLimit) {
                                    intMin0 = fxConstr.LowerLimit;
                                }
                                if (intMax0 == null || intMax0 > fxConstr.UpperLimit) {
                                    intMax0 = fxConstr.UpperLimit;
                                }
                            }
                        }
                        // The first CompuMethod with a unit supplies fxUnit. A later one that also
                        // has a unit makes the loop move on to the next CompuMethod before its
                        // scales are read.
                        if (fxCompuMethod.Unit != null) {
                            if (fxUnit != null) {
                                continue;
                            } else {
                                fxUnit = fxCompuMethod.Unit;
                            }
                        }
                        foreach (FibexModel.ICompuScale fxCompuScale in fxCompuMethod.CompuScales) {
                            // Scales whose constant has a non-empty VT are collected as
                            // CompuConsts.
                            if (fxCompuScale.CompuConst.VT != "") {
                                fxConsts.Add(fxCompuScale.CompuConst);
                            }
                            if (fxCompuScale.CompuRationalCoeffs.CompuNumerator.Count > 0) {
                                // An empty denominator defaults to 1. This writes into the FIBEX
                                // coefficients themselves, so later readers of the same object
                                // also see the 1.
                                if (fxCompuScale.CompuRationalCoeffs.CompuDenominator.Count == 0) {
                                    fxCompuScale.CompuRationalCoeffs.CompuDenominator.Add(1);
                                }
                                fxFormulas.Add(fxCompuScale.CompuRationalCoeffs);
                                // A formula of the form (n0 + n1·x)/1 with a non-zero n1 supplies
                                // the offset and factor. If several formulas qualify, the last one
                                // wins.
                                if (fxCompuScale.CompuRationalCoeffs.CompuNumerator.Count == 2
                                    && fxCompuScale.CompuRationalCoeffs.CompuNumerator[1] != 0
                                    && fxCompuScale.CompuRationalCoeffs.CompuDenominator.Count == 1
                                    && fxCompuScale.CompuRationalCoeffs.CompuDenominator[0] == 1) {
                                    // For details about the optional factor and
                                    // offset, see comments of AddCompuNumDenToMethod.
                                    compuNumerator0 = fxCompuScale.CompuRationalCoeffs.CompuNumerator[0];
                                    compuNumerator1 = fxCompuScale.CompuRationalCoeffs.CompuNumerator[1];
                                }
                            }
                        }
                    }

                    // Physical limits, when present, replace the internal ones. For example,
                    // physical [0,100] with offset −40 and factor 0.5 gives (0+40)/0.5 = 80 and
                    // (100+40)/0.5 = 280.
                    if (intMin1 != null && intMax1 != null) {
                        // Convert minimum/maximum of physical value into
                        // minimum/maximum of interanl value using the optional
                        // factor and offset.

                        double intLimitA = (intMin1.Value - compuNumerator0) / compuNumerator1;
                        double intLimitB = (intMax1.Value - compuNumerator0) / compuNumerator1;
                        // Taking the min and max keeps the order right when the factor is
                        // negative: a factor of −0.5 would give −80 and −280, and therefore
                        // [−280,−80].
                        intMin0 = Math.Min(intLimitA, intLimitB);
                        intMax0 = Math.Max(intLimitA, intLimitB);
                    }

                    // A coding with no range, unit, constant or formula gets no CompuMethod.
                    if ( intMin0 == null && intMax0 == null && fxUnit == null && fxConsts.Count == 0 && fxFormulas.Count == 0) {
                        continue;
                    }

                        // Ensure that the valid value range is within a range
                        // that can be represented by the bit length or base
                        // type and range set by user.

                        double? minValue;
                        double? maxValue;
                        // minValue and maxValue are the values the coding can physically hold. The
                        // range found above is clamped to them.
                        if (fxCoding.BitLength != null) {
                            // Unsigned selectors, with Other counted among them, hold 0 to 2^n−1.
                            // A 12-bit coding therefore holds 0 to 4095.
                            if (fxCoding.BaseDataType == FibexModel.BaseDataType.UInt8 || fxCoding.BaseDataType == FibexModel.BaseDataType.UInt16 || fxCoding.BaseDataType == FibexModel.BaseDataType.UInt32 || fxCoding.BaseDataType == FibexModel.BaseDataType.UInt64 || fxCoding.BaseDataType == FibexModel.BaseDataType.Other) {
                                minValue = 0;
                                maxValue = Math.Pow(2, (long)fxCoding.BitLength) - 1;
                            } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Int8 || fxCoding.BaseDataType == FibexModel.BaseDataType.Int16 || fxCoding.BaseDataType == FibexModel.BaseDataType.Int32 || fxCoding.BaseDataType == FibexModel.BaseDataType.Int64 ) {
                                // Signed selectors hold −2^(n−1) to 2^(n−1)−1, so a 12-bit coding
                                // holds −2048 to 2047.
                                minValue = -Math.Pow(2, (long)fxCoding.BitLength - 1);
                                maxValue = Math.Pow(2, (long)fxCoding.BitLength - 1) - 1;
                            } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Float32) {
                                // Float32 gets the symmetric float range, while Float64 gets the
                                // full double range.
                                minValue = -Single.MaxValue;
                                maxValue = Single.MaxValue;
                            } else if (fxCoding.BaseDataType == FibexModel.BaseDataType.Float64) {
                                minValue = Double.MinValue;
                                maxValue = Double.MaxValue;
                            } else if (fxCoding.BaseDataType == null && fxCoding.Encoding != null) {
                                if (fxCoding.Encoding == FibexModel.Encoding.twoC) {
                                    minValue = -Math.Pow(2, (long)fxCoding.BitLength - 1);
                                    maxValue = Math.Pow(2, (long)fxCoding.BitLength - 1) - 1;
                                } else if (fxCoding.Encoding == FibexModel.Encoding.Unsigned) {
                                    minValue = 0;
                                    maxValue = Math.Pow(2, (long)fxCoding.BitLength) - 1;
                                } else {
                                    minValue = null;
                                    maxValue = null;
                                }
                            } else {
                                minValue = null;
                                maxValue = null;
                            }
                            if (minValue == null || maxValue == null) {
                                // When neither the selector nor the encoding gives bounds, the
                                // sign of the lower limit chooses them. A negative intMin0 gives
                                // signed bounds, and anything else, including no limit, gives
                                // unsigned bounds.
                                if (intMin0 != null && intMin0 < 0) {
                                    minValue = -Math.Pow(2, (long)fxCoding.BitLength - 1);
                                    maxValue = Math.Pow(2, (long)fxCoding.BitLength - 1) - 1;
                                } else {
                                    minValue = 0;
                                    maxValue = Math.Pow(2, (long)fxCoding.BitLength) - 1;
                                }
                            }
                        } else {
                            // Without a bit length, every double is accepted.
                            minValue = Double.MinValue;
                            maxValue = Double.MaxValue;
                        }

                        // Zero stands for an unknown bit length in the warnings and in the
                        // constant names built below.
                        long bitLength = fxCoding.BitLength ?? 0;
                        if (intMin0 != null && intMax0 != null) {
                            // The range is clamped to what the coding can hold. For an 8-bit
                            // unsigned coding, [−5,300] becomes [0,255].
                            if (intMin0 < minValue || intMax0 > maxValue) {
                                string rangeBeforeAdjustment = String.Format(CultureInfo.InvariantCulture, "[{0:G},{1:G}]", intMin0, intMax0);
                                if (intMin0 < minValue) {
                                    intMin0 = minValue;
                                }
                                if (intMax0 > maxValue) {
                                    intMax0 = maxValue;
                                }
                                string rangeAfterAdjustment = String.Format(CultureInfo.InvariantCulture, "[{0:G},{1:G}]", intMin0, intMax0);
                                // The warning is written only when the "G" formatted text changes,
                                // so adjustments that do not show in that format stay silent.
                                if (rangeAfterAdjustment != rangeBeforeAdjustment) {
                                    VConsole.WriteWarning("{0:D}-bit coding {1} has invalid value range {2}", bitLength, fxCoding.ShortName, rangeBeforeAdjustment);
                                    VConsole.AppndWarning("The value range is reduced to {0}", rangeAfterAdjustment);
                                    }
                            }
                        } else {
                            // This happens if the coding is base on CompuMethod
                            // with CompuConst(s) only.
                            intMin0 = minValue;
                            // The "0" limits are always set in pairs, so here both are null and
                            // the coding's full range is used.
                            intMax0 = maxValue;
                        }

                        // Preprocess source signals of INIT-VALUEs: remove them
                        // if they do not match the ranges from FIBEX. Adjust
                        // the value range for CompuMethods to the ranges from
                        // FIBEX.

                         string sourceRange = "";
                        // Each signal's init value is checked against this coding's ranges. Values
                        // outside what the coding can hold are removed from the FIBEX signal.
                        if (signalMap.ContainsKey(fxCoding)) {
                            foreach (FibexModel.ISignal fxSignal in signalMap[fxCoding]) {
                                if (fxSignal.DefaultValue != null) {
                                    // For an 8-bit unsigned coding, an init value of 300 lies
                                    // outside 0..255, so it is set to null on the signal.
                                    if (fxSignal.DefaultValue < minValue || fxSignal.DefaultValue > maxValue) {
                                        VConsole.WriteWarning("{0:D}-bit signal {1} has invalid init value '{2:G}'", bitLength, fxSignal.ShortName, fxSignal.DefaultValue.Value);
                                        VConsole.AppndWarning("The init value is discarded");
                                        fxSignal.DefaultValue = null;
                                    } else if (fxSignal.DefaultValue < intMin0 || fxSignal.DefaultValue > intMax0) {
                                        if (sourceRange == "") {
                                            sourceRange = String.Format(CultureInfo.InvariantCulture, "Source signal range: [{0:G},{1:G}]", intMin0, intMax0);
                                        }
                                        intMin0 = minValue;
                                        intMax0 = maxValue;
                                    }
                                }
                            }
                        }

                        // Create the data type semantic.

                        IUnit arUnit = fxUnit != null ? arSystemManager.GetUnit(fxUnit.ShortName) : null;
                        // The unit is looked up by short name among the units created earlier. It
                        // is null when the coding has none or the name was not created.
                        ICompuMethod arCompuMethod = arSystemManager.CreateCompuMethod(
                            PACKAGE_SEMANTICS,
                            arCompuMethodName, "",
                            arUnit
                        );
                        if (arCompuMethod != null) {
                            // The CompuMethod takes its long name and description from the coding,
                            // which later decides whether sourceRange can be added as a
                            // description.
                            copyLongNameAndDesc(fxCoding, arCompuMethod);

                            foreach (FibexModel.ICompuConst fxCompuConst in fxConsts) {
                                if (fxCompuConst.LowerLimit != null) {
                                    // A constant with only a lower limit covers a single value,
                                    // because its upper limit then becomes equal to the lower one.
                                    long? intLower = makeValidValue(fxCompuConst.LowerLimit, fxCoding);
                                    long? intUpper = makeValidValue(fxCompuConst.UpperLimit, fxCoding);
                                    if (intUpper == null) {
                                        intUpper = intLower;
                                    }
                                    // Constants the coding cannot hold are dropped with a warning
                                    // that shows the offending limit.
                                    if (intLower < minValue || intUpper > maxValue) {
                                        VConsole.WriteWarning("{0:D}-bit coding {1} has invalid constant '{2:G}'", bitLength, fxCoding.ShortName, intLower < minValue ? intLower : intUpper);
                                        VConsole.AppndWarning("The constant is discarded");
                                    } else {
                                        // A valid constant outside the narrowed range widens it to
                                        // the full bounds, the same way out-of-range init values
                                        // do.
                                        if (intLower < intMin0 || intUpper > intMax0) {
                                            if (sourceRange == "") {
                                                sourceRange = String.Format(CultureInfo.InvariantCulture, "Source signal range: [{0:G},{1:G}]", intMin0, intMax0);
                                            }
                                            intMin0 = minValue;
                                            intMax0 = maxValue;
                                        }
                                        string arCompuConstName = makeValidConstName(bitLength, intLower, intUpper, fxCompuConst.DescCode, fxCompuConst.VT);
                                        string arCompuConstShortLabel = makeValidShortLabel(fxCompuConst.ShortLabel);
                                        // At most one constant per mask and lower limit is
                                        // allowed. For a duplicate, continue skips only that
                                        // constant.
                                        ICompuScaleConstantContents arCompuScaleConstant = arCompuMethod.GetCompuInternalToPhysScale(fxCompuConst.Mask, intLower);
                                        if (arCompuScaleConstant != null) {
                                            VConsole.WriteWarning("CompuMethod {0} already has a CompuConst {1} for its value '{2:D}'", arCompuMethodName, arCompuScaleConstant.TextContent, intLower);
                                            VConsole.AppndWarning("Cannot create CompuConst {0}", arCompuConstName);
                                            continue;
                                        }
                                        // The scale's limits are the whole-number values from
                                        // makeValidValue, and its name is built from the bit
                                        // length, limits, description code and VT.
                                        arCompuScaleConstant = arCompuMethod.CreateCompuInternalToPhysScale(arCompuConstShortLabel, "", "", fxCompuConst.Mask, intLower, intUpper, arCompuConstName);
                                        if (arCompuScaleConstant != null) {
                                            copyDesc(fxCompuConst.Desc, arCompuScaleConstant);
                                        }
                                    }
                                }
                            }

                            // The AUTOSAR schema requires least one
                            // CompuConst scale if the compu method has
                            // any CompuConst. Otherwise the schema validation
                            // fails with a warning message that says:
                            // ""COMPU-CONST" is expected."

                            foreach (FibexModel.ICompuConst fxCompuConst in fxConsts) {
                                // Constants without a lower limit are added after all limited
                                // ones, as scales with no limits.
                                if (fxCompuConst.LowerLimit == null) {
                                    string arCompuConstName = makeValidConstName(bitLength, null, null, fxCompuConst.DescCode, fxCompuConst.VT);
                                    string arCompuConstShortLabel = makeValidShortLabel(fxCompuConst.ShortLabel);
                                    ICompuScaleConstantContents arCompuScaleConstant = arCompuMethod.CreateCompuInternalToPhysScale(arCompuConstShortLabel, "", "", fxCompuConst.Mask, null, null, arCompuConstName);
                                    if (arCompuScaleConstant != null) {
                                        copyDesc(fxCompuConst.Desc, arCompuScaleConstant);
                                    }
                                }
                            }

                            foreach (FibexModel.ICompuRationalCoeffs fxCoeffs in fxFormulas) {
                                string arFormulaShortLabel = makeValidShortLabel(fxCoeffs.ShortLabel);
                                // Missing formula limits fall back to the final internal range.
                                // Both are cast to long, which truncates toward zero, so 12.7
                                // becomes 12 and −3.5 becomes −3.
                                ICompuScaleRationalFormula arCompuScale = arCompuMethod.CreateCompuInternalToPhysScale(arFormulaShortLabel, "", "", null, fxCoeffs.LowerLimit != null ? (long)(double)fxCoeffs.LowerLimit : intMin0 != null ? (long?)(double)intMin0 : null, fxCoeffs.UpperLimit != null ? (long)(double)fxCoeffs.UpperLimit : intMax0 != null ? (long?)(double)intMax0 : null, fxCoeffs.CompuNumerator.ToArray(), fxCoeffs.CompuDenominator.ToArray());
                                if (arCompuScale != null) {
                                    copyDesc(fxCoeffs.Desc, arCompuScale);
                                }

                                // SWS' "CompuInternalToPhysScale.lowerLimit" and
                                // ".upperLimit" are used to support rational
                                // functions having more than one scale which
                                // is used to specify a scale-of-applicability.
                                // However since only a single functional scale
                                // is used throughout the tool chain, this
                                // is info is trusted to be wrong. Whenever
                                // something is missing or erroneous we prefer
                                // to use the range from the constraint defined
                                // in FIBEX.
                            }

                            // The AUTOSAR schema requires least one
                            // CompuScale if the compu method has any scales.
                            // If none has been added we add a scale that
                            // contains the range.

                            if (fxFormulas.Count == 0) {
                                // The fallback scale spans the final internal range, truncated to
                                // long.
                                ICompuScale arCompuScale = arCompuMethod.CreateCompuInternalToPhysScale("RANGE", "", "", null, intMin0 != null ? (long?)(double)intMin0 : null, intMax0 != null ? (long?)(double)intMax0 : null);
                                // When this scale cannot be created, the description and category
                                // steps below are skipped for this coding. The CompuMethod already
                                // created stays in place.
                                if (arCompuScale == null) {
                                    // This happens if value of SHORT-LABEL is invalid.
                                    continue;
                                }
                            }

                            // Use AR's DESC only for attaching the annotation.

                            if (sourceRange != "" && !arCompuMethod.HasDesc) {
                                // The original range note is attached only when the CompuMethod
                                // has no description yet.
                                arCompuMethod.AddDesc("", sourceRange);
                            }

                            // A single scale gives LINEAR, as with one formula or a lone RANGE
                            // scale. Several scales without any formula give TEXTTABLE, for
                            // example one constant plus RANGE. Otherwise the category is
                            // SCALE_LINEAR_AND_TEXTTABLE.
                            arCompuMethod.Category = arCompuMethod.CompuInternalToPhysScales.Count == 1
                                                        ? CATEGORY_LINEAR
                                                        : fxFormulas.Count == 0
                                                            ? CATEGORY_TEXTTABLE
                                                            : CATEGORY_SCALE_LINEAR_AND_TEXTTABLE;
                        }
                    }
            }

            // Create the implementation data types.

            foreach (FibexModel.IDatatype fxDatatype in fxSystemManager.Datatypes) {
                // Data types whose name already exists as an implementation data type are skipped.
                if (arSystemManager.GetImplementationDataType(fxDatatype.ShortName) == null) {
                    // Find the software base type.
                    ISwBaseType arBaseType = null;
                    if (fxDatatype.Coding != null) {
                        // getBaseTypeName maps the coding to a base type name, where an empty name
                        // means no base type.
                        string arBaseTypeName = getBaseTypeName(fxDatatype.Coding);
                        if (arBaseTypeName != "") {
                            arBaseType = arSystemManager.GetSwBaseType(arBaseTypeName);
                            // The base type is dereferenced without a null check, so it must have
                            // been created by the base-type stage under this name. Base types are
                            // shared, so the native declaration set by the last data type using it
                            // is the one that remains.
                            arBaseType.NativeDeclaration = getCppNativeDeclaration(fxDatatype.Coding);
                        }
                    }

                    // Create the CompuMethod if there are enum. It is not
                    // possible to add Desc elements because CompuScale does
                    // not have such method.

                    // NOTE This CompuMethod will be overwritten by physical
                    // data type mapping, if such exists.

                    ICompuMethod arCompuMethod = null;
                    // Enumerations get their own TEXTTABLE CompuMethod, named from the data type's
                    // short name.
                    if (fxDatatype.EnumerationElements.Count > 0) {
                        string arCompuMethodName = makeValidCompuMethodName(fxDatatype.ShortName);
                        arCompuMethod = arSystemManager.CreateCompuMethod(
                            PACKAGE_SEMANTICS,
                            arCompuMethodName, "",
                            null
                        );
                        if (arCompuMethod != null) {
                            arCompuMethod.Category = CATEGORY_TEXTTABLE;

                            foreach (FibexModel.IEnumElement fxEnum in fxDatatype.EnumerationElements) {
                                // Each enum element becomes one scale whose lower and upper limits
                                // are both the element's value, with its Synonym passed as the
                                // second argument.
                                ICompuScaleConstantContents arCompuScaleConstant = arCompuMethod.CreateCompuInternalToPhysScale("", fxEnum.Synonym, "", null, fxEnum.Value, fxEnum.Value, "");
                            }
                        }
                    }

                    // Create the implementation data type.

                    bool hasVariableSizeMember = false;
                    // A member whose minimum and maximum array sizes are both set and differ marks
                    // the type as variable-sized.
                    foreach (FibexModel.IMember fxMember in fxDatatype.Members) {
                        if (fxMember.ArrayMinimumSize != null && fxMember.ArrayMaximumSize != null && fxMember.ArrayMinimumSize != fxMember.ArrayMaximumSize) {
                            hasVariableSizeMember = true;
                        }
                    }
                    // The data type is created with the base type and the enum CompuMethod when
                    // they exist, and null otherwise.
                    IImplementationDataType arDataType = arSystemManager.CreateImplementationDataType(
                        PACKAGE_IMPLEMENTATION,
                        fxDatatype.ShortName, "",
                        arBaseType,
                        null,
                        arCompuMethod,
                        null,
                        null,
                        ""
                    );
                    if (arDataType != null) {
                        // The first matching case decides the category. An array becomes VECTOR if
                        // any member has a variable size and ARRAY otherwise, then STRUCTURE and
                        // UNION follow, string-like codings give STRING, and anything else gives
                        // VALUE.
                        arDataType.Category =
                            fxDatatype.ComplexDatatypeClass == FibexModel.ComplexDatatypeClass.Array && hasVariableSizeMember ? "VECTOR" :
                            fxDatatype.ComplexDatatypeClass == FibexModel.ComplexDatatypeClass.Array && !hasVariableSizeMember ? "ARRAY" :
                            fxDatatype.ComplexDatatypeClass == FibexModel.ComplexDatatypeClass.Structure ? "STRUCTURE" :
                            fxDatatype.ComplexDatatypeClass == FibexModel.ComplexDatatypeClass.Union ? "UNION" :
                            fxDatatype.Coding != null && (fxDatatype.Coding.BaseDataType == FibexModel.BaseDataType.AsciiString || fxDatatype.Coding.BaseDataType == FibexModel.BaseDataType.Unicode2String || fxDatatype.Coding.BaseDataType == FibexModel.BaseDataType.ByteField || fxDatatype.Coding.BaseDataType == FibexModel.BaseDataType.BitField || fxDatatype.Coding.BaseDataType == FibexModel.BaseDataType.Other) ? "STRING" : "VALUE";
                        copyLongNameAndDesc(fxDatatype, arDataType);
                    }
                }
            }

            //  Create sub elements for complex data types

            foreach (FibexModel.IDatatype fxDatatype in fxSystemManager.Datatypes) {
                // Sub-elements are added in a second pass, after every data type exists, so a
                // member can refer to a type listed later. This also applies to AUTOSAR types that
                // existed before this call.
                IImplementationDataType arDatatype = arSystemManager.GetImplementationDataType(fxDatatype.ShortName);
                if (arDatatype != null) {
                    foreach (FibexModel.IMember fxMember in fxDatatype.Members) {
                        // The member's type is found by short name, and it is null when the member
                        // has none or no such type was created.
                        IImplementationDataType arSubDatatype = fxMember.Datatype != null ? arSystemManager.GetImplementationDataType(fxMember.Datatype.ShortName) : null;
                        IImplementationDataTypeElement arSubElement;
                        // Differing minimum and maximum sizes give a variable-size array bounded
                        // by the maximum. For example, min 1 and max 8 give size 8 with
                        // VariableSize.
                        if (fxMember.ArrayMinimumSize != null && fxMember.ArrayMaximumSize != null && fxMember.ArrayMinimumSize != fxMember.ArrayMaximumSize) {
                            arSubElement = arDatatype.CreateSubElement(fxMember.ShortName, "", fxMember.ArrayMaximumSize, ArraySizeSemantics.VariableSize, arSubDatatype);
                        } else if (fxMember.ArrayMaximumSize != null) {
                            // A set maximum size that is not variable gives a fixed-size array of
                            // that size.
                            arSubElement = arDatatype.CreateSubElement(fxMember.ShortName, "", fxMember.ArrayMaximumSize, ArraySizeSemantics.FixedSize, arSubDatatype);
                        } else {
                            // Without array sizes the member is a plain reference with no size
                            // semantics.
                            arSubElement = arDatatype.CreateSubElement(fxMember.ShortName, "", null, null, arSubDatatype);
                        }
                        if (arSubElement != null) {
                            // Every created member is categorized as a type reference to its
                            // member type.
                            arSubElement.Category = "TYPE_REFERENCE";
                        }
                    }
                }
            }
        }
    }
}
