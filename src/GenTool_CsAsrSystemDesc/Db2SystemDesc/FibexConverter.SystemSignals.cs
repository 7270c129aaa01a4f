/*
 * Converts each visible Fibex signal into a system signal in the target model, adding an
 * initial-value constant when the signal has a default, and then rebuilds the visible signal
 * groups from those system signals. The primitive type for each signal is looked up by name, not
 * created, so matching data types must already exist in the target system or the signal is
 * skipped. Group members are found by unique name among the system signals made in the first loop,
 * so that loop has to finish before the group loop starts.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	using System;
	using FibexModel = GenTool_CsAsrSystemDesc.FibexModel;
	using Logging = GenTool_CsAsrSystemDesc.Logging;
	using Model = GenTool_CsAsrSystemDesc.Model;

	/// <summary>
	/// Converter from FibexModel.SystemManager to Model.SystemManager
	/// </summary>
	internal partial class FibexConverter
	{
		#region Public Members

		/// <summary>
		/// Create all fibex signals in the system <paramref name="fxSystemManager"/> as system signal model objects in system <paramref name="arSystemManager"/>.
		/// </summary>
		/// <param name="fxSystemManager">Fibex signals are read from this system.</param>
		/// <param name="arSystemManager">Fibex signals shall be created in this system.</param>
		public void CreateSystemSignals(
			FibexModel.SystemManager fxSystemManager, Model.SystemManager arSystemManager)
		{
			foreach (FibexModel.ISignal fxSignal in fxSystemManager.Signals)
			{
				// The check by unique name means a repeated call, or several Fibex signals sharing
				// one unique name, yields a single system signal, and the first signal seen wins.
				if (fxSignal.Hidden || arSystemManager.GetSystemSignal(fxSignal.UniqueName) != null)
				{
					// not created twice.
					continue;
				}

				FibexModel.ICoding fxCoding = fxSignal.Coding;
				// Without a coding bit length neither the system signal length nor a string
				// capacity can be computed, so such signals produce nothing.
				if (fxCoding == null || fxCoding.BitLength == null)
				{
					continue;
				}

				string arTypeName = makeValidDataTypeName(fxCoding.ShortName);
				// Name of the initial-value constant; for example, unique name Speed gives C_Speed
				// in the constant package.
				string arValueName = "C_" + fxSignal.UniqueName;
				Model.IPrimitiveType arPrimitiveType = null;
				Model.IValueSpecification arValueSpecification = null;

				SubType fxSubType = getSubType(fxCoding);
				// A coding flagged as PNC is converted as opaque, replacing whatever subtype its
				// coding yields, but only when isPncOpaqueSignal accepts the model version.
				if (isPncOpaqueSignal(fxCoding, arSystemManager))
				{
					fxSubType = SubType.Opaque;
				}

				if (fxSubType == SubType.Boolean)
				{
					// Each branch looks up an existing type of its kind under the same converted
					// name; a missing type drops the whole signal rather than creating a type.
					Model.IBooleanType arBooleanType = arSystemManager.GetBooleanType(arTypeName);
					if (arBooleanType == null)
					{
						continue;
					}

					arPrimitiveType = arBooleanType;

					if (fxSignal.DefaultValue != null)
					{
						Model.IBooleanLiteral arBooleanLiteral =
							arSystemManager.CreateBooleanLiteral(
								FibexConverter.PACKAGE_CONSTANT,
								arValueName,
								"",
								arBooleanType,
								(fxSignal.DefaultValue != 0.0) ? true : false);

						if (arBooleanLiteral == null)
						{
							continue;
						}

						arValueSpecification = arBooleanLiteral;
					}
				}
				else if (fxSubType == SubType.Opaque)
				{
					Model.IOpaqueType arOpaqueType = arSystemManager.GetOpaqueType(arTypeName);
					if (arOpaqueType == null)
					{
						continue;
					}

					arPrimitiveType = arOpaqueType;

					if (fxSignal.DefaultValue != null)
					{
						// Rounds the type's bit count up to whole bytes for the literal; for
						// example, 12 bits give (12 + 7) / 8 = 2 bytes.
						long numBytes = (arOpaqueType.NumberOfBits + 7) / 8;
						Model.IOpaqueLiteral arOpaqueLiteral =
							arSystemManager.CreateOpaqueLiteral(
								FibexConverter.PACKAGE_CONSTANT,
								arValueName,
								"",
								arOpaqueType,
								getOpaqueValue(numBytes, (ulong)fxSignal.DefaultValue));

						// As in every branch, a failed literal drops the whole signal, not just
						// its initial value.
						if (arOpaqueLiteral == null)
						{
							continue;
						}

						arValueSpecification = arOpaqueLiteral;
					}
				}
				else if (fxSubType == SubType.Integer)
				{
					Model.IIntegerType arIntegerType = arSystemManager.GetIntegerType(arTypeName);
					if (arIntegerType == null)
					{
						continue;
					}

					arPrimitiveType = arIntegerType;

					if (fxSignal.DefaultValue != null)
					{
						Model.IIntegerLiteral arIntegerLiteral =
							arSystemManager.CreateIntegerLiteral(
								FibexConverter.PACKAGE_CONSTANT,
								arValueName,
								"",
								arIntegerType,
								(long)fxSignal.DefaultValue);

						if (arIntegerLiteral == null)
						{
							continue;
						}

						arValueSpecification = arIntegerLiteral;
					}
				}
				else if (fxSubType == SubType.RealSingle
					|| fxSubType == SubType.RealDouble)
				{
					Model.IRealType arRealType = arSystemManager.GetRealType(arTypeName);
					if (arRealType == null)
					{
						continue;
					}

					arPrimitiveType = arRealType;

					if (fxSignal.DefaultValue != null)
					{
						Model.IRealLiteral arRealLiteral =
							arSystemManager.CreateRealLiteral(
								FibexConverter.PACKAGE_CONSTANT,
								arValueName,
								"",
								arRealType,
								((double)fxSignal.DefaultValue));

						if (arRealLiteral == null)
						{
							continue;
						}

						arValueSpecification = arRealLiteral;
					}
				}
				else if (fxSubType == SubType.CharAscii
					|| fxSubType == SubType.CharUnicode2)
				{
					Model.ICharType arCharType = arSystemManager.GetCharType(arTypeName);
					if (arCharType == null)
					{
						continue;
					}

					arPrimitiveType = arCharType;

					if (fxSignal.DefaultValue != null)
					{
						Model.ICharLiteral arCharLiteral =
							arSystemManager.CreateCharLiteral(
								FibexConverter.PACKAGE_CONSTANT,
								arValueName,
								"",
								arCharType,
								(char)(long)fxSignal.DefaultValue);

						if (arCharLiteral == null)
						{
							continue;
						}

						arValueSpecification = arCharLiteral;
					}
				}
				else if (fxSubType == SubType.StringAscii
					|| fxSubType == SubType.StringUnicode2)
				{
					// Capacity in characters: ASCII rounds the bits up to 8-bit units and Unicode2
					// rounds them up to 16-bit units. For example, 20 bits give 3 ASCII or 2
					// Unicode2 characters.
					long numChars =
						(fxSubType == SubType.StringAscii)
						? (long)((fxCoding.BitLength + 7) / 8)
						: (long)((fxCoding.BitLength + 15) / 16);

					Model.IStringType arStringType = arSystemManager.GetStringType(arTypeName);
					if (arStringType == null)
					{
						continue;
					}

					arPrimitiveType = arStringType;

					if (fxSignal.DefaultValue != null)
					{
						// The default is written as decimal integer text, so 123.7 gives "123".
						// Text longer than the capacity creates no literal, but the signal is
						// still created without an initial value.
						string stringValue = ((long)(double)fxSignal.DefaultValue).ToString();
						if (stringValue.Length <= numChars)
						{
							Model.IStringLiteral arStringLiteral =
								arSystemManager.CreateStringLiteral(
									FibexConverter.PACKAGE_CONSTANT,
									arValueName,
									"",
									arStringType,
									((long)(double)fxSignal.DefaultValue).ToString());

							if (arStringLiteral == null)
							{
								continue;
							}

							arValueSpecification = arStringLiteral;
						}
					}
				}
				else
				{
					// Subtypes without a branch here produce no system signal.
					continue;
				}

				// The length comes from the coding bit length, not from the type; the value
				// specification is null when the signal has no default or its string default did
				// not fit.
				Model.ISystemSignal arSystemSignal =
					arSystemManager.CreateSystemSignal(
						FibexConverter.PACKAGE_SYSTEMSIGNAL,
						fxSignal.UniqueName,
						"",
						arPrimitiveType,
						arValueSpecification,
						(long)fxCoding.BitLength);

				if (arSystemSignal != null)
				{
					// copy long name from signal to system signal
					//
					copyLongNameAndDesc(fxSignal, arSystemSignal);

					arSystemSignal.IsMultiplexorSignal = fxSignal.IsMultiplexorSignal;
					arSystemSignal.IsPduGapSignal = fxSignal.IsPduGapSignal;

				}
			}

			foreach (FibexModel.ISignalGroup fxSignalGroup in fxSystemManager.SignalGroups)
			{
				if (fxSignalGroup.Hidden)
				{
					continue;
				}

				// The converted name is used for both the duplicate check and creation, so two
				// Fibex groups mapping to one name give a single group that holds only the first
				// group's members.
				string arSignalGroupName = getSignalGroupName(fxSignalGroup);

				if (arSystemManager.GetSystemSignalGroup(arSignalGroupName) != null)
				{
					continue;
				}

				Model.ISystemSignalGroup arSystemSignalGroup =
					arSystemManager.CreateSystemSignalGroup(
						FibexConverter.PACKAGE_SYSTEMSIGNAL,
						arSignalGroupName,
						"");

				if (arSystemSignalGroup != null)
				{
					// copy long name from fibex to arxml
					//
					copyLongNameAndDesc(fxSignalGroup, arSystemSignalGroup);

					// Hidden members, members without a signal, and signals that got no system
					// signal in the first loop are left out of the group.
					foreach (FibexModel.IOrderedSignal fxOrderedSignal in fxSignalGroup.OrderedSignals)
					{
						if (fxOrderedSignal.Hidden)
						{
							continue;
						}

						FibexModel.ISignal fxSignal = fxOrderedSignal.Signal;
						if (fxSignal == null)
						{
							continue;
						}

						Model.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
						if (arSystemSignal == null)
						{
							continue;
						}

						addSystemSignal(arSystemSignalGroup, arSystemSignal);
					}
				}
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Add arSystemSignal to arSystemSignalGroup.
		/// In contrast to the Model.SystemSignalGroup.AddSystemSignal,
		/// a warning is printed if arSystemSignal has already been added to another signal group.
		/// </summary>
		/// <param name="arSystemSignalGroup"></param>
		/// <param name="arSystemSignal"></param>
		private void addSystemSignal(Model.ISystemSignalGroup arSystemSignalGroup, Model.ISystemSignal arSystemSignal)
		{
			// Only the first group the signal already belongs to is named in the warning; the
			// signal is added anyway, so it can end up in several groups.
			if (arSystemSignal.SystemSignalGroups.Count > 0)
			{
				Logging.VConsole.WriteWarning(
					"Signal group signal {0}.{1} is added to other signal group {2}",
					arSystemSignal.SystemSignalGroups[0].ShortName,
					arSystemSignal.ShortName,
					arSystemSignalGroup.ShortName);
			}

			arSystemSignalGroup.AddSystemSignal(arSystemSignal);
		}

		/// <summary>
		/// Verify if the given coding parameter could be a pnc signal
		/// (special conditions apply as workaround)
		/// </summary>
		/// <param name="fxCoding"></param>
		/// <param name="arSystemManager"></param>
		/// <returns></returns>
		private bool isPncOpaqueSignal(FibexModel.ICoding fxCoding, Model.SystemManager arSystemManager)
		{
			// A null MSR version counts as an old one, so the PNC flag is honoured only when the
			// version is known to be 15 or higher.
			if (arSystemManager.MsrVersion == null || arSystemManager.MsrVersion < 15)
			{
				return false;
			}

			return fxCoding.IsPncSignal;
		}

		#endregion
	}
}
