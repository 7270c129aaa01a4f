/*
 * Converts one database network into AUTOSAR system description elements held by an AR system
 * manager, with an extension system manager supplying renames, safety PDUs, extra signal groups
 * and PNC data. CreateDataTypes has to run first. It fills the shared lists of dynamic-length and
 * PNC opaque signals and the frame-qualified rename table, which later decide names, start
 * positions, byte orders and base types. It then creates units, compu methods, data constraints
 * and base types. CreateSystemSignals then creates system signals and signal groups, and records
 * per-frame group layouts in extendedSignalGroupData for subclasses. Subclasses answer the
 * network-specific questions through the abstract and virtual predicates and name hooks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Vector.COMdbLib;

using GenTool_CsAsrSystemDesc;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.Logging;

using ISystemSignal = GenTool_CsAsrSystemDesc.Model40.ISystemSignal;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
using ByteOrder = GenTool_CsAsrSystemDesc.Model40.ByteOrder;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
	/// <summary>
	/// This class converts database networks into AUTOSAR system description elements.
	/// </summary>
	internal abstract class Converter
	{
		////////////////////////////////////////////////////////////////////////
		#region Packages
		////////////////////////////////////////////////////////////////////////

		public const string PACKAGE_SYSTEM = "VehicleProject";
		/// <summary>
		/// Package paths under which created elements are placed; compu methods go to the Semantics
		/// subpackage, constraints and units to their own subpackages of DataType.
		/// </summary>
		public const string PACKAGE_DIAG = "Diagnostics";
		public const string PACKAGE_NM = "NM";
		public const string PACKAGE_TP = "TP";
		public const string PACKAGE_CLUSTER = "Cluster";
		public const string PACKAGE_ECU = "ECU";
		public const string PACKAGE_GATEWAY = "Gateway";
		public const string PACKAGE_IPDUGROUP = "IPDUGroup";
		public const string PACKAGE_CANFRAME = "CanFrame";
		public const string PACKAGE_LINFRAME = "LinFrame";
		public const string PACKAGE_FLEXRAYFRAME = "FlexrayFrame";
		public const string PACKAGE_PDU = "PDU";
		public const string PACKAGE_ISIGNAL = "ISignal";
		public const string PACKAGE_SWC = "SWC";
		public const string PACKAGE_DATATYPE = "DataType";
		public const string PACKAGE_CONSTRAINT = "DataType/Constraint";
		public const string PACKAGE_SEMANTICS = "DataType/Semantics";
		public const string PACKAGE_UNIT = "DataType/Unit";
		public const string PACKAGE_SYSTEMSIGNAL = "Signal";

		#endregion
		////////////////////////////////////////////////////////////////////////

		// Oem
		protected readonly Oem? oem = null;

		// Dynamic length signals
		private readonly List<Vector.COMdbLib.ISignal> dynamicLengthSignals = new List<Vector.COMdbLib.ISignal>();

		// Pnc opaque signals
		private readonly List<Vector.COMdbLib.ISignal> pncOpaqueSignals = new List<Vector.COMdbLib.ISignal>();

		// Extended signal names
		private readonly SortedDictionary<string, string> extendedSignalNameData = new SortedDictionary<string, string>( );

		// Extension signal group names
		protected readonly SortedDictionary<string, List<SignalGroupData>> extendedSignalGroupData = new SortedDictionary<string, List<SignalGroupData>>( );
		////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Constructor
		/// </summary>
		protected Converter( Oem? oem )
		{
			// Kept for subclasses; no method of this class reads it.
			this.oem = oem;
		}
		////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// This function identifies a message containing signals.
		/// </summary>
		protected abstract bool isSignalMessage( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU );

		/// <summary>
		/// This function creates all data types.
		/// </summary>
		public void CreateDataTypes( Vector.COMdbLib.IDBNetwork dbNetwork, ISystemManager xtSystemManager, SystemManager arSystemManager )
		{
			// Makes two passes over the frames that carry signals or NM user data. The first
			// builds the shared lookup tables and, for each signal met for the first time under
			// its CM_ name, creates the unit, compu method, optional data constraint and base
			// type. The second gives an IDENTICAL compu method to any signal that still has none.
			// signalName is reused both for the extension keys and for the per-signal names.
			string signalName;

			// Prepare SystemSignalNames
			if ( xtSystemManager.SystemSignalNames.Count > 0 )
			{
				// Keys are PDU short name, two underscores and system signal short name, mapped to
				// the extension's short name; getSignalName and getSystemSignalName look frames up
				// the same way. Entries lacking either reference are skipped, and the first entry
				// for a key wins.
				foreach ( ISystemSignalName sn in xtSystemManager.SystemSignalNames )
				{
					if ( ( sn.SignalIPdu != null ) && ( sn.SystemSignal != null ) )
					{
						signalName = sn.SignalIPdu.ShortName + "__" + sn.SystemSignal.ShortName;
						if ( !extendedSignalNameData.ContainsKey( signalName ) )
						{
							extendedSignalNameData.Add( signalName, sn.ShortName );
						}
					}
				}
			}

			// Count dynamic signals
			string frameName;
			Vector.COMdbLib.IMappedSignal finalSignal;
			foreach ( Vector.COMdbLib.IFrameOrPDU db in dbNetwork.FrameOrPDUs )
			{
				// Only frames the subclass marks as signal messages or NM user data messages are
				// converted; every later frame loop in this class uses the same filter.
				if ( ( isSignalMessage( db ) ) || ( isNmUserDataMessage( db ) ) )
				{
					frameName = getFrameName( db );

					// Dynamic length signals
					if ( isDynamicLengthPdu( db ) )
					{
						// The signal whose end bit equals the frame length becomes a
						// dynamic-length signal; from then on it is typed as a byte array with
						// opaque byte order and a start bit mirrored within its byte.
						finalSignal = getFinalSignal( db );
						if ( finalSignal == null )
						{
							VConsole.WriteWarning( "Dynamic length message {0} does not end with a multi byte signal", frameName );
						}
						else if ( !dynamicLengthSignals.Contains( finalSignal.Signal ) )
						{
							dynamicLengthSignals.Add( finalSignal.Signal );
						}
					}

					// Create system signals and data types
					foreach ( IMappedSignal mp in db.MappedSignals )
					{
						Vector.COMdbLib.ISignal signal = mp.Signal;
						// Update-bit signals and NM signals at their start position get no data
						// types; the same three conditions recur in every later signal loop.
						if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( db, getStartPosition( mp ) ) ) )
						{
							signalName = getSignalName( db, signal );

							// Pnc Opaque Signal
							if ( ( isPncOpaqueSignal( db, mp, xtSystemManager ) ) && ( !pncOpaqueSignals.Contains( signal ) ) )
							{
								pncOpaqueSignals.Add( signal );
							}

							// CompuMethod
							string csName = "CM_" + signalName;
							// A signal mapped into several frames resolves to one CM_ name unless
							// renamed, so only its first occurrence decides its compu method and
							// data type.
							if ( arSystemManager.GetCompuMethod( csName ) == null )
							{
								string unitName = signal.GetHeuristicalUnit( );
								string uaName = makeValidUnitName( unitName );
								IUnit unit = null;
								if ( uaName != "" )
								{
									// Searches for a unit whose display text equals the raw unit,
									// trying suffixes 1, 2, ... while a differently displayed unit
									// holds the name; e.g. both "%" and "p" become U_p, so the
									// second gets U_p1. An empty valid name means no unit.
									for ( int i = 0 ; ; i++ )
									{
										string n = ( i == 0 ) ? uaName : ( uaName + i );
										unit = arSystemManager.GetUnit( n );
										if ( unit == null )
										{
											unit = arSystemManager.CreateUnit( PACKAGE_UNIT, n, "", unitName, null, null, null );
											break;
										}
										if ( unit.DisplayName == unitName ) break;
									}
								}

								// Check value range
								double offset = signal.GetHeuristicalOffset( );
								double factor = signal.GetHeuristicalFactor( );
								double valueMin, valueMax;
								// Raw limits from the bit width: a signed 8-bit signal gets
								// [-128,127] and an unsigned 8-bit one [0,255]. Widths above 48
								// bits, float and double use the double extremes. Any other value
								// type ends the signal here, so it gets neither compu method nor
								// base type in this pass.
								if ( ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned ) && ( signal.IsSigned ) )
								{
									valueMin = ( signal.Bitcount <= 48 ) ? -Math.Pow( 2.0, signal.Bitcount - 1 ) : double.MinValue;
									valueMax = ( signal.Bitcount <= 48 ) ? ( Math.Pow( 2.0, signal.Bitcount - 1 ) - 1 ) : double.MaxValue;
								}
								else if ( ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned ) && ( !signal.IsSigned ) )
								{
									valueMin = 0;
									valueMax = ( signal.Bitcount <= 48 ) ? ( Math.Pow( 2.0, signal.Bitcount ) - 1 ) : double.MaxValue;
								}
								else if ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Float )
								{
									valueMin = double.MinValue;
									valueMax = double.MaxValue;
								}
								else if ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Double )
								{
									valueMin = double.MinValue;
									valueMax = double.MaxValue;
								}
								else continue;

								double rangeMin, rangeMax;
								// Min and Max both zero mean no range, so the full raw range is
								// used. Otherwise the physical range becomes raw values: factor
								// 0.5, offset -40, Min -40 and Max 87.5 give raw [0,255]. A zero
								// factor keeps the physical values.
								if ( ( signal.Min == 0 ) && ( signal.Max == 0 ) )
								{
									rangeMin = valueMin;
									rangeMax = valueMax;
								}
								else if ( factor != 0 )
								{
									rangeMin = ( signal.Min - offset ) / factor;
									rangeMax = ( signal.Max - offset ) / factor;
								}
								else
								{
									rangeMin = signal.Min;
									rangeMax = signal.Max;
								}

								// An out-of-limit range is clamped; the warning only appears when
								// clamping changes the G-formatted text of the range.
								if ( ( rangeMin < valueMin ) || ( rangeMax > valueMax ) )
								{
									string rangeS = string.Format( CultureInfo.InvariantCulture, "[{0:G},{1:G}]", rangeMin, rangeMax );
									if ( rangeMin < valueMin ) rangeMin = valueMin;
									if ( rangeMax > valueMax ) rangeMax = valueMax;
									string rangeD = string.Format( CultureInfo.InvariantCulture, "[{0:G},{1:G}]", rangeMin, rangeMax );
									if ( rangeD != rangeS )
									{
										VConsole.WriteWarning( "{0:D}-bit signal {1} has invalid value range {2}", signal.Bitcount, signalName, rangeS );
										VConsole.AppndWarning( "The value range is reduced to {0}", rangeD );
									}
								}

								ICompuMethod cs = null;
								string constWarning = "";
								// With textual encodings the compu method is created now so
								// constants can be attached; its category is chosen further down.
								if ( signal.HasTextualEncodings )
								{
									// Create CompuMethod
									cs = arSystemManager.CreateCompuMethod( PACKAGE_SEMANTICS, csName, "", unit );
									// A failed creation ends this signal before its constraint and
									// base type.
									if ( cs == null ) continue;

									foreach ( Vector.COMdbLib.ITextualEncoding te in signal.TextualEncodingAccess.TextualEncodings )
									{
										// Bounds are reduced to the signal width and sign-extended
										// for signed signals, so an 8-bit signed constant 0xFF
										// becomes -1.
										long lowerBound = makeValidValue( te.LowerBound, signal );
										long upperBound = makeValidValue( te.UpperBound, signal );

										// Check value limits
										if ( ( lowerBound < valueMin ) || ( upperBound > valueMax ) )
										{
											VConsole.WriteWarning( "{0:D}-bit signal {1} has invalid constant '{2:G}'", signal.Bitcount, signalName, ( lowerBound < valueMin ) ? lowerBound : upperBound );
											VConsole.AppndWarning( "The constant is discarded" );
											continue;
										}

										// Check value range
										if ( ( lowerBound < rangeMin ) || ( upperBound > rangeMax ) )
										{
											if ( constWarning == "" )
											{
												constWarning = string.Format( CultureInfo.InvariantCulture, "Source signal range: [{0:G},{1:G}]", rangeMin, rangeMax );
											}
											rangeMin = valueMin;
											rangeMax = valueMax;
										}

										// CompuScaleConstant
										string ccName = makeValidConstName( signal.Bitcount, lowerBound, upperBound, te.Text );
										// Constants are matched by lower bound; a second constant
										// for the same value is reported and not created.
										ICompuScaleConstantContents csc = cs.GetCompuInternalToPhysScale( null, lowerBound );
										if ( csc != null )
										{
											VConsole.WriteWarning( "Signal {0} already has a constant '{1}' for its value '{2:D}'", signalName, csc.Desc[""], lowerBound );
											VConsole.AppndWarning( "Cannot create CompuConst {0} for constant '{1}'", ccName, te.Text );
										}
										else cs.CreateCompuInternalToPhysScale( "", "", te.Text, null, lowerBound, upperBound, ccName );
									}
								}

								// DataConstr
								IDataConstr dc = null;
								// TEXTTABLE is chosen for identity scaling of a range starting at
								// 0 whose value count Max+1 is below twice the constant count (Max
								// 3 with 3 constants: 4 < 6), or for Max 1 with at least one
								// constant. Such a signal gets neither data constraint nor linear
								// scale.
								if ( ( cs != null ) && ( ( ( offset == 0 ) && ( factor == 1 ) && ( signal.Min == 0 ) && ( signal.Max + 1 < 2 * cs.CompuInternalToPhysScales.Count ) ) || ( ( signal.Max == 1 ) && ( cs.CompuInternalToPhysScales.Count >= 1 ) ) ) )
								{
									// Compu method category => TextTable
									cs.Category = CATEGORY_TEXTTABLE;
								}
								else if ( ( ( offset == 0 ) && ( factor == 1 ) ) && ( arSystemManager.AR41_00043 ) )
								{
									if ( ( cs != null ) && ( cs.CompuInternalToPhysScales.Count > 0 ) )
									{
										cs.Category = CATEGORY_SCALE_LINEAR_AND_TEXTTABLE;
									}

									// Create DataConstr
									string dcName = "DC_" + signalName;
									dc = arSystemManager.CreateDataConstr( PACKAGE_CONSTRAINT, dcName, "", unit );
									// A failed creation ends this signal before its base type.
									if ( dc == null ) continue;

									// Set int limits
									IDataConstrRule dataConstrRule = dc.CreateDataConstrRule( IntervalType.Closed, ( rangeMin >= long.MinValue ) ? (long?)(long)rangeMin : null, ( rangeMax <= long.MaxValue ) ? (long?)(long)rangeMax : null );
									if ( dataConstrRule.InternalConstrsLowerLimit == null )
									{
										// A missing lower limit becomes the bit-width minimum for
										// Unsigned-typed signals up to 64 bits: the arithmetic
										// shift of long.MinValue gives -2^(n-1), e.g. -2^49 for 50
										// bits and long.MinValue for 64. Other types get an
										// infinite interval on AR40 and the text -INF otherwise.
										if ( ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned ) && ( signal.Bitcount <= 64 ) )
										{
											long limit = long.MinValue >> ( 64 - (int)signal.Bitcount );
											dataConstrRule.InternalConstrsLowerLimit = limit;
										}
										else if ( arSystemManager.AR40 )
										{
											dataConstrRule.InternalConstrsLowerLimitIntervalType = IntervalType.Infinite;
										}
										else
										{
											dataConstrRule.InternalConstrsLowerLimitText = LIMIT_VALUE_mINF;
										}
									}
									if ( dataConstrRule.InternalConstrsUpperLimit == null )
									{
										// Shifting all ones right gives 2^(n-1)-1 for signed and
										// 2^n-1 for unsigned signals. It is written as text, which
										// also holds the unsigned 64-bit maximum
										// 18446744073709551615 that a long cannot.
										if ( ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned ) && ( signal.Bitcount <= 64 ) )
										{
											ulong limit = ( (ulong)( signal.IsSigned ? long.MaxValue : -1L ) ) >> ( 64 - (int)signal.Bitcount );
											dataConstrRule.InternalConstrsUpperLimitText = limit.ToString( );
										}
										else if ( arSystemManager.AR40 )
										{
											dataConstrRule.InternalConstrsUpperLimitIntervalType = IntervalType.Infinite;
										}
										else
										{
											dataConstrRule.InternalConstrsUpperLimitText = LIMIT_VALUE_INF;
										}
									}
									if ( dataConstrRule == null ) continue;
								}
								else
								{
									// CompuMethod
									if ( cs == null )
									{
										// Every remaining case gets a compu method with one scale,
										// created here if the textual branch made none: LINEAR
										// without constants, SCALE_LINEAR_AND_TEXTTABLE with them.
										// A failed creation ends the signal.
										cs = arSystemManager.CreateCompuMethod( PACKAGE_SEMANTICS, csName, "", unit );
									}
									if ( cs == null ) continue;
									cs.Category = ( cs.CompuInternalToPhysScales.Count == 0 ) ? CATEGORY_LINEAR : CATEGORY_SCALE_LINEAR_AND_TEXTTABLE;

									// CompuScaleLinear
									ICompuScale csl;
									// The scale is physical = offset + factor * raw, given as
									// numerator {offset, factor} over denominator {1}; identity
									// scaling instead gets a plain scale labelled RANGE over the
									// raw range.
									if ( ( offset != 0 ) || ( factor != 1 ) )
									{
										csl = cs.CreateCompuInternalToPhysScale( "", "", "", null, ( rangeMin >= long.MinValue ) ? (long?)(long)rangeMin : null, ( rangeMax <= long.MaxValue ) ? (long?)(long)rangeMax : null, new double[] { offset, factor }, new double[] { 1 } );
									}
									else
									{
										csl = cs.CreateCompuInternalToPhysScale( "RANGE", "", "", null, ( rangeMin >= long.MinValue ) ? (long?)(long)rangeMin : null, ( rangeMax <= long.MaxValue ) ? (long?)(long)rangeMax : null );
									}
									if ( csl == null ) continue;

									// LowerLimit
									if ( csl.LowerLimit == null )
									{
										// Null limits are filled as for the data constraint above,
										// except that the bit-width minimum is written as text
										// here.
										if ( ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned ) && ( signal.Bitcount <= 64 ) )
										{
											long limit = long.MinValue >> ( 64 - (int)signal.Bitcount );
											csl.LowerLimitText = limit.ToString( );
										}
										else if ( arSystemManager.AR40 )
										{
											csl.LowerLimitIntervalType = IntervalType.Infinite;
										}
										else
										{
											csl.LowerLimitText = LIMIT_VALUE_mINF;
										}
									}

									// UpperLimit
									if ( csl.UpperLimit == null )
									{
										if ( ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned ) && ( signal.Bitcount <= 64 ) )
										{
											ulong limit = ( (ulong)( signal.IsSigned ? long.MaxValue : -1L ) ) >> ( 64 - (int)signal.Bitcount );
											csl.UpperLimitText = limit.ToString( );
										}
										else if ( arSystemManager.AR40 )
										{
											csl.UpperLimitIntervalType = IntervalType.Infinite;
										}
										else
										{
											csl.UpperLimitText = LIMIT_VALUE_INF;
										}
									}
								}

								// The range note gathered from the constants is attached once the
								// compu method is final.
								if ( ( cs != null ) && ( constWarning != "" ) )
								{
									cs.AddDesc( "", constWarning );
								}

								// DataType
								string baseTypeName = "";
								long? bitSize = null;
								BaseTypeEncoding? baseTypeEncoding = null;
								// Dynamic-length, PNC opaque and unsigned signals above 32 bits
								// become byte arrays named by byte count and padded to whole
								// bytes, e.g. 20 bits give uint8_3_iso_8859_1 with 24 bits.
								// Integers take the smallest of 8, 16 or 32 bits, one bit is
								// boolean, Float is float32 and anything else reaching here
								// float64. getBaseTypeName repeats this naming.
								if ( ( dynamicLengthSignals.Contains( signal ) ) || ( pncOpaqueSignals.Contains( signal ) ) )
								{
									baseTypeName = "uint8_" + ( ( signal.Bitcount + 7 ) / 8 ).ToString( ) + "_iso_8859_1";
									bitSize = (long)( ( signal.Bitcount + 7 ) & ~7 );
									baseTypeEncoding = BaseTypeEncoding.ISO_8859_1;
								}
								else if ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned )
								{
									if ( signal.Bitcount == 1 )
									{
										baseTypeName = "boolean";
										bitSize = null;
										baseTypeEncoding = BaseTypeEncoding.Boolean;
									}
									else if ( signal.Bitcount <= 8 )
									{
										baseTypeName = signal.IsSigned ? "sint8" : "uint8";
										bitSize = 8;
										baseTypeEncoding = signal.IsSigned ? BaseTypeEncoding.TwoC : BaseTypeEncoding.None;
									}
									else if ( signal.Bitcount <= 16 )
									{
										baseTypeName = signal.IsSigned ? "sint16" : "uint16";
										bitSize = 16;
										baseTypeEncoding = signal.IsSigned ? BaseTypeEncoding.TwoC : BaseTypeEncoding.None;
									}
									else if ( signal.Bitcount <= 32 )
									{
										baseTypeName = signal.IsSigned ? "sint32" : "uint32";
										bitSize = 32;
										baseTypeEncoding = signal.IsSigned ? BaseTypeEncoding.TwoC : BaseTypeEncoding.None;
									}
									else
									{
										baseTypeName = "uint8_" + ( ( signal.Bitcount + 7 ) / 8 ).ToString( ) + "_iso_8859_1";
										bitSize = (long)( ( signal.Bitcount + 7 ) & ~7 );
										baseTypeEncoding = BaseTypeEncoding.ISO_8859_1;
									}
								}
								else if ( signal.ValueType == Vector.COMdbLib.RuntimeValueType.Float )
								{
									baseTypeName = "float32";
									bitSize = 32;
									baseTypeEncoding = BaseTypeEncoding.IEEE754;
								}
								else
								{
									baseTypeName = "float64";
									bitSize = 64;
									baseTypeEncoding = BaseTypeEncoding.IEEE754;
								}
								// Base types are shared by name, so each is created only the first
								// time its name is met.
								ISwBaseType bt = arSystemManager.GetSwBaseType( baseTypeName );
								if ( bt == null )
								{
									bt = arSystemManager.CreateSwBaseType( PACKAGE_DATATYPE, baseTypeName, "", bitSize, null, baseTypeEncoding );
									if ( bt != null ) bt.Category = "FIXED_LENGTH";
								}
							}
						}
					}
				}
			}

			// Check for identical compu methods
			foreach ( Vector.COMdbLib.IFrameOrPDU db in dbNetwork.FrameOrPDUs )
			{
				// Second pass over the same frames with the same filters: any signal that still
				// has no CM_ compu method, such as one whose first pass ended at an unhandled
				// value type or a failed creation, gets an IDENTICAL one without a unit.
				if ( ( isSignalMessage( db ) ) || ( isNmUserDataMessage( db ) ) )
				{
					frameName = getFrameName( db );

					// Dynamic length signals
					if ( isDynamicLengthPdu( db ) )
					{
						finalSignal = getFinalSignal( db );
						if ( finalSignal == null )
						{
							VConsole.WriteWarning( "Dynamic length message {0} does not end with a multi byte signal", frameName );
						}
						else if ( !dynamicLengthSignals.Contains( finalSignal.Signal ) )
						{
							dynamicLengthSignals.Add( finalSignal.Signal );
						}
					}

					foreach ( IMappedSignal mp in db.MappedSignals )
					{
						Vector.COMdbLib.ISignal signal = mp.Signal;
						if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( db, getStartPosition( mp ) ) ) )
						{
							signalName = getSignalName( db, signal );
							string csName = "CM_" + signalName;

							// CompuMethods from signal derivation
							if ( arSystemManager.GetCompuMethod( csName ) == null )
							{
								string unitName = signal.GetHeuristicalUnit( );
								makeValidUnitName( unitName );
								IUnit unit = null;
								ICompuMethod cs = arSystemManager.CreateCompuMethod( PACKAGE_SEMANTICS, csName, "", unit );
								if ( cs != null ) cs.Category = CATEGORY_IDENTICAL;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This function creates all system signals.
		/// </summary>
		public virtual void CreateSystemSignals( string clName, Vector.COMdbLib.IDBNetwork dbNetwork, ISystemManager xtSystemManager, SystemManager arSystemManager )
		{
			// Runs four phases: system signals and groups from the database, extension signal
			// groups from xtSystemManager, safety PDU signal groups with optional gap signals, and
			// internal signal groups from getGroupSignals. The last three record their layouts in
			// extendedSignalGroupData by frame name. It relies on the tables CreateDataTypes
			// filled and, when AR41_00043 is set, on the compu methods and data constraints it
			// created.
			string signalName;

			// Create System Signals and System Signal Groups
			foreach ( Vector.COMdbLib.IFrameOrPDU db in dbNetwork.FrameOrPDUs )
			{
				if ( ( isSignalMessage( db ) ) || ( isNmUserDataMessage( db ) ) )
				{
					foreach ( IMappedSignal mp in db.MappedSignals )
					{
						Vector.COMdbLib.ISignal signal = mp.Signal;
						if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( db, getStartPosition( mp ) ) ) )
						{
							// When another database signal resolves to an existing system signal
							// name, the DynamicLength flag is cleared unless that signal is
							// dynamic too.
							string siName = getSystemSignalName( db, signal );
							ISystemSignal si = arSystemManager.GetSystemSignal( siName );
							if ( si != null )
							{
								// Check for Dynamic length signals
								if ( !dynamicLengthSignals.Contains( signal ) )
								{
									si.DynamicLength = false;
								}
							}
							else
							{
								signalName = getSignalName( db, signal );
								string csName = "CM_" + signalName;
								string dcName = "DC_" + signalName;
								// Compu method, data constraint and unit are attached only when
								// AR41_00043 is set; the unit comes from the compu method, else
								// from the data constraint.
								ICompuMethod cs = ( arSystemManager.AR41_00043 ) ? arSystemManager.GetCompuMethod( csName ) : null;
								IDataConstr dc = ( arSystemManager.AR41_00043 ) ? arSystemManager.GetDataConstr( dcName ) : null;
								IUnit unit = ( cs != null ) ? cs.Unit : null;
								if ( unit == null ) unit = ( dc != null ) ? dc.Unit : null;

								// Create system signal
								si = arSystemManager.CreateSystemSignal( PACKAGE_SYSTEMSIGNAL, siName, signal.Comment, dynamicLengthSignals.Contains( signal ), cs, dc, unit );
							}
						}
					}

					// Database signal groups become SG_-prefixed system signal groups.
					foreach ( IMappedSignalGroup mg in db.MappedSignalGroups )
					{
						Vector.COMdbLib.ISignalGroup signalGroup = mg.SignalGroup;
						if ( signalGroup != null  )
						{
							string sgName = getSystemSignalGroupName( signalGroup );
							ISystemSignalGroup sg = arSystemManager.GetSystemSignalGroup( sgName );
							// A group already made for another frame is only checked: a different
							// signal count, or a member that resolves to a system signal outside
							// the group, is reported and nothing changes.
							if ( sg != null )
							{
								if ( (long)signalGroup.MappedGroupSignals.Count != sg.SystemSignals.Count )
								{
									VConsole.WriteError( "Signal group {0} with {1:D} signals is different from existing signal group with {2:D} signals", sgName, signalGroup.MappedGroupSignals.Count, sg.SystemSignals.Count );
								}
								else
								{
									foreach ( Vector.COMdbLib.IMappedGroupSignal gs in signalGroup.MappedGroupSignals )
									{
										Vector.COMdbLib.ISignal signal = gs.Signal;
										if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) )
										{
											string siName = getSystemSignalName( db, signal );
											ISystemSignal si = arSystemManager.GetSystemSignal( siName );
											if ( si != null )
											{
												if ( !sg.ContainsSystemSignal( si ) )
												{
													VConsole.WriteError( "Signal group signal {0}.{1} is not contained in existing signal group", sgName, siName );
												}
											}
										}
									}
								}
							}
							else
							{
								// A new group gets every non-update member that already exists as
								// a system signal; members that do not resolve are left out
								// without a message.
								sg = arSystemManager.CreateSystemSignalGroup( PACKAGE_SYSTEMSIGNAL, sgName, signalGroup.Comment );
								if ( sg != null )
								{
									foreach ( Vector.COMdbLib.IMappedGroupSignal gs in signalGroup.MappedGroupSignals )
									{
										Vector.COMdbLib.ISignal signal = gs.Signal;
										if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) )
										{
											string siName = getSystemSignalName( db, signal );
											ISystemSignal si = arSystemManager.GetSystemSignal( siName );
											if ( si != null )
											{
												addSystemSignal( sg, si );
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Create extension signal groups
			if ( xtSystemManager.SystemSignalGroups.Count != 0 )
			{
				// dict maps each system signal name to the first extension group that claims it,
				// and decides below which signals of each frame belong to which group.
				SortedDictionary<string, ISystemSignalGroup> dict = new SortedDictionary<string, ISystemSignalGroup>( );
				foreach ( DbExtension.ISystemSignalGroup g in xtSystemManager.SystemSignalGroups )
				{
					// There must be some unknown types of signals
					if ( g.SystemSignals.Count != 0 )
					{
						// Create extended signal group as safety signal group, if not exist (all signals are unknown)
						bool allUnknown = true;
						// A group is built only if at least one member already exists as a system
						// signal.
						foreach ( DbExtension.ISystemSignal si in g.SystemSignals )
						{
							string siName = si.ShortName;
							if ( arSystemManager.GetSystemSignal( siName ) != null )
							{
								allUnknown = false;
								break;
							}
						}
						if ( !allUnknown )
						{
							string sgName = getSignalGroupName( g.ShortName );
							ISystemSignalGroup sg = arSystemManager.GetSystemSignalGroup( sgName );
							if ( sg != null )
							{
								// An existing group is reused only if its description marks it as
								// an extension group; otherwise its signals stay out of dict.
								if ( sg.Desc.ContainsKey( "" ) && ( sg.Desc[""] == DESC_EXTENSION_SIGNAL_GROUP ) )
								{
									foreach ( ISystemSignal s in sg.SystemSignals )
									{
										if ( !dict.ContainsKey( s.ShortName ) )
										{
											dict.Add( s.ShortName, sg );
										}
									}
								}
							}
							else
							{
								sg = arSystemManager.CreateSystemSignalGroup( PACKAGE_SYSTEMSIGNAL, sgName, DESC_EXTENSION_SIGNAL_GROUP );
								if ( sg != null )
								{
									foreach ( DbExtension.ISystemSignal s in g.SystemSignals )
									{
										string siName = s.ShortName;
										ISystemSignal si = arSystemManager.GetSystemSignal( siName );
										// Missing members are reported and skipped, so the group
										// can hold fewer signals than the extension lists.
										if ( si == null )
										{
											VConsole.WriteError( "Signal {0} not found", siName );
											VConsole.AppndError( "Cannot add signal to extension signal group {0}", sgName );
											continue;
										}
										addSystemSignal( sg, si );
										if ( !dict.ContainsKey( siName ) )
										{
											dict.Add( siName, sg );
										}
									}
								}
							}
						}
					}
				}
				foreach ( Vector.COMdbLib.IFrameOrPDU db in dbNetwork.FrameOrPDUs )
				{
					if ( ( isSignalMessage( db ) ) || ( isNmUserDataMessage( db ) ) )
					{
						string frameName = getFrameName( db );
						// Per frame, dictSGD gathers for each extension group the start bit and
						// byte order of its lowest-placed signal and each member's position. All
						// members must share one multiplexor value; on a mismatch the entry is set
						// to null and the group is dropped for this frame.
						SortedDictionary<string, SignalGroupData> dictSGD = new SortedDictionary<string, SignalGroupData>( );
						foreach ( IMappedSignal mp in db.MappedSignals )
						{
							Vector.COMdbLib.ISignal signal = mp.Signal;
							if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( db, getStartPosition( mp ) ) ) )
							{
								string siName = getSystemSignalName( db, signal );
								if ( dict.ContainsKey( siName ) )
								{
									long? selectorFieldCode = getUniqueMultiplexorValue( mp );
									ISystemSignalGroup sg = dict[siName];
									if ( !dictSGD.ContainsKey( sg.ShortName ) )
									{
										dictSGD.Add( sg.ShortName, new SignalGroupData( ) );
										dictSGD[sg.ShortName].SignalGroup = sg;
										dictSGD[sg.ShortName].SelectorFieldCode = selectorFieldCode;
										dictSGD[sg.ShortName].StartPosition = getStartPosition( mp );
										dictSGD[sg.ShortName].ByteOrder = getByteOrder( mp );
									}
									else
									{
										// A group already dropped for this frame ignores its
										// remaining signals.
										if ( dictSGD[sg.ShortName] == null ) continue;
										if ( dictSGD[sg.ShortName].StartPosition > getStartPosition( mp ) )
										{
											dictSGD[sg.ShortName].StartPosition = getStartPosition( mp );
											dictSGD[sg.ShortName].ByteOrder = getByteOrder( mp );
										}
									}
									dictSGD[sg.ShortName].Signals.Add( siName, new KeyValuePair<long, ByteOrder>( getStartPosition( mp ), getByteOrder( mp ) ) );
									if ( dictSGD[sg.ShortName].SelectorFieldCode != selectorFieldCode )
									{
										VConsole.WriteError( "Message {0} has different multiplexor values for extension signal group {1}", frameName, sg.ShortName );
										dictSGD[sg.ShortName] = null;
									}
								}
							}
						}
						// A layout goes to extendedSignalGroupData only when the frame carries as
						// many of the group's signals as the group holds.
						foreach ( KeyValuePair<string, SignalGroupData> p in dictSGD )
						{
							if ( p.Value != null )
							{
								if ( p.Value.Signals.Count != p.Value.SignalGroup.SystemSignals.Count )
								{
									VConsole.WriteError( "Message {0} contains only {1:D} of {2:D} signals of extension signal group {3}", frameName, p.Value.Signals.Count, p.Value.SignalGroup.SystemSignals.Count, p.Key );
								}
								else
								{
									if ( !extendedSignalGroupData.ContainsKey( frameName ) )
									{
										extendedSignalGroupData.Add( frameName, new List<SignalGroupData>( ) );
									}
									extendedSignalGroupData[frameName].Add( p.Value );
								}
							}
						}
					}
				}
			}

			// Safety Pdu: Create Safety signal groups / Assign Safety Pdu signals
			if ( true )
			{
				// dict maps PDU names to frames: an unmultiplexed frame under its own name, a
				// frame with one multiplexor once per distinct selector under the frame name plus
				// getMultiplexorSuffix, e.g. Msg_Mx0A for value 10. Signals outside multiplexing
				// give the bare suffix Msg_Mx. Frames with two or more multiplexor signals are
				// left out.
				SortedDictionary<string, Vector.COMdbLib.IFrameOrPDU> dict = new SortedDictionary<string, Vector.COMdbLib.IFrameOrPDU>( );
				foreach ( Vector.COMdbLib.IFrameOrPDU db in dbNetwork.FrameOrPDUs )
				{
					if ( ( isSignalMessage( db ) ) || ( isNmUserDataMessage( db ) ) )
					{
						string frameName = getFrameName( db );
						if ( db.MultiplexorSignals.Count == 0 )
						{
							// Add Single/static message
							if ( !dict.ContainsKey( frameName ) )
							{
								dict.Add( frameName, db );
							}
						}
						else if ( db.MultiplexorSignals.Count == 1 )
						{
							// Add Multiplexor message data
							IMappedSignal ms = db.MultiplexorSignals[0];
							Vector.COMdbLib.ISignal ss = ms.Signal;
							if ( ss != null )
							{
								foreach ( IMappedSignal mp in db.MappedSignals )
								{
									if ( !mp.IsMultiplexor )
									{
										Vector.COMdbLib.ISignal signal = mp.Signal;
										if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( db, getStartPosition( mp ) ) ) && ( hasUniqueMultiplexorValue( mp ) ) )
										{
											long? selectorFieldCode = getUniqueMultiplexorValue( mp );
											string name = frameName + getMultiplexorSuffix( ss, selectorFieldCode );
											if ( !dict.ContainsKey( name ) )
											{
												dict.Add( name, db );
											}
										}
									}
								}
							}
						}
					}
				}

				// Is Safety PDU defined with Gateway SafetyEndtoEndCrc in XtSystemDesc?
				SortedDictionary<string, bool> dictSafetyPdu = new SortedDictionary<string, bool>( );
				foreach ( ISafetyPdu sp in xtSystemManager.SafetyPdus )
				{
					ISignalIPdu dp = sp.SignalIPdu;
					if ( ( dp != null ) && ( dict.ContainsKey( dp.ShortName ) ) )
					{
						Vector.COMdbLib.IFrameOrPDU db = dict[dp.ShortName];
						string frameName = getFrameName( db );
						if ( db.MappedSignalGroups.Count > 0 )
						{
							VConsole.WriteWarning( "Message {0} with {1:D} signal groups cannot become safety pdu", frameName, db.MappedSignalGroups.Count );
						}
						else if ( ( db.MultiplexorSignals.Count == 1 ) && ( sp.CreatePduGapSignals ) )
						{
							// no pdu gaps for multiplexed messages
							long? startup = getUniqueMultiplexorValue( dp.ShortName );
							if ( startup != null )
							{
								VConsole.WriteWarning( "Multiplexed message {0}(0x{1:X2}) cannot be filled with gap signals", frameName, startup.Value );
							}
							else
							{
								VConsole.WriteWarning( "Multiplexed message {0}(-) cannot be filled with gap signals", frameName );
							}
						}
						else if ( !dictSafetyPdu.ContainsKey( dp.ShortName ) )
						{
							dictSafetyPdu.Add( dp.ShortName, sp.CreatePduGapSignals );
						}
					}
				}
				// Remaining PDUs without signal groups become safety PDUs when isSafetyPdu says
				// so: unmultiplexed ones with gap signals, multiplexed ones without. The base
				// isSafetyPdu returns false.
				foreach ( KeyValuePair<string, Vector.COMdbLib.IFrameOrPDU> p in dict )
				{
					if ( !dictSafetyPdu.ContainsKey( p.Key ) )
					{
						if ( p.Value.MappedSignalGroups.Count <= 0 )
						{
							if ( p.Value.MultiplexorSignals.Count == 0 )
							{
								if ( isSafetyPdu( p.Value, null ) )
								{
									dictSafetyPdu.Add( p.Key, true );
								}
							}
							else if ( p.Value.MultiplexorSignals.Count == 1 )
							{
								if ( isSafetyPdu( p.Value, getUniqueMultiplexorValue( p.Key ) ) )
								{
									dictSafetyPdu.Add( p.Key, false );
								}
							}
						}
					}
				}

				// Check Message Timing Info
				bool pduTimingsDefined = ( xtSystemManager.IPduTimings.Count > 0 );

				// Add Safety Signals
				foreach ( KeyValuePair<string, bool> sp in dictSafetyPdu )
				{
					string ipName = sp.Key;
					if ( dict.ContainsKey( ipName ) )
					{
						Vector.COMdbLib.IFrameOrPDU db = dict[ipName];
						if ( ( db.MultiplexorSignals.Count != 1 ) || ( !sp.Value ) )
						{
							string frameName = getFrameName( db );
							// The selector comes back out of the PDU name; it is null for
							// unmultiplexed frames and for the bare _Mx part, so only signals with
							// exactly that selector join.
							long? selectorFieldCode = ( db.MultiplexorSignals.Count == 1 ) ? getUniqueMultiplexorValue( ipName ) : null;
							bool createSg = false;
							// The group is named SG_ plus the PDU name; an existing one must match
							// as isCompatibleSystemSignalGroup checks, otherwise the PDU is
							// skipped with an error.
							string sgName = "SG_" + ipName;
							ISystemSignalGroup sg = arSystemManager.GetSystemSignalGroup( sgName );
							if ( sg != null )
							{
								if ( !isCompatibleSystemSignalGroup( db, selectorFieldCode, sg, arSystemManager ) )
								{
									VConsole.WriteError( "Message {0} is incompatible to existing safety signal group {1}", frameName, sgName );
									continue;
								}
							}
							else
							{
								// Otherwise a compatible group reached through a signal's current
								// groups is reused and ipName becomes that group's name without
								// SG_, which then names the PDU for the timing check. Only a newly
								// created group gets signals added, via createSg.
								sg = getCompatibleSystemSignalGroup( db, selectorFieldCode, arSystemManager );
								if ( sg != null ) ipName = sg.ShortName.Substring( 3 );
								else
								{
									sg = arSystemManager.CreateSystemSignalGroup( PACKAGE_SYSTEMSIGNAL, sgName, DESC_PDU_SIGNAL_GROUP );
									if ( sg == null ) continue;
									createSg = true;
								}
							}
							// sgd tracks the lowest start bit and its byte order across the member
							// signals; signals without a system signal are ignored.
							SignalGroupData sgd = null;
							foreach ( IMappedSignal mp in db.MappedSignals )
							{
								if ( !mp.IsMultiplexor )
								{
									Vector.COMdbLib.ISignal signal = mp.Signal;
									if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( db, getStartPosition( mp ) ) ) )
									{
										long? startup = getUniqueMultiplexorValue( mp );
										if ( startup == selectorFieldCode )
										{
											string siName = getSystemSignalName( db, signal );
											ISystemSignal si = arSystemManager.GetSystemSignal( siName );
											if ( si != null )
											{
												if ( createSg )
												{
													addSystemSignal( sg, si );
												}
												if ( sgd == null )
												{
													sgd = new SignalGroupData( );
													sgd.SignalGroup = sg;
													sgd.IsSafetyGroup = true;
													sgd.SelectorFieldCode = selectorFieldCode;
													sgd.StartPosition = getStartPosition( mp );
													sgd.ByteOrder = getByteOrder( mp );
												}
												else if ( sgd.StartPosition > getStartPosition( mp ) )
												{
													sgd.StartPosition = getStartPosition( mp );
													sgd.ByteOrder = getByteOrder( mp );
												}
												sgd.Signals.Add( siName, new KeyValuePair<long, ByteOrder>( getStartPosition( mp ), getByteOrder( mp ) ) );
											}
										}
									}
								}
							}
							// Gap signals are created for the whole frame when requested, and the
							// timing hook runs unless the extension routes this PDU through a
							// gateway on this cluster.
							if ( sgd != null )
							{
								if ( sp.Value )
								{
									createPduGapSignals( db, sgd, createSg, arSystemManager );
								}
								if ( !extendedSignalGroupData.ContainsKey( frameName ) )
								{
									extendedSignalGroupData.Add( frameName, new List<SignalGroupData>( ) );
								}
								extendedSignalGroupData[frameName].Add( sgd );

								// Update safety pdu timing, if necessary
								if ( !xtSystemManager.IsGatewayRoutingCanTxComPdu( clName, ipName ) )
								{
									updateSafetyPduTiming( db, pduTimingsDefined, ipName, xtSystemManager );
								}
							}
						}
					}
				}

				// Create Extension signal groups for internal pdu's containing multiple multiplex messages (from same source ecus)
				foreach ( KeyValuePair<string, Vector.COMdbLib.IFrameOrPDU> p in dict )
				{
					if ( !dictSafetyPdu.ContainsKey( p.Key ) )
					{
						string ipName = p.Key;
						Vector.COMdbLib.IFrameOrPDU db = p.Value;
						string frameName = getFrameName( db );
						long? selectorFieldCode = ( db.MultiplexorSignals.Count == 1 ) ? getUniqueMultiplexorValue( ipName ) : null;
						SortedDictionary<string, SignalGroupData> dictSGD = new SortedDictionary<string, SignalGroupData>( );
						foreach ( IMappedSignal mp in db.MappedSignals )
						{
							Vector.COMdbLib.ISignal signal = mp.Signal;
							if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( db, getStartPosition( mp ) ) ) && ( hasUniqueMultiplexorValue( mp ) ) )
							{
								long? startup = getUniqueMultiplexorValue( mp );
								if ( startup == selectorFieldCode )
								{
									bool contained = false;
									foreach ( IMappedSignalGroup mg in db.MappedSignalGroups )
									{
										if ( mg.SignalGroup == null ) continue;
										foreach ( IMappedGroupSignal gs in mg.SignalGroup.MappedGroupSignals )
										{
											if ( gs.Signal == signal )
											{
												contained = true;
											}
										}
									}
									if ( !contained )
									{
										List<IMappedSignal> siList = getGroupSignals( db, selectorFieldCode, mp );
										if ( siList != null )
										{
											string sgName = getSignalGroupName( signal.Name );
											ISystemSignalGroup sg = arSystemManager.GetSystemSignalGroup( sgName );
											// An existing group must have the same count and
											// contain every resolvable listed signal; otherwise
											// only this signal is skipped.
											if ( sg != null )
											{
												bool incompatible = false;
												if ( siList.Count != sg.SystemSignals.Count )
												{
													VConsole.WriteError( "Signal group {0} with {1:D} signals is different from existing signal group with {2:D} signals", sgName, siList.Count, sg.SystemSignals.Count );
													incompatible = true;
												}
												else
												{
													foreach ( IMappedSignal s in siList )
													{
														Vector.COMdbLib.ISignal si = s.Signal;
														if ( si != null )
														{
															string siName = getSystemSignalName( db, si );
															ISystemSignal si2 = arSystemManager.GetSystemSignal( siName );
															if ( si2 != null )
															{
																if ( !sg.ContainsSystemSignal( si2 ) )
																{
																	VConsole.WriteError( "Signal group signal {0}.{1} is not contained in existing signal group", sgName, siName );
																	incompatible = true;
																}
															}
														}
													}
												}
												if ( incompatible )
												{
													continue;
												}
											}
											else
											{
												sg = arSystemManager.CreateSystemSignalGroup( PACKAGE_SYSTEMSIGNAL, sgName, DESC_INTERNAL_SIGNAL_GROUP );
												if ( sg == null ) continue;
												foreach ( IMappedSignal s in siList )
												{
													Vector.COMdbLib.ISignal si = s.Signal;
													if ( si != null )
													{
														string siName = getSystemSignalName( db, si );
														ISystemSignal si2 = arSystemManager.GetSystemSignal( siName );
														if ( si2 != null )
														{
															addSystemSignal( sg, si2 );
														}
													}
												}
											}

											// Only the first signal yielding a given group name
											// records its layout, with the minimum start bit over
											// the listed signals.
											if ( !dictSGD.ContainsKey( sgName ) )
											{
												dictSGD.Add( sgName, new SignalGroupData( ) );
												dictSGD[sgName].SignalGroup = sg;
												dictSGD[sgName].SelectorFieldCode = selectorFieldCode;
												dictSGD[sgName].StartPosition = getStartPosition( mp );
												dictSGD[sgName].ByteOrder = getByteOrder( mp );
												foreach ( IMappedSignal s in siList )
												{
													Vector.COMdbLib.ISignal si = s.Signal;
													if ( si != null )
													{
														string siName = getSystemSignalName( db, si );
														dictSGD[sgName].Signals.Add( siName, new KeyValuePair<long, ByteOrder>( getStartPosition( s ), getByteOrder( s ) ) );
														if ( dictSGD[sgName].StartPosition > getStartPosition( s ) )
														{
															dictSGD[sgName].StartPosition = getStartPosition( s );
															dictSGD[sgName].ByteOrder = getByteOrder( s );
														}
													}
												}
											}
										}
									}
								}
							}
						}
						foreach ( KeyValuePair<string, SignalGroupData> p2 in dictSGD )
						{
							if ( !extendedSignalGroupData.ContainsKey( frameName ) )
							{
								extendedSignalGroupData.Add( frameName, new List<SignalGroupData>( ) );
							}
							extendedSignalGroupData[frameName].Add( p2.Value );
						}
					}
				}
			}
		}

		/// <summary>
		/// Check for incomplete last signal (as reported by Volcano Generator Tool)
		/// </summary>
		protected Vector.COMdbLib.IMappedSignal getFinalSignal( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU )
		{
			// Returns the first mapped signal whose last bit ends exactly at the frame end, or
			// null. Intel ends are start bit plus length; a Motorola start bit is mirrored within
			// its byte first. Example: an 8-byte frame gives 64, met by an Intel signal at bit 48
			// with 16 bits.
			uint rl = dbFrameOrPDU.Bytecount * 8;
			foreach ( Vector.COMdbLib.IMappedSignal mp in dbFrameOrPDU.MappedSignals )
			{
				Vector.COMdbLib.ISignal signal = mp.Signal;
				if ( signal != null )
				{
					uint sl = ( mp.IsMotorola ) ? ( ( ( mp.Startbit ^ 7 ) + signal.Bitcount ) ) : ( mp.Startbit + signal.Bitcount );
					if ( sl == rl )
					{
						return mp;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Check for pnc opaque signals
		/// </summary>
		private bool isPncOpaqueSignal( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, Vector.COMdbLib.IMappedSignal dbMappedSignal, ISystemManager xtSystemManager )
		{
			// Only NM user data frames can hold PNC opaque signals. The extension is asked with
			// the bit offset (Motorola start bits mirrored within their byte) and length for each
			// sending node's mapped name; one match is enough.
			if ( !isNmUserDataMessage( dbFrameOrPDU ) ) return false;
			long lso = dbMappedSignal.IsMotorola ? ( dbMappedSignal.Startbit ^ 7 ) : ( dbMappedSignal.Startbit );
			long l = dbMappedSignal.Signal.Bitcount;
			foreach ( Vector.COMdbLib.INode node in dbFrameOrPDU.TxNodes )
			{
				string nodeName = getNodeName( node, xtSystemManager );
				if ( xtSystemManager.IsPncSignal( nodeName, lso, l ) )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Create Pdu gap signals for complete message
		/// </summary>
		private void createPduGapSignals( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, SignalGroupData signalGroupData, bool addSignals, SystemManager arSystemManager )
		{
			// Add signals for safety pdu gaps
			SortedDictionary<long, long> posList = getPduGaps( dbFrameOrPDU, false );
			// Each unused bit run of the frame becomes a gap signal, shared by name across calls,
			// with Intel byte order. It is added to the group only when the group was just
			// created, but it is always recorded in the layout and may lower its start position.
			string signalName = getPduGapSignalName( dbFrameOrPDU );
			foreach ( KeyValuePair<long, long> p in posList )
			{
				ISystemSignal si = getPduGapSignal( signalName, p.Key, p.Value, arSystemManager );
				if ( si != null )
				{
					if ( addSignals )
					{
						addSystemSignal( signalGroupData.SignalGroup, si );
					}
					if ( signalGroupData.StartPosition > p.Key )
					{
						signalGroupData.StartPosition = p.Key;
						signalGroupData.ByteOrder = ByteOrder.MostSignificantByteLast;
					}
					signalGroupData.Signals.Add( si.ShortName, new KeyValuePair<long, ByteOrder>( p.Key, ByteOrder.MostSignificantByteLast ) );
				}
			}
		}

		/// <summary>
		/// Get positions/length of unused data area of a message
		/// </summary>
		private SortedDictionary<long, long> getPduGaps( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, bool inverse )
		{
			// Marks the bits every signal occupies in a per-byte bitmap, then lists runs of unused
			// bits (used bits when inverse is set) as start bit to length, cut every 32 bits. A
			// 2-byte frame with an Intel signal on bits 0-3 gives {4:12}; an empty 10-byte frame
			// gives {0:32, 32:32, 64:16}.
			long rl = getLength( dbFrameOrPDU );

			// Process all signals
			byte[] bytes = new byte[rl];
			for ( int i = 0; i < rl; i++ ) bytes[i] = 0x00;
			foreach ( Vector.COMdbLib.IMappedSignal mp in dbFrameOrPDU.MappedSignals )
			{
				// Set usage bits for all bytes in signal
				Vector.COMdbLib.ISignal signal = mp.Signal;
				if ( signal != null )
				{
					// Bitposition
					long position = getStartPosition( mp );
					// Walks bitcount bits from the start position. Intel moves up one bit;
					// Motorola moves down within a byte and then to the top bit of the next byte,
					// so bit 0 continues at bit 15. Bits beyond the frame are not marked.
					for ( int i = 0; i < signal.Bitcount; i++ )
					{
						int by = (int)( position / 8 );
						byte bi = (byte)( 1 << (int)( position % 8 ) );
						if ( by < rl )
						{
							bytes[by] |= bi;
							if ( mp.IsMotorola ) position = ( ( position ^ 7 ) + 1 ) ^ 7;
							else position++;
						}
					}
				}
			}

			// Collect all empty byte segments
			SortedDictionary<long, long> pl = new SortedDictionary<long, long>( );
			long p = -1;
			// p is the first bit of the open run, or -1 when no run is open.
			for ( int i = 0; i < 8 * rl; i++ )
			{
				int bp = ( i / 8 );
				byte bi = (byte)( 1 << ( i % 8 ) );

				// Bit activated
				if ( p == -1 )
				{
					// With inverse set the roles swap and runs of used bits are listed;
					// createPduGapSignals asks for unused ones.
					if ( ( !inverse ) && ( ( bytes[bp] & bi ) == 0 ) )
					{
						p = i;
						continue;
					}
					if ( ( inverse ) && ( ( bytes[bp] & bi ) != 0 ) )
					{
						p = i;
						continue;
					}
				}

				// Close gap, if any
				if ( p != -1 )
				{
					// close gap, if all position are empty, else
					if ( ( ( !inverse ) && ( ( bytes[bp] & bi ) == 0 ) ) || ( ( inverse ) && ( ( bytes[bp] & bi ) != 0 ) ) )
					{
						// close gap, if 32 bits have been processed, else just continue
						if ( i - p == 32 )
						{
							// A run reaching 32 bits is closed and a new one starts at the current
							// bit, so no listed run exceeds 32 bits.
							pl.Add( p, i - p );
							p = i;
						}
						continue;
					}
					// close gap, if any position is already used
					if ( ( ( !inverse ) && ( ( bytes[bp] & bi ) != 0 ) ) || ( ( inverse ) && ( ( bytes[bp] & bi ) == 0 ) ) )
					{
						// close gap, any sequence of empty positions has been processed
						pl.Add( p, i - p );
						p = -1;
					}
				}
			}

			// Close last gap, if any
			if ( p != -1 )
			{
				// A run still open at the end lasts to the frame's last bit.
				pl.Add( p, 8 * rl - p );
			}

			return pl;
		}

		/// <summary>
		/// Create system signal name for gap signals
		/// </summary>
		protected virtual string getPduGapSignalName( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU )
		{
			// Gap signals are named after the frame unless a subclass overrides this.
			return getFrameName( dbFrameOrPDU );
		}

		/// <summary>
		/// Get gap signal implementation name for a specific position and length
		/// </summary>
		private ISystemSignal getPduGapSignal( string ipName, long position, long length, SystemManager arSystemManager )
		{
			// Create signal name
			string ps = "0x" + position.ToString( "X2" );
			// Names are ipName_0xPP_0xLL with at least two hex digits, so a 12-bit gap at bit 4 of
			// Msg is Msg_0x04_0x0C; an existing signal of that name is reused. The base type
			// matches getPduGapSignalBaseTypeName: 1 bit boolean, up to 8 uint8, up to 16 uint16,
			// else uint32.
			string pl = "0x" + length.ToString( "X2" );
			string siName = ipName + "_" + ps + "_" + pl;

			// System signal already exists
			ISystemSignal si = arSystemManager.GetSystemSignal( siName );
			if ( si != null ) return si;

			// Determine name of gap signal data type
			string baseTypeName = "";
			long? bitSize = null;
			BaseTypeEncoding? baseTypeEncoding = BaseTypeEncoding.None;
			if ( length == 1 )
			{
				baseTypeName = "boolean";
				baseTypeEncoding = BaseTypeEncoding.Boolean;
			}
			else if ( length <= 8 )
			{
				baseTypeName = "uint8";
				bitSize = 8;
			}
			else if ( length <= 16 )
			{
				baseTypeName = "uint16";
				bitSize = 16;
			}
			else
			{
				baseTypeName = "uint32";
				bitSize = 32;
			}
			ISwBaseType bt = arSystemManager.GetSwBaseType( baseTypeName );
			if ( bt == null )
			{
				bt = arSystemManager.CreateSwBaseType( PACKAGE_DATATYPE, baseTypeName, "", bitSize, null, baseTypeEncoding );
				if ( bt == null ) return null;
				bt.Category = "FIXED_LENGTH";
			}

			// Create PDU gap system signal
			si = arSystemManager.CreateSystemSignal( PACKAGE_SYSTEMSIGNAL, siName, "", false, null, null, null );
			if ( si == null ) return null;
			// The flag lets isCompatibleSystemSignalGroup leave gap members out of its comparison.
			si.IsPduGapSignal = true;
			return si;
		}

		/// <summary>
		/// Derive PDU gap length from system signal name
		/// </summary>
		protected long? getPduGapSignalLength( string siName )
		{
			// Reads the length back from the last two hex characters of a gap signal name, so
			// Msg_0x04_0x0C gives 12; gaps span at most 32 bits, so the length part always has two
			// digits. Shorter names or non-hex endings give null.
			if ( siName.Length < 2 ) return null;
			long l;
			if ( !long.TryParse( siName.Substring( siName.Length - 2 ), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out l ) ) return null;
			return l;
		}

		/// <summary>
		/// Determine initial value of pdu gap, depending on length
		/// </summary>
		protected virtual long? getPduGapInitValue( long length )
		{
			// Gap signals have no initial value unless a subclass overrides this.
			return null;
		}

		/// <summary>
		/// Determine data type name of PDU gap, depending on length
		/// </summary>
		protected string getPduGapSignalBaseTypeName( long length )
		{
			// Gives the same type names that getPduGapSignal creates for a length.
			if ( length == 1 ) return "boolean";
			else if ( length <= 8 ) return "uint8";
			else if ( length <= 16 ) return "uint16";
			else return "uint32";
		}

		/// <summary>
		/// Add system signal to signal group
		/// </summary>
		protected void addSystemSignal( ISystemSignalGroup arSystemSignalGroup, ISystemSignal arSystemSignal )
		{
			// A signal may end up in several groups; the warning names only its first group, and
			// the signal is added regardless.
			if ( arSystemSignal.SystemSignalGroups.Count > 0 )
			{
				VConsole.WriteWarning( "Signal group signal {0}.{1} is added to other signal group {2}", arSystemSignal.SystemSignalGroups[0].ShortName, arSystemSignal.ShortName, arSystemSignalGroup.ShortName );
			}
			arSystemSignalGroup.AddSystemSignal( arSystemSignal );
		}

		/// <summary>
		/// Check compatibility
		/// </summary>
		private bool isCompatibleSystemSignalGroup( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode, ISystemSignalGroup arSystemSignalGroup, SystemManager arSystemManager )
		{
			// Collect all matching signals
			List<ISystemSignal> sis = new List<ISystemSignal>( );
			// A group matches when every eligible signal with the selector that has a system
			// signal lies in the group, and every member other than gap signals is among them.
			// Eligible signals without a system signal are ignored.
			foreach ( IMappedSignal mp in dbFrameOrPDU.MappedSignals )
			{
				Vector.COMdbLib.ISignal signal = mp.Signal;
				if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( dbFrameOrPDU, getStartPosition( mp ) ) ) )
				{
					long? startup = getUniqueMultiplexorValue( mp );
					if ( startup == selectorFieldCode )
					{
						string siName = getSystemSignalName( dbFrameOrPDU, signal );
						ISystemSignal si = arSystemManager.GetSystemSignal( siName );
						if ( si != null )
						{
							if ( !si.ContainsSystemSignalGroup( arSystemSignalGroup ) ) return false;
							sis.Add( si );
						}
					}
				}
			}

			// Check, if all signal group signals have been processed
			foreach ( ISystemSignal si in arSystemSignalGroup.SystemSignals )
			{
				if ( !si.IsPduGapSignal )
				{
					if ( !sis.Contains( si ) ) return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Get compatible signal group, if any
		/// </summary>
		private ISystemSignalGroup getCompatibleSystemSignalGroup( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode, SystemManager arSystemManager )
		{
			// Find AR system signal for checking, if there is a system signal group
			ISystemSignal aSi = null;
			// Takes the first eligible signal with the selector that exists as a system signal and
			// tries each of its groups in order; null when no such signal exists or no group
			// matches.
			foreach ( IMappedSignal mp in dbFrameOrPDU.MappedSignals )
			{
				Vector.COMdbLib.ISignal signal = mp.Signal;
				if ( ( signal != null ) && ( !isUpdateSignal( signal ) ) && ( !isNmSignal( dbFrameOrPDU, getStartPosition( mp ) ) ) )
				{
					long? startup = getUniqueMultiplexorValue( mp );
					if ( startup == selectorFieldCode )
					{
						string name = getSystemSignalName( dbFrameOrPDU, signal );
						aSi = arSystemManager.GetSystemSignal( name );
						if ( aSi != null )
						{
							break;
						}
					}
				}
			}
			if ( aSi == null )
			{
				return null;
			}

			// Find matching group, if any
			foreach ( ISystemSignalGroup aSg in aSi.SystemSignalGroups )
			{
				if ( isCompatibleSystemSignalGroup( dbFrameOrPDU, selectorFieldCode, aSg, arSystemManager ) )
				{
					return aSg;
				}
			}

			return null;
		}

		/// <summary>
		/// Get all signals of safety pdu to be added to a safety signal group
		/// </summary>
		protected virtual List<IMappedSignal> getGroupSignals( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode, IMappedSignal dbMappedGroupSignal )
		{
			// Base returns null, so the internal group phase of CreateSystemSignals creates
			// nothing unless a subclass overrides this.
			return null;
		}

		/// <summary>
		/// This function creates an ISignal IPdu reference in the IPdu group of an ECU.
		/// </summary>
		public virtual void createISignalIPduRefConditionals( IEcuInstance arEcuInstance, string clName, CommunicationDirection direction, IISignalIPdu arISignalIPdu, SystemManager arSystemManager )
		{
			// Get/create isignal ipdu group
			string ipgName = arEcuInstance.ShortName + "_o" + clName + ( ( direction == CommunicationDirection.In ) ? "_Rx" : "_Tx" );
			// The group name joins ECU, _o, cluster and direction, e.g. ECU Ecu1 receiving on
			// cluster CAN1 gives Ecu1_oCAN1_Rx; no reference is made if the group cannot be had.
			IISignalIPduGroup ipg = getISignalIPduGroup( arEcuInstance, ipgName, direction, arSystemManager );
			if ( ipg == null ) return;

			// Create reference
			ipg.CreateISignalIPduRefConditional( arISignalIPdu );
		}

		/// <summary>
		/// Returns the group of that name, else creates it in the IPDUGroup package and links it
		/// with the ECU in both directions. Linking happens only on creation, so a group found by
		/// name keeps the ECUs it already has. Null if creation fails.
		/// </summary>
		protected IISignalIPduGroup getISignalIPduGroup( IEcuInstance arEcuInstance, string ipgName, CommunicationDirection direction, SystemManager arSystemManager )
		{
			// Get ipg
			IISignalIPduGroup ipg = arSystemManager.GetISignalIPduGroup( ipgName );
			if ( ipg != null ) return ipg;

			// Create ipg
			ipg = arSystemManager.CreateISignalIPduGroup( PACKAGE_IPDUGROUP, ipgName, "", direction );
			if ( ipg == null ) return null;

			// Link ipg and ecu
			arEcuInstance.AddAssociatedComIPduGroup( ipg );
			ipg.RegisterEcu( arEcuInstance );

			return ipg;
		}

		/// <summary>
		/// This function returns the length of a frame.
		/// </summary>
		protected long getLength( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU )
		{
			// Frame length in bytes.
			return dbFrameOrPDU.Bytecount;
		}

		/// <summary>
		/// This virtual function identifies a dynamic length PDU.
		/// </summary>
		protected virtual bool isDynamicLengthPdu( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU )
		{
			// Base answers false here and for the safety, shadow signal and NM questions below;
			// subclasses decide per network.
			return false;
		}

		/// <summary>
		/// This virtual function identifies a safety PDU (dbNetworkClass specialization).
		/// </summary>
		protected virtual bool isSafetyPdu( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode )
		{
			return false;
		}

		/// <summary>
		/// This virtual function determines, if a signal has to become a shadow signal (dbNetworkClass specialization).
		/// </summary>
		protected virtual bool isSafetySignal( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, Vector.COMdbLib.ISignal dbSignal )
		{
			return false;
		}

		/// <summary>
		/// This virtual function updates safety pdu timing (dbNetworkClass specialization).
		/// </summary>
		protected virtual void updateSafetyPduTiming( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, bool pduTimingsDefined, string ipName, ISystemManager xtSystemManager )
		{
		}

		/// <summary>
		/// This virtual function identifies a message containing NM information.
		/// </summary>
		protected virtual bool isNmUserDataMessage( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU )
		{
			return false;
		}

		/// <summary>
		/// This virtual function identifies a signal containing NM information.
		/// </summary>
		protected virtual bool isNmSignal( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, long bitPosition )
		{
			return false;
		}

		/// <summary>
		/// This virtual function identifies an update bit signal.
		/// </summary>
		protected virtual bool isUpdateSignal( Vector.COMdbLib.ISignal dbSignal )
		{
			// Update bits are recognised by a system signal name ending in _UB.
			return getSystemSignalName( dbSignal ).EndsWith( "_UB" );
		}

		/// <summary>
		/// This function identifies a Tp channel.
		/// </summary>
		protected bool isTpChannel( IPhysicalChannel arPhysicalChannel )
		{
			// True when any PDU triggering carries a DCM IPdu, an ISignal IPdu or an IOvTpIPdu
			// that has a TransmitPdu.
			foreach ( IPduTriggering pt in arPhysicalChannel.PduTriggerings )
			{
				if ( pt.IPdu != null )
				{
					if ( ( pt.IPdu is IDcmIPdu ) && ( ( (IDcmIPdu)pt.IPdu ).TransmitPdu != null ) ) return true;
					if ( ( pt.IPdu is IISignalIPdu ) && ( ( (IISignalIPdu)pt.IPdu ).TransmitPdu != null ) ) return true;
					if ( ( pt.IPdu is IOvTpIPdu ) && ( ( (IOvTpIPdu)pt.IPdu ).TransmitPdu != null ) ) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// This function converts a name in dbNetwork format into another name.
		/// </summary>
		protected string getNodeName( Vector.COMdbLib.INode dbNode, ISystemManager xtSystemManager )
		{
			// Maps a database node name to the extension's ECU instance short name when an
			// EcuInstanceNames entry matches; the first match wins, otherwise the plain node name
			// is returned.
			string oldName = getNodeName( dbNode );
			foreach ( IEcuInstanceName ecn in xtSystemManager.EcuInstanceNames )
			{
				if ( ( ecn.ShortName == oldName ) && ( ecn.EcuInstance != null ) )
				{
					oldName = ecn.EcuInstance.ShortName;
					break;
				}
			}
			return oldName;
		}

		/// <summary>
		/// This virtual function converts a name in dbNetwork format into another name.
		/// </summary>
		protected virtual string getNodeName( Vector.COMdbLib.INode dbNode )
		{
			return dbNode.Name;
		}

		/// <summary>
		/// This virtual function converts a name in dbNetwork format into another name.
		/// </summary>
		protected virtual string getFrameName( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU )
		{
			return dbFrameOrPDU.Name;
		}

		/// <summary>
		/// This function gets the base type of a signal.
		/// </summary>
		protected string getBaseTypeName( Vector.COMdbLib.ISignal dbSignal )
		{
			// Repeats the base type naming of CreateDataTypes without size and encoding; it reads
			// the dynamic-length and PNC lists, so it gives final names only after
			// CreateDataTypes.
			string dataTypeName = "";
			if ( ( dynamicLengthSignals.Contains( dbSignal ) ) || ( pncOpaqueSignals.Contains( dbSignal ) ) )
			{
				dataTypeName = "uint8_" + ( ( dbSignal.Bitcount + 7 ) / 8 ).ToString( ) + "_iso_8859_1";
			}
			else if ( dbSignal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned )
			{
				if ( dbSignal.Bitcount == 1 )
				{
					dataTypeName = "boolean";
				}
				else if ( dbSignal.Bitcount <= 8 )
				{
					dataTypeName = dbSignal.IsSigned ? "sint8" : "uint8";
				}
				else if ( dbSignal.Bitcount <= 16 )
				{
					dataTypeName = dbSignal.IsSigned ? "sint16" : "uint16";
				}
				else if ( dbSignal.Bitcount <= 32 )
				{
					dataTypeName = dbSignal.IsSigned ? "sint32" : "uint32";
				}
				else
				{
					dataTypeName = "uint8_" + ( ( dbSignal.Bitcount + 7 ) / 8 ).ToString( ) + "_iso_8859_1";
				}
			}
			else if ( dbSignal.ValueType == Vector.COMdbLib.RuntimeValueType.Float )
			{
				dataTypeName = "float32";
			}
			else
			{
				dataTypeName = "float64";
			}
			return dataTypeName;
		}

		/// <summary>
		/// This function gets the system signal name of a signal.
		/// </summary>
		protected string getSystemSignalName( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, Vector.COMdbLib.ISignal dbSignal )
		{
			// With renames present, looks up frame name, two underscores and base name in the
			// table from CreateDataTypes and returns the mapped name if found, else the base name.
			if ( extendedSignalNameData.Count == 0 )
			{
				return getSystemSignalName( dbSignal );
			}
			else
			{
				string baseName = getSystemSignalName( dbSignal );
				string signalName = getFrameName( dbFrameOrPDU ) + "__" + baseName;
				if ( !extendedSignalNameData.ContainsKey( signalName ) )
				{
					return baseName;
				}
				else
				{
					return extendedSignalNameData[signalName];
				}
			}
		}

		/// <summary>
		/// This function gets the system signal name of a signal.
		/// </summary>
		protected virtual string getSystemSignalName( Vector.COMdbLib.ISignal dbSignal )
		{
			// Defaults to the signal name, so only a subclass makes system signal names differ
			// from signal names.
			return getSignalName( dbSignal );
		}

		/// <summary>
		/// This function gets the name of a signal.
		/// </summary>
		public string getSignalName( Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, Vector.COMdbLib.ISignal dbSignal )
		{
			// Same lookup on the signal name; both lookups share one table, so a rename applies to
			// both while the two base names agree.
			if ( extendedSignalNameData.Count == 0 )
			{
				return getSignalName( dbSignal );
			}
			else
			{
				string baseName = getSignalName( dbSignal );
				string signalName = getFrameName( dbFrameOrPDU ) + "__" + baseName;
				if ( !extendedSignalNameData.ContainsKey( signalName ) )
				{
					return baseName;
				}
				else
				{
					return extendedSignalNameData[signalName];
				}
			}
		}

		/// <summary>
		/// This virtual function gets the name of a signal.
		/// </summary>
		protected virtual string getSignalName( Vector.COMdbLib.ISignal dbSignal )
		{
			// Trailing underscores are dropped: Speed__ becomes Speed.
			return dbSignal.Name.TrimEnd( '_' );
		}

		/// <summary>
		/// This virtual function gets the name of a system signal group.
		/// </summary>
		protected virtual string getSystemSignalGroupName( Vector.COMdbLib.ISignalGroup dbSignalGroup )
		{
			// SG_ is prefixed unless present, so Door and SG_Door both give SG_Door.
			if ( !dbSignalGroup.Name.StartsWith( "SG_" ) )
			{
				return "SG_" + dbSignalGroup.Name;
			}
			else
			{
				return dbSignalGroup.Name;
			}
		}

		/// <summary>
		/// This function gets the signal derivation (might be a safety/extended signal group as well).
		/// </summary>
		protected string getSignalGroupName( string sgName )
		{
			// Same SG_ prefixing, applied to a plain name.
			if ( !sgName.StartsWith( "SG_" ) )
			{
				return "SG_" + sgName;
			}
			else
			{
				return sgName;
			}
		}

		/// <summary>
		/// This function gets the signal derivation (might be a safety signal group only).
		/// </summary>
		protected string getSignalGroupName( Vector.COMdbLib.ISignalGroup dbSignalGroup )
		{
			if ( !dbSignalGroup.Name.StartsWith( "SG_" ) )
			{
				return "SG_" + dbSignalGroup.Name;
			}
			else
			{
				return dbSignalGroup.Name;
			}
		}

		/// <summary>
		/// This virtual function gets the invalid value of a signal.
		/// </summary>
		protected virtual double? getInvalidValue( Vector.COMdbLib.ISignal dbSignal )
		{
			// The first encoding whose trimmed text is SNA gives the invalid value, its lower
			// bound reduced to the signal width; null without encodings or without such a text.
			if ( !dbSignal.HasTextualEncodings )
			{
				return null;
			}
			foreach ( Vector.COMdbLib.ITextualEncoding te in dbSignal.TextualEncodingAccess.TextualEncodings )
			{
				if ( te.Text.Trim( ) == "SNA" )
				{
					return makeValidValue( te.LowerBound, dbSignal );
				}
			}
			return null;
		}

		/// <summary>
		/// This function gets the byte order of a signal.
		/// </summary>
		public ByteOrder getByteOrder( Vector.COMdbLib.IMappedSignal dbMappedSignal )
		{
			// Dynamic-length, PNC opaque and unsigned signals above 32 bits are opaque byte
			// arrays; the rest are most significant byte first for Motorola and last for Intel.
			if ( ( dynamicLengthSignals.Contains( dbMappedSignal.Signal ) ) || ( pncOpaqueSignals.Contains( dbMappedSignal.Signal ) ) )
			{
				return ByteOrder.Opaque;
			}
			if ( ( dbMappedSignal.Signal != null ) && ( dbMappedSignal.Signal.Bitcount > 32 ) && ( dbMappedSignal.Signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned ) )
			{
				return ByteOrder.Opaque;
			}
			if ( dbMappedSignal.IsMotorola )
			{
				return ByteOrder.MostSignificantByteFirst;
			}
			return ByteOrder.MostSignificantByteLast;
		}

		/// <summary>
		/// This function gets the start position of a signal.
		/// </summary>
		public long getStartPosition( Vector.COMdbLib.IMappedSignal dbMappedSignal )
		{
			// In the same opaque cases a Motorola start bit is mirrored within its byte (7 becomes
			// 0, 15 becomes 8); all other signals keep the database start bit. Results depend on
			// the lists CreateDataTypes fills.
			if ( ( dynamicLengthSignals.Contains( dbMappedSignal.Signal ) ) || ( pncOpaqueSignals.Contains( dbMappedSignal.Signal ) ) )
			{
				return dbMappedSignal.IsMotorola ? ( dbMappedSignal.Startbit ^ 7 ) : ( dbMappedSignal.Startbit );
			}
			if ( ( dbMappedSignal.Signal != null ) && ( dbMappedSignal.Signal.Bitcount > 32 ) && ( dbMappedSignal.Signal.ValueType == Vector.COMdbLib.RuntimeValueType.Unsigned ) )
			{
				return dbMappedSignal.IsMotorola ? ( dbMappedSignal.Startbit ^ 7 ) : ( dbMappedSignal.Startbit );
			}
			return dbMappedSignal.Startbit;
		}

		/// <summary>
		/// This function checks, if a single (multiplexed) signal has a unique multiplexor value.
		/// </summary>
		private bool hasUniqueMultiplexorValue( Vector.COMdbLib.IMappedSignal dbMappedSignal )
		{
			// True for the multiplexor, for signals outside multiplexing and for multiplexed
			// signals with exactly one single-value range.
			return dbMappedSignal.IsMultiplexor || ( !dbMappedSignal.IsMultiplexed ) || ( ( dbMappedSignal.MultiplexorValueRanges.Count == 1 ) && ( dbMappedSignal.MultiplexorValueRanges[0].LowerBound == dbMappedSignal.MultiplexorValueRanges[0].UpperBound ) );
		}

		/// <summary>
		/// This function gets the unique multiplexor value of a single (multiplexed) signals or null.
		/// </summary>
		protected long? getUniqueMultiplexorValue( Vector.COMdbLib.IMappedSignal dbMappedSignal )
		{
			// Gives the selector only for a multiplexed signal with one single-value range; the
			// multiplexor and unmultiplexed signals give null, which callers match against the
			// null selector of unmultiplexed PDUs.
			if ( dbMappedSignal.IsMultiplexor ) return null;
			if ( !dbMappedSignal.IsMultiplexed ) return null;
			if ( dbMappedSignal.MultiplexorValueRanges.Count != 1 ) return null;
			if ( dbMappedSignal.MultiplexorValueRanges[0].LowerBound != dbMappedSignal.MultiplexorValueRanges[0].UpperBound ) return null;
			return dbMappedSignal.MultiplexorValueRanges[0].LowerBound;
		}

		/// <summary>
		/// This function checks, if a (multiplexed) signal has a specific multiplexor value.
		/// </summary>
		protected bool hasMultiplexorValue( Vector.COMdbLib.IMappedSignal dbMappedSignal, long value )
		{
			// Inclusive test against each range.
			foreach ( Vector.COMdbLib.IMultiplexorValueRange rh in dbMappedSignal.MultiplexorValueRanges )
			{
				if ( ( value >= rh.LowerBound ) && ( value <= rh.UpperBound ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// This function gets all multiplexor values of a (multiplexed) signal.
		/// </summary>
		public List<long> getMultiplexorValues( Vector.COMdbLib.IMappedSignal dbMappedSignal )
		{
			// Collect multiplexor values
			SortedDictionary<uint, uint> dict = new SortedDictionary<uint, uint>( );
			// Overlapping ranges are merged: an existing entry that overlaps is widened into the
			// new one and marked with uint.MaxValue, which keeps it out of the list. Example:
			// [1,3], [2,5], [8,8] yield 1,2,3,4,5,8. Ranges that only touch, like [1,2] and [3,4],
			// stay separate but list the same values.
			foreach ( Vector.COMdbLib.IMultiplexorValueRange rh in dbMappedSignal.MultiplexorValueRanges )
			{
				uint lowerBound = rh.LowerBound;
				uint upperBound = rh.UpperBound;
				foreach ( KeyValuePair<uint, uint> p in new List<KeyValuePair<uint, uint>>( dict ) )
				{
					// merge multiplexor range with already existing one
					if ( ( p.Value != uint.MaxValue ) && ( p.Value >= lowerBound ) && ( p.Key <= upperBound ) )
					{
						if ( lowerBound > p.Key ) lowerBound = p.Key;
						if ( upperBound < p.Value ) upperBound = p.Value;
						dict[p.Key] = uint.MaxValue;
					}
				}
				if ( dict.ContainsKey( lowerBound ) )
				{
					dict[lowerBound] = upperBound;
				}
				else
				{
					dict.Add( lowerBound, upperBound );
				}
			}

			// Create multiplexor value list
			List<long> vl = new List<long>( );
			foreach ( KeyValuePair<uint, uint> p in dict )
			{
				if ( p.Value == uint.MaxValue ) continue;
				for ( long v = p.Key; v <= p.Value; v++ )
				{
					vl.Add( v );
				}
			}
			return vl;
		}

		/// <summary>
		/// This function checks, if there is a unique multiplexor value group.
		/// </summary>
		protected bool hasUniqueMultiplexorValue( Vector.COMdbLib.IMappedSignalGroup dbMappedSignalGroup )
		{
			// True when all signals are unmultiplexed, or all are multiplexed with the same single
			// value; mixing both, differing values or a multi-value range gives false. An empty
			// group counts as unique.
			bool firstMx = true;
			long? lastMx = null;
			foreach ( Vector.COMdbLib.IMappedSignal s in dbMappedSignalGroup.MappedSignals )
			{
				// check multiplexed
				if ( !s.IsMultiplexed )
				{
					// check early/late
					if ( ( !firstMx ) && ( lastMx != null ) ) return false;
					firstMx = false;
					lastMx = null;
				}
				else
				{
					// check, if there is only one single value
					if ( s.MultiplexorValueRanges.Count != 1 ) return false;
					if ( s.MultiplexorValueRanges[0].LowerBound != s.MultiplexorValueRanges[0].UpperBound ) return false;

					// check, if there is really only one multiplexor value
					if ( !firstMx )
					{
						if ( ( lastMx == null ) || ( lastMx.Value != s.MultiplexorValueRanges[0].LowerBound ) ) return false;
					}
					firstMx = false;
					lastMx = s.MultiplexorValueRanges[0].LowerBound;
				}
			}
			return true;
		}

		/// <summary>
		/// This function gets the unique multiplexor value of a signal group (if any).
		/// </summary>
		protected long? getUniqueMultiplexorValue( Vector.COMdbLib.IMappedSignalGroup dbMappedSignalGroup )
		{
			// Returns the first single value met; an unmultiplexed signal met before it gives
			// null, and multiplexed signals with several values are passed over. Unlike the check
			// above, later signals are not compared.
			foreach ( Vector.COMdbLib.IMappedSignal s in dbMappedSignalGroup.MappedSignals)
			{
				// all signals must be multiplexed
				if ( !s.IsMultiplexed )
				{
					return null;
				}
				// a single value (unique) must be assigned
				if ( ( s.MultiplexorValueRanges.Count == 1 ) && ( s.MultiplexorValueRanges[0].LowerBound == s.MultiplexorValueRanges[0].UpperBound ) )
				{
					return s.MultiplexorValueRanges[0].LowerBound;
				}
			}
			return null;
		}

		/// <summary>
		/// This function gets a unique multiplexor value.
		/// </summary>
		private long? getUniqueMultiplexorValue( string ipName )
		{
			// last two characters
			string mxvCode;
			// Reads the selector back from names built with getMultiplexorSuffix, two or four hex
			// digits after _Mx: Msg_Mx0A gives 10 and Msg_Mx012C gives 300. The bare suffix, other
			// names and non-hex digits give null.
			if ( ipName.Substring( 0, ipName.Length - 2 ).EndsWith( "_Mx" ) )
			{
				mxvCode = ipName.Substring( ipName.Length - 2 );
			}
			else if ( ipName.Substring( 0, ipName.Length - 4 ).EndsWith( "_Mx" ) )
			{
				mxvCode = ipName.Substring( ipName.Length - 4 );
			}
			else
			{
				return null;
			}

			// no multiplexor value
			long code;
			if ( !long.TryParse( mxvCode, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code ) ) return null;

			return code;
		}

		/// <summary>
		/// This function gets the multiplexing suffix of a message.
		/// </summary>
		protected string getMultiplexorSuffix( Vector.COMdbLib.ISignal dbMultiplexorSignal, long? selectorFieldCode )
		{
			// Selector 10 on an 8-bit multiplexor gives _Mx0A, on a wider one _Mx000A; without a
			// selector only _Mx.
			if ( ( selectorFieldCode == null ) ) return "_Mx";
			else return "_Mx" + selectorFieldCode.Value.ToString( ( dbMultiplexorSignal.Bitcount <= 8 ) ? "X2" : "X4" );
		}

		/// <summary>
		/// This function limits the value of a textual encoding to the bit size of a signal.
		/// </summary>
		private long makeValidValue( long value, Vector.COMdbLib.ISignal dbSignal )
		{
			// Signed: the mask keeps bitcount-1 bits and a set sign bit is spread upward, so for 8
			// bits 0xFF becomes -1 and 0x17F becomes 127. Unsigned: the value is cut to bitcount
			// bits, so 0x1FF becomes 255.
			if ( dbSignal.IsSigned )
			{
				long mask = long.MaxValue >> ( 64 - (int)dbSignal.Bitcount );
				if ( ( value & ( mask + 1 ) ) == 0 )
				{
					return ( value & mask );
				}
				else
				{
					return ( value | ~mask );
				}
			}
			else
			{
				long mask = (long)( ulong.MaxValue >> ( 64 - (int)dbSignal.Bitcount ) );
				return ( value & mask );
			}
		}

		/// <summary>
		/// Make valid cluster name
		/// </summary>
		public static string makeValidClusterName( string name )
		{
			// Make valid name
			string newName = "";
			// Keeps ASCII letters and digits, spells out German umlauts and ß, and turns each
			// other run of characters into one underscore, none at the start after leading
			// underscores are trimmed. A leading digit gets CL_, so 1CAN-Bus becomes CL_1CAN_Bus.
			string oldName = name.TrimStart( '_' );
			for( int i = 0; i < oldName.Length; i++ )
			{
				char c = oldName[i];
				if ( ( c >= 'a' ) && ( c <= 'z' ) )
				{
					newName += c;
				}
				else if ( ( c >= 'A' ) && ( c <= 'Z' ) )
				{
					newName += c;
				}
				else if ( ( c >= '0' ) && ( c <= '9' ) )
				{
					newName += c;
				}
				else if ( c == 'ä' )
				{
					newName += "ae";
					continue;
				}
				else if ( c == 'ö' )
				{
					newName += "oe";
					continue;
				}
				else if ( c == 'ü' )
				{
					newName += "ue";
					continue;
				}
				else if ( c == 'Ä' )
				{
					newName += "Ae";
					continue;
				}
				else if ( c == 'Ö' )
				{
					newName += "Oe";
					continue;
				}
				else if ( c == 'Ü' )
				{
					newName += "Ue";
					continue;
				}
				else if ( c == 'ß' )
				{
					newName += "ss";
					continue;
				}
				else if ( ( newName.Length >= 1 ) && ( !newName.EndsWith( "_" ) ) )
				{
					newName += '_';
				}
			}

			// Cluster name must not start with a number
			if ( ( newName.Length >= 1 ) && ( newName[0] >= '0' ) && ( newName[0] <= '9' ) )
			{
				newName = "CL_" + newName;
			}

			return newName;
		}

		/// <summary>
		/// Make valid unit name
		/// </summary>
		public static string makeValidUnitName( string name )
		{
			// Make valid name
			string newName = "";
			// Same character rules plus unit symbols: ° to d, % to p, µ to u, ² and ³ to digits, /
			// to Y and ^ to X. A non-empty result gets U_ unless it starts with unit in any case,
			// so km/h gives U_kmYh and °C U_dC; an empty name stays empty, which CreateDataTypes
			// treats as no unit.
			string oldName = name;
			for( int i = 0; i < oldName.Length; i++ )
			{
				char c = oldName[i];
				if ( ( c >= 'a' ) && ( c <= 'z' ) )
				{
					newName += c;
				}
				else if ( ( c >= 'A' ) && ( c <= 'Z' ) )
				{
					newName += c;
				}
				else if ( ( c >= '0' ) && ( c <= '9' ) )
				{
					newName += c;
				}
				else if ( c == 'ä' )
				{
					newName += "ae";
					continue;
				}
				else if ( c == 'ö' )
				{
					newName += "oe";
					continue;
				}
				else if ( c == 'ü' )
				{
					newName += "ue";
					continue;
				}
				else if ( c == 'Ä' )
				{
					newName += "Ae";
					continue;
				}
				else if ( c == 'Ö' )
				{
					newName += "Oe";
					continue;
				}
				else if ( c == 'Ü' )
				{
					newName += "Ue";
					continue;
				}
				else if ( c == 'ß' )
				{
					newName += "ss";
					continue;
				}
				else if ( c == '°' )
				{
					newName += 'd';
					continue;
				}
				else if ( c == '%' )
				{
					newName += 'p';
					continue;
				}
				else if ( c == 'µ' )
				{
					newName += 'u';
					continue;
				}
				else if ( c == '²' )
				{
					newName += '2';
					continue;
				}
				else if ( c == '³' )
				{
					newName += '3';
					continue;
				}
				else if ( c == '/' )
				{
					newName += 'Y';
					continue;
				}
				else if ( c == '^' )
				{
					newName += 'X';
					continue;
				}
				else if ( ( newName.Length >= 1 ) && ( !newName.EndsWith( "_" ) ) )
				{
					newName += '_';
				}
			}

			// Unit name gets prefix "U_", unless it starts with "unit"
			if ( ( newName.Length >= 1 ) && ( !newName.ToLower( ).StartsWith( "unit" ) ) )
			{
				newName = "U_" + newName;
			}

			return newName;
		}

		/// <summary>
		/// Make valid const name
		/// </summary>
		private static string makeValidConstName( uint length, long lowerLimit, long upperLimit, string name )
		{
			// Make literal string from constant
			if ( lowerLimit < 0 ) lowerLimit += ( 1L << ( (int)length ) );
			// Negative bounds are shown as two's complement of the signal width and printed with
			// (length+3)/4 hex digits; a range adds its upper bound. The text then follows the
			// character rules. Length 8, value -1, text On give CxFF_On; length 2, range 0 to 3,
			// text Not Used give Cx0x3_Not_Used.
			if ( upperLimit < 0 ) upperLimit += ( 1L << ( (int)length ) );
			uint hexDigits = ( length + 3 ) / 4;
			string constName = "Cx" + lowerLimit.ToString( "X" + hexDigits.ToString( ) );
			if ( upperLimit != lowerLimit ) constName = constName + "x" + upperLimit.ToString( "X" + hexDigits.ToString( ) );

			// Append text element
			constName += "_";
			string oldName = name;
			for( int i = 0; i < oldName.Length; i++ )
			{
				char c = oldName[i];
				if ( ( c >= 'a' ) && ( c <= 'z' ) )
				{
					constName += c;
				}
				else if ( ( c >= 'A' ) && ( c <= 'Z' ) )
				{
					constName += c;
				}
				else if ( ( c >= '0' ) && ( c <= '9' ) )
				{
					constName += c;
				}
				else if ( c == 'ä' )
				{
					constName += "ae";
					continue;
				}
				else if ( c == 'ö' )
				{
					constName += "oe";
					continue;
				}
				else if ( c == 'ü' )
				{
					constName += "ue";
					continue;
				}
				else if ( c == 'Ä' )
				{
					constName += "Ae";
					continue;
				}
				else if ( c == 'Ö' )
				{
					constName += "Oe";
					continue;
				}
				else if ( c == 'Ü' )
				{
					constName += "Ue";
					continue;
				}
				else if ( c == 'ß' )
				{
					constName += "ss";
					continue;
				}
				else if ( !constName.EndsWith( "_" ) )
				{
					constName += '_';
				}
			}

			return constName;
		}

		/// <summary>
		/// This class implements data related to signal/pdu gap groups.
		/// </summary>
		protected class SignalGroupData
		{
			/// <summary>
			/// Group the layout belongs to.
			/// </summary>
			public ISystemSignalGroup SignalGroup;
			/// <summary>
			/// Set only for safety PDU groups.
			/// </summary>
			public bool IsSafetyGroup;
			/// <summary>
			/// Selector shared by the members; null for unmultiplexed layouts.
			/// </summary>
			public long? SelectorFieldCode = null;
			/// <summary>
			/// Lowest start bit among the members, gap signals included.
			/// </summary>
			public long StartPosition;
			/// <summary>
			/// Byte order of the member at StartPosition.
			/// </summary>
			public ByteOrder ByteOrder;
			/// <summary>
			/// Each member's system signal name mapped to its start bit and byte order, sorted by
			/// name.
			/// </summary>
			public SortedDictionary<string, KeyValuePair<long, ByteOrder>> Signals = new SortedDictionary<string, KeyValuePair<long, ByteOrder>>( );
		}
		////////////////////////////////////////////////////////////////////////

		#region Constants

		/// <summary>
		/// Datatype Category
		/// </summary>
		private const string CATEGORY_IDENTICAL = "IDENTICAL";
		/// <summary>
		/// Compu method categories chosen in CreateDataTypes.
		/// </summary>
		private const string CATEGORY_LINEAR = "LINEAR";
		private const string CATEGORY_TEXTTABLE = "TEXTTABLE";
		private const string CATEGORY_SCALE_LINEAR_AND_TEXTTABLE = "SCALE_LINEAR_AND_TEXTTABLE";

		/// <summary>
		/// XML device names
		/// </summary>
		private const string LIMIT_VALUE_INF = "INF";
		/// <summary>
		/// Texts for unbounded limits, written when the manager is not AR40; AR40 gets infinite
		/// interval types instead.
		/// </summary>
		private const string LIMIT_VALUE_mINF = "-INF";

		/// <summary>
		/// Signal/pdu description
		/// </summary>
		private const string DESC_EXTENSION_SIGNAL_GROUP = "Extension signal group";
		/// <summary>
		/// Descriptions tag the groups each phase creates; the extension phase reuses an existing
		/// group only when its description equals DESC_EXTENSION_SIGNAL_GROUP.
		/// </summary>
		private const string DESC_INTERNAL_SIGNAL_GROUP = "Internal signal group";
		private const string DESC_PDU_SIGNAL_GROUP = "Pdu signal group";

		#endregion
		////////////////////////////////////////////////////////////////////////
	}
}
