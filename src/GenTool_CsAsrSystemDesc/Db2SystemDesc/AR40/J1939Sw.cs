/*
 * Builds sender-receiver port interfaces, port prototype blueprints, data elements and their data
 * types from the CAN frames and mapped signals of one bus, by calling a SystemManager. CreatePorts
 * first registers fixed integer, float and byte-array implementation types and a data type mapping
 * set. It then walks the frames and signals the DbcConverter accepts and gives each signal a data
 * element. An unscaled, unitless signal is typed directly by an implementation type with a
 * raw-range constraint; any other signal gets a compu method, an application type and a mapping to
 * its implementation type. Units and constraints are looked up by name before creation so that
 * signals can share them, and a failed create step silently skips the current signal or frame.
 */
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model40;
using SignalIter = System.Collections.Generic.IEnumerator<Vector.COMdbLib.IMappedSignal>;
using System;
using System.Globalization;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40

{
	/// <summary>
	/// Converter from CAN Database .dbc to VEOS .xml
	/// </summary>
	sealed class J1939Sw
	{
		// SystemGeneration
		public const string PACKAGE_SYSTEM = "VehicleProject";

		// SoftwareComponent
		public const string PACKAGE_SWC = "SWC";
		public const string PACKAGE_PORTPROTOTYPE = "SWC/PortPrototype";

		// PortInterace
		public const string PACKAGE_PORTINTERFACE = "SWC/PortInterface";

		// Data types
		public const string PACKAGE_DATATYPE = "DataType";
		/// <summary>
		/// Package paths under DataType, used by the helpers for implementation types, application
		/// types, constraints, compu methods (Semantics) and units.
		/// </summary>
		public const string PACKAGE_IMPLEMENTATION = "DataType/Implementation";
		public const string PACKAGE_APPLICATION = "DataType/Application";
		public const string PACKAGE_CONSTRAINT = "DataType/Constraint";
		public const string PACKAGE_SEMANTICS = "DataType/Semantics";
		public const string PACKAGE_UNIT = "DataType/Unit";

		#region Singleton

		// must be set BEFORE instance is set
		private static readonly J1939Sw instance = new J1939Sw ();

		/// <summary>
		/// The private constructor keeps Instance as the only object of this class.
		/// </summary>
		private J1939Sw ()
		{
		}

		// Singleton instance property, one object for this class
		public static J1939Sw Instance
		{
			get { return instance; }
		}
		#endregion // Singleton

		#region Create Ports
		/// <summary>
		/// Creates all types and ports for the frames of dbCanBus that the converter marks as
		/// software port messages, registering everything with arSystemManager; it returns nothing
		/// and reports range problems only as console warnings.
		/// </summary>
		public void CreatePorts (DbcConverter converter, ICANBus dbCanBus, SystemManager  arSystemManager)
		{
			// Platform-Types, they are nearly standard.
			createPlatformType ("boolean", null, null, null, arSystemManager);
			// The limits are passed as long values, so even the uint32 upper limit 4294967295
			// fits; boolean passes a null interval and therefore gets no constraint.
			createPlatformType ("uint8", IntervalType.Closed, 0, 255, arSystemManager);
			createPlatformType ("sint8", IntervalType.Closed, -128, 127, arSystemManager);
			createPlatformType ("uint16", IntervalType.Closed, 0, 65535, arSystemManager);
			createPlatformType ("sint16", IntervalType.Closed, -32768, 32767, arSystemManager);
			createPlatformType ("uint32", IntervalType.Closed, 0, 4294967295, arSystemManager);
			createPlatformType ("sint32", IntervalType.Closed, -2147483648, 2147483647, arSystemManager);
			createPlatformType ("float32", IntervalType.Infinite, null, null, arSystemManager);
			createPlatformType ("float64", IntervalType.Infinite, null, null, arSystemManager);
			// Array types are created after the platform types because
			// createArrayImplementationDataType looks up "uint8" by name and returns without
			// creating anything if it is absent; the sizes are 5 to 8 bytes, which cover 40 to 64
			// bits.
			createArrayImplementationDataType ("arrfx40", 5, ArraySizeSemantics.FixedSize, "uint8", arSystemManager);
			createArrayImplementationDataType ("arrfx48", 6, ArraySizeSemantics.FixedSize, "uint8", arSystemManager);
			createArrayImplementationDataType ("arrfx56", 7, ArraySizeSemantics.FixedSize, "uint8", arSystemManager);
			createArrayImplementationDataType ("arrfx64", 8, ArraySizeSemantics.FixedSize, "uint8", arSystemManager);

			// create
			IDataTypeMappingSet dataTypeMappingSet = arSystemManager.CreateDataTypeMappingSet (PACKAGE_DATATYPE, "DM", "");
			// Without a mapping set nothing further is created, but the platform and array types
			// above stay registered.
			if (dataTypeMappingSet == null)
			{
				return;
			}
			foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
			{
				if (converter.IsSwPortMessage (dbCanFrame) == false)
				{
					continue;
				}
				// This suffix is appended to compu method and application type names so that
				// equally named signals in different frames get distinct objects.
				string messageIdString = "_o" + dbCanFrame.Name;
				string portInterfaceName = "PI_" + dbCanFrame.Name;
				ISenderReceiverInterface senderReceiverInterface = arSystemManager.GetSenderReceiverInterface (portInterfaceName);
				// Signals are only added when the interface is newly created here, so a frame
				// whose interface name already exists contributes nothing further.
				if (senderReceiverInterface == null)
				{
					senderReceiverInterface = arSystemManager.CreateSenderReceiverInterface (PACKAGE_PORTINTERFACE, portInterfaceName, "", false);
					if (senderReceiverInterface == null)
					{
						continue;
					}
					string portPrototypeBlueprintName = "PP_" + dbCanFrame.Name;
					IPortPrototypeBlueprint portPrototypeBlueprint = arSystemManager.CreatePortPrototypeBlueprint (PACKAGE_PORTPROTOTYPE, portPrototypeBlueprintName, "", senderReceiverInterface);
					if (portPrototypeBlueprint == null)
					{
						continue;
					}
					foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
					{
						if (converter.IsSwPortSignal (dbCanFrame, dbMappedSignal) == false)
						{
							continue;
						}
						ISignal dbSignal = dbMappedSignal.Signal;
						if (dbSignal == null)
						{
							continue;
						}
						string signalName = converter.GetSignalName (dbCanFrame, dbSignal);

						// The physical value is offset + factor * raw, as the init value
						// computation below also applies it.
						double internalOffset = dbSignal.GetHeuristicalOffset ();
						double internalFactor = dbSignal.GetHeuristicalFactor ();

						IUnit unit = getUnit (dbSignal, arSystemManager);
						if (unit == null)
						{
							continue;
						}
						double valueRangeLowerLimit;
						double valueRangeUpperLimit;
						// Raw range from the bit count, for example a signed 12-bit signal gives
						// -2048..2047 and an unsigned 12-bit signal gives 0..4095.
						if ((dbSignal.ValueType == RuntimeValueType.SignedIntValue) && dbSignal.IsSigned)
						{
							valueRangeLowerLimit = -Math.Pow (2, dbSignal.Bitcount - 1);
							valueRangeUpperLimit = Math.Pow (2, dbSignal.Bitcount - 1) - 1;
						}
						else if ((dbSignal.ValueType == RuntimeValueType.SignedIntValue) && (dbSignal.IsSigned == false))
						{
							valueRangeLowerLimit = 0;
							valueRangeUpperLimit = Math.Pow (2, dbSignal.Bitcount) - 1;
						}
						else if (dbSignal.ValueType == RuntimeValueType.FloatValue)
						{
							valueRangeLowerLimit = Single.MinValue;
							valueRangeUpperLimit = Single.MaxValue;
						}
						else if (dbSignal.ValueType == RuntimeValueType.DoubleValue)
						{
							valueRangeLowerLimit = Double.MinValue;
							valueRangeUpperLimit = Double.MaxValue;
						}
						else // e.g. string
						{
							continue;
						}
						double rangeMin;
						double rangeMax;
						// Min and Max both 0 are taken as "not specified", so the full raw range
						// of the value type is used.
						if ((dbSignal.Min == 0) && (dbSignal.Max == 0))
						{
							rangeMin = valueRangeLowerLimit;	// workaround for unknown min/max or string
							rangeMax = valueRangeUpperLimit;
						}
						else if (internalFactor != 0)
						{
							// Converts the physical limits to raw limits, for example offset -40,
							// factor 0.5, Min -40 and Max 87.5 give raw 0 and 255.
							rangeMin = ((double)dbSignal.Min - internalOffset) / internalFactor;
							rangeMax = ((double)dbSignal.Max - internalOffset) / internalFactor;
						}
						else
						{
							rangeMin = dbSignal.Min;// never used
							rangeMax = dbSignal.Max;// never used
						}
						// Limits outside the raw range are clamped, for example raw [0,300] on an
						// unsigned 8-bit signal becomes [0,255]; the warning is only written when
						// the formatted text actually changed.
						if ((rangeMin < valueRangeLowerLimit) || (rangeMax > valueRangeUpperLimit))
						{
							string rangeBeforeString = String.Format (CultureInfo.InvariantCulture, "[{0:G},{1:G}]", rangeMin, rangeMax);
							if (rangeMin < valueRangeLowerLimit)
							{
								rangeMin = valueRangeLowerLimit;
							}
							if (rangeMax > valueRangeUpperLimit)
							{
								rangeMax = valueRangeUpperLimit;
							}
							string rangeAfterString = String.Format (CultureInfo.InvariantCulture, "[{0:G},{1:G}]", rangeMin, rangeMax);
							if (rangeAfterString != rangeBeforeString)
							{
								VConsole.WriteWarning ("{0:D}-bit signal {1} has invalid value range {2}", dbSignal.Bitcount, signalName, rangeBeforeString);
								VConsole.AppndWarning ("The value range is reduced to {0}", rangeAfterString);
							}
						}

						// The lookup fails, and the signal is skipped, if creating the matching
						// platform or array type failed earlier.
						string implementationDataTypeName = getImplementationDataTypeName (dbSignal);
						IImplementationDataType implementationDataType = arSystemManager.GetImplementationDataType (implementationDataTypeName);
						if (implementationDataType == null)
						{
							continue;
						}

						string dataElementName = "DE_" + signalName;
						IVariableDataPrototype dataElement = null;

						// Only an unscaled signal whose unit has an empty display name gets its
						// implementation type directly; the limits are truncated to long for the
						// integer constraint, which is null for float or wider than 32-bit
						// signals.
						if ((internalOffset == 0) && (internalFactor == 1) && (unit.DisplayName == ""))
						{
							// Signal without compu method
							IDataConstr dataConstr = getDataConstr (dbSignal, (long)rangeMin, (long)rangeMax, arSystemManager);
							dataElement = senderReceiverInterface.CreateDataElement (dataElementName, ""
								, SwCalibrationAccess.NotAccessible, dataConstr, SwImplPolicy.Standard, implementationDataType);
							if (dataElement == null)
							{
								continue;
							}
						}
						else
						{
							// Signal with compu method
							string compuMethodName = "CM_" + signalName + messageIdString;
							ICompuMethod compuMethod = arSystemManager.CreateCompuMethod (PACKAGE_SEMANTICS, compuMethodName, "", unit);
							if (compuMethod == null)
							{
								continue;
							}
							compuMethod.Category = "LINEAR";

							ICompuScale compuScale;
							// A scaled signal gets a linear scale with numerator {offset, factor}
							// and denominator {1}; otherwise the signal reaches this branch only
							// through a non-empty unit, and it gets a plain RANGE scale.
							if ((internalOffset != 0) || (internalFactor != 1))
							{
                                compuScale = compuMethod.CreateCompuInternalToPhysScale(
									"",
									"", 
									"", 
									null, 
									(long)rangeMin,
									(long)rangeMax,
									new double[] {internalOffset, internalFactor},
									new double[] {1});
							}
							else
							{
								compuScale = compuMethod.CreateCompuInternalToPhysScale ("RANGE", "", "", null, (long)rangeMin, (long)rangeMax);
							}
							if (compuScale == null)
							{
								continue;
							}

							// Application data type (physical value), it refers an data constr with physical limits
							IDataConstr dataConstr = getPhysDataConstr (dbSignal, arSystemManager);
							if (dataConstr == null)
							{
								continue;
							}
							string applicationDataTypeName = "AD_" + signalName + messageIdString;
							IApplicationPrimitiveDataType applicationDataType = arSystemManager.CreateApplicationPrimitiveDataType (PACKAGE_APPLICATION, applicationDataTypeName, ""
								, SwCalibrationAccess.ReadOnly, compuMethod, dataConstr);
							if (applicationDataType == null)
							{
								continue;
							}
							applicationDataType.Category = "VALUE";

							// create data element with application physical value type
							dataElement = senderReceiverInterface.CreateDataElement (dataElementName, ""
								, SwCalibrationAccess.NotAccessible, null, SwImplPolicy.Standard, applicationDataType);
							if (dataElement == null)
							{
								continue;
							}

							// Create a mapping between application data type and implementaion data type
							IDataTypeMap dataTypeMap = dataTypeMappingSet.CreateDataTypeMap (applicationDataType, implementationDataType);
							if (dataTypeMap == null)
							{
								continue;
							}
						}
						IInvalidationPolicy invalidationPolicy = senderReceiverInterface.CreateInvalidationPolicy (dataElement
							, HandleInvalid.DontInvalidate);
						// An init value is only written when the invalidation policy was created;
						// for example raw init 100 with offset -40 and factor 0.5 gives physical
						// 10.
						if (invalidationPolicy != null)
						{
							double? initValue = converter.GetInitValue (dbSignal);
							if (initValue.HasValue)
							{
								double physInitValue = internalOffset + (internalFactor * initValue.Value);
								IPortPrototypeBlueprintInitValue blueprintInitValue = portPrototypeBlueprint.CreateInitValue (dataElement, physInitValue);
							}
						}
					}
				}
			}

		}
		#endregion // Create Ports

		#region Access db3 preprocessed values
		/// <summary>
		/// Returns a unit for the signal's unit text, reusing one whose display name matches or
		/// creating one; a null result makes the caller skip the signal.
		/// </summary>
		private IUnit getUnit (ISignal dbSignal, SystemManager arSystemManager)
		{
			string unitName = dbSignal.GetHeuristicalUnit ();
			string arUnitName = Converter.makeValidUnitName (unitName);
			// A unit text that yields no valid name falls back to the unit "noUnit" with an empty
			// display name.
			if (arUnitName == "")
			{
				unitName = "";
				arUnitName = "noUnit";
			}

			// create a unit
			IUnit unit = null;
			// Tries the name, then name1, name2 and so on, until the name is free (a unit is
			// created) or the unit found has the same display name (it is reused); the loop ends
			// at the first free name, and a null from CreateUnit is returned as is.
			for (int i = 0; ; i++)
			{
				string arUnitNameIt = (i == 0) ? arUnitName : arUnitName + i.ToString ();
				unit = arSystemManager.GetUnit (arUnitNameIt);
				if (unit == null)
				{
					unit = arSystemManager.CreateUnit (PACKAGE_UNIT, arUnitNameIt, "", unitName, null, null, null);
					break;
				}
				if (unit.DisplayName == unitName)
				{
					break;
				}
				// another unit with that name but another display name, so this is an other
			}
			return unit;
		}
		/// <summary>
		/// Maps a signal to one of the type names created in CreatePorts, for example a signed
		/// 12-bit integer gives "sint16" and a 45-bit integer gives "arrfx48"; the sign is ignored
		/// for boolean and the arrays, and value types other than integer or float32 give
		/// "float64".
		/// </summary>
		private string getImplementationDataTypeName (ISignal dbSignal)
		{
			string implementationDataTypeName = "";
			if (dbSignal.ValueType == RuntimeValueType.SignedIntValue)
			{
				if (dbSignal.Bitcount == 1)
				{
					implementationDataTypeName = "boolean";
				}
				else if (dbSignal.Bitcount <= 8)
				{
					implementationDataTypeName = dbSignal.IsSigned ? "sint8" : "uint8";
				}
				else if (dbSignal.Bitcount <= 16)
				{
					implementationDataTypeName = dbSignal.IsSigned ? "sint16" : "uint16";
				}
				else if (dbSignal.Bitcount <= 32)
				{
					implementationDataTypeName = dbSignal.IsSigned ? "sint32" : "uint32";
				}
				else if (dbSignal.Bitcount <= 40)
				{
					implementationDataTypeName = "arrfx40";
				}
				else if (dbSignal.Bitcount <= 48)
				{
					implementationDataTypeName = "arrfx48";
				}
				else if (dbSignal.Bitcount <= 56)
				{
					implementationDataTypeName = "arrfx56";
				}
				else
				{
					implementationDataTypeName = "arrfx64";
				}
			}
			else if (dbSignal.ValueType == RuntimeValueType.FloatValue)
			{
				implementationDataTypeName = "float32";
			}
			else
			{
				implementationDataTypeName = "float64";
			}
			return implementationDataTypeName;
		}
		/// <summary>
		/// Creates a platform implementation type with a constraint of the same name; a null
		/// interval type, as for boolean and the floats, leaves it without a constraint.
		/// </summary>
		private void createPlatformType (string ptName, IntervalType? intervalType, long? lowerLimit, long? upperLimit, SystemManager arSystemManager)
		{
			IDataConstr dataConstr = getDataConstr (ptName, intervalType, lowerLimit, upperLimit, arSystemManager);

			IImplementationDataType implementationDataType = arSystemManager.CreateImplementationDataType (PACKAGE_IMPLEMENTATION, ptName, "", null, SwCalibrationAccess.NotAccessible, null, dataConstr, null,"");
			if (implementationDataType == null)
			{
				return;
			}
			implementationDataType.Category = "VALUE";
		}
		/// <summary>
		/// Creates a fixed-size array type whose single sub-element refers to the existing type
		/// ptName; arraySize counts elements of that type, here bytes.
		/// </summary>
		private void createArrayImplementationDataType (string idName, long arraySize, ArraySizeSemantics arraySizeSemantics,string ptName, SystemManager arSystemManager)
		{
			IImplementationDataType typeReferenceType = arSystemManager.GetImplementationDataType (ptName);
			if (typeReferenceType == null)
			{
				return;
			}

			IImplementationDataType implementationDataType = arSystemManager.CreateImplementationDataType (PACKAGE_IMPLEMENTATION, idName, "", null, SwCalibrationAccess.ReadOnly, null, null, null, "");
			if (implementationDataType == null)
			{
				return;
			}
			implementationDataType.Category = "ARRAY";
			IImplementationDataTypeElement implementationDataTypeElement = implementationDataType.CreateSubElement (ptName, "", arraySize, arraySizeSemantics, typeReferenceType);
			if (implementationDataTypeElement == null)
			{
				return;
			}
			implementationDataTypeElement.Category = "TYPE_REFERENCE";
		}
		/// <summary>
		/// Returns null without creating anything when no interval type is given, and returns null
		/// when creating the constraint or its rule fails.
		/// </summary>
		private IDataConstr getDataConstr (string dcName, IntervalType? dtIntervalType, long? dtLowerLimit, long? dtUpperLimit, SystemManager arSystemManager)
		{
			if (dtIntervalType == null)
			{
				return null;
			}
			IDataConstr dataConstr = arSystemManager.CreateDataConstr (PACKAGE_CONSTRAINT, dcName, "", null);
			if (dataConstr == null)
			{
				return null;
			}
			IDataConstrRule dataConstrRule = dataConstr.CreateDataConstrRule ((IntervalType)dtIntervalType, dtLowerLimit, dtUpperLimit);
			if (dataConstrRule == null)
			{
				return null;
			}
			return dataConstr;
		}
		/// <summary>
		/// Returns a closed raw-range constraint for an integer signal of at most 32 bits, reusing
		/// an existing one with the same name; other signals get null.
		/// </summary>
		private IDataConstr getDataConstr (ISignal dbSignal, long dtLowerLimit, long dtUpperLimit, SystemManager arSystemManager)
		{
			if ((dbSignal.ValueType != RuntimeValueType.SignedIntValue) || (dbSignal.Bitcount > 32))
			{
				// no usable like float
				return null;
			}
			// The limits are masked to the signal width and written as hex with one digit per
			// started nibble, for example 8-bit limits -128 and 127 give "DC_0x80_0x7F" and 12-bit
			// limits -2048 and 2047 give "DC_0x800_0x7FF".
			long bitMaskLong = (long)(UInt64.MaxValue >> (64 - (int)dbSignal.Bitcount));
			uint charCount = (dbSignal.Bitcount + 3) / 4;
			string dataConstrName = "DC_0x" + (dtLowerLimit & bitMaskLong).ToString ("X" + charCount) + "_0x" + (dtUpperLimit & bitMaskLong).ToString ("X" + charCount);
			IDataConstr dataConstr = arSystemManager.GetDataConstr (dataConstrName);
			if (dataConstr != null)
			{
				return dataConstr;
			}
			dataConstr = arSystemManager.CreateDataConstr (PACKAGE_CONSTRAINT, dataConstrName, "", null);
			if (dataConstr == null)
			{
				return null;
			}
			IDataConstrRule dataConstrRule = dataConstr.CreateDataConstrRule (IntervalType.Closed, dtLowerLimit, dtUpperLimit);
			if (dataConstrRule == null)
			{
				return null;
			}
			return dataConstr;
		}
		/// <summary>
		/// Returns a closed constraint on the physical Min and Max of the signal, shared by name
		/// between signals with equal limits.
		/// </summary>
		private IDataConstr getPhysDataConstr (ISignal dbSignal, SystemManager arSystemManager)
		{
			// Signs are written as m or p and decimal points as c, so Min -40 and Max 87.5 give
			// the name "DC_m40_p87c5".
			string dataConstrName = String.Format (CultureInfo.InvariantCulture, "DC_{0}{1:G}_{2}{3:G}"
				, (dbSignal.Min < 0) ? "m" : "p", Math.Abs (dbSignal.Min), (dbSignal.Max < 0) ? "m" : "p", Math.Abs (dbSignal.Max)).Replace ('.', 'c');
			IDataConstr dataConstr = arSystemManager.GetDataConstr (dataConstrName);
			if (dataConstr != null)
			{
				return dataConstr;
			}
			dataConstr = arSystemManager.CreateDataConstr (PACKAGE_CONSTRAINT, dataConstrName, "", null);
			if (dataConstr == null)
			{
				return null;
			}
			IDataConstrRule dataConstrRule = dataConstr.CreateDataConstrRule (IntervalType.Closed, dbSignal.Min, dbSignal.Max);
			if (dataConstrRule == null)
			{
				return null;
			}
			return dataConstr;
		}
		#endregion // Access db3 preprocessed values
	}
}
