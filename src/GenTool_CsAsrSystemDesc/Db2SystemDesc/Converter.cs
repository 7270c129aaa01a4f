/*
 * Converts the frames, PDUs and signals of one database network into elements of the system model
 * held by arSystemManager, using extension data from xtSystemManager for renames, signal groups,
 * safety PDUs and gateway routings. CreateDataTypes runs first: it builds units, computation
 * methods, data types and init constants named after each signal. CreateSystemSignals then looks
 * those types up by name and builds system signals, multiplexor signals, signal groups, safety
 * groups with gap signals, and proxy signals for COM-routed PDUs. The instance dictionaries carry
 * state between the two calls and out to subclasses: signal renames, group layouts per frame,
 * DLC-routed PDU names and proxy-signal layouts.
 */
using Vector.COMdbLib;

using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;

using System;
using System.Collections.Generic;
using System.Globalization;

using ISystemSignal = GenTool_CsAsrSystemDesc.Model.ISystemSignal;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model.ISystemSignalGroup;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model.CommunicationDirection;
using ByteOrder = GenTool_CsAsrSystemDesc.Model.ByteOrder;
using IIPduMapping = GenTool_CsAsrSystemDesc.DbExtension.IIPduMapping;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	/// <summary>
	/// Subclasses decide which frames carry signals and what a signal's init value is, and may
	/// override the virtual hooks for safety PDUs, NM data, update signals and naming; everything
	/// else is shared.
	/// </summary>
	internal abstract class Converter
	{
		/// <summary>
		/// Package paths under which created elements are filed; the nested ones use a slash to
		/// name a sub-package of DataType.
		/// </summary>
		public const string PACKAGE_SYSTEM = "VehicleProject";
		public const string PACKAGE_CLUSTER = "Cluster";
		public const string PACKAGE_ECU = "ECU";
		public const string PACKAGE_GATEWAY = "Gateway";
		public const string PACKAGE_IPDUGROUP = "IPDUGroup";
		public const string PACKAGE_FRAME = "Frame";
		public const string PACKAGE_PDU = "PDU";
		public const string PACKAGE_ISIGNAL = "ISignal";
		public const string PACKAGE_DATATYPE = "DataType";
		public const string PACKAGE_SEMANTICS = "DataType/Semantics";
		public const string PACKAGE_UNIT = "DataType/Unit";
		public const string PACKAGE_CONSTANT = "Constant";
		public const string PACKAGE_SYSTEMSIGNAL = "Signal";

		/// <summary>
		/// Written as the description of groups this class creates, and read back at the
		/// extension-group step to recognise groups made by that step in an earlier run on another
		/// cluster.
		/// </summary>
		private const string DESC_EXTENSION_SIGNAL_GROUP = "Extension signal group";
		private const string DESC_PDU_SIGNAL_GROUP = "Pdu signal group";

		protected readonly Oem? oem = null;
		/// <summary>
		/// Maps "&lt;IPdu&gt;__&lt;signal&gt;" to the renamed system signal name from the extension
		/// data; filled by CreateDataTypes and read by getSignalName, so every name lookup depends
		/// on CreateDataTypes having run first.
		/// </summary>
		private readonly SortedDictionary<string, string> extendedSignalNameData = new SortedDictionary<string, string>();
		/// <summary>
		/// Frame name to the layouts of extension and safety signal groups found in that frame;
		/// filled by CreateSystemSignals for use by subclasses.
		/// </summary>
		protected readonly SortedDictionary<string, List<SignalGroupData>> extendedSignalGroupData = new SortedDictionary<string, List<SignalGroupData>>();
		/// <summary>
		/// Used as a set of IPdu short names whose DLC is routed (values are always empty);
		/// getLength treats these PDUs as 8 bytes long.
		/// </summary>
		private readonly SortedDictionary<string, string> extendedRouteDlcData = new SortedDictionary<string, string>();
		/// <summary>
		/// Frame name to the proxy signals that cover the non-excluded bits of a COM-routed PDU,
		/// plus its optional send type.
		/// </summary>
		protected readonly SortedDictionary<string, ProxySignalData> extendedProxySignalData = new SortedDictionary<string, ProxySignalData>();

		protected Converter(Oem? oem)
		{
			this.oem = oem;
		}

		/// <summary>
		/// Chooses which frames or PDUs are converted at all; every loop over dbNetwork.FrameOrPDUs
		/// applies it together with isNmUserDataMessage.
		/// </summary>
		protected abstract bool isSignalMessage(IFrameOrPDU dbFrameOrPDU);

		/// <summary>
		/// Returns the raw init value of a signal, or null when there is none; null means no init
		/// constant is created.
		/// </summary>
		protected abstract double? getInitValue(ISignal dbSignal);

		/// <summary>
		/// Per mapped signal, creates at most one unit, one computation method CM_&lt;name&gt;, one
		/// data type DT_&lt;name&gt; and one init constant C_&lt;name&gt;. Signals that already
		/// have a system signal, or whose DT_ or CM_ name already exists, are skipped, so a signal
		/// shared by several frames or clusters is typed once. CreateSystemSignals later finds
		/// these elements by the same names.
		/// </summary>
		public void CreateDataTypes(IDBNetwork dbNetwork, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			// Builds the rename table used by getSignalName; for duplicate keys the first
			// extension entry wins.
			if (xtSystemManager.SystemSignalNames.Count > 0)
			{
				foreach (ISystemSignalName item in xtSystemManager.SystemSignalNames)
				{
					if (item.SignalIPdu != null && item.SystemSignal != null)
					{
						// Same key format that getSignalName builds, with a double underscore
						// between the IPdu and signal names.
						string key = item.SignalIPdu.ShortName + "__" + item.SystemSignal.ShortName;
						if (!this.extendedSignalNameData.ContainsKey(key))
						{
							this.extendedSignalNameData.Add(key, item.ShortName);
						}
					}
				}
			}

			foreach (IFrameOrPDU dbFrameOrPDU in dbNetwork.FrameOrPDUs)
			{
				if (this.isSignalMessage(dbFrameOrPDU) || this.isNmUserDataMessage(dbFrameOrPDU))
				{
					foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
					{
						ISignal dbSignal = dbMappedSignal.Signal;
						// Update-bit signals and NM signals never get their own data type.
						if (dbSignal != null && !this.isUpdateSignal(dbSignal) && !this.isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
						{
							string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
							// An existing system signal means the signal was converted before, so
							// nothing is created for it again.
							ISystemSignal existingSignal = arSystemManager.GetSystemSignal(signalName);
							if (existingSignal == null)
							{
								string key = "DT_" + signalName;
								// Any kind of data type with the DT_ name blocks creation, so a
								// type made earlier as Boolean is not doubled as Integer.
								if (arSystemManager.GetBooleanType(key) == null && arSystemManager.GetOpaqueType(key) == null && arSystemManager.GetIntegerType(key) == null && arSystemManager.GetRealType(key) == null && arSystemManager.GetCharType(key) == null && arSystemManager.GetStringType(key) == null)
								{
									string value = "CM_" + signalName;
									if (arSystemManager.GetCompuInternalToPhys(value) == null)
									{
										string dbUnit = dbSignal.GetHeuristicalUnit();
										string unitName = Converter.makeValidUnitName(dbUnit);
										IUnit unit = null;
										// An empty sanitised unit name means the signal gets no
										// unit.
										if (unitName != "")
										{
											int unitIndex = 0;
											string shortName;
											// Tries unitName, unitName1, unitName2 and so on; a
											// unit is reused only when its display name equals the
											// database text, and a new one is created at the first
											// free name. Example: "km/h" becomes "U_kmYh"; if
											// U_kmYh already exists with display "km/h" it is
											// reused, otherwise U_kmYh1 is tried.
											while (true)
											{
												shortName = unitIndex == 0 ? unitName : unitName + unitIndex.ToString();
												unit = arSystemManager.GetUnit(shortName);
												if (unit == null)
												{
													unit = arSystemManager.CreateUnit(Converter.PACKAGE_UNIT, shortName, "", dbUnit, new double?(), new double?(), null);
													break;
												}
												if (!(unit.DisplayName != dbUnit))
													break;
												++unitIndex;
											}
										}
										// The scaling is taken as physical = raw * factor +
										// offset; this is the inverse used for the limits below
										// and the formula written as a rational function further
										// down.
										double heuristicalOffset = dbSignal.GetHeuristicalOffset();
										double heuristicalFactor = dbSignal.GetHeuristicalFactor();
										double typeMin;
										double typeMax;
										// Raw range from bit count and signedness. Example: 8 bits
										// signed gives [-128, 127]; 8 bits unsigned gives [0,
										// 255]; 32 bits unsigned gives [0, 4294967295].
										if (dbSignal.ValueType == RuntimeValueType.Int && dbSignal.IsSigned)
										{
											typeMin = -Math.Pow(2.0, (double) ((int) dbSignal.Bitcount - 1));
											typeMax = Math.Pow(2.0, (double) ((int) dbSignal.Bitcount - 1)) - 1.0;
										}
										else if (dbSignal.ValueType == RuntimeValueType.Int && !dbSignal.IsSigned)
										{
											typeMin = 0.0;
											typeMax = Math.Pow(2.0, (double) (int) dbSignal.Bitcount) - 1.0;
										}
										else if (dbSignal.ValueType == RuntimeValueType.Single)
										{
											typeMin = (double) float.MinValue;
											typeMax = (double) float.MaxValue;
										}
										else
										{
											// Value types other than Int, Single and Double skip
											// the signal entirely; continue moves on to the next
											// mapped signal.
											if (dbSignal.ValueType != RuntimeValueType.Double)
												continue;
											typeMin = double.MinValue;
											typeMax = double.MaxValue;
										}
										double lowerLimit;
										double upperLimit;
										// A database range of [0, 0] is treated as no range, so
										// the full raw range is used.
										if (dbSignal.Min == 0.0 && dbSignal.Max == 0.0)
										{
											lowerLimit = typeMin;
											upperLimit = typeMax;
										}
										else if (heuristicalFactor != 0.0)
										{
											lowerLimit = (dbSignal.Min - heuristicalOffset) / heuristicalFactor;
											upperLimit = (dbSignal.Max - heuristicalOffset) / heuristicalFactor;
										}
										else
										{
											lowerLimit = dbSignal.Min;
											upperLimit = dbSignal.Max;
										}
										// Limits are clamped to the raw range, but the warning is
										// printed only when the clamped range prints differently.
										// Example: a lower limit a hair below -128 from float
										// rounding prints as "-128" both before and after, so no
										// warning is given.
										if (lowerLimit < typeMin || upperLimit > typeMax)
										{
											string originalRange = string.Format((IFormatProvider) CultureInfo.InvariantCulture, "[{0:G},{1:G}]", (object) lowerLimit, (object) upperLimit);
											if (lowerLimit < typeMin)
												lowerLimit = typeMin;
											if (upperLimit > typeMax)
												upperLimit = typeMax;
											string reducedRange = string.Format((IFormatProvider) CultureInfo.InvariantCulture, "[{0:G},{1:G}]", (object) lowerLimit, (object) upperLimit);
											if (reducedRange != originalRange)
											{
												VConsole.WriteWarning("{0:D}-bit signal {1} has invalid value range {2}", (object) dbSignal.Bitcount, (object) signalName, (object) originalRange);
												VConsole.AppndWarning("The value range is reduced to {0}", (object) reducedRange);
											}
										}
										string desc = "";
										ICompuInternalToPhys compuInternalToPhys = null;
										// A computation method is only needed for a unit, text
										// values or a scaling other than offset 0 and factor 1; if
										// its creation fails, the signal gets no data type.
										if (unit != null || dbSignal.HasTextualEncodings || heuristicalOffset != 0.0 || heuristicalFactor != 1.0)
										{
											compuInternalToPhys = arSystemManager.CreateCompuInternalToPhys(Converter.PACKAGE_SEMANTICS, value, "", unit);
											if (compuInternalToPhys == null)
												continue;
											if (dbSignal.HasTextualEncodings)
											{
												foreach (ITextualEncoding textualEncoding in dbSignal.TextualEncodingAccess.TextualEncodings)
												{
													// Text-value bounds are first reduced to the signal
													// width. Example: for an 8-bit signed signal a bound
													// of 255 becomes -1.
													long lowerValue = this.makeValidValue(textualEncoding.LowerBound, dbSignal);
													long upperValue = this.makeValidValue(textualEncoding.UpperBound, dbSignal);
													// A text value outside the raw type range cannot be
													// encoded and is dropped with a warning.
													if (lowerValue < typeMin || upperValue > typeMax)
													{
														VConsole.WriteWarning("{0:D}-bit signal {1} has invalid constant '{2:G}'", (object) dbSignal.Bitcount, (object) signalName, lowerValue < typeMin ? (object) lowerValue : (object) upperValue);
														VConsole.AppndWarning("The constant is discarded");
													}
													else
													{
														// A text value outside the signal's own limits
														// widens the limits to the full type range so the
														// constant stays valid; the original range is kept
														// once in the description.
														if (lowerValue < lowerLimit || upperValue > upperLimit)
														{
															if (desc == "")
															{
																desc = string.Format((IFormatProvider) CultureInfo.InvariantCulture, "Source signal range: [{0:G},{1:G}]", (object) lowerLimit, (object) upperLimit);
															}
															lowerLimit = typeMin;
															upperLimit = typeMax;
														}
														string shortName = Converter.makeValidConstName(dbSignal.Bitcount, lowerValue, upperValue, textualEncoding.Text);
														// Constants are keyed by their lower value; a second
														// text for the same lower value is reported and not
														// created.
														ICompuConst compuConst = compuInternalToPhys.GetCompuConst(new long?(lowerValue));
														if (compuConst != null)
														{
															VConsole.WriteWarning("Signal {0} already has a constant '{1}' for its value '{2:D}'", (object) signalName, compuConst.Desc[""], (object) lowerValue);
															VConsole.AppndWarning("Cannot create CompuConst {0} for constant '{1}'", (object) shortName, (object) textualEncoding.Text);
														}
														else
															compuConst = compuInternalToPhys.CreateCompuConst(textualEncoding.Text, new long?(lowerValue), new long?(upperValue), shortName);
													}
												}
											}
											// Numerator {offset, factor} over denominator {1}
											// writes the linear scaling; if this fails the data
											// type is not created, while the computation method
											// already exists.
											if (heuristicalOffset != 0.0 || heuristicalFactor != 1.0)
											{
												double[] numerator = new double[2]
												{
													heuristicalOffset,
													heuristicalFactor
												};
												double[] denominator = new double[1]{ 1.0 };
												ICompuRationalCoeffs compuRationalCoeffs = compuInternalToPhys.CreateCompuRationalFormula("", new long?(), new long?(), numerator, denominator);
												if (compuRationalCoeffs == null)
													continue;
											}
										}

										// Taken from a text value named "SNA", see
										// getInvalidValue; null when there is none.
										double? invalidValue = this.getInvalidValue(dbSignal);
										string constName = "C_" + signalName;
										double? initValue = this.getInitValue(dbSignal);
										// An init value outside the raw type range is discarded;
										// one inside the type but outside the signal limits widens
										// the limits in the same way as for text values.
										if (initValue.HasValue)
										{
											if (initValue.Value < typeMin || initValue.Value > typeMax)
											{
												VConsole.WriteWarning("{0:D}-bit signal {1} has invalid init value '{2:G}'", (object) dbSignal.Bitcount, (object) signalName, (object) initValue.Value);
												VConsole.AppndWarning("The init value is discarded");
												initValue = new double?();
											}
											else if (initValue.Value < lowerLimit || initValue.Value > upperLimit)
											{
												if (desc == "")
												{
													desc = string.Format((IFormatProvider) CultureInfo.InvariantCulture, "Source signal range: [{0:G},{1:G}]", (object) lowerLimit, (object) upperLimit);
												}
												lowerLimit = typeMin;
												upperLimit = typeMax;
											}
										}
										SubType subType = this.getSubType(dbSignal);
										// PNC bits inside NM user data are forced to an opaque
										// type whatever getSubType says.
										if (this.isPncOpaqueSignal(dbFrameOrPDU, dbMappedSignal, xtSystemManager, arSystemManager))
											subType = SubType.Opaque;
										if (subType == SubType.Boolean)
										{
											// For Boolean types any non-zero invalid or init value
											// means true.
											bool? invalidBoolean = invalidValue.HasValue ? new bool?(invalidValue.Value != 0.0) : new bool?();
											IBooleanType booleanType = arSystemManager.CreateBooleanType(Converter.PACKAGE_DATATYPE, key, desc, compuInternalToPhys, invalidBoolean);
											if (booleanType != null && initValue.HasValue)
											{
												arSystemManager.CreateBooleanLiteral(Converter.PACKAGE_CONSTANT, constName, "", booleanType, initValue.Value != 0.0);
											}
										}
										else if (subType == SubType.Opaque)
										{
											// Bits are rounded up to whole bytes. Example: 12 bits
											// gives 2 bytes.
											long byteCount = ((long) dbSignal.Bitcount + 7L) / 8L;
											string invalidOpaqueValue = "";
											if (invalidValue.HasValue)
											{
												// Opaque values are written as colon-separated hex
												// bytes, lowest byte first; see getOpaqueValue.
												invalidOpaqueValue = this.getOpaqueValue(byteCount, (ulong) invalidValue.Value);
											}
											IOpaqueType opaqueType = arSystemManager.CreateOpaqueType(Converter.PACKAGE_DATATYPE, key, desc, compuInternalToPhys, invalidOpaqueValue, dbSignal.Bitcount);
											if (opaqueType != null && initValue.HasValue)
											{
												arSystemManager.CreateOpaqueLiteral(Converter.PACKAGE_CONSTANT, constName, "", opaqueType, this.getOpaqueValue(byteCount, (ulong) initValue.Value));
											}
										}
										else if (subType == SubType.Integer)
										{
											long? invalidInteger = invalidValue.HasValue ? new long?((long) invalidValue.Value) : new long?();
											// Integer limits are rounded to whole raw values.
											IIntegerType integerType = arSystemManager.CreateIntegerType(Converter.PACKAGE_DATATYPE, key, desc, compuInternalToPhys, invalidInteger, (long) Math.Round(lowerLimit), (long) Math.Round(upperLimit));
											if (integerType != null && initValue.HasValue)
											{
												arSystemManager.CreateIntegerLiteral(Converter.PACKAGE_CONSTANT, constName, "", integerType, (long) initValue.Value);
											}
										}
										else if (subType == SubType.RealSingle)
										{
											IRealType realType = arSystemManager.CreateRealType(Converter.PACKAGE_DATATYPE, key, desc, compuInternalToPhys, invalidValue, lowerLimit, upperLimit, RealTypeEncoding.Single);
											if (realType != null && initValue.HasValue)
											{
												arSystemManager.CreateRealLiteral(Converter.PACKAGE_CONSTANT, constName, "", realType, initValue.Value);
											}
										}
										else if (subType == SubType.RealDouble)
										{
											IRealType realType = arSystemManager.CreateRealType(Converter.PACKAGE_DATATYPE, key, desc, compuInternalToPhys, invalidValue, lowerLimit, upperLimit, RealTypeEncoding.Double);
											if (realType != null && initValue.HasValue)
											{
												arSystemManager.CreateRealLiteral(Converter.PACKAGE_CONSTANT, constName, "", realType, initValue.Value);
											}
										}
										else
										{
											// Reached for Int signals wider than 32 bits; the
											// string length in bytes rounds up like the opaque
											// case, and any init value becomes an empty string
											// literal.
											uint byteCount = (dbSignal.Bitcount + 7U) / 8U;
											IStringType stringType = arSystemManager.CreateStringType(Converter.PACKAGE_DATATYPE, key, desc, compuInternalToPhys, "", CharacterEncoding.ISO_8859_1, byteCount);
											if (stringType != null && initValue.HasValue)
											{
												if (initValue.Value != 0.0)
												{
													VConsole.WriteWarning("{0:D}-bit signal {1} has non-zero init value '{2:D}'", (object) dbSignal.Bitcount, (object) signalName, (object) (long) initValue.Value);
													VConsole.AppndWarning("The init value is converted to an empty string");
												}
												arSystemManager.CreateStringLiteral(Converter.PACKAGE_CONSTANT, constName, "", stringType, "");
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Runs after CreateDataTypes for one cluster named clName. It first makes system signals,
		/// multiplexor signals and database signal groups per frame, then extension signal groups
		/// and their layouts, then safety signal groups with optional gap signals, then collects
		/// DLC-routed PDUs, and finally builds proxy signals for COM-routed PDUs. Existing elements
		/// are checked for consistency and reported rather than changed.
		/// </summary>
		public virtual void CreateSystemSignals(string clName, IDBNetwork dbNetwork, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			foreach (IFrameOrPDU dbFrameOrPDU in dbNetwork.FrameOrPDUs)
			{
				if (this.isSignalMessage(dbFrameOrPDU) || this.isNmUserDataMessage(dbFrameOrPDU))
				{
					foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
					{
						// The multiplexor itself gets one signal per multiplexor value further
						// down, not a plain system signal here.
						if (!dbMappedSignal.IsMultiplexor)
						{
							ISignal dbSignal = dbMappedSignal.Signal;
							if (dbSignal != null && !this.isUpdateSignal(dbSignal) && !this.isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
							{
								string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
								ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
								// The signal was created from another frame or cluster; only its
								// length and type are compared, and mismatches are logged as
								// errors.
								if (systemSignal != null)
								{
									if ((long) dbSignal.Bitcount != systemSignal.Length)
										VConsole.WriteError("{0:D}-bit signal {1} has different length than existing {2:D}-bit system signal", (object) dbSignal.Bitcount, (object) signalName, (object) systemSignal.Length);
									if (systemSignal.DataType != null)
									{
										SubType signalSubType = this.getSubType(dbSignal);
										if (this.isPncOpaqueSignal(dbFrameOrPDU, dbMappedSignal, xtSystemManager, arSystemManager))
											signalSubType = SubType.Opaque;
										// Maps the stored data type back to a SubType; any type
										// that is not Boolean, Opaque, Integer or Real counts as
										// String.
										SubType existingSubType = systemSignal.DataType is IBooleanType ? SubType.Boolean : (systemSignal.DataType is IOpaqueType ? SubType.Opaque : (systemSignal.DataType is IIntegerType ? SubType.Integer : (systemSignal.DataType is IRealType && (systemSignal.DataType as IRealType).Encoding == RealTypeEncoding.Single ? SubType.RealSingle : (systemSignal.DataType is IRealType && (systemSignal.DataType as IRealType).Encoding == RealTypeEncoding.Double ? SubType.RealDouble : SubType.String))));
										if (signalSubType != existingSubType)
											VConsole.WriteError("{0} signal {1} has different type than existing {2} system signal", (object) this.getSubTypeName(signalSubType), (object) signalName, (object) this.getSubTypeName(existingSubType));
									}
								}
								else
								{
									// Uses the type and constant made by CreateDataTypes under the
									// same names; without a data type no system signal is made,
									// while a missing constant just leaves the init value null.
									string typeName = "DT_" + signalName;
									string constName = "C_" + signalName;
									IPrimitiveType dataType = (IPrimitiveType) null;
									IValueSpecification initValue = (IValueSpecification) null;
									SubType signalSubType = this.getSubType(dbSignal);
									if (this.isPncOpaqueSignal(dbFrameOrPDU, dbMappedSignal, xtSystemManager, arSystemManager))
										signalSubType = SubType.Opaque;
									if (signalSubType == SubType.Boolean)
									{
										dataType = (IPrimitiveType) arSystemManager.GetBooleanType(typeName);
										initValue = (IValueSpecification) arSystemManager.GetBooleanLiteral(constName);
									}
									else if (signalSubType == SubType.Opaque)
									{
										dataType = (IPrimitiveType) arSystemManager.GetOpaqueType(typeName);
										initValue = (IValueSpecification) arSystemManager.GetOpaqueLiteral(constName);
									}
									else if (signalSubType == SubType.Integer)
									{
										dataType = (IPrimitiveType) arSystemManager.GetIntegerType(typeName);
										initValue = (IValueSpecification) arSystemManager.GetIntegerLiteral(constName);
									}
									else if (signalSubType == SubType.RealSingle || signalSubType == SubType.RealDouble)
									{
										dataType = (IPrimitiveType) arSystemManager.GetRealType(typeName);
										initValue = (IValueSpecification) arSystemManager.GetRealLiteral(constName);
									}
									else
									{
										dataType = (IPrimitiveType) arSystemManager.GetStringType(typeName);
										initValue = (IValueSpecification) arSystemManager.GetStringLiteral(constName);
									}
									if (dataType != null)
									{
										arSystemManager.CreateSystemSignal(Converter.PACKAGE_SYSTEMSIGNAL, signalName, dbSignal.Comment, dataType, initValue, dbSignal.Bitcount);
									}
								}
							}
						}
					}

					// Only frames with exactly one multiplexor get multiplexor system signals, one
					// per multiplexor value used by any multiplexed signal.
					if (dbFrameOrPDU.MultiplexorSignals.Count == 1U)
					{
						IMappedSignal dbMultiplexor = dbFrameOrPDU.MultiplexorSignals[0U];
						ISignal dbMultiplexorSignal = dbMultiplexor.Signal;
						// A multiplexor without a database signal ends the handling of this frame,
						// so its signal groups are skipped too.
						if (dbMultiplexorSignal == null)
							continue;
						foreach (IMappedSignal dbMultiplexedSignal in dbMultiplexor.MultiplexedSignals)
						{
							ISignal dbSignal = dbMultiplexedSignal.Signal;
							if (dbSignal != null && !this.isUpdateSignal(dbSignal))
							{
								// Example: a multiplexed signal with value range [1, 3] under an
								// 8-bit multiplexor M yields M_Mx01, M_Mx02 and M_Mx03, each
								// created once.
								foreach (long multiplexorValue in this.getMultiplexorValues(dbMultiplexedSignal))
								{
									string multiplexorName = this.getSignalName(dbFrameOrPDU, dbMultiplexorSignal);
									string shortName = multiplexorName + this.getMultiplexorSuffix(dbMultiplexorSignal, new long?(multiplexorValue));
									ISystemSignal systemSignal = arSystemManager.GetSystemSignal(shortName);
									if (systemSignal == null)
										systemSignal = this.createMultiplexorSystemSignal(dbFrameOrPDU, dbMultiplexorSignal, shortName, multiplexorValue, arSystemManager);
								}
							}
						}
					}

					// A database signal group that already exists must have the same signal count
					// and contain each of this frame's signals; a new group is filled with the
					// signals that exist as system signals.
					foreach (IMappedSignalGroup dbMappedSignalGroup in dbFrameOrPDU.MappedSignalGroups)
					{
						ISignalGroup dbSignalGroup = dbMappedSignalGroup.SignalGroup;
						if (dbSignalGroup != null)
						{
							string signalGroupName = this.getSignalGroupName(dbSignalGroup);
							ISystemSignalGroup systemSignalGroup = arSystemManager.GetSystemSignalGroup(signalGroupName);
							if (systemSignalGroup != null)
							{
								if ((long) dbSignalGroup.MappedGroupSignals.Count != (long) systemSignalGroup.SystemSignals.Count)
								{
									VConsole.WriteError("Signal group {0} with {1:D} signals is different from existing signal group with {2:D} signals", (object) signalGroupName, (object) dbSignalGroup.MappedGroupSignals.Count, (object) systemSignalGroup.SystemSignals.Count);
								}
								else
								{
									foreach (IMappedGroupSignal dbMappedGroupSignal in dbSignalGroup.MappedGroupSignals)
									{
										ISignal dbSignal = dbMappedGroupSignal.Signal;
										if (dbSignal != null && !this.isUpdateSignal(dbSignal))
										{
											string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
											ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
											if (systemSignal != null && !systemSignalGroup.ContainsSystemSignal(systemSignal))
												VConsole.WriteError("Signal group signal {0}.{1} is not contained in existing signal group", (object) signalGroupName, (object) signalName);
										}
									}
								}
							}
							else
							{
								ISystemSignalGroup newSignalGroup = arSystemManager.CreateSystemSignalGroup(Converter.PACKAGE_SYSTEMSIGNAL, signalGroupName, dbSignalGroup.Comment);
								if (newSignalGroup != null)
								{
									foreach (IMappedGroupSignal dbMappedGroupSignal in dbSignalGroup.MappedGroupSignals)
									{
										ISignal dbSignal = dbMappedGroupSignal.Signal;
										if (dbSignal != null && !this.isUpdateSignal(dbSignal))
										{
											string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
											ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
											if (systemSignal != null)
												this.addSystemSignal(newSignalGroup, systemSignal);
										}
									}
								}
							}
						}
					}
				}
			}
			// extensionGroups maps each signal short name to the one extension group it belongs
			// to, which the layout scan below relies on.
			if (xtSystemManager.SystemSignalGroups.Count != 0)
			{
				SortedDictionary<string, ISystemSignalGroup> extensionGroups = new SortedDictionary<string, ISystemSignalGroup>();
				foreach (DbExtension.ISystemSignalGroup xtSignalGroup in xtSystemManager.SystemSignalGroups)
				{
					// A group is used only if at least one of its signals exists as a system
					// signal in this model.
					if (xtSignalGroup.SystemSignals.Count != 0)
					{
						bool noSignalFound = true;
						foreach (DbExtension.ISystemSignal xtSignal in xtSignalGroup.SystemSignals)
						{
							string shortName = xtSignal.ShortName;
							if (arSystemManager.GetSystemSignal(shortName) != null)
							{
								noSignalFound = false;
								break;
							}
						}
						if (!noSignalFound)
						{
							string groupName = this.getSignalGroupName(xtSignalGroup.ShortName);
							ISystemSignalGroup arSignalGroup = arSystemManager.GetSystemSignalGroup(groupName);
							if (arSignalGroup != null)
							{
								// An existing group counts only if its description marks it as
								// created here; groups of other origin with the same name are left
								// alone.
								if (arSignalGroup.Desc.ContainsKey("") && !(arSignalGroup.Desc[""] != DESC_EXTENSION_SIGNAL_GROUP))
								{
									foreach (ISystemSignal systemSignal in arSignalGroup.SystemSignals)
									{
										if (!extensionGroups.ContainsKey(systemSignal.ShortName))
											extensionGroups.Add(systemSignal.ShortName, arSignalGroup);
									}
								}
							}
							else
							{
								// New groups are filled with the signals that exist; missing ones
								// are logged and left out.
								arSignalGroup = arSystemManager.CreateSystemSignalGroup(Converter.PACKAGE_SYSTEMSIGNAL, groupName, DESC_EXTENSION_SIGNAL_GROUP);
								if (arSignalGroup != null)
								{
									foreach (DbExtension.ISystemSignal xtSignal in xtSignalGroup.SystemSignals)
									{
										string signalName = xtSignal.ShortName;
										ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
										if (systemSignal == null)
										{
											VConsole.WriteError("Signal {0} not found", (object) signalName);
											VConsole.AppndError("Cannot add signal to extension signal group {0}", (object) groupName);
										}
										else
										{
											this.addSystemSignal(arSignalGroup, systemSignal);
											if (!extensionGroups.ContainsKey(signalName))
												extensionGroups.Add(signalName, arSignalGroup);
										}
									}
								}
							}
						}
					}
				}
				// For each frame, collects one layout per extension group: the smallest start bit
				// with that signal's byte order, the multiplexor value and every member's start
				// bit and byte order.
				foreach (IFrameOrPDU dbFrameOrPDU in dbNetwork.FrameOrPDUs)
				{
					if (this.isSignalMessage(dbFrameOrPDU) || this.isNmUserDataMessage(dbFrameOrPDU))
					{
						string frameName = this.getFrameName(dbFrameOrPDU);
						SortedDictionary<string, SignalGroupData> groupData = new SortedDictionary<string, SignalGroupData>();
						foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
						{
							if (!dbMappedSignal.IsMultiplexor)
							{
								ISignal dbSignal = dbMappedSignal.Signal;
								if (dbSignal != null && !this.isUpdateSignal(dbSignal) && !this.isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
								{
									string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
									if (extensionGroups.ContainsKey(signalName))
									{
										long? multiplexorValue = this.getUniqueMultiplexorValue(dbMappedSignal);
										ISystemSignalGroup extensionGroup = extensionGroups[signalName];
										if (!groupData.ContainsKey(extensionGroup.ShortName))
										{
											groupData.Add(extensionGroup.ShortName, new SignalGroupData());
											groupData[extensionGroup.ShortName].SignalGroup = extensionGroup;
											groupData[extensionGroup.ShortName].SelectorFieldCode = multiplexorValue;
											groupData[extensionGroup.ShortName].StartPosition = dbMappedSignal.Startbit;
											groupData[extensionGroup.ShortName].ByteOrder = this.getByteOrder(dbMappedSignal);
										}
										else
										{
											// A null entry marks a group already rejected in this
											// frame, so its remaining signals are ignored.
											if (groupData[extensionGroup.ShortName] == null)
												continue;
											if (groupData[extensionGroup.ShortName].StartPosition > (long) dbMappedSignal.Startbit)
											{
												groupData[extensionGroup.ShortName].StartPosition = dbMappedSignal.Startbit;
												groupData[extensionGroup.ShortName].ByteOrder = this.getByteOrder(dbMappedSignal);
											}
										}
										groupData[extensionGroup.ShortName].Signals.Add(signalName, new KeyValuePair<long, ByteOrder>((long) dbMappedSignal.Startbit, this.getByteOrder(dbMappedSignal)));
										// All members must share the multiplexor value of the
										// first member; otherwise the layout is dropped for this
										// frame.
										if (groupData[extensionGroup.ShortName].SelectorFieldCode != multiplexorValue)
										{
											VConsole.WriteError("Message {0} has different multiplexor values for extension signal group {1}", (object) frameName, (object) extensionGroup.ShortName);
											groupData[extensionGroup.ShortName] = (SignalGroupData) null;
										}
										// For multiplexed members, the multiplexor signal of that
										// value is added when it belongs to the same extension
										// group.
										if (multiplexorValue.HasValue)
										{
											IMappedSignal multiplexor = dbMappedSignal.Multiplexor;
											if (multiplexor != null)
											{
												ISignal signal = multiplexor.Signal;
												if (signal != null)
												{
													string multiplexorName = this.getSignalName(dbFrameOrPDU, signal);
													string shortName = multiplexorName + this.getMultiplexorSuffix(signal, multiplexorValue);
													if (groupData[extensionGroup.ShortName] != null && extensionGroups.ContainsKey(shortName) && extensionGroups[shortName] == extensionGroup && !groupData[extensionGroup.ShortName].Signals.ContainsKey(shortName))
														groupData[extensionGroup.ShortName].Signals.Add(shortName, new KeyValuePair<long, ByteOrder>((long) multiplexor.Startbit, this.getByteOrder(multiplexor)));
												}
											}
										}
									}
								}
							}
						}
						// Only layouts that hold every member of their group are recorded; partial
						// groups are reported.
						foreach (KeyValuePair<string, SignalGroupData> keyValuePair in groupData)
						{
							if (keyValuePair.Value != null)
							{
								if (keyValuePair.Value.Signals.Count != keyValuePair.Value.SignalGroup.SystemSignals.Count)
								{
									VConsole.WriteError("Message {0} contains only {1:D} of {2:D} signals of extension signal group {3}", (object) frameName, (object) keyValuePair.Value.Signals.Count, (object) keyValuePair.Value.SignalGroup.SystemSignals.Count, (object) keyValuePair.Key);
								}
								else
								{
									if (!this.extendedSignalGroupData.ContainsKey(frameName))
										this.extendedSignalGroupData.Add(frameName, new List<SignalGroupData>());
									this.extendedSignalGroupData[frameName].Add(keyValuePair.Value);
								}
							}
						}
					}
				}
			}
			// Maps IPdu names to frames. A plain frame uses its frame name; a multiplexed frame
			// gets "<frame>_MxNN" for each unique multiplexor value and "<frame>_Mx" for its
			// static signals, since getUniqueMultiplexorValue returns null for them. Signals with
			// several multiplexor values add no key.
			SortedDictionary<string, IFrameOrPDU> pduFrames = new SortedDictionary<string, IFrameOrPDU>();
			foreach (IFrameOrPDU dbFrameOrPDU in dbNetwork.FrameOrPDUs)
			{
				if (this.isSignalMessage(dbFrameOrPDU) || this.isNmUserDataMessage(dbFrameOrPDU))
				{
					string frameName = this.getFrameName(dbFrameOrPDU);
					if (dbFrameOrPDU.MultiplexorSignals.Count == 0U)
					{
						if (!pduFrames.ContainsKey(frameName))
							pduFrames.Add(frameName, dbFrameOrPDU);
					}
					else if (dbFrameOrPDU.MultiplexorSignals.Count == 1U)
					{
						IMappedSignal dbMultiplexor = dbFrameOrPDU.MultiplexorSignals[0U];
						ISignal dbMultiplexorSignal = dbMultiplexor.Signal;
						if (dbMultiplexorSignal != null)
						{
							foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
							{
								if (!dbMappedSignal.IsMultiplexor)
								{
									ISignal dbSignal = dbMappedSignal.Signal;
									if (dbSignal != null && !this.isUpdateSignal(dbSignal) && (!this.isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit) && this.hasUniqueMultiplexorValue(dbMappedSignal)))
									{
										long? multiplexorValue = this.getUniqueMultiplexorValue(dbMappedSignal);
										string key = frameName + this.getMultiplexorSuffix(dbMultiplexorSignal, multiplexorValue);
										if (!pduFrames.ContainsKey(key))
											pduFrames.Add(key, dbFrameOrPDU);
									}
								}
							}
						}
					}
				}
			}
			// IPdu name to whether gap signals are wanted; extension entries are taken first, then
			// the isSafetyPdu hook.
			SortedDictionary<string, bool> safetyPdus = new SortedDictionary<string, bool>();
			foreach (ISafetyPdu safetyPdu in xtSystemManager.SafetyPdus)
			{
				DbExtension.ISignalIPdu signalIpdu = safetyPdu.SignalIPdu;
				IFrameOrPDU dbFrameOrPDU;
				if (signalIpdu != null && pduFrames.TryGetValue(signalIpdu.ShortName, out dbFrameOrPDU))
				{
					string frameName = this.getFrameName(dbFrameOrPDU);
					// Frames with database signal groups cannot also form a safety group.
					if (dbFrameOrPDU.MappedSignalGroups.Count > 0U)
					{
						VConsole.WriteWarning("Message {0} with {1:D} signal groups cannot become safety pdu", (object) frameName, (object) dbFrameOrPDU.MappedSignalGroups.Count);
					}
					else if (dbFrameOrPDU.MultiplexorSignals.Count == 1U && safetyPdu.CreatePduGapSignals)
					{
						long? uniqueMultiplexorValue = this.getUniqueMultiplexorValue(signalIpdu.ShortName);
						if (uniqueMultiplexorValue.HasValue)
							VConsole.WriteWarning("Multiplexed message {0}(0x{1:X2}) cannot be filled with gap signals", (object) frameName, (object) uniqueMultiplexorValue.Value);
						else
							VConsole.WriteWarning("Multiplexed message {0}(-) cannot be filled with gap signals", (object) frameName);
					}
					else if (!safetyPdus.ContainsKey(signalIpdu.ShortName))
						safetyPdus.Add(signalIpdu.ShortName, safetyPdu.CreatePduGapSignals);
				}
			}
			foreach (KeyValuePair<string, IFrameOrPDU> keyValuePair in pduFrames)
			{
				// Remaining PDUs are offered to the isSafetyPdu hook: plain frames with gap
				// signals, multiplexed ones without, using the selector parsed from the IPdu name.
				if (!safetyPdus.ContainsKey(keyValuePair.Key) && keyValuePair.Value.MappedSignalGroups.Count <= 0U)
				{
					if (keyValuePair.Value.MultiplexorSignals.Count == 0U)
					{
						long? selectorFieldCode = new long?();
						if (this.isSafetyPdu(keyValuePair.Value, selectorFieldCode))
							safetyPdus.Add(keyValuePair.Key, true);
					}
					else if (keyValuePair.Value.MultiplexorSignals.Count == 1U && this.isSafetyPdu(keyValuePair.Value, this.getUniqueMultiplexorValue(keyValuePair.Key)))
						safetyPdus.Add(keyValuePair.Key, false);
				}
			}

			// Read before the loop and handed to the timing hook for each safety group.
			bool pduTimingsDefined = xtSystemManager.IPduTimings.Count > 0;
			foreach (KeyValuePair<string, bool> keyValuePair in safetyPdus)
			{
				string ipName = keyValuePair.Key;
				IFrameOrPDU dbFrameOrPDU;
				// Multiplexed PDUs pass only when no gap signals are wanted, matching the refusal
				// above.
				if (pduFrames.TryGetValue(ipName, out dbFrameOrPDU) && (dbFrameOrPDU.MultiplexorSignals.Count != 1U || !keyValuePair.Value))
				{
					string frameName = this.getFrameName(dbFrameOrPDU);
					// The selector comes from the IPdu name suffix; it is null for plain frames
					// and for the static part "_Mx".
					long? selectorFieldCode = (dbFrameOrPDU.MultiplexorSignals.Count == 1U) ? this.getUniqueMultiplexorValue(ipName) : (long?) null;
					bool isNewGroup = false;
					string groupName = "SG_" + ipName;
					ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(groupName);
					// An existing SG_<ipName> group is reused only if it matches this frame
					// exactly; otherwise the PDU is skipped with an error.
					if (arSystemSignalGroup != null)
					{
						if (!this.isCompatibleSystemSignalGroup(dbFrameOrPDU, selectorFieldCode, arSystemSignalGroup, arSystemManager))
						{
							VConsole.WriteError("Message {0} is incompatible to existing safety signal group {1}", (object) frameName, (object) groupName);
							continue;
						}
					}
					else if ((arSystemSignalGroup = this.getCompatibleSystemSignalGroup(dbFrameOrPDU, selectorFieldCode, arSystemManager)) != null)
						ipName = arSystemSignalGroup.ShortName.Substring(3);
					else if ((arSystemSignalGroup = arSystemManager.CreateSystemSignalGroup(Converter.PACKAGE_SYSTEMSIGNAL, groupName, DESC_PDU_SIGNAL_GROUP)) != null)
						isNewGroup = true;
					else
						continue;
					SignalGroupData signalGroupData = (SignalGroupData) null;
					// Members are the non-multiplexor signals with the same selector; signals are
					// added to the group only when it was just created, since a reused group
					// already holds them.
					foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
					{
						if (!dbMappedSignal.IsMultiplexor)
						{
							ISignal dbSignal = dbMappedSignal.Signal;
							if (dbSignal != null && !this.isUpdateSignal(dbSignal) && !this.isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
							{
								long? multiplexorValue = this.getUniqueMultiplexorValue(dbMappedSignal);
								if (multiplexorValue == selectorFieldCode)
								{
									string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
									ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
									if (systemSignal != null)
									{
										if (isNewGroup)
											this.addSystemSignal(arSystemSignalGroup, systemSignal);
										if (signalGroupData == null)
										{
											signalGroupData = new SignalGroupData();
											signalGroupData.SignalGroup = arSystemSignalGroup;
											signalGroupData.IsSafetyGroup = true;
											signalGroupData.SelectorFieldCode = selectorFieldCode;
											signalGroupData.StartPosition = dbMappedSignal.Startbit;
											signalGroupData.ByteOrder = this.getByteOrder(dbMappedSignal);
										}
										else if (signalGroupData.StartPosition > (long) dbMappedSignal.Startbit)
										{
											signalGroupData.StartPosition = dbMappedSignal.Startbit;
											signalGroupData.ByteOrder = this.getByteOrder(dbMappedSignal);
										}
										signalGroupData.Signals.Add(signalName, new KeyValuePair<long, ByteOrder>((long) dbMappedSignal.Startbit, this.getByteOrder(dbMappedSignal)));
									}
								}
							}
						}
					}

					// A group is recorded only when at least one member signal was found.
					if (signalGroupData != null)
					{
						// For a multiplexed PDU the multiplexor signal of this value joins the
						// group; if it is missing the group is not recorded.
						if (selectorFieldCode.HasValue)
						{
							IMappedSignal dbMappedSignal = dbFrameOrPDU.MultiplexorSignals[0U];
							ISignal dbSignal = dbMappedSignal.Signal;
							if (dbSignal == null)
								continue;
							string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
							string str = signalName + this.getMultiplexorSuffix(dbSignal, selectorFieldCode);
							ISystemSignal systemSignal = arSystemManager.GetSystemSignal(str);
							if (systemSignal == null)
								continue;
							if (isNewGroup)
								this.addSystemSignal(arSystemSignalGroup, systemSignal);
							if (signalGroupData.StartPosition > (long) dbMappedSignal.Startbit)
							{
								signalGroupData.StartPosition = dbMappedSignal.Startbit;
								signalGroupData.ByteOrder = this.getByteOrder(dbMappedSignal);
							}
							signalGroupData.Signals.Add(str, new KeyValuePair<long, ByteOrder>((long) dbMappedSignal.Startbit, this.getByteOrder(dbMappedSignal)));
						}
						// Gap signals cover every unused bit of the frame; see
						// createPduGapSignals.
						if (keyValuePair.Value)
							this.createPduGapSignals(dbFrameOrPDU, signalGroupData, isNewGroup, arSystemManager);
						if (!this.extendedSignalGroupData.ContainsKey(frameName))
							this.extendedSignalGroupData.Add(frameName, new List<SignalGroupData>());
						this.extendedSignalGroupData[frameName].Add(signalGroupData);
						// The timing hook is skipped for PDUs that the extension data marks as
						// gateway-routed CAN Tx on this cluster.
						if (!xtSystemManager.IsGatewayRoutingCanTxComPdu(clName, ipName))
						{
							updateSafetyPduTiming(dbFrameOrPDU, pduTimingsDefined, ipName, xtSystemManager);
						}
					}
				}
			}

			// Collects IPdus whose DLC is routed on this cluster, as source or target, from both
			// PduR and COM routings; getLength reads the result.
			foreach (IGatewayRouting igr in xtSystemManager.GatewayRoutings)
			{
				foreach (IPduRMessageRouting ipmr in igr.PduRMessageRoutings)
				{
					if (dbNetwork is ICANBus && ipmr.SourceCanCluster != null && ipmr.SourceCanCluster.ShortName == clName ||
						dbNetwork is ILINBus && ipmr.SourceLinCluster != null && ipmr.SourceLinCluster.ShortName == clName)
					{
						foreach (IIPduMapping ipdum in ipmr.IPduMappings)
						{
							if (ipdum.RouteDlc == true && ipdum.SourceIPdu != null && !extendedRouteDlcData.ContainsKey(ipdum.SourceIPdu.ShortName))
							{
								extendedRouteDlcData.Add(ipdum.SourceIPdu.ShortName, "");
							}
						}
					}

					if (dbNetwork is ICANBus && ipmr.TargetCanCluster != null && ipmr.TargetCanCluster.ShortName == clName ||
						dbNetwork is ILINBus && ipmr.TargetLinCluster != null && ipmr.TargetLinCluster.ShortName == clName)
					{
						foreach (IIPduMapping ipdum in ipmr.IPduMappings)
						{
							if (ipdum.RouteDlc == true && ipdum.TargetIPdu != null && !extendedRouteDlcData.ContainsKey(ipdum.TargetIPdu.ShortName))
							{
								extendedRouteDlcData.Add(ipdum.TargetIPdu.ShortName, "");
							}
						}
					}
				}
				foreach (IComMessageRouting icmr in igr.ComMessageRoutings)
				{
					if (dbNetwork is ICANBus && icmr.SourceCanCluster != null && icmr.SourceCanCluster.ShortName == clName ||
						dbNetwork is ILINBus && icmr.SourceLinCluster != null && icmr.SourceLinCluster.ShortName == clName)
					{
						foreach (IIPduMapping ipdum in icmr.IPduMappings)
						{
							if (ipdum.RouteDlc == true && ipdum.SourceIPdu != null && !extendedRouteDlcData.ContainsKey(ipdum.SourceIPdu.ShortName))
							{
								extendedRouteDlcData.Add(ipdum.SourceIPdu.ShortName, "");
							}
						}
					}

					if (dbNetwork is ICANBus && icmr.TargetCanCluster != null && icmr.TargetCanCluster.ShortName == clName ||
						dbNetwork is ILINBus && icmr.TargetLinCluster != null && icmr.TargetLinCluster.ShortName == clName)
					{
						foreach (IIPduMapping ipdum in icmr.IPduMappings)
						{
							if (ipdum.RouteDlc == true && ipdum.TargetIPdu != null && !extendedRouteDlcData.ContainsKey(ipdum.TargetIPdu.ShortName))
							{
								extendedRouteDlcData.Add(ipdum.TargetIPdu.ShortName, "");
							}
						}
					}
				}
			}

			// exclusions maps IPdu names routed by COM on this cluster to their excluded signal
			// names; the first mapping seen for a name wins, and send types come only from target
			// mappings.
			SortedDictionary<string, List<string>> exclusions = new SortedDictionary<string, List<string>>();
			SortedDictionary<string, SignalSendType> sendTypes = new SortedDictionary<string, SignalSendType>();
			foreach (IGatewayRouting igr in xtSystemManager.GatewayRoutings)
			{
				foreach (IComMessageRouting icmr in igr.ComMessageRoutings)
				{
					if (dbNetwork is ICANBus && icmr.SourceCanCluster != null && icmr.SourceCanCluster.ShortName == clName ||
						dbNetwork is ILINBus && icmr.SourceLinCluster != null && icmr.SourceLinCluster.ShortName == clName)
					{
						foreach (IIPduMapping ipdum in icmr.IPduMappings)
						{
							if (ipdum.SourceIPdu != null && !exclusions.ContainsKey(ipdum.SourceIPdu.ShortName))
							{
								List<string> ipduExclusions = new List<string>();

								foreach (DbExtension.ISystemSignal ssgn in ipdum.SourceExcludeSignals)
								{
									ipduExclusions.Add(ssgn.ShortName);
								}
								exclusions.Add(ipdum.SourceIPdu.ShortName, ipduExclusions);
							}
						}
					}

					if (dbNetwork is ICANBus && icmr.TargetCanCluster != null && icmr.TargetCanCluster.ShortName == clName ||
						dbNetwork is ILINBus && icmr.TargetLinCluster != null && icmr.TargetLinCluster.ShortName == clName)
					{
						foreach (IIPduMapping ipdum in icmr.IPduMappings)
						{
							if (ipdum.TargetIPdu != null && !exclusions.ContainsKey(ipdum.TargetIPdu.ShortName))
							{
								List<string> ipduExclusions = new List<string>();

								foreach (DbExtension.ISystemSignal ssgn in ipdum.TargetExcludeSignals)
								{
									ipduExclusions.Add(ssgn.ShortName);
								}
								exclusions.Add(ipdum.TargetIPdu.ShortName, ipduExclusions);
								if (ipdum.SendType.HasValue)
								{
									sendTypes.Add(ipdum.TargetIPdu.ShortName, ipdum.SendType.Value);
								}
							}
						}
					}
				}
			}

			// Each COM-routed IPdu found in pduFrames gets proxy signals, unless it is multiplexed
			// or carries an update signal; a frame is handled once.
			foreach (KeyValuePair<string, List<string>> ipdum in exclusions)
			{
				IFrameOrPDU dbFrameOrPDU;
				if (pduFrames.TryGetValue(ipdum.Key, out dbFrameOrPDU))
				{
					string frameName = this.getFrameName(dbFrameOrPDU);

					long? selectorFieldCode = (dbFrameOrPDU.MultiplexorSignals.Count == 1U) ? this.getUniqueMultiplexorValue(ipdum.Key) : (long?) null;

					if (dbFrameOrPDU.MultiplexorSignals.Count == 1U)
					{
						if (selectorFieldCode.HasValue)
							VConsole.WriteError("Multiplexed message {0}(0x{1:X2}) cannot be COM routed", (object) frameName, (object) selectorFieldCode.Value);
						else
							VConsole.WriteError("Multiplexed message {0}(-) cannot be COM routed", (object) frameName);
					}
					else
					{
						bool foundUpdateSignal = false;
						foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
						{
							ISignal dbSignal = dbMappedSignal.Signal;
							if (dbSignal != null && this.isUpdateSignal(dbSignal))
							{
								foundUpdateSignal = true;
								break;
							}
						}
						if (foundUpdateSignal)
						{
							VConsole.WriteError("Message {0} with update signal cannot be COM routed", (object) frameName);
						}
						else if (!this.extendedProxySignalData.ContainsKey(frameName))
						{
							ProxySignalData proxySignalData = new ProxySignalData();
							this.extendedProxySignalData.Add(frameName, proxySignalData);

							if (sendTypes.ContainsKey(ipdum.Key))
							{
								proxySignalData.SendType = sendTypes[ipdum.Key];
							}

							this.createPduProxySignals(dbFrameOrPDU, ipdum.Key, ipdum.Value, proxySignalData, arSystemManager);
						}
					}
				}
			}
		}


		/// <summary>
		/// True only for models with MsrVersion 15 or higher, NM user data frames, and a bit range
		/// that the extension data lists as PNC for one of the frame's sending nodes. For Motorola
		/// signals the start bit is mirrored within its byte by XOR 7; example: start bit 10
		/// becomes 13.
		/// </summary>
		private bool isPncOpaqueSignal(IFrameOrPDU dbFrameOrPDU, IMappedSignal dbMappedSignal, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			if (!arSystemManager.MsrVersion.HasValue || arSystemManager.MsrVersion.Value < 15)
				return false;
			if (!this.isNmUserDataMessage(dbFrameOrPDU))
				return false;
			long bitPosition = dbMappedSignal.IsMotorola ? (long) dbMappedSignal.Startbit ^ 7L : (long) dbMappedSignal.Startbit;
			long bitLength = (long) dbMappedSignal.Signal.Bitcount;
			foreach (INode dbNode in dbFrameOrPDU.TxNodes)
			{
				string dbNodeName = this.getNodeName(dbNode, xtSystemManager);
				if (xtSystemManager.IsPncSignal(dbNodeName, bitPosition, bitLength))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The data type is DT_&lt;multiplexor&gt;, or the type of an existing system signal of
		/// that name when the DT_ type is missing. The constant C_&lt;multiplexor&gt;_MxNN holds
		/// the multiplexor value; only Boolean and Integer multiplexors are supported, others
		/// return null. The result is flagged as a multiplexor signal, which
		/// isCompatibleSystemSignalGroup relies on.
		/// </summary>
		protected ISystemSignal createMultiplexorSystemSignal(IFrameOrPDU dbFrameOrPDU, ISignal dbSignal, string shortName, long initValue, SystemManager arSystemManager)
		{
			string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
			string typeName = "DT_" + signalName;
			string constName = "C_" + signalName + this.getMultiplexorSuffix(dbSignal, new long?(initValue));
			IPrimitiveType dataType = (IPrimitiveType) null;
			IValueSpecification initValueSpecification = (IValueSpecification) null;
			if (this.getSubType(dbSignal) == SubType.Boolean)
			{
				dataType = (IPrimitiveType) arSystemManager.GetBooleanType(typeName);
				if (dataType == null)
				{
					ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
					if (systemSignal == null)
						return (ISystemSignal) null;
					dataType = systemSignal.DataType;
					if (dataType == null)
						return (ISystemSignal) null;
				}
				initValueSpecification = (IValueSpecification) arSystemManager.GetBooleanLiteral(constName);
				if (initValueSpecification == null)
				{
					initValueSpecification = (IValueSpecification) arSystemManager.CreateBooleanLiteral(Converter.PACKAGE_CONSTANT, constName, "", (IBooleanType) dataType, initValue != 0L);
					if (initValueSpecification == null)
						return (ISystemSignal) null;
				}
			}
			else if (this.getSubType(dbSignal) == SubType.Integer)
			{
				dataType = (IPrimitiveType) arSystemManager.GetIntegerType(typeName);
				if (dataType == null)
				{
					ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
					if (systemSignal == null)
						return (ISystemSignal) null;
					dataType = systemSignal.DataType;
					if (dataType == null)
						return (ISystemSignal) null;
				}
				initValueSpecification = (IValueSpecification) arSystemManager.GetIntegerLiteral(constName);
				if (initValueSpecification == null)
				{
					initValueSpecification = (IValueSpecification) arSystemManager.CreateIntegerLiteral(Converter.PACKAGE_CONSTANT, constName, "", (IIntegerType) dataType, initValue);
					if (initValueSpecification == null)
						return (ISystemSignal) null;
				}
			}
			else
				return (ISystemSignal) null;
			ISystemSignal multiplexorSignal = arSystemManager.CreateSystemSignal(Converter.PACKAGE_SYSTEMSIGNAL, shortName, dbSignal.Comment, dataType, initValueSpecification, dbSignal.Bitcount);
			if (multiplexorSignal == null)
				return (ISystemSignal) null;
			multiplexorSignal.IsMultiplexorSignal = true;
			return multiplexorSignal;
		}

		/// <summary>
		/// Gap signals are Intel ordered (MostSignificantByteLast) and may lower the group's start
		/// position; they join the group only when addSignals is set, as for new safety groups.
		/// </summary>
		private void createPduGapSignals(IFrameOrPDU dbFrameOrPDU, SignalGroupData signalGroupData, bool addSignals, SystemManager arSystemManager)
		{
			SortedDictionary<long, long> pduGaps = this.getPduGaps(dbFrameOrPDU, false);
			string pduGapSignalName = this.getPduGapSignalName(dbFrameOrPDU);
			foreach (KeyValuePair<long, long> keyValuePair in pduGaps)
			{
				ISystemSignal pduGapSignal = this.getPduGapSignal(pduGapSignalName, keyValuePair.Key, keyValuePair.Value, arSystemManager);
				if (pduGapSignal != null)
				{
					if (addSignals)
						this.addSystemSignal(signalGroupData.SignalGroup, pduGapSignal);
					if (signalGroupData.StartPosition > keyValuePair.Key)
					{
						signalGroupData.StartPosition = keyValuePair.Key;
						signalGroupData.ByteOrder = ByteOrder.MostSignificantByteLast;
					}
					signalGroupData.Signals.Add(pduGapSignal.ShortName, new KeyValuePair<long, ByteOrder>(keyValuePair.Key, ByteOrder.MostSignificantByteLast));
				}
			}
		}

		/// <summary>
		/// Marks used bits in one byte per frame byte, where bit n sits in byte n/8 under mask 1
		/// &lt;&lt; (n % 8), then scans for runs of unused bits, or used bits when inverse is set.
		/// Returns start bit to run length, with runs split every 32 bits. Example: an 8-byte frame
		/// using only bits 0..7 gives {8: 32, 40: 24}.
		/// </summary>
		private SortedDictionary<long, long> getPduGaps(IFrameOrPDU dbFrameOrPDU, bool inverse)
		{
			long length = this.getLength(dbFrameOrPDU);
			byte[] usedBits = new byte[length];
			for (int index = 0; (long) index < length; ++index)
				usedBits[index] = (byte) 0;
			foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
			{
				ISignal signal = dbMappedSignal.Signal;
				if (signal != null)
				{
					long bitPosition = (long) dbMappedSignal.Startbit;
					for (uint bit = 0; bit < signal.Bitcount; ++bit)
					{
						int index = (int) (bitPosition / 8L);
						byte mask = (byte) (1 << (int) (bitPosition % 8L));
						// Bits beyond the frame length are not marked.
						if ((long) index < length)
						{
							usedBits[index] |= mask;
							// Motorola numbering walks from the top bit of a byte downward and
							// then to the top bit of the next byte. Example: 7 goes to 6, and 0
							// goes to 15.
							if (dbMappedSignal.IsMotorola)
								bitPosition = (bitPosition ^ 7L) + 1L ^ 7L;
							else
								++bitPosition;
						}
					}
				}
			}
			SortedDictionary<long, long> dictionary = new SortedDictionary<long, long>();
			long key = -1;
			for (int index = 0; (long) index < 8L * length; ++index)
			{
				byte mask = (byte) (1 << index % 8);
				// isGap is true for a free bit, or for a used bit when inverse is set.
				bool isGap = ((usedBits[index / 8] & mask) == 0) != inverse;
				if (key == -1L && isGap)
				{
					key = (long) index;
				}
				else if (key != -1L && isGap && (long) index - key == 32L)
				{
					dictionary.Add(key, (long) index - key);
					key = (long) index;
				}
				else if (key != -1L && !isGap)
				{
					dictionary.Add(key, (long) index - key);
					key = -1;
				}
			}
			// A run still open at the end closes at the last bit of the frame.
			if (key != -1L)
				dictionary.Add(key, 8L * length - key);
			return dictionary;
		}

		/// <summary>
		/// Default gap signal base name is the frame name; subclasses may override it.
		/// </summary>
		protected virtual string getPduGapSignalName(IFrameOrPDU dbFrameOrPDU)
		{
			return this.getFrameName(dbFrameOrPDU);
		}

		/// <summary>
		/// Names the signal &lt;base&gt;_0x&lt;position&gt;_0x&lt;length&gt; in hex and reuses it
		/// if present. All gaps of one length share data type DT_0x&lt;length&gt;: Boolean for one
		/// bit, Integer from 0 otherwise. Example: a 24-bit gap at bit 8 of frame F is F_0x08_0x18
		/// with type DT_0x18 and upper limit 16777215.
		/// </summary>
		private ISystemSignal getPduGapSignal(string gsName, long position, long length, SystemManager arSystemManager)
		{
			string positionText = "0x" + position.ToString("X2");
			string lengthText = "0x" + length.ToString("X2");
			string signalName = gsName + "_" + positionText + "_" + lengthText;
			ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
			if (systemSignal != null)
				return systemSignal;
			string typeName = "DT_" + lengthText;
			IPrimitiveType dataType = (IPrimitiveType) null;
			string constName = "C_" + signalName;
			long? pduGapInitValue = this.getPduGapInitValue(length);
			IValueSpecification initValue = (IValueSpecification) null;
			if (length == 1L)
			{
				dataType = (IPrimitiveType) arSystemManager.GetBooleanType(typeName);
				if (dataType == null)
				{
					dataType = (IPrimitiveType) arSystemManager.CreateBooleanType(Converter.PACKAGE_DATATYPE, typeName, "", null, new bool?());
					if (dataType == null)
						return (ISystemSignal) null;
				}
				// A constant is created only when getPduGapInitValue supplies a value; otherwise
				// the signal has no init value.
				if (pduGapInitValue.HasValue)
					initValue = (IValueSpecification) arSystemManager.CreateBooleanLiteral(Converter.PACKAGE_CONSTANT, constName, "", (IBooleanType) dataType, pduGapInitValue.Value != 0L);
			}
			else
			{
				dataType = (IPrimitiveType) arSystemManager.GetIntegerType(typeName);
				if (dataType == null)
				{
					double lowerLimit = 0.0;
					// Lengths over 56 bits give an upper limit of 0; gaps from getPduGaps are at
					// most 32 bits, so 32 gives 4294967295.
					long upperLimit = length <= 56L ? (1L << (int) length) - 1L : 0L;
					dataType = (IPrimitiveType) arSystemManager.CreateIntegerType(Converter.PACKAGE_DATATYPE, typeName, "", null, new long?(), (long) Math.Round(lowerLimit), upperLimit);
					if (dataType == null)
						return (ISystemSignal) null;
				}
				if (pduGapInitValue.HasValue)
					initValue = (IValueSpecification) arSystemManager.CreateIntegerLiteral(Converter.PACKAGE_CONSTANT, constName, "", (IIntegerType) dataType, pduGapInitValue.Value);
			}
			ISystemSignal gapSignal = arSystemManager.CreateSystemSignal(Converter.PACKAGE_SYSTEMSIGNAL, signalName, "", dataType, initValue, length);
			if (gapSignal == null)
				return (ISystemSignal) null;
			gapSignal.IsPduGapSignal = true;
			return gapSignal;
		}

		/// <summary>
		/// Default gives gap signals no init value; subclasses may return a fill value per length.
		/// </summary>
		protected virtual long? getPduGapInitValue(long length)
		{
			return new long?();
		}

		/// <summary>
		/// Marks bits of excluded signals and the set bits of non-zero init values of other
		/// signals, then cuts the non-excluded bits into runs of at most 32 bits. Each run becomes
		/// a proxy signal whose init value is the init bits it covers, keyed by its start bit in
		/// proxySignalData.
		/// </summary>
		private void createPduProxySignals(IFrameOrPDU dbFrameOrPDU, string ipName, List<string> excludedSignals, ProxySignalData proxySignalData, SystemManager arSystemManager)
		{
			long length = this.getLength(dbFrameOrPDU);
			byte[] excludedBits = new byte[length];
			byte[] initBits = new byte[length];
			for (int index = 0; (long) index < length; ++index)
			{
				excludedBits[index] = initBits[index] = (byte) 0;
			}
			foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
			{
				ISignal signal = dbMappedSignal.Signal;
				if (signal != null)
				{
					string signalName = this.getSignalName(dbFrameOrPDU, signal);
					if (excludedSignals.Contains(signalName))
					{
						long bitPosition = (long) dbMappedSignal.Startbit;
						for (uint bit = 0; bit < signal.Bitcount; ++bit)
						{
							int index = (int) (bitPosition / 8L);
							byte mask = (byte) (1 << (int) (bitPosition % 8L));
							if ((long) index < length)
							{
								excludedBits[index] |= mask;
								if (dbMappedSignal.IsMotorola)
									bitPosition = (bitPosition ^ 7L) + 1L ^ 7L;
								else
									++bitPosition;
							}
						}
					}
					else
					{
						double? initValue = this.getInitValue(signal);
						if (initValue.HasValue && initValue.Value != 0.0)
						{
							ulong rawValue = (ulong) initValue.Value;
							long bitPosition = (long) dbMappedSignal.Startbit;
							for (uint bit = 0; bit < signal.Bitcount; ++bit)
							{
								// Motorola values are walked from their most significant bit,
								// Intel values from the least. Example: a 4-bit Motorola signal
								// tests mask 8 on its first bit.
								ulong valueMask = (ulong) (dbMappedSignal.IsMotorola ? 1L << (int) signal.Bitcount - 1 - (int) bit : 1L << (int) bit);
								if ((rawValue & valueMask) == valueMask)
								{
									int index = (int) (bitPosition / 8L);
									byte mask = (byte) (1 << (int) (bitPosition % 8L));
									if ((long) index >= length)
										continue;
									initBits[index] |= mask;
								}
								if (dbMappedSignal.IsMotorola)
									bitPosition = (bitPosition ^ 7L) + 1L ^ 7L;
								else
									++bitPosition;
							}
						}
					}
				}
			}
			SortedDictionary<long, KeyValuePair<long, ulong>> dictionary = new SortedDictionary<long, KeyValuePair<long, ulong>>();
			long key = -1;
			ulong gapValue = 0;
			for (int index = 0; (long) index < 8L * length; ++index)
			{
				int byteIndex = index / 8;
				byte mask = (byte) (1 << index % 8);
				// Runs are split at excluded bits and at 32 bits, in the same way as getPduGaps.
				if (key == -1L && (excludedBits[byteIndex] & mask) == 0)
					key = (long) index;
				else if (key != -1L && (excludedBits[byteIndex] & mask) == 0 && (long) index - key == 32L)
				{
					dictionary.Add(key, new KeyValuePair<long, ulong>((long) index - key, gapValue));
					key = (long) index;
					gapValue = 0;
				}
				else if (key != -1L && (excludedBits[byteIndex] & mask) != 0)
				{
					dictionary.Add(key, new KeyValuePair<long, ulong>((long) index - key, gapValue));
					key = -1;
					gapValue = 0;
				}
				// The init bit is stored at its offset within the current run. Example: a run
				// starting at bit 8 with an init bit at 10 gets gapValue 4.
				if (key != -1L && (initBits[byteIndex] & mask) == mask)
				{
					gapValue |= 1UL << (int) ((long) index - key);
				}
			}
			if (key != -1L)
				dictionary.Add(key, new KeyValuePair<long, ulong>(8L * length - key, gapValue));
			foreach (KeyValuePair<long, KeyValuePair<long, ulong>> gap in dictionary)
			{
				ISystemSignal pduProxySignal = this.getPduProxySignal(ipName, gap.Key, gap.Value.Key, (long) gap.Value.Value, arSystemManager);
				if (pduProxySignal != null && !proxySignalData.Signals.ContainsKey(gap.Key))
					proxySignalData.Signals.Add(gap.Key, pduProxySignal);
			}
		}

		/// <summary>
		/// Names the signal &lt;ipName&gt;_0x&lt;position&gt;_0x&lt;length&gt;, reusing an existing
		/// one; the type DT_0x&lt;length&gt; follows the gap-signal naming, with upper limit
		/// 2^length - 1. The constant C_&lt;name&gt; holds the gathered init value; if it cannot be
		/// created, no signal is made.
		/// </summary>
		private ISystemSignal getPduProxySignal(string ipName, long position, long length, long value, SystemManager arSystemManager)
		{
			string positionText = "0x" + position.ToString("X2");
			string lengthText = "0x" + length.ToString("X2");
			string signalName = ipName + "_" + positionText + "_" + lengthText;
			ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
			if (systemSignal != null)
				return systemSignal;
			string typeName = "DT_" + lengthText;
			IIntegerType dataType = (IIntegerType) arSystemManager.GetIntegerType(typeName);
			if (dataType == null)
			{
				double lowerLimit = 0.0;
				double upperLimit = Math.Pow(2.0, (double) length) - 1.0;
				dataType = arSystemManager.CreateIntegerType(Converter.PACKAGE_DATATYPE, typeName, "", null, new long?(), (long) Math.Round(lowerLimit), (long) Math.Round(upperLimit));
				if (dataType == null)
					return (ISystemSignal) null;
			}
			string constName = "C_" + signalName;
			IIntegerLiteral constant = arSystemManager.CreateIntegerLiteral(Converter.PACKAGE_CONSTANT, constName, "", dataType, value);
			if (constant == null)
				return (ISystemSignal) null;
			return arSystemManager.CreateSystemSignal(Converter.PACKAGE_SYSTEMSIGNAL, signalName, "", (IPrimitiveType) dataType, (IValueSpecification) constant, length);
		}

		/// <summary>
		/// A signal already in a group is still added, with a warning naming its first group.
		/// </summary>
		protected void addSystemSignal(ISystemSignalGroup arSystemSignalGroup, ISystemSignal arSystemSignal)
		{
			if (arSystemSignal.SystemSignalGroups.Count > 0)
				VConsole.WriteWarning("Signal group signal {0}.{1} is added to other signal group {2}", (object) arSystemSignal.SystemSignalGroups[0].ShortName, (object) arSystemSignal.ShortName, (object) arSystemSignalGroup.ShortName);
			arSystemSignalGroup.AddSystemSignal(arSystemSignal);
		}

		/// <summary>
		/// Two-way check: each existing non-multiplexor signal of the frame with this selector must
		/// already belong to the group, and each group member other than multiplexor and gap
		/// signals must be one of those signals.
		/// </summary>
		private bool isCompatibleSystemSignalGroup(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode, ISystemSignalGroup arSystemSignalGroup, SystemManager arSystemManager)
		{
			List<ISystemSignal> systemSignalList = new List<ISystemSignal>();
			foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
			{
				if (!dbMappedSignal.IsMultiplexor)
				{
					ISignal dbSignal = dbMappedSignal.Signal;
					if (dbSignal != null && !this.isUpdateSignal(dbSignal) && !this.isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
					{
						long? multiplexorValue = this.getUniqueMultiplexorValue(dbMappedSignal);
						if (multiplexorValue == selectorFieldCode)
						{
							string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
							ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
							if (systemSignal != null)
							{
								if (!systemSignal.ContainsSystemSignalGroup(arSystemSignalGroup))
									return false;
								systemSignalList.Add(systemSignal);
							}
						}
					}
				}
			}
			foreach (ISystemSignal systemSignal in arSystemSignalGroup.SystemSignals)
			{
				if (!systemSignal.IsMultiplexorSignal && !systemSignal.IsPduGapSignal && !systemSignalList.Contains(systemSignal))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Finds the first signal of the frame with this selector that exists in the model and
		/// returns the first of its groups that passes isCompatibleSystemSignalGroup, or null.
		/// </summary>
		private ISystemSignalGroup getCompatibleSystemSignalGroup(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode, SystemManager arSystemManager)
		{
			ISystemSignal firstSignal = (ISystemSignal) null;
			foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
			{
				if (!dbMappedSignal.IsMultiplexor)
				{
					ISignal dbSignal = dbMappedSignal.Signal;
					if (dbSignal != null && !this.isUpdateSignal(dbSignal) && !this.isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
					{
						long? multiplexorValue = this.getUniqueMultiplexorValue(dbMappedSignal);
						if (multiplexorValue == selectorFieldCode)
						{
							string signalName = this.getSignalName(dbFrameOrPDU, dbSignal);
							firstSignal = arSystemManager.GetSystemSignal(signalName);
							if (firstSignal != null)
								break;
						}
					}
				}
			}
			if (firstSignal == null)
				return (ISystemSignalGroup) null;
			foreach (ISystemSignalGroup systemSignalGroup in firstSignal.SystemSignalGroups)
			{
				if (this.isCompatibleSystemSignalGroup(dbFrameOrPDU, selectorFieldCode, systemSignalGroup, arSystemManager))
					return systemSignalGroup;
			}
			return (ISystemSignalGroup) null;
		}

		/// <summary>
		/// The base group name is &lt;ecu&gt;__&lt;cluster&gt;_Rx or _Tx. PDU groups from the
		/// extension data are looked up for the multiplexed IPdu first, then for the signal IPdu,
		/// and each group name adds "_&lt;group&gt;"; without any, the base group is used. Example:
		/// ECU E1, cluster C1, Tx with no groups gives E1__C1_Tx.
		/// </summary>
		protected void addIPduToIPduGroup(IEcuInstance arEcuInstance, string clName, CommunicationDirection direction, IMultiplexedIPdu arMultiplexedIPdu, ISignalIPdu arSignalIPdu, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			string ipgName = arEcuInstance.ShortName + "__" + clName + (direction == CommunicationDirection.In ? "_Rx" : "_Tx");
			List<IPduGroup> pduGroupList = arMultiplexedIPdu == null || !xtSystemManager.HasPduGroupsMx(arMultiplexedIPdu.ShortName) ? (!xtSystemManager.HasPduGroups(arSignalIPdu.ShortName) ? (List<IPduGroup>) null : xtSystemManager.GetPduGroups(arSignalIPdu.ShortName)) : xtSystemManager.GetPduGroupsMx(arMultiplexedIPdu.ShortName);
			if (pduGroupList != null)
			{
				foreach (IPduGroup pduGroup in pduGroupList)
				{
					string groupIpgName = ipgName + "_" + pduGroup.ShortName;
					IIPduGroup ipduGroup = this.getIPduGroup(arEcuInstance, groupIpgName, direction, arSystemManager);
					if (ipduGroup != null)
						ipduGroup.AddIPdu(arSignalIPdu);
				}
			}
			else
			{
				IIPduGroup ipduGroup = this.getIPduGroup(arEcuInstance, ipgName, direction, arSystemManager);
				if (ipduGroup == null)
					return;
				ipduGroup.AddIPdu(arSignalIPdu);
			}
		}

		/// <summary>
		/// A newly created group is linked to the ECU in both directions; an existing group is
		/// returned unchanged.
		/// </summary>
		protected IIPduGroup getIPduGroup(IEcuInstance arEcuInstance, string ipgName, CommunicationDirection direction, SystemManager arSystemManager)
		{
			IIPduGroup ipduGroup = arSystemManager.GetIPduGroup(ipgName);
			if (ipduGroup != null)
				return ipduGroup;
			ipduGroup = arSystemManager.CreateIPduGroup(Converter.PACKAGE_IPDUGROUP, ipgName, "", direction);
			if (ipduGroup == null)
				return (IIPduGroup) null;
			arEcuInstance.AddAssociatedIPduGroup(ipduGroup);
			ipduGroup.RegisterEcu(arEcuInstance);
			return ipduGroup;
		}


		/// <summary>
		/// Looked up by frame name in extendedRouteDlcData, so the result depends on which routings
		/// CreateSystemSignals has collected so far.
		/// </summary>
		protected long getLength(IFrameOrPDU dbFrameOrPDU)
		{
			if (this.extendedRouteDlcData.ContainsKey(this.getFrameName(dbFrameOrPDU)))
			{
				return 8;
			}
			else
			{
				return (long) dbFrameOrPDU.Bytecount;
			}
		}


		protected virtual bool isSafetyPdu(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode)
		{
			return false;
		}

		protected virtual bool isSafetySignal(IFrameOrPDU dbFrameOrPDU, ISignal dbSignal)
		{
			return false;
		}

		protected virtual void updateSafetyPduTiming(IFrameOrPDU dbFrameOrPDU, bool pduTimingsDefined, string ipName, ISystemManager xtSystemManager)
		{
		}


		protected virtual bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU)
		{
			return false;
		}

		protected virtual bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
		{
			return false;
		}

		/// <summary>
		/// Signals whose name ends in "_UB", after trailing underscores are trimmed, count as
		/// update signals and are left out of types, groups and gaps.
		/// </summary>
		protected virtual bool isUpdateSignal(ISignal dbSignal)
		{
			return this.getSignalName(dbSignal).EndsWith("_UB");
		}


		/// <summary>
		/// Replaces a database node name with the ECU instance name from the first extension entry
		/// that matches it and has an ECU instance.
		/// </summary>
		protected string getNodeName(INode dbNode, ISystemManager xtSystemManager)
		{
			string nodeName = this.getNodeName(dbNode);
			foreach (IEcuInstanceName ecuInstanceName in xtSystemManager.EcuInstanceNames)
			{
				if (!(ecuInstanceName.ShortName != nodeName) && ecuInstanceName.EcuInstance != null)
				{
					nodeName = ecuInstanceName.EcuInstance.ShortName;
					break;
				}
			}
			return nodeName;
		}

		protected virtual string getNodeName(INode dbNode)
		{
			return dbNode.Name;
		}

		protected virtual string getFrameName(IFrameOrPDU dbFrameOrPDU)
		{
			return dbFrameOrPDU.Name;
		}

		/// <summary>
		/// Renames apply only when the table has entries; the key uses getFrameName in place of the
		/// IPdu short name used when the table was filled.
		/// </summary>
		protected string getSignalName(IFrameOrPDU dbFrameOrPDU, ISignal dbSignal)
		{
			if (this.extendedSignalNameData.Count == 0)
				return this.getSignalName(dbSignal);
			string signalName = this.getSignalName(dbSignal);
			string str = this.getFrameName(dbFrameOrPDU) + "__" + signalName;
			if (!this.extendedSignalNameData.ContainsKey(str))
				return signalName;
			return this.extendedSignalNameData[str];
		}

		protected virtual string getSignalName(ISignal dbSignal)
		{
			// Trailing underscores are dropped. Example: "Speed__" becomes "Speed".
			return dbSignal.Name.TrimEnd('_');
		}


		/// <summary>
		/// Adds "SG_" unless the name already starts with it, compared ordinally.
		/// </summary>
		protected string getSignalGroupName(string sgName)
		{
			if (!sgName.StartsWith("SG_", StringComparison.Ordinal))
				return "SG_" + sgName;
			return sgName;
		}

		protected string getSignalGroupName(ISignalGroup dbSignalGroup)
		{
			if (!dbSignalGroup.Name.StartsWith("SG_", StringComparison.Ordinal))
				return "SG_" + dbSignalGroup.Name;
			return dbSignalGroup.Name;
		}


		/// <summary>
		/// Int signals are Boolean at 1 bit, Integer up to 32 bits and String above; Single stays
		/// Single and every other value type maps to RealDouble. Opaque is never returned here and
		/// comes only from the PNC override.
		/// </summary>
		protected SubType getSubType(ISignal dbSignal)
		{
			if (dbSignal.ValueType == RuntimeValueType.Int)
			{
				if (dbSignal.Bitcount == 1U)
					return SubType.Boolean;
				else if (dbSignal.Bitcount <= 32U)
					return SubType.Integer;
				return SubType.String;
			}
			else if (dbSignal.ValueType == RuntimeValueType.Single)
				return SubType.RealSingle;
			return SubType.RealDouble;
		}

		/// <summary>
		/// Used only in error messages.
		/// </summary>
		protected string getSubTypeName(SubType subType)
		{
			switch (subType)
			{
				case SubType.Boolean:
					return "Boolean";
				case SubType.Opaque:
					return "Opaque";
				case SubType.Integer:
					return "Integer";
				case SubType.RealSingle:
					return "Single";
				case SubType.RealDouble:
					return "Double";
			}
			return "String";
		}

		/// <summary>
		/// The first text value equal to "SNA" after trimming gives the invalid value, reduced to
		/// the signal width by makeValidValue.
		/// </summary>
		protected virtual double? getInvalidValue(ISignal dbSignal)
		{
			if (!dbSignal.HasTextualEncodings)
			{
				return new double?();
			}
			foreach (ITextualEncoding encoding in dbSignal.TextualEncodingAccess.TextualEncodings)
			{
				if (!(encoding.Text.Trim() != "SNA"))
				{
					return new double?((double) this.makeValidValue(encoding.LowerBound, dbSignal));
				}
			}

			return new double?();
		}

		/// <summary>
		/// Lowest byte first, two hex digits per byte, colon-separated; bytes past the eighth are
		/// 00. Example: bytes 2, data 0x1234 gives "34:12".
		/// </summary>
		private string getOpaqueValue(long bytes, ulong data)
		{
			string str = "";
			for (long index = 0; index < bytes; ++index)
			{
				if (index == 0L)
					str += (data & byte.MaxValue).ToString("X2");
				else if (index == 1L)
					str = str + ":" + (data >> 8 & byte.MaxValue).ToString("X2");
				else if (index == 2L)
					str = str + ":" + (data >> 16 & byte.MaxValue).ToString("X2");
				else if (index == 3L)
					str = str + ":" + (data >> 24 & byte.MaxValue).ToString("X2");
				else
					str = str + ":" + (index < 8L ? data >> (int) (8L * index) & byte.MaxValue : 0UL).ToString("X2");
			}
			return str;
		}


		protected ByteOrder getByteOrder(IMappedSignal dbMappedSignal)
		{
			if (!dbMappedSignal.IsMotorola)
				return ByteOrder.MostSignificantByteLast;
			return ByteOrder.MostSignificantByteFirst;
		}

		/// <summary>
		/// The multiplexor and non-multiplexed signals count as unique, while
		/// getUniqueMultiplexorValue returns null for them; a multiplexed signal is unique only
		/// with one single-value range.
		/// </summary>
		private bool hasUniqueMultiplexorValue(IMappedSignal dbMappedSignal)
		{
			if (dbMappedSignal.IsMultiplexor)
				return true;
			if (!dbMappedSignal.IsMultiplexed)
				return true;
			if (dbMappedSignal.MultiplexorValueRanges.Count != 1U)
				return false;
			return dbMappedSignal.MultiplexorValueRanges[0U].LowerBound == dbMappedSignal.MultiplexorValueRanges[0U].UpperBound;
		}

		protected long? getUniqueMultiplexorValue(IMappedSignal dbMappedSignal)
		{
			if (dbMappedSignal.IsMultiplexor)
				return new long?();
			if (!dbMappedSignal.IsMultiplexed)
				return new long?();
			if (dbMappedSignal.MultiplexorValueRanges.Count != 1U)
				return new long?();
			if (dbMappedSignal.MultiplexorValueRanges[0U].LowerBound != dbMappedSignal.MultiplexorValueRanges[0U].UpperBound)
				return new long?();
			return new long?((long) dbMappedSignal.MultiplexorValueRanges[0U].LowerBound);
		}

		/// <summary>
		/// True when value falls inside any of the signal's ranges, bounds included.
		/// </summary>
		protected bool hasMultiplexorValue(IMappedSignal dbMappedSignal, long value)
		{
			foreach (IMultiplexorValueRange multiplexorValueRange in dbMappedSignal.MultiplexorValueRanges)
			{
				if (value >= (long) multiplexorValueRange.LowerBound && value <= (long) multiplexorValueRange.UpperBound)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Merges overlapping ranges before listing their values, so none repeats. Example: [1, 3]
		/// and [2, 5] merge to [1, 5] and give 1, 2, 3, 4, 5.
		/// </summary>
		protected List<long> getMultiplexorValues(IMappedSignal dbMappedSignal)
		{
			SortedDictionary<uint, uint> dictionary = new SortedDictionary<uint, uint>();
			foreach (IMultiplexorValueRange multiplexorValueRange in dbMappedSignal.MultiplexorValueRanges)
			{
				uint lowerBound = multiplexorValueRange.LowerBound;
				uint upperBound = multiplexorValueRange.UpperBound;
				List<uint> mergedKeys = new List<uint>();
				foreach (KeyValuePair<uint, uint> keyValuePair in dictionary)
				{
					if (keyValuePair.Value >= lowerBound && keyValuePair.Key <= upperBound)
					{
						if (lowerBound > keyValuePair.Key)
							lowerBound = keyValuePair.Key;
						if (upperBound < keyValuePair.Value)
							upperBound = keyValuePair.Value;
						mergedKeys.Add(keyValuePair.Key);
					}
				}
				foreach (uint mergedKey in mergedKeys)
					dictionary.Remove(mergedKey);
				if (dictionary.ContainsKey(lowerBound))
					dictionary[lowerBound] = upperBound;
				else
					dictionary.Add(lowerBound, upperBound);
			}
			List<long> longList = new List<long>();
			foreach (KeyValuePair<uint, uint> keyValuePair in dictionary)
			{
				for (long index = (long) keyValuePair.Key; index <= (long) keyValuePair.Value; ++index)
					longList.Add(index);
			}
			return longList;
		}

		/// <summary>
		/// Reads the hex selector from an IPdu name ending in "_Mx" plus two or four digits.
		/// Example: "F_Mx0A" gives 10; "F_Mx" gives null.
		/// </summary>
		private long? getUniqueMultiplexorValue(string ipName)
		{
			string s;
			if (ipName.Substring(0, ipName.Length - 2).EndsWith("_Mx"))
				s = ipName.Substring(ipName.Length - 2);
			else if (ipName.Substring(0, ipName.Length - 4).EndsWith("_Mx"))
				s = ipName.Substring(ipName.Length - 4);
			else
				return new long?();
			long result;
			if (!long.TryParse(s, NumberStyles.AllowHexSpecifier, (IFormatProvider) CultureInfo.InvariantCulture, out result))
				return new long?();
			return new long?(result);
		}

		/// <summary>
		/// Two hex digits for multiplexors of up to 8 bits, four above. Example: value 10 gives
		/// "_Mx0A" or "_Mx000A"; null gives "_Mx".
		/// </summary>
		protected string getMultiplexorSuffix(ISignal dbMultiplexorSignal, long? selectorFieldCode)
		{
			if (!selectorFieldCode.HasValue)
				return "_Mx";
			return "_Mx" + selectorFieldCode.Value.ToString(dbMultiplexorSignal.Bitcount <= 8U ? "X2" : "X4");
		}

		/// <summary>
		/// Keeps the low Bitcount bits, sign-extending for signed signals. Example with 8 bits:
		/// signedMask is 0x7F and bit 0x80 is the sign, so 0xFF becomes -1 and 0x7F stays 127;
		/// unsigned, -1 becomes 255.
		/// </summary>
		private long makeValidValue(long value, ISignal dbSignal)
		{
			if (dbSignal.IsSigned)
			{
				long signedMask = long.MaxValue >> 64 - (int) dbSignal.Bitcount;
				return ((value & signedMask + 1L) != 0L ? value | ~signedMask : value & signedMask);
			}
			long unsignedMask = (long) (ulong.MaxValue >> 64 - (int) dbSignal.Bitcount);
			return value & unsignedMask;
		}


		/// <summary>
		/// Keeps ASCII letters and digits, spells out umlauts and sharp s, and folds every other
		/// run of characters into one underscore, never at the start. A leading digit gets "CL_".
		/// Example: "_2nd Bus!" gives "CL_2nd_Bus_".
		/// </summary>
		public static string makeValidClusterName(string name)
		{
			string str = "";
			string s = name.TrimStart('_');
			for (int index = 0; index < s.Length; ++index)
			{
				char ch = s[index];
				if (ch >= 'a' && ch <= 'z')
					str += ch;
				else if (ch >= 'A' && ch <= 'Z')
					str += ch;
				else if (ch >= '0' && ch <= '9')
					str += ch;
				else if (ch == '\x00E4')
					str += "ae";
				else if (ch == '\x00F6')
					str += "oe";
				else if (ch == '\x00FC')
					str += "ue";
				else if (ch == '\x00C4')
					str += "Ae";
				else if (ch == '\x00D6')
					str += "Oe";
				else if (ch == '\x00DC')
					str += "Ue";
				else if (ch == '\x00DF')
					str += "ss";
				else if (str.Length >= 1 && !str.EndsWith("_", StringComparison.Ordinal))
					str += '_';
			}
			if (str.Length >= 1 && str[0] >= '0' && str[0] <= '9')
				str = "CL_" + str;
			return str;
		}

		/// <summary>
		/// Like makeValidClusterName, with symbol letters as well: degree sign d, % p, micro sign
		/// u, ², ³ as digits, / Y and ^ X. A non-empty result gets "U_" unless it starts with
		/// "unit" in lower case. Example: "m/s^2" gives "U_mYsX2".
		/// </summary>
		private static string makeValidUnitName(string name)
		{
			string str = "";
			foreach (char ch in name)
			{
				if (ch >= 'a' && ch <= 'z')
					str += ch;
				else if (ch >= 'A' && ch <= 'Z')
					str += ch;
				else if (ch >= '0' && ch <= '9')
					str += ch;
				else if (ch == '\x00E4')
					str += "ae";
				else if (ch == '\x00F6')
					str += "oe";
				else if (ch == '\x00FC')
					str += "ue";
				else if (ch == '\x00C4')
					str += "Ae";
				else if (ch == '\x00D6')
					str += "Oe";
				else if (ch == '\x00DC')
					str += "Ue";
				else if (ch == '\x00DF')
					str += "ss";
				else if (ch == '\x00B0')
					str += 'd';
				else if (ch == '%')
					str += 'p';
				else if (ch == '\x00B5')
					str += 'u';
				else if (ch == '\x00B2')
					str += '2';
				else if (ch == '\x00B3')
					str += '3';
				else if (ch == '/')
					str += 'Y';
				else if (ch == '^')
					str += 'X';
				else if (str.Length >= 1 && !str.EndsWith("_", StringComparison.Ordinal))
					str += '_';
			}
			if (str.Length >= 1 && !str.ToLower().StartsWith("unit", StringComparison.Ordinal))
				str = "U_" + str;
			return str;
		}

		/// <summary>
		/// Negative bounds are wrapped to the unsigned value of the signal width and printed in hex
		/// with one digit per 4 bits, rounded up; a range adds "x&lt;upper&gt;". Example: 8 bits,
		/// -1, text "Not available" gives "CxFF_Not_available".
		/// </summary>
		private static string makeValidConstName(uint length, long lowerLimit, long upperLimit, string name)
		{
			if (lowerLimit < 0L)
				lowerLimit += 1L << (int) length;
			if (upperLimit < 0L)
				upperLimit += 1L << (int) length;
			uint digits = (length + 3U) / 4U;
			string prefix = "Cx" + lowerLimit.ToString("X" + digits.ToString());
			if (upperLimit != lowerLimit)
				prefix = prefix + "x" + upperLimit.ToString("X" + digits.ToString());
			string str = prefix + "_";
			foreach (char ch in name)
			{
				if (ch >= 'a' && ch <= 'z')
					str += ch;
				else if (ch >= 'A' && ch <= 'Z')
					str += ch;
				else if (ch >= '0' && ch <= '9')
					str += ch;
				else if (ch == '\x00E4')
					str += "ae";
				else if (ch == '\x00F6')
					str += "oe";
				else if (ch == '\x00FC')
					str += "ue";
				else if (ch == '\x00C4')
					str += "Ae";
				else if (ch == '\x00D6')
					str += "Oe";
				else if (ch == '\x00DC')
					str += "Ue";
				else if (ch == '\x00DF')
					str += "ss";
				else if (!str.EndsWith("_", StringComparison.Ordinal))
					str += '_';
			}
			return str;
		}


		/// <summary>
		/// Layout of one signal group within a frame: StartPosition and ByteOrder come from the
		/// member with the smallest start bit, and Signals maps member names to their start bit and
		/// byte order.
		/// </summary>
		protected class SignalGroupData
		{
			public ISystemSignalGroup SignalGroup;
			public bool IsSafetyGroup;
			public long StartPosition;
			public ByteOrder ByteOrder;
			public long? SelectorFieldCode;
			public readonly SortedDictionary<string, KeyValuePair<long, ByteOrder>> Signals;

			public SignalGroupData()
			{
				this.SignalGroup = (ISystemSignalGroup) null;
				this.IsSafetyGroup = false;
				this.StartPosition = 0;
				this.ByteOrder = ByteOrder.MostSignificantByteLast;
				this.SelectorFieldCode = new long?();
				this.Signals = new SortedDictionary<string, KeyValuePair<long, ByteOrder>>();
			}
		}

		/// <summary>
		/// Proxy signals of a COM-routed PDU keyed by start bit, plus the send type taken from the
		/// target mapping when one is given.
		/// </summary>
		protected class ProxySignalData
		{
			public SignalSendType? SendType;
			public readonly SortedDictionary<long, ISystemSignal> Signals;

			public ProxySignalData()
			{
				this.SendType = new SignalSendType?();
				this.Signals = new SortedDictionary<long, ISystemSignal>();
			}
		}

		/// <summary>
		/// Chosen by getSubType or the PNC override and used to pick which data type kind is
		/// created or looked up.
		/// </summary>
		protected enum SubType : int
		{
			Boolean = 0,
			Opaque = 1,
			Integer = 2,
			RealSingle = 3,
			RealDouble = 4,
			String = 5,
		}
	}
}
