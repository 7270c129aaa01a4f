/*
 * Runs a console conversion that reads CAN databases (.dbc), LIN descriptions (.ldf) and FIBEX XML
 * files, together with optional extension files, and writes an AUTOSAR system description and, on
 * request, per-ECU extracts. Main shows the prolog, checks license state and the command line,
 * builds a header text for the output files, and then dispatches on the requested release to
 * Convert31, Convert40 or SwcPorts40. Both Convert methods work the same way: they load extension
 * files into one ECU system manager, convert FIBEX files first, then DBC files, then LDF files
 * into one release-specific model, add gateways, routings and PNCs, and export. Cluster names come
 * from getClusterName or getCluster40Name, which advance an index that the caller passes by
 * reference. Fatal conditions end the process through ExitOnError, so no code after such a call
 * runs.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Vector.COMdbLib;
using Vector.VersionInfoLib;
using DbExt = GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.FibexModel;
using Exporter = GenTool_CsAsrSystemDesc.Exporter;
using FibexImporter = GenTool_CsAsrSystemDesc.FibexImporter;
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    /// <summary>
    /// Holds only static members. Every piece of run state is either a local of the conversion
    /// method in use or comes from static accessors such as Instance and GetSystemManager, so one
    /// process handles exactly one command line.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Order matters here. The prolog is written before any check, license errors are handled
        /// before parsing, and parse errors are handled before help. The release string then
        /// selects one conversion path. A release that matches none of the tested strings converts
        /// nothing and only writes the epilogue.
        /// </summary>
        static private void Main(string[] args)
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            AssemblyName assemblyName = assembly.GetName();
            AssemblyProductAttribute productAttr = (AssemblyProductAttribute)assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0];
            AssemblyCopyrightAttribute copyrightAttr = (AssemblyCopyrightAttribute)assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0];
            // Read License Info from VersionInfo.txt
            VersionInfo.LoadFile();
            // Display Prolog
            VConsole.WriteProlog(productAttr.Product, assemblyName.Version.ToString(), copyrightAttr.Copyright, VersionInfo.LicenseInfo);
            // Read personl Info from LicenseInfo.txt
            Db2SystemDesc.LicenseInfo.LoadFile();
            // A license error is fatal. ExitOnError writes the epilogue and ends the process with
            // code -1, so the command line is never parsed. The warning and info flags are tested
            // independently, so both messages can appear in one run, and neither stops the tool.
            if (Db2SystemDesc.LicenseInfo.Error)
            {
                VConsole.WriteFatalError(Db2SystemDesc.LicenseInfo.ErrorMessage);
                ExitOnError();
            }
            if (Db2SystemDesc.LicenseInfo.Warning)
            {
                VConsole.WriteWarning(Db2SystemDesc.LicenseInfo.WarningMessage);
            }
            if (Db2SystemDesc.LicenseInfo.Info)
            {
                VConsole.WriteInfo(Db2SystemDesc.LicenseInfo.InfoMessage);
            }
            // The raw command line is logged before CommandLineOptions parses it, so an invalid
            // command line still shows up in the output ahead of the usage text printed below.
            VConsole.WriteInfo("Command line: {0}", Environment.CommandLine);
            // parse command line
            CommandLineOptions options = new CommandLineOptions(args);
            // Error is tested before Help. A command line that is invalid and also asks for help
            // therefore prints the fatal message and the usage, then exits with -1 rather than 0.
            if (options.Error)
            {
                VConsole.WriteFatalError("Invalid command line");
                PrintUsage();
                ExitOnError();
            }
            if (options.Help)
            {
                PrintUsage();
                // Help ends through Exit, which returns code 0 and skips the epilogue that both
                // the normal path and ExitOnError write.
                Exit();
            }
            string toolName = productAttr.Product;
            string toolVersion = assemblyName.Version.ToString();
            string fileProlog = string.Format("\r\nThis file has been created by the {0} Version {1}\r\n{2}\r\n{3}\r\n{4}\r\n", toolName, toolVersion, copyrightAttr.Copyright, VersionInfo.LicenseInfo, VersionInfo.ContactInfo);
            // convert *.dbc, *.ldf or *.xml in AUTOSAR MSR4 file
            if (options.Release == "" || options.Release == "31" || options.Release == "32")
                Convert31(options, toolName, toolVersion, fileProlog);
            else if (options.Release == "40" || options.Release == "41" || options.Release == "42" || options.Release == "00042" || options.Release == "00043")
            {
                // Only releases "40", "41", "42", "00042" and "00043" reach this branch. The Ports
                // option turns the run into the port-interface export of SwcPorts40 instead of a
                // full system description. The empty release, "31" and "32" went to Convert31
                // above.
                if (options.Ports)
                    SwcPorts40(options, toolName, toolVersion, fileProlog);
                else
                    Convert40(options, toolName, toolVersion, fileProlog);
            }
            // This line is reached only when no exit was taken. Paths that end in ExitOnError have
            // already written the epilogue themselves.
            VConsole.WriteEpilogue();
        }
        /// <summary>
        /// Builds one release 3.x model from every input and exports it. Extension data is loaded
        /// once and backed up. FIBEX files are imported and converted by a version- and
        /// flag-specific converter. Each DBC is rewritten if needed and converted by a
        /// manufacturer-specific converter, and each LDF goes through a LIN converter. Gateways are
        /// then added for multi-connector ECUs, and routings and PNCs are created before export. A
        /// run with zero converted inputs ends with code -1.
        /// </summary>
        static private void Convert31(CommandLineOptions options, string toolName, string toolVersion, string fileProlog)
        {
            // DbHelper takes the input and output options. It supplies the extension, FIBEX, DBC
            // and LDF file lists, opens and closes databases, and returns the output paths used at
            // the end. A FatalError reported at construction ends the run before any model exists.
            DbHelper dbHelper = new DbHelper(options.Input, options.Output);
            if (dbHelper.FatalError)
            {
                ExitOnError();
            }
            // This counts inputs of every kind that finished conversion. Files skipped because of
            // open errors, unsupported versions, a wrong bus type or a null cluster are not
            // counted. The count is checked only after all three loops, so the run fails as a
            // whole only if not one file converted.
            int convertedFilesCount = 0;
            // The ECU system manager carries extension data into every converter call below. It is
            // also read for channel filters and for the cluster-name mappings used by the naming
            // helpers.
            DbExt.ISystemManager ecuSystemManager = DbExt.Module.GetSystemManager();
            // import ECU extract files
            foreach (string extensionFile in dbHelper.ExtensionFiles)
            {
                VConsole.WriteInfo("Importing Extension file {0}", extensionFile);
                // Every extension file is loaded into the same manager, one after another.
                // UnknownElements is read after each load and its entries are printed as
                // information only. An unknown element never counts as an error or stops the run.
                ecuSystemManager.LoadExtensionFile(extensionFile);
                if (ecuSystemManager.UnknownElements.Count > 0)
                {
                    VConsole.WriteInfo("{0:D} unknown elements:", ecuSystemManager.UnknownElements.Count);
                    foreach (string unknownElement in ecuSystemManager.UnknownElements)
                    {
                        VConsole.WriteInfo(unknownElement);
                    }
                }
            }
            // Backup runs once, after all extension files are loaded and before the first input is
            // converted, and each converted input is followed by Reset on this manager. The model
            // created next uses CreateInstance32 only for release "32"; the empty release and "31"
            // both get CreateInstance31.
            ecuSystemManager.Backup();
            // Create an AUTOSAR MSR4 ManagerInstance
            Model.SystemManager msr4Manager = options.Release == "32"
                ? Model.SystemManager.CreateInstance32("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                : Model.SystemManager.CreateInstance31("VehicleProject", "System", "", options.Version, toolName, toolVersion);

            // Convert input files
            // Open FIBEX file (*.xml)
            foreach (string fibexFile in dbHelper.FibexFiles)
            {
                // Each FIBEX file is imported into the FIBEX manager, checked, optionally
                // reshaped, and then converted into msr4Manager by a converter chosen from the
                // file's version and flags.
                VConsole.WriteInfo("Converting Fibex file {0}", fibexFile);
                // Both managers come from static Instance properties. The import command is bound
                // to fibexManager before Clear runs, and Clear always comes right before Execute,
                // both for the first import and for the re-import after a FibexPlus conversion.
                FibexModel.SystemManager fibexManager = FibexModel.SystemManager.Instance;
                FibexImporter.ImportManager importManager = FibexImporter.ImportManager.Instance;
                FibexImporter.IImportCommand importCommand = importManager.GetFibexImportCommand(fibexFile, fibexManager);
                fibexManager.Clear();
                // When Execute returns false the file is skipped without a message here. It is not
                // counted and is not followed by Reset.
                if (importCommand.Execute())
                {
                    importCommand = null;
                    // A file flagged FibexPlus goes to FibexPlus2Fibex30 and is then imported
                    // again from the same path after another Clear. The file is skipped if the
                    // conversion returns false, if the second import fails, or if the manager
                    // still reports FibexPlus after re-import. This means a file is converted at
                    // most once.
                    if (fibexManager.FibexPlus)
                    {
                        if (!dbHelper.FibexPlus2Fibex30(fibexFile))
                            continue;
                        importCommand = importManager.GetFibexImportCommand(fibexFile, fibexManager);
                        fibexManager.Clear();
                        if (!importCommand.Execute())
                            continue;
                        importCommand = null;
                        if (fibexManager.FibexPlus)
                            continue;
                    }
                    // Unknown elements are printed as information and do not stop the file. They
                    // are read only after any FibexPlus re-import, so they describe the final
                    // import.
                    if (fibexManager.UnknownElements.Count > 0)
                    {
                        VConsole.WriteInfo("{0:D} unknown elements:", fibexManager.UnknownElements.Count);
                        foreach (string unknownElement in fibexManager.UnknownElements)
                        {
                            VConsole.WriteInfo(unknownElement);
                        }
                    }
                    // Unresolved and ambiguous references are reported as errors with the element
                    // ID and the kind text stored as the value, but conversion of the file still
                    // goes on. Right after these reports, signal groups are turned into PDUs when
                    // SignalGroupsArePdus says so. Frames are filtered only when the extension
                    // data defines at least one channel filter.
                    foreach (KeyValuePair<IElement, string> element in fibexManager.UnresolvedElements)
                    {
                        VConsole.WriteError("Unresolved {0} reference '{1}'", element.Value, element.Key.ID);
                    }
                    foreach (KeyValuePair<IElement, string> element in fibexManager.AmbiguousElements)
                    {
                        VConsole.WriteError("Ambiguous {0} reference '{1}'", element.Value, element.Key.ID);
                    }
                    // convert signal groups to PDUs
                    if (FibexHelper.Instance.SignalGroupsArePdus(fibexManager))
                        FibexHelper.Instance.SignalGroups2Pdus(fibexManager);
                    // filter frames based on extensions
                    if (ecuSystemManager.ChannelFilters.Count > 0)
                        FibexHelper.Instance.Filter(fibexManager, ecuSystemManager.ChannelFilters);
                    // Convert to proper release
                    if (fibexManager.Version == "2.0.1")
                    {
                        // At this point signal groups have already been converted and channel
                        // filters applied, so every converter below sees the reshaped FIBEX model.
                        // Version "2.0.1" splits on the IXVIVAN flag alone; the TELBEVO flag is
                        // not consulted for this version.
                        VConsole.WriteInfo("Fibex version: {0}", fibexManager.Version);
                        if (fibexManager.IXVIVAN)
                        {
                            // The IXVIVAN converter for version 2.0.1 works through a fixed order.
                            // It checks the FIBEX model on its own, applies manufacturer and
                            // extension data, replicates service, NM and TP frames, and sets
                            // source and target ECUs. It then creates data types, system signals,
                            // frames and PDUs, clusters and ECUs, and gateways, one after another
                            // on msr4Manager. A final consistency check compares both models. Each
                            // Create step works on the model the earlier steps filled, so keep
                            // this order when adding a step.
                            FibexConverter4IXVIVAN fibex2Msr4 = new FibexConverter4IXVIVAN();
                            fibex2Msr4.CheckConsistency(fibexManager);
                            fibex2Msr4.SetManufacturerData(fibexManager, ecuSystemManager);
                            fibex2Msr4.SetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.ReplicateServiceNmTplFrames(fibexManager);
                            fibex2Msr4.SetSourceTargetECUs(fibexManager);
                            fibex2Msr4.CreateDataTypes(fibexManager, msr4Manager);
                            fibex2Msr4.CreateSystemSignals(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFramesAndPdus(fibexManager, msr4Manager);
                            fibex2Msr4.CreateClustersAndEcus(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateGateways(fibexManager, msr4Manager);
                            // The FlexRay transport layer differs by release. "32" gets ISO TP
                            // connections, while the empty release and "31" get TP channels. The
                            // other steps are the same for both.
                            if (options.Release == "32")
                                fibex2Msr4.CreateFlexRayIsoTpConnections(fibexManager, msr4Manager);
                            else
                                fibex2Msr4.CreateFlexRayTpChannels(fibexManager, msr4Manager);
                            fibex2Msr4.CheckConsistency(fibexManager, msr4Manager);
                        }
                        else
                        {
                            // The generic 2.0.1 path has no manufacturer-data, replication,
                            // source/target or transport steps. It keeps the same order for the
                            // remaining steps and ends with the same two-model consistency check.
                            FibexConverter fibex2Msr4 = new FibexConverter();
                            fibex2Msr4.CheckConsistency(fibexManager);
                            fibex2Msr4.SetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.CreateDataTypes(fibexManager, msr4Manager);
                            fibex2Msr4.CreateSystemSignals(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFramesAndPdus(fibexManager, msr4Manager);
                            fibex2Msr4.CreateClustersAndEcus(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateGateways(fibexManager, msr4Manager);
                            fibex2Msr4.CheckConsistency(fibexManager, msr4Manager);
                        }
                    }
                    else if (fibexManager.Version == "3.0.0" || fibexManager.Version == "3.1.0" || fibexManager.Version == "3.1.1" ||
                        fibexManager.Version == "4.1.1" && fibexManager.IXVIVAN)
                    {
                        // && binds tighter than ||, so this test reads as 3.0.0 or 3.1.0 or 3.1.1
                        // or (4.1.1 and IXVIVAN). A 4.1.1 file without the IXVIVAN flag, or any
                        // 4.1.0 file, falls to the unsupported branch below.
                        VConsole.WriteInfo("Fibex version: {0}", fibexManager.Version);
                        // TELBEVO is tested before IXVIVAN. A file that carries both flags is
                        // therefore converted by the TELBEVO converter, and the IXVIVAN path runs
                        // only when TELBEVO is false.
                        if (fibexManager.TELBEVO)
                        {
                            // The TELBEVO path replicates shared PDUs with the extension data
                            // before any model elements are created. It creates FlexRay TP
                            // channels for every 3.x release, with no release-specific branch.
                            FibexConverter4TELBEVO30 fibex2Msr4 = new FibexConverter4TELBEVO30();
                            fibex2Msr4.CheckConsistency(fibexManager);
                            fibex2Msr4.SetManufacturerData(fibexManager, ecuSystemManager);
                            fibex2Msr4.SetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.ReplicateSharedPdus(fibexManager, ecuSystemManager);
                            fibex2Msr4.CreateDataTypes(fibexManager, msr4Manager);
                            fibex2Msr4.CreateSystemSignals(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFramesAndPdus(fibexManager, msr4Manager);
                            fibex2Msr4.CreateClustersAndEcus(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateGateways(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFlexRayTpChannels(fibexManager, msr4Manager);
                            fibex2Msr4.CheckConsistency(fibexManager, msr4Manager);
                        }
                        else if (fibexManager.IXVIVAN)
                        {
                            FibexConverter4IXVIVAN30 fibex2Msr4 = new FibexConverter4IXVIVAN30();
                            fibex2Msr4.CheckConsistency(fibexManager);
                            fibex2Msr4.SetManufacturerData(fibexManager, ecuSystemManager);
                            fibex2Msr4.SetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.ReplicateServiceNmTplFrames(fibexManager);
                            // GetExtensionData runs only for release "32". It sits after frame
                            // replication and before SetSourceTargetECUs, so it sees the
                            // replicated frames.
                            if (options.Release == "32")
                                fibex2Msr4.GetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.SetSourceTargetECUs(fibexManager);
                            fibex2Msr4.CreateDataTypes(fibexManager, msr4Manager);
                            fibex2Msr4.CreateSystemSignals(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFramesAndPdus(fibexManager, msr4Manager);
                            fibex2Msr4.CreateClustersAndEcus(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateGateways(fibexManager, msr4Manager);
                            // CAN NM attributes are set after clusters, ECUs and gateways exist.
                            // CAN TP connection channels are created for both releases; only the
                            // FlexRay transport call depends on "32".
                            fibex2Msr4.SetCanNmAttributes(fibexManager, msr4Manager);
                            if (options.Release == "32")
                            {
                                fibex2Msr4.CreateCanTpConnectionChannels(fibexManager, msr4Manager);
                                fibex2Msr4.CreateFlexRayIsoTpConnections(fibexManager, msr4Manager);
                            }
                            else
                            {
                                fibex2Msr4.CreateCanTpConnectionChannels(fibexManager, msr4Manager);
                                fibex2Msr4.CreateFlexRayTpChannels(fibexManager, msr4Manager);
                            }
                            fibex2Msr4.CheckConsistency(fibexManager, msr4Manager);
                        }
                        else
                        {
                            // FibexConverter30 serves 3.x files that carry neither the TELBEVO nor
                            // the IXVIVAN flag. It uses the same reduced step list as the generic
                            // 2.0.1 converter.
                            FibexConverter30 fibex2Msr4 = new FibexConverter30();
                            fibex2Msr4.CheckConsistency(fibexManager);
                            fibex2Msr4.SetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.CreateDataTypes(fibexManager, msr4Manager);
                            fibex2Msr4.CreateSystemSignals(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFramesAndPdus(fibexManager, msr4Manager);
                            fibex2Msr4.CreateClustersAndEcus(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateGateways(fibexManager, msr4Manager);
                            fibex2Msr4.CheckConsistency(fibexManager, msr4Manager);
                        }
                    }
                    else
                    {
                        // An unsupported version writes an error and then calls AppndError with
                        // the file name. The continue skips both Reset and the counter, so this
                        // file does not help meet the non-empty requirement checked later.
                        VConsole.WriteError("Fibex version {0} is not supported", fibexManager.Version);
                        VConsole.AppndError("Cannot convert Fibex file {0}", fibexFile);
                        continue;
                    }
                    // Reset follows each successfully converted FIBEX file, before the next file
                    // or the DBC loop starts. It is paired with the single Backup taken after
                    // loading the extension files.
                    ecuSystemManager.Reset();
                    ++convertedFilesCount;
                }
            }
            // The CAN naming counter starts at 0 and the naming helpers advance it by reference.
            // Worked example: three DBC files with no adopted name and no database name attribute
            // yield CAN00, CAN01 and CAN02.
            int clusterIndex = 0;
            {
                // Open Dbc files (*.dbc)
                bool ralretorDriver = false;
                // ralretorDriver, declared just above, is set by this DBC loop and read by the
                // later LDF loop and the gateway step. DBC files must therefore be processed
                // before LDF files for that flag to take effect.
                foreach (string dbcFile in dbHelper.DbcFiles)
                {
                    VConsole.WriteInfo("Converting DBC file {0}", dbcFile);
                    // When the open fails, the file is reported and skipped before any naming. No
                    // cluster index is used up and nothing is counted.
                    if (dbHelper.OpenDatabase(dbcFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                    {
                        VConsole.WriteError("Cannot open DBC file {0}", dbcFile);
                        continue;
                    }
                    IDBNetwork dbNetwork = dbHelper.GetDBNetwork();
                    // A database whose network is not a CAN bus is closed and skipped silently. It
                    // is not counted, and no cluster index is used.
                    if (!(dbNetwork is ICANBus))
                    {
                        dbHelper.CloseDatabase();
                        continue;
                    }
                    ICANBus dbCanBus = (ICANBus)dbNetwork;
                    // GetManufacturer receives a fixed default name here. The LDF loop passes a
                    // different default once ralretorDriver is set, so the same database can map
                    // to different manufacturers in the two loops.
                    DbHelper.Manufacturer manufacturer = dbHelper.GetManufacturer("Vector");
                    // A PelbeDex database is rewritten only if ContainsObsoleteDBAGData reports
                    // old data. Otherwise it goes straight to the PelbeDex branch below without
                    // rewriting.
                    if (manufacturer == DbHelper.Manufacturer.PelbeDex &&
                        dbHelper.ContainsObsoleteDBAGData())
                    {
                        // The database is closed before Dbc2Dbc rewrites the file at the same
                        // path. It is then reopened, and the network, CAN bus and manufacturer are
                        // all read again. The file is skipped unless it still reads as PelbeDex
                        // after the rewrite.
                        dbHelper.CloseDatabase();
                        dbHelper.Dbc2Dbc("Daimler", dbcFile);
                        if (dbHelper.OpenDatabase(dbcFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                        {
                            VConsole.WriteError("Cannot open DBC file {0}", dbcFile);
                            continue;
                        }
                        dbNetwork = dbHelper.GetDBNetwork();
                        if (!(dbNetwork is ICANBus))
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        dbCanBus = (ICANBus)dbNetwork;
                        manufacturer = dbHelper.GetManufacturer("Vector");
                        if (manufacturer != DbHelper.Manufacturer.PelbeDex)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                    }
                    else if (manufacturer == DbHelper.Manufacturer.BMWAGorig)
                    {
                        // A BMWAGorig database is always rewritten, with no content check. After
                        // reopening it must read as BMWAG, which sends it to the BMWAG branch
                        // below; any other result skips the file.
                        dbHelper.CloseDatabase();
                        dbHelper.Dbc2Dbc("IXVIVAN", dbcFile);
                        if (dbHelper.OpenDatabase(dbcFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                        {
                            VConsole.WriteError("Cannot open DBC file {0}", dbcFile);
                            continue;
                        }
                        dbNetwork = dbHelper.GetDBNetwork();
                        if (!(dbNetwork is ICANBus))
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        dbCanBus = (ICANBus)dbNetwork;
                        manufacturer = dbHelper.GetManufacturer("Vector");
                        if (manufacturer != DbHelper.Manufacturer.BMWAG)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                    }
                    // get attributes of CAN bus (if any)
                    if (manufacturer == DbHelper.Manufacturer.PelbeDex)
                    {
                        // Each manufacturer branch builds its attribute reader from the open
                        // database's attribute definitions and the release string. The same reader
                        // is passed to the converter and to getClusterName, where it supplies the
                        // database name attribute. PAG shares the TELBEVO branch, and every value
                        // without a branch of its own uses the generic branch at the end.
                        DbcAttributes4DB dbcAttributes = new DbcAttributes4DB(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter4DB converter = new DbcConverter4DB(dbcAttributes);
                        // The cluster name is computed, and clusterIndex advanced, before any
                        // model element is created. A file whose cluster creation later returns
                        // null has therefore still used up one index. Example: if the second file
                        // fails that way, the third file is named CAN02.
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        // Data types and system signals are written into msr4Manager before
                        // CreateCanCluster runs. A null cluster afterwards skips the rest of the
                        // steps, but it does not remove what these two calls already created.
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        // A null cluster closes the database and skips the file without Reset and
                        // without counting it.
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        // The remaining steps all need the created cluster. They set bus timing,
                        // PDU timing, CAN NM and DCM attributes, then add CAN TP connection
                        // channels. Every branch in this loop uses the same order.
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.TELBEVO || manufacturer == DbHelper.Manufacturer.PAG)
                    {
                        DbcAttributes4TELBEVO dbcAttributes = new DbcAttributes4TELBEVO(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter4TELBEVO converter = new DbcConverter4TELBEVO(dbcAttributes);
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.BMWAG)
                    {
                        DbcAttributes4IXVIVAN dbcAttributes = new DbcAttributes4IXVIVAN(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter4IXVIVAN converter = new DbcConverter4IXVIVAN(dbcAttributes);
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Ralretor)
                    {
                        // The flag is set as soon as this manufacturer is seen, before conversion
                        // starts. It stays true even if cluster creation fails later in this
                        // branch, and it is never reset for later files.
                        ralretorDriver = true;
                        DbcAttributes4Ralretor dbcAttributes = new DbcAttributes4Ralretor(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter4Ralretor converter = new DbcConverter4Ralretor(dbcAttributes);
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Ford)
                    {
                        DbcAttributes4Ford dbcAttributes = new DbcAttributes4Ford(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter4Ford converter = new DbcConverter4Ford(dbcAttributes);
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.GM)
                    {
                        DbcAttributes4GM dbcAttributes = new DbcAttributes4GM(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter4GM converter = new DbcConverter4GM(dbcAttributes);
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.SELRODEX)
                    {
                        DbcAttributes4Selrodex dbcAttributes = new DbcAttributes4Selrodex(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter4Selrodex converter = new DbcConverter4Selrodex(dbcAttributes);
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.TORRONIX_AB)
                    {
                        DbcAttributes4Torronix dbcAttributes = new DbcAttributes4Torronix(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter4Torronix converter = new DbcConverter4Torronix(dbcAttributes);
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else
                    {
                        // The generic DbcAttributes and DbcConverter handle every manufacturer
                        // value without a branch of its own, including any value GetManufacturer
                        // returns that is not tested above.
                        DbcAttributes dbcAttributes = new DbcAttributes(dbHelper.GetAttributeDefinitions(), options.Release);
                        DbcConverter converter = new DbcConverter(dbcAttributes);
                        string clusterName = getClusterName(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ICanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateCanTpConnectionChannels(canCluster, ecuSystemManager, msr4Manager);
                    }
                    // After a successful conversion the database is closed, the extension manager
                    // is reset and the file is counted. This closing step mirrors the FIBEX loop's
                    // Reset and count.
                    dbHelper.CloseDatabase();
                    ecuSystemManager.Reset();
                    ++convertedFilesCount;
                }
                // Open and convert LDF files into AUTOSAR MSR4
                clusterIndex = 0;
                // The naming counter was reset to 0 just above, so LIN names start at LIN00 no
                // matter how many CAN names were produced. Example: two DBC files and one LDF file
                // give CAN00, CAN01 and LIN00.
                foreach (string ldfFile in dbHelper.LdfFiles)
                {
                    VConsole.WriteInfo("Converting LDF file {0}", ldfFile);
                    if (dbHelper.OpenDatabase(ldfFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                    {
                        VConsole.WriteError("Cannot open LDF file {0}", ldfFile);
                        continue;
                    }
                    IDBNetwork dbNetwork = dbHelper.GetDBNetwork();
                    if (!(dbNetwork is ILINBus))
                    {
                        dbHelper.CloseDatabase();
                        continue;
                    }
                    ILINBus dbLinBus = (ILINBus)dbNetwork;
                    // If any DBC file was of the Ralretor manufacturer, the LIN manufacturer
                    // lookup uses that name as its default instead of the usual fixed one. This
                    // can make the LDF choose the Ralretor LIN converter.
                    DbHelper.Manufacturer manufacturer = dbHelper.GetManufacturer(ralretorDriver ? "Ralretor" : "Vector");
                    // Only LIN protocol versions 2.0, 2.1, 2.2, J2602_1_1.0 and ISO17987:2015 are
                    // converted. Any other protocol string reaches the else branch below.
                    if (dbLinBus.ProtocolVersion == "2.0" || dbLinBus.ProtocolVersion == "2.1" || dbLinBus.ProtocolVersion == "2.2" ||
                        dbLinBus.ProtocolVersion == "J2602_1_1.0" || dbLinBus.ProtocolVersion == "ISO17987:2015")
                    {
                        VConsole.WriteInfo("LIN protocol version: {0}", dbLinBus.ProtocolVersion);
                        VConsole.WriteInfo("LIN language version: {0}", dbNetwork.Database.LINLanguageVersion);
                        // channelPostfix starts empty and is filled through the ref parameter. It
                        // is passed to the converter constructor and to the naming helper, where a
                        // non-empty value takes priority over every other name source.
                        string channelPostfix = "";
                        dbLinBus.GetLINChannelPostfix(ref channelPostfix);
                        // The LIN converter is chosen by manufacturer: Ralretor first, then
                        // TELBEVO, and the base LdfConverter for every other value. Both
                        // specialised types are cast to the base type, so every call below goes
                        // through LdfConverter's members.
                        LdfConverter converter = manufacturer == DbHelper.Manufacturer.Ralretor
                            ? (LdfConverter)new LdfConverterRalretor(channelPostfix)
                            : manufacturer == DbHelper.Manufacturer.TELBEVO
                                ? (LdfConverter)new LdfConverterTELBEVO(channelPostfix)
                                : (LdfConverter)new LdfConverter(channelPostfix);
                        // This is the LIN overload of getClusterName. It advances the shared
                        // clusterIndex the same way the CAN overload does, including for files
                        // whose cluster turns out null.
                        string clusterName = getClusterName(ref clusterIndex, options, dbLinBus, channelPostfix, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model.ILinCluster linCluster = converter.CreateLinCluster(clusterName, dbLinBus, ecuSystemManager, msr4Manager);
                        // A null LIN cluster closes the database and skips the file. As in the CAN
                        // loop, data types and system signals created just before it remain in
                        // msr4Manager.
                        if (linCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        // LIN TP channels are created only after the cluster exists, because they
                        // are attached to linCluster.
                        converter.CreateLinTpChannels(linCluster, ecuSystemManager, msr4Manager);
                    }
                    else
                    {
                        // An unsupported LIN protocol is reported with the file name added through
                        // AppndError. The file is neither reset nor counted.
                        VConsole.WriteError("LIN protocol version {0} is not supported", dbLinBus.ProtocolVersion);
                        VConsole.AppndError("Cannot convert LDF file {0}", ldfFile);
                        continue;
                    }
                    dbHelper.CloseDatabase();
                    ecuSystemManager.Reset();
                    ++convertedFilesCount;
                }
                // Together the FIBEX, DBC and LDF loops produce one count. Example: three DBC
                // files that all fail to open and no other inputs leave the count at 0, so the run
                // ends with code -1 and nothing is exported.
                if (convertedFilesCount == 0)
                {
                    VConsole.WriteFatalError("No valid input file found");
                    ExitOnError();
                }
                // Create gateways
                foreach (Model.IEcuInstance item in msr4Manager.EcuInstances)
                {
                    // An ECU gets a gateway only if its generic, CAN and FlexRay connectors add up
                    // to more than one, and no gateway already carries its short name. Example:
                    // one CAN and one FlexRay connector sum to 2 and qualify, while one CAN
                    // connector alone does not.
                    if (item.CommunicationConnectors.Count + item.CanCommunicationConnectors.Count + item.FlexRayCommunicationConnectors.Count > 1
                        && msr4Manager.GetGateway(item.ShortName) == null)
                    {
                        // A second check scans every existing gateway for one already bound to
                        // this ECU object, even under another name. The loop has no break, but the
                        // result is the same because the flag only ever becomes true.
                        bool gatewayDefined = false;
                        foreach (Model.IGateway gatewayItem in msr4Manager.Gateways)
                        {
                            if (gatewayItem.Ecu == item)
                            {
                                gatewayDefined = true;
                            }
                        }
                        if (!gatewayDefined)
                        {
                            // The new gateway takes the ECU's short name and is registered with
                            // that ECU. If CreateGateway returns null, this ECU is skipped without
                            // a message.
                            Model.IGateway gateway = msr4Manager.CreateGateway("Gateway", item.ShortName, "", item);
                            if (gateway != null)
                            {
                                gateway.RegisterEcu(item);
                                // DeriveGateway runs only when a Ralretor DBC was seen in this
                                // run. Without such a file, gateways are created and registered
                                // but not derived.
                                if (ralretorDriver)
                                    item.DeriveGateway(gateway);
                            }
                        }
                    }
                }
                // Create system
                SystemConverter systemConverter = new SystemConverter();
                // Gateway routings and PNCs are built after the gateway loop, so the routing step
                // can see both the gateways created during FIBEX conversion and the ones added
                // above.
                systemConverter.CreateGatewayRoutings(ecuSystemManager, msr4Manager);
                systemConverter.CreatePNCs(ecuSystemManager, msr4Manager);
                VConsole.WriteInfo("Writing System Description...");
                Exporter.ExportManager xml4Manager = Exporter.ExportManager.Instance;
                // The exporter receives the output path from DbHelper, the file prolog and the
                // model. The model's collections are grouped by label strings such as "Cluster",
                // "ECU" and "PDU", and each label is followed by the collections of that group.
                Exporter.IExportCommand exportSystemDesc = xml4Manager.GetSystemDescExportCommand(dbHelper.GetSystemDescFile(), fileProlog, "VehicleProject", msr4Manager,
                    msr4Manager.PncMappings, "Cluster", msr4Manager.CanClusters, msr4Manager.LinClusters, msr4Manager.FlexRayClusters, "ECU", msr4Manager.EcuInstances,
                    "Gateway", msr4Manager.Gateways, "IPDUGroup", msr4Manager.IPduGroups, "Frame", msr4Manager.Frames, msr4Manager.SubstitutionFrames,
                    "PDU", msr4Manager.SignalIPdus, msr4Manager.MultiplexedIPdus, msr4Manager.DcmIPdus, msr4Manager.NmPdus, msr4Manager.NPdus,
                    "ISignal", msr4Manager.ISignals, "DataType", msr4Manager.BooleanTypes, msr4Manager.OpaqueTypes, msr4Manager.IntegerTypes,
                    msr4Manager.RealTypes, msr4Manager.CharTypes, msr4Manager.StringTypes, msr4Manager.CompuMethods, msr4Manager.Units, msr4Manager.PhysicalDimensions,
                    "Constant", msr4Manager.BooleanLiterals, msr4Manager.OpaqueLiterals, msr4Manager.IntegerLiterals, msr4Manager.RealLiterals,
                    msr4Manager.CharLiterals, msr4Manager.StringLiterals, "Signal", msr4Manager.SystemSignals, msr4Manager.SystemSignalGroups);
                // The log option passed to Execute controls logging during export. The system
                // description is always written, before any ECU extract.
                exportSystemDesc.Execute(options.Log);
                exportSystemDesc = null;
                // ECU extracts are optional. DbHelper derives one output path per ECU instance,
                // and the exporter gets the same grouped collections as the system description.
                if (options.Extract)
                {
                    VConsole.WriteInfo("Writing {0:D} ECU Extracts...", dbHelper.GetEcuExtractFilesCount(msr4Manager.EcuInstances));
                    Exporter.IExportCommand exportEcuExtract = xml4Manager.GetEcuExtractExportCommand(dbHelper.GetEcuExtractFiles(msr4Manager.EcuInstances), fileProlog, "VehicleProject", msr4Manager,
                        msr4Manager.PncMappings, "Cluster", msr4Manager.CanClusters, msr4Manager.LinClusters, msr4Manager.FlexRayClusters, "ECU", msr4Manager.EcuInstances,
                        "Gateway", msr4Manager.Gateways, "IPDUGroup", msr4Manager.IPduGroups, "Frame", msr4Manager.Frames, msr4Manager.SubstitutionFrames,
                        "PDU", msr4Manager.SignalIPdus, msr4Manager.MultiplexedIPdus, msr4Manager.DcmIPdus, msr4Manager.NmPdus, msr4Manager.NPdus,
                        "ISignal", msr4Manager.ISignals, "DataType", msr4Manager.BooleanTypes, msr4Manager.OpaqueTypes, msr4Manager.IntegerTypes,
                        msr4Manager.RealTypes, msr4Manager.CharTypes, msr4Manager.StringTypes, msr4Manager.CompuMethods, msr4Manager.Units, msr4Manager.PhysicalDimensions,
                        "Constant", msr4Manager.BooleanLiterals, msr4Manager.OpaqueLiterals, msr4Manager.IntegerLiterals, msr4Manager.RealLiterals,
                        msr4Manager.CharLiterals, msr4Manager.StringLiterals, "Signal", msr4Manager.SystemSignals, msr4Manager.SystemSignalGroups);
                    exportEcuExtract.Execute(options.Log);
                    exportEcuExtract = null;
                }
                dbHelper = null;
                msr4Manager = null;
            }
        }
        /// <summary>
        /// Builds one release 4.x model from every input, following the same order as Convert31:
        /// extension files, FIBEX, DBC, LDF, gateways, routings, PNCs and export. The converters
        /// come from the AR40 namespace. FIBEX has no FibexPlus handling here, and the version set
        /// is wider. DBC files can reach more manufacturer branches and create TP configs rather
        /// than TP channels. Gateways are always derived.
        /// </summary>
        static private void Convert40(CommandLineOptions options, string toolName, string toolVersion, string fileProlog)
        {
            DbHelper dbHelper = new DbHelper(options.Input, options.Output);
            if (dbHelper.FatalError)
            {
                ExitOnError();
            }
            int convertedFilesCount = 0;
            DbExt.ISystemManager ecuSystemManager = DbExt.Module.GetSystemManager();
            // SkipComMessageRoutings is set before any extension file is loaded, so the setting is
            // in effect for every LoadExtensionFile call below.
            ecuSystemManager.SkipComMessageRoutings = true;
            // import ECU extract files
            foreach (string extensionFile in dbHelper.ExtensionFiles)
            {
                VConsole.WriteInfo("Importing Extension file {0}", extensionFile);
                ecuSystemManager.LoadExtensionFile(extensionFile);
                if (ecuSystemManager.UnknownElements.Count > 0)
                {
                    VConsole.WriteInfo("{0:D} unknown elements:", ecuSystemManager.UnknownElements.Count);
                    foreach (string unknownElement in ecuSystemManager.UnknownElements)
                    {
                        VConsole.WriteInfo(unknownElement);
                    }
                }
            }
            // Backup is taken once after all extensions are loaded, as in Convert31. The model
            // factory is then picked by release: "00043", "00042", "42" and "41" each have their
            // own factory, and "40", the only other value Main sends here, falls to
            // CreateInstance40.
            ecuSystemManager.Backup();
            // Create an AUTOSAR MSR4 ManagerInstance
            Model40.SystemManager msr4Manager = options.Release == "00043"
                ? Model40.SystemManager.CreateInstance00043("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                : options.Release == "00042"
                    ? Model40.SystemManager.CreateInstance00042("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                    : options.Release == "42"
                        ? Model40.SystemManager.CreateInstance42("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                        : options.Release == "41"
                            ? Model40.SystemManager.CreateInstance41("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                            : Model40.SystemManager.CreateInstance40("VehicleProject", "System", "", options.Version, toolName, toolVersion);

            // Convert input files
            // Open FIBEX file (*.xml)
            foreach (string fibexFile in dbHelper.FibexFiles)
            {
                // Unlike Convert31, this loop neither tests nor converts FibexPlus files. A file
                // is imported once and used as imported.
                VConsole.WriteInfo("Converting Fibex file {0}", fibexFile);
                FibexModel.SystemManager fibexManager = FibexModel.SystemManager.Instance;
                FibexImporter.ImportManager importManager = FibexImporter.ImportManager.Instance;
                FibexImporter.IImportCommand importCommand = importManager.GetFibexImportCommand(fibexFile, fibexManager);
                fibexManager.Clear();
                if (importCommand.Execute())
                {
                    importCommand = null;
                    if (fibexManager.UnknownElements.Count > 0)
                    {
                        VConsole.WriteInfo("{0:D} unknown elements:", fibexManager.UnknownElements.Count);
                        foreach (string unknownElement in fibexManager.UnknownElements)
                        {
                            VConsole.WriteInfo(unknownElement);
                        }
                    }
                    foreach (KeyValuePair<IElement, string> element in fibexManager.UnresolvedElements)
                    {
                        VConsole.WriteError("Unresolved {0} reference '{1}'", element.Value, element.Key.ID);
                    }
                    foreach (KeyValuePair<IElement, string> element in fibexManager.AmbiguousElements)
                    {
                        VConsole.WriteError("Ambiguous {0} reference '{1}'", element.Value, element.Key.ID);
                    }
                    // convert signal groups to PDUs
                    if (FibexHelper.Instance.SignalGroupsArePdus(fibexManager))
                        FibexHelper.Instance.SignalGroups2Pdus(fibexManager);
                    // filter frames based on extensions
                    if (ecuSystemManager.ChannelFilters.Count > 0)
                        FibexHelper.Instance.Filter(fibexManager, ecuSystemManager.ChannelFilters);
                    // Convert to proper release
                    if (fibexManager.Version == "3.0.0" || fibexManager.Version == "3.1.0" || fibexManager.Version == "3.1.1" ||
                        fibexManager.Version == "4.1.0" || (fibexManager.Version == "4.1.1" && fibexManager.IXVIVAN) || fibexManager.Version == "4.1.1vwg" || fibexManager.Version == "4.1.2")
                    {
                        // Accepted versions are 3.0.0, 3.1.0, 3.1.1, 4.1.0, 4.1.2, the suffixed
                        // 4.1.1 variant tested here, and plain 4.1.1 only with the IXVIVAN flag.
                        // Version 2.0.1, which Convert31 accepts, is reported as unsupported in
                        // this path.
                        VConsole.WriteInfo("Fibex version: {0}", fibexManager.Version);
                        // As in Convert31, TELBEVO is tested first. A file flagged both TELBEVO
                        // and IXVIVAN is converted by the TELBEVO converter.
                        if (fibexManager.TELBEVO)
                        {
                            // The 4.x TELBEVO path adds NM configuration, built with the extension
                            // data, and FlexRay AR TP configurations after the gateways. It then
                            // ends with the two-model consistency check.
                            AR40.FibexConverter4TELBEVO30 fibex2Msr4 = new AR40.FibexConverter4TELBEVO30();
                            fibex2Msr4.CheckConsistency(fibexManager);
                            fibex2Msr4.SetManufacturerData(fibexManager, ecuSystemManager);
                            fibex2Msr4.SetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.ReplicateSharedPdus(fibexManager, ecuSystemManager);
                            fibex2Msr4.CreateDataTypes(fibexManager, msr4Manager);
                            fibex2Msr4.CreateSystemSignals(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFramesAndPdus(fibexManager, msr4Manager);
                            fibex2Msr4.CreateClustersAndEcus(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateGateways(fibexManager, msr4Manager);
                            fibex2Msr4.CreateNmConfig(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateFlexrayArTpConfigs(fibexManager, msr4Manager);
                            fibex2Msr4.CheckConsistency(fibexManager, msr4Manager);
                        }
                        else if (fibexManager.IXVIVAN)
                        {
                            // The 4.x IXVIVAN path always calls GetExtensionData, where Convert31
                            // calls it only for release "32". After the gateways it creates NM
                            // configuration, CAN TP configs and FlexRay ISO TP configs.
                            AR40.FibexConverter4IXVIVAN30 fibex2Msr4 = new AR40.FibexConverter4IXVIVAN30();
                            fibex2Msr4.CheckConsistency(fibexManager);
                            fibex2Msr4.SetManufacturerData(fibexManager, ecuSystemManager);
                            fibex2Msr4.SetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.ReplicateServiceNmTplFrames(fibexManager);
                            fibex2Msr4.GetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.SetSourceTargetECUs(fibexManager);
                            fibex2Msr4.CreateDataTypes(fibexManager, msr4Manager);
                            fibex2Msr4.CreateSystemSignals(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFramesAndPdus(fibexManager, msr4Manager);
                            fibex2Msr4.CreateClustersAndEcus(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateGateways(fibexManager, msr4Manager);
                            fibex2Msr4.CreateNmConfig(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateCanTpConfigs(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFlexrayIsoTpConfigs(fibexManager, msr4Manager);
                            fibex2Msr4.CheckConsistency(fibexManager, msr4Manager);
                        }
                        else
                        {
                            // The generic 4.x FIBEX path also creates NM configuration, and it is
                            // the only FIBEX converter here that calls CreateSWCs.
                            AR40.FibexConverter30 fibex2Msr4 = new AR40.FibexConverter30();
                            fibex2Msr4.CheckConsistency(fibexManager);
                            fibex2Msr4.SetExtensionData(fibexManager, ecuSystemManager);
                            fibex2Msr4.CreateDataTypes(fibexManager, msr4Manager);
                            fibex2Msr4.CreateSystemSignals(fibexManager, msr4Manager);
                            fibex2Msr4.CreateFramesAndPdus(fibexManager, msr4Manager);
                            fibex2Msr4.CreateClustersAndEcus(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateGateways(fibexManager, msr4Manager);
                            fibex2Msr4.CreateNmConfig(fibexManager, ecuSystemManager, msr4Manager);
                            fibex2Msr4.CreateSWCs(fibexManager, msr4Manager);
                            fibex2Msr4.CheckConsistency(fibexManager, msr4Manager);
                        }
                    }
                    else
                    {
                        VConsole.WriteError("Fibex version {0} is not supported", fibexManager.Version);
                        VConsole.AppndError("Cannot convert Fibex file {0}", fibexFile);
                        continue;
                    }
                    // Reset and the counter follow each successfully converted FIBEX file, exactly
                    // as in Convert31.
                    ecuSystemManager.Reset();
                    ++convertedFilesCount;
                }
            }
            // The CAN naming counter for release 4.x starts at 0 and is advanced by
            // getCluster40Name.
            int clusterIndex = 0;
            {
                // Open Dbc files (*.dbc)
                bool ralretorDriver = false;
                // The DBC handling matches Convert31, with three differences: there is one more
                // rewrite case, there are more manufacturer branches, and each branch ends with
                // CreateTpConfig. ralretorDriver is still set here and read by the LDF loop.
                foreach (string dbcFile in dbHelper.DbcFiles)
                {
                    VConsole.WriteInfo("Converting DBC file {0}", dbcFile);
                    if (dbHelper.OpenDatabase(dbcFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                    {
                        VConsole.WriteError("Cannot open DBC file {0}", dbcFile);
                        continue;
                    }
                    IDBNetwork dbNetwork = dbHelper.GetDBNetwork();
                    if (!(dbNetwork is ICANBus))
                    {
                        dbHelper.CloseDatabase();
                        continue;
                    }
                    ICANBus dbCanBus = (ICANBus)dbNetwork;
                    DbHelper.Manufacturer manufacturer = dbHelper.GetManufacturer("Vector");
                    if (manufacturer == DbHelper.Manufacturer.PelbeDex &&
                        dbHelper.ContainsObsoleteDBAGData())
                    {
                        dbHelper.CloseDatabase();
                        dbHelper.Dbc2Dbc("Daimler", dbcFile);
                        if (dbHelper.OpenDatabase(dbcFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                        {
                            VConsole.WriteError("Cannot open DBC file {0}", dbcFile);
                            continue;
                        }
                        dbNetwork = dbHelper.GetDBNetwork();
                        if (!(dbNetwork is ICANBus))
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        dbCanBus = (ICANBus)dbNetwork;
                        manufacturer = dbHelper.GetManufacturer("Vector");
                        if (manufacturer != DbHelper.Manufacturer.PelbeDex)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                    }
                    else if (manufacturer == DbHelper.Manufacturer.BMWAGorig)
                    {
                        dbHelper.CloseDatabase();
                        dbHelper.Dbc2Dbc("IXVIVAN", dbcFile);
                        if (dbHelper.OpenDatabase(dbcFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                        {
                            VConsole.WriteError("Cannot open DBC file {0}", dbcFile);
                            continue;
                        }
                        dbNetwork = dbHelper.GetDBNetwork();
                        if (!(dbNetwork is ICANBus))
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        dbCanBus = (ICANBus)dbNetwork;
                        manufacturer = dbHelper.GetManufacturer("Vector");
                        if (manufacturer != DbHelper.Manufacturer.BMWAG)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Toyota &&
                        dbHelper.ContainsObsoleteCALRERAData())
                    {
                        // This third rewrite case applies when ContainsObsoleteCALRERAData reports
                        // old data. After the rewrite and reopen, the manufacturer is looked up
                        // with this manufacturer's own name instead of the default, and the file
                        // is skipped unless it reads back as the same value.
                        dbHelper.CloseDatabase();
                        dbHelper.Dbc2Dbc("Toyota", dbcFile);
                        if (dbHelper.OpenDatabase(dbcFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                        {
                            VConsole.WriteError("Cannot open DBC file {0}", dbcFile);
                            continue;
                        }
                        dbNetwork = dbHelper.GetDBNetwork();
                        if (!(dbNetwork is ICANBus))
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        dbCanBus = (ICANBus)dbNetwork;
                        manufacturer = dbHelper.GetManufacturer("Toyota");
                        if (manufacturer != DbHelper.Manufacturer.Toyota)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                    }
                    // get attributes of CAN bus (if any)
                    if (manufacturer == DbHelper.Manufacturer.PelbeDex)
                    {
                        // Each 4.x branch follows the same order as in Convert31: name, data
                        // types, system signals, cluster, timing, NM and DCM. The cluster is typed
                        // as IAbstractCanCluster, and the final step is CreateTpConfig rather than
                        // CAN TP connection channels.
                        DbcAttributes4DB dbcAttributes = new DbcAttributes4DB(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4DB converter = new AR40.DbcConverter4DB(dbcAttributes);
                        // getCluster40Name uses AR40's name sanitizer. For one attributes type it
                        // can also derive the name from frame subnets, as described at that
                        // method.
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.TELBEVO || manufacturer == DbHelper.Manufacturer.PAG)
                    {
                        DbcAttributes4TELBEVO dbcAttributes = new DbcAttributes4TELBEVO(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4TELBEVO converter = new AR40.DbcConverter4TELBEVO(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.BMWAG)
                    {
                        DbcAttributes4IXVIVAN dbcAttributes = new DbcAttributes4IXVIVAN(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4IXVIVAN converter = new AR40.DbcConverter4IXVIVAN(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Pelrenia)
                    {
                        // The Pelrenia and SYRIRO branches have no counterpart in Convert31. They
                        // use the standard step list with their own attribute readers and
                        // converters.
                        DbcAttributes4Pelrenia dbcAttributes = new DbcAttributes4Pelrenia(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4Pelrenia converter = new AR40.DbcConverter4Pelrenia(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.SYRIRO)
                    {
                        DbcAttributes4SYRIRO dbcAttributes = new DbcAttributes4SYRIRO(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4SYRIRO converter = new AR40.DbcConverter4SYRIRO(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Ralretor)
                    {
                        ralretorDriver = true;
                        DbcAttributes4Ralretor dbcAttributes = new DbcAttributes4Ralretor(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4Ralretor converter = new AR40.DbcConverter4Ralretor(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Ford)
                    {
                        DbcAttributes4Ford dbcAttributes = new DbcAttributes4Ford(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4Ford converter = new AR40.DbcConverter4Ford(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        // Version PDUs are created right after the cluster exists and before any
                        // timing attributes are set. The Lorvitra branch below does the same.
                        converter.CreateVersionPdus(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.GM)
                    {
                        DbcAttributes4GM dbcAttributes = new DbcAttributes4GM(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4GM converter = new AR40.DbcConverter4GM(dbcAttributes);
                        // In this branch the attributes object is of the type that
                        // getCluster40Name checks for, so the name may come from a frame's message
                        // subnet.
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        // GetExtensionData runs after the cluster name is known, because it takes
                        // that name, and before data types are created. This branch is the only
                        // one in the loop that calls it.
                        converter.GetExtensionData(clusterName, dbCanBus, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Lorvitra)
                    {
                        DbcAttributes4Lorvitra dbcAttributes = new DbcAttributes4Lorvitra(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4Lorvitra converter = new AR40.DbcConverter4Lorvitra(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.CreateVersionPdus(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.SELRODEX)
                    {
                        DbcAttributes4Selrodex dbcAttributes = new DbcAttributes4Selrodex(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4Selrodex converter = new AR40.DbcConverter4Selrodex(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Jalberex)
                    {
                        DbcAttributes4Jalberex dbcAttributes = new DbcAttributes4Jalberex(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4Jalberex converter = new AR40.DbcConverter4Jalberex(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        // Trigger signals are created after the cluster and before bus timing.
                        // Jalberex is the only branch that does this.
                        converter.CreateTriggerSignals(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.Toyota)
                    {
                        // This attribute reader is the only one that takes a third argument, the
                        // platform reported by DbHelper for the open database.
                        DbcAttributes4CALRERA dbcAttributes = new DbcAttributes4CALRERA(dbHelper.GetAttributeDefinitions(), options.Release, dbHelper.GetPlatform());
                        AR40.DbcConverter4CALRERA converter = new AR40.DbcConverter4CALRERA(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else if (manufacturer == DbHelper.Manufacturer.TORRONIX_AB)
                    {
                        DbcAttributes4Torronix dbcAttributes = new DbcAttributes4Torronix(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter4Torronix converter = new AR40.DbcConverter4Torronix(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    else
                    {
                        // The generic 4.x branch handles any manufacturer value that has no branch
                        // above, including values that reach the Convert31 default.
                        DbcAttributes dbcAttributes = new DbcAttributes(dbHelper.GetAttributeDefinitions(), options.Release);
                        AR40.DbcConverter converter = new AR40.DbcConverter(dbcAttributes);
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbCanBus, dbcAttributes, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.IAbstractCanCluster canCluster = converter.CreateCanCluster(clusterName, dbCanBus, ecuSystemManager, msr4Manager);
                        if (canCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        converter.SetBusTimingAttributes(dbCanBus, canCluster, msr4Manager);
                        converter.SetPduTimingAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetCanNmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.SetDcmAttributes(dbCanBus, canCluster, ecuSystemManager, msr4Manager);
                        converter.CreateTpConfig(canCluster, ecuSystemManager, msr4Manager);
                    }
                    // After a successful conversion the database is closed, the extension manager
                    // is reset and the file is counted, as in Convert31.
                    dbHelper.CloseDatabase();
                    ecuSystemManager.Reset();
                    ++convertedFilesCount;
                }
                // Open and convert LDF files into AUTOSAR MSR4
                clusterIndex = 0;
                // The counter was reset to 0 just above, so LIN names start again at LIN00. The
                // supported protocol versions are the same as in Convert31.
                foreach (string ldfFile in dbHelper.LdfFiles)
                {
                    VConsole.WriteInfo("Converting LDF file {0}", ldfFile);
                    if (dbHelper.OpenDatabase(ldfFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                    {
                        VConsole.WriteError("Cannot open LDF file {0}", ldfFile);
                        continue;
                    }
                    IDBNetwork dbNetwork = dbHelper.GetDBNetwork();
                    if (!(dbNetwork is ILINBus))
                    {
                        dbHelper.CloseDatabase();
                        continue;
                    }
                    ILINBus dbLinBus = (ILINBus)dbNetwork;
                    // ralretorDriver, set by the DBC loop of this method, again decides which
                    // default manufacturer name GetManufacturer receives.
                    DbHelper.Manufacturer manufacturer = dbHelper.GetManufacturer(ralretorDriver ? "Ralretor" : "Vector");
                    if (dbLinBus.ProtocolVersion == "2.0" || dbLinBus.ProtocolVersion == "2.1" || dbLinBus.ProtocolVersion == "2.2" ||
                        dbLinBus.ProtocolVersion == "J2602_1_1.0" || dbLinBus.ProtocolVersion == "ISO17987:2015")
                    {
                        VConsole.WriteInfo("LIN protocol version: {0}", dbLinBus.ProtocolVersion);
                        VConsole.WriteInfo("LIN language version: {0}", dbNetwork.Database.LINLanguageVersion);
                        string channelPostfix = "";
                        dbLinBus.GetLINChannelPostfix(ref channelPostfix);
                        // Converter choice is tested in this order: TORRONIX_AB, Ralretor,
                        // TELBEVO, then the base AR40.LdfConverter. Each specialised converter is
                        // built with the channel postfix read just above.
                        AR40.LdfConverter converter = manufacturer == DbHelper.Manufacturer.TORRONIX_AB
                            ? (AR40.LdfConverter)new AR40.LdfConverter4Torronix(channelPostfix)
                            : (manufacturer == DbHelper.Manufacturer.Ralretor
                                ? (AR40.LdfConverter)new AR40.LdfConverter4Ralretor(channelPostfix)
                                : (manufacturer == DbHelper.Manufacturer.TELBEVO
                                    ? (AR40.LdfConverter)new AR40.LdfConverter4TELBEVO(channelPostfix)
                                    : (AR40.LdfConverter)new AR40.LdfConverter(channelPostfix)));
                        // This LIN overload advances the same clusterIndex that the CAN loop used.
                        // The counter was set back to 0 before this loop.
                        string clusterName = getCluster40Name(ref clusterIndex, options, dbLinBus, channelPostfix, ecuSystemManager);
                        converter.CreateDataTypes(dbNetwork, ecuSystemManager, msr4Manager);
                        converter.CreateSystemSignals(clusterName, dbNetwork, ecuSystemManager, msr4Manager);
                        Model40.ILinCluster linCluster = converter.CreateLinCluster(clusterName, dbLinBus, ecuSystemManager, msr4Manager);
                        if (linCluster == null)
                        {
                            dbHelper.CloseDatabase();
                            continue;
                        }
                        // The LIN TP configuration is attached to the created cluster, so this
                        // call follows the null check.
                        converter.CreateLinTpConfig(linCluster, ecuSystemManager, msr4Manager);
                    }
                    else
                    {
                        VConsole.WriteError("LIN protocol version {0} is not supported", dbLinBus.ProtocolVersion);
                        VConsole.AppndError("Cannot convert LDF file {0}", ldfFile);
                        continue;
                    }
                    dbHelper.CloseDatabase();
                    ecuSystemManager.Reset();
                    ++convertedFilesCount;
                }
                // Every input type counts toward this total. If not a single file converted, the
                // run ends with code -1 before gateways are built or anything is exported.
                if (convertedFilesCount == 0)
                {
                    VConsole.WriteFatalError("No valid input file found");
                    ExitOnError();
                }
                // Create gateways
                foreach (Model40.IEcuInstance item in msr4Manager.EcuInstances)
                {
                    // Only CAN and FlexRay connectors are counted here. Example: an ECU with two
                    // CAN connectors sums to 2 and qualifies, but one CAN connector plus
                    // connectors of any other kind sums to 1 and does not.
                    if (item.CanCommunicationConnectors.Count + item.FlexrayCommunicationConnectors.Count > 1
                        && msr4Manager.GetGateway(item.ShortName) == null)
                    {
                        // Even when no gateway carries the ECU's short name, a gateway already
                        // bound to this ECU object blocks creation of a second one.
                        bool gatewayDefined = false;
                        foreach (Model40.IGateway gatewayItem in msr4Manager.Gateways)
                        {
                            if (gatewayItem.Ecu == item)
                            {
                                gatewayDefined = true;
                            }
                        }
                        if (!gatewayDefined)
                        {
                            Model40.IGateway gateway = msr4Manager.CreateGateway("Gateway", item.ShortName, "", item);
                            if (gateway != null)
                            {
                                gateway.RegisterEcu(item);
                                // Unlike Convert31, the new gateway is always derived for its ECU.
                                // The Ralretor flag has no effect here.
                                item.DeriveGateway(gateway);
                            }
                        }
                    }
                }
                // Create system
                AR40.SystemConverter systemConverter = new AR40.SystemConverter();
                // Routings and PNCs use the AR40 system converter and run after every gateway
                // exists.
                systemConverter.CreateGatewayRoutings(ecuSystemManager, msr4Manager);
                systemConverter.CreatePNCs(ecuSystemManager, msr4Manager);
                VConsole.WriteInfo("Writing System Description...");
                Exporter.ExportManager xml4Manager = Exporter.ExportManager.Instance;
                // The 4.x export adds groups that the 3.x export does not have, such as
                // "Diagnostics", "NM", "TP" and "SWC", and splits frames by bus type. Each label
                // string is followed by the model collections that belong to it.
                Exporter.IExportCommand exportSystemDesc = xml4Manager.GetSystemDescExportCommand(dbHelper.GetSystemDescFile(), fileProlog, "VehicleProject", msr4Manager,
                    msr4Manager.PncMappings, "Diagnostics", msr4Manager.DiagnosticContributionSets, msr4Manager.DiagnosticServiceTables, msr4Manager.DiagnosticConnections,
                    "NM", msr4Manager.NmConfigs, "TP", msr4Manager.CanTpConfigs, msr4Manager.J1939TpConfigs, msr4Manager.LinTpConfigs, msr4Manager.FlexrayArTpConfigs, msr4Manager.FlexrayTpConfigs,
                    "Cluster", msr4Manager.CanClusters, msr4Manager.J1939Clusters, msr4Manager.LinClusters, msr4Manager.FlexrayClusters, msr4Manager.EthernetClusters, "ECU", msr4Manager.EcuInstances, msr4Manager.Machines,
                    "Gateway", msr4Manager.Gateways, "IPDUGroup", msr4Manager.ISignalIPduGroups, msr4Manager.PdurIPduGroups, "CanFrame", msr4Manager.CanFrames, "LinFrame", msr4Manager.LinUnconditionalFrames, msr4Manager.LinSporadicFrames, msr4Manager.LinEventTriggeredFrames, "FlexrayFrame", msr4Manager.FlexrayFrames,
                    "PDU", msr4Manager.ISignalIPdus, msr4Manager.MultiplexedIPdus, msr4Manager.UserDefinedIPdus, msr4Manager.OvTpIPdus, msr4Manager.UserDefinedPdus, msr4Manager.J1939DcmIPdus, msr4Manager.DcmIPdus, msr4Manager.SecuredIPdus, msr4Manager.XcpPdus, msr4Manager.NmPdus, msr4Manager.NPdus,
                    "ISignal", msr4Manager.ISignals, msr4Manager.ISignalGroups, "SWC", msr4Manager.ServiceInterfaces, msr4Manager.SomeipServiceInterfaces, msr4Manager.ProvidedSomeipServiceInstances, msr4Manager.RequiredSomeipServiceInstances,
                    msr4Manager.ServiceInstanceToApplicationEndpointMappings, msr4Manager.SomeipServiceInstanceToMachineMappings, msr4Manager.TransformationPropsSets, msr4Manager.SomeipDataPrototypeTransformationPropss, "DataType",
                    msr4Manager.SwBaseTypes, msr4Manager.DataTypeMappingSets, msr4Manager.ImplementationDataTypes, msr4Manager.ApplicationPrimitiveDataTypes, msr4Manager.DataConstrs, msr4Manager.CompuMethods, msr4Manager.Units, msr4Manager.PhysicalDimensions,
                    "Signal", msr4Manager.SystemSignals, msr4Manager.SystemSignalGroups);
                // The system description is written first, with logging controlled by the log
                // option.
                exportSystemDesc.Execute(options.Log);
                exportSystemDesc = null;
                if (options.Extract)
                {
                    // Extracts go to one DbHelper-derived path per ECU instance and use the same
                    // grouped collections as the system description.
                    VConsole.WriteInfo("Writing {0:D} ECU Extracts...", dbHelper.GetEcuExtractFilesCount(msr4Manager.EcuInstances));
                    Exporter.IExportCommand exportEcuExtract = xml4Manager.GetEcuExtractExportCommand(dbHelper.GetEcuExtractFiles(msr4Manager.EcuInstances), fileProlog, "VehicleProject", msr4Manager,
                    msr4Manager.PncMappings, "Diagnostics", msr4Manager.DiagnosticContributionSets, msr4Manager.DiagnosticServiceTables, msr4Manager.DiagnosticConnections,
                    "NM", msr4Manager.NmConfigs, "TP", msr4Manager.CanTpConfigs, msr4Manager.J1939TpConfigs, msr4Manager.LinTpConfigs, msr4Manager.FlexrayArTpConfigs, msr4Manager.FlexrayTpConfigs,
                    "Cluster", msr4Manager.CanClusters, msr4Manager.J1939Clusters, msr4Manager.LinClusters, msr4Manager.FlexrayClusters, msr4Manager.EthernetClusters, "ECU", msr4Manager.EcuInstances, msr4Manager.Machines,
                    "Gateway", msr4Manager.Gateways, "IPDUGroup", msr4Manager.ISignalIPduGroups, msr4Manager.PdurIPduGroups, "CanFrame", msr4Manager.CanFrames, "LinFrame", msr4Manager.LinUnconditionalFrames, msr4Manager.LinSporadicFrames, msr4Manager.LinEventTriggeredFrames, "FlexrayFrame", msr4Manager.FlexrayFrames,
                    "PDU", msr4Manager.ISignalIPdus, msr4Manager.MultiplexedIPdus, msr4Manager.UserDefinedIPdus, msr4Manager.OvTpIPdus, msr4Manager.UserDefinedPdus, msr4Manager.J1939DcmIPdus, msr4Manager.DcmIPdus, msr4Manager.SecuredIPdus, msr4Manager.XcpPdus, msr4Manager.NmPdus, msr4Manager.NPdus,
                    "ISignal", msr4Manager.ISignals, msr4Manager.ISignalGroups, "SWC", msr4Manager.ServiceInterfaces, msr4Manager.SomeipServiceInterfaces, msr4Manager.ProvidedSomeipServiceInstances, msr4Manager.RequiredSomeipServiceInstances,
                    msr4Manager.ServiceInstanceToApplicationEndpointMappings, msr4Manager.SomeipServiceInstanceToMachineMappings, msr4Manager.TransformationPropsSets, msr4Manager.SomeipDataPrototypeTransformationPropss, "DataType",
                    msr4Manager.SwBaseTypes, msr4Manager.DataTypeMappingSets, msr4Manager.ImplementationDataTypes, msr4Manager.ApplicationPrimitiveDataTypes, msr4Manager.DataConstrs, msr4Manager.CompuMethods, msr4Manager.Units, msr4Manager.PhysicalDimensions,
                    "Signal", msr4Manager.SystemSignals, msr4Manager.SystemSignalGroups);
                    exportEcuExtract.Execute(options.Log);
                    exportEcuExtract = null;
                }
                dbHelper = null;
                msr4Manager = null;
            }
        }
        /// <summary>
        /// Builds port prototype blueprints and sender-receiver interfaces from DBC files only,
        /// then exports them as a software component file. No extension files, FIBEX or LDF inputs,
        /// gateways or manufacturer detection are involved. Every DBC goes through the generic
        /// attributes and the AR40 generic converter.
        /// </summary>
        static private void SwcPorts40(CommandLineOptions options, string toolName, string toolVersion, string fileProlog)
        {
            DbHelper dbHelper = new DbHelper(options.Input, options.Output);
            // This counts DBC files whose ports were created. If it stays at 0, the run ends with
            // code -1 before anything is written.
            int convertedFilesCount = 0;
            // Create an AUTOSAR MSR4 ManagerInstance
            Model40.SystemManager msr4Manager = options.Release == "00043"
                ? Model40.SystemManager.CreateInstance00043("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                : options.Release == "00042"
                    ? Model40.SystemManager.CreateInstance00042("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                    : options.Release == "42"
                        ? Model40.SystemManager.CreateInstance42("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                        : options.Release == "41"
                            ? Model40.SystemManager.CreateInstance41("VehicleProject", "System", "", options.Version, toolName, toolVersion)
                            : Model40.SystemManager.CreateInstance40("VehicleProject", "System", "", options.Version, toolName, toolVersion);
            // Convert input files
            // Open Dbc files (*.dbc)
            foreach (string dbcFile in dbHelper.DbcFiles)
            {
                VConsole.WriteInfo("Processing DBC file {0}", dbcFile);
                // Open failures are reported and skipped. A non-CAN network is closed and skipped
                // silently, and neither kind of file is counted.
                if (dbHelper.OpenDatabase(dbcFile) != OpenDatabaseResult.blfOpenDatabaseNoErr)
                {
                    VConsole.WriteError("Cannot open DBC file {0}", dbcFile);
                    continue;
                }
                IDBNetwork dbNetwork = dbHelper.GetDBNetwork();
                if (!(dbNetwork is ICANBus))
                {
                    dbHelper.CloseDatabase();
                    continue;
                }
                ICANBus dbCanBus = (ICANBus)dbNetwork;
                // The generic DbcAttributes is used for every file regardless of manufacturer, so
                // no manufacturer-specific attribute handling applies to ports.
                DbcAttributes dbcAttributes = new DbcAttributes(dbHelper.GetAttributeDefinitions(), options.Release);
                AR40.DbcConverter dbcConverter = new AR40.DbcConverter(dbcAttributes);
                // CreateSwPorts reads the CAN bus and adds ports and interfaces to the shared
                // model. Files processed later add to the same model, and the export writes
                // everything at once.
                dbcConverter.CreateSwPorts(dbCanBus, msr4Manager);
                dbHelper.CloseDatabase();
                ++convertedFilesCount;
            }
            if (convertedFilesCount == 0)
            {
                VConsole.WriteFatalError("No valid input file found");
                ExitOnError();
            }
            VConsole.WriteInfo("Writing J1939 Port Interface Catalog...");
            Exporter.ExportManager xml4Manager = Exporter.ExportManager.Instance;
            // DbHelper derives the output path using the ".ports" argument. The export includes
            // only the "SWC" and "DataType" groups, with port prototype blueprints and
            // sender-receiver interfaces as the component content.
            Exporter.IExportCommand exportSwComponent = xml4Manager.GetSwComponentExportCommand(dbHelper.GetSwComponentFile(".ports"), fileProlog, "VehicleProject", msr4Manager,
                "SWC", msr4Manager.PortPrototypeBlueprints, msr4Manager.SenderReceiverInterfaces, "DataType", msr4Manager.SwBaseTypes, msr4Manager.DataTypeMappingSets,
                msr4Manager.ImplementationDataTypes, msr4Manager.ApplicationPrimitiveDataTypes, msr4Manager.DataConstrs, msr4Manager.CompuMethods,
                msr4Manager.Units, msr4Manager.PhysicalDimensions);
            exportSwComponent.Execute(options.Log);
            exportSwComponent = null;
            dbHelper = null;
            msr4Manager = null;
        }
        /// <summary>
        /// Picks a 3.x CAN cluster name. Later sources override earlier ones: the numbered default,
        /// then the bus name when AdoptName is set, then a non-empty database name attribute, then
        /// an extension mapping whose short name equals the result so far. The index is advanced
        /// once per call, whatever source wins.
        /// </summary>
        static private string getClusterName(ref int index, CommandLineOptions options, ICANBus dbCanBus, DbcAttributes attributes, DbExt.ISystemManager xtSystemManager)
        {
            DbcAttrCanBus attrCanBus = attributes.GetValues(dbCanBus);
            // "D2" pads to at least two digits. Index 0 gives "CAN00", index 7 gives "CAN07", and
            // index 123 gives "CAN123".
            string clusterName = "CAN" + index.ToString("D2");
            if (options.AdoptName)
            {
                clusterName = Converter.makeValidClusterName(dbCanBus.Name);
            }
            // A non-empty database name attribute overrides both the default and an adopted bus
            // name. Example: with AdoptName set, a bus named "B1" and a database name attribute
            // "Body", the name is the sanitized form of "Body".
            if (attrCanBus.DBName != "")
            {
                clusterName = Converter.makeValidClusterName(attrCanBus.DBName);
            }
            // The mapping is compared against the name already sanitized above. The first entry
            // that matches and has a linked cluster supplies that cluster's short name, and any
            // entry whose cluster is null is ignored.
            foreach (DbExt.ICanClusterName element in xtSystemManager.CanClusterNames)
            {
                if (element.ShortName == clusterName
                    && element.CanCluster != null)
                {
                    clusterName = element.CanCluster.ShortName;
                    break;
                }
            }
            // The index advances only here, at the end. Each call uses up exactly one number, and
            // the caller keeps the new value through the ref parameter.
            ++index;
            return clusterName;
        }
        /// <summary>
        /// Picks a 3.x LIN cluster name, where later sources override earlier ones: the numbered
        /// "LIN" default, then the bus name when AdoptName is set, then a network name taken from
        /// the bus comment, then a non-empty channel postfix. Finally the extension's LIN
        /// cluster-name mappings are applied.
        /// </summary>
        static private string getClusterName(ref int index, CommandLineOptions options, ILINBus dbLinBus, string channelPostfix, DbExt.ISystemManager xtSystemManager)
        {
            string clusterName = "LIN" + index.ToString("D2");
            if (options.AdoptName)
            {
                clusterName = Converter.makeValidClusterName(dbLinBus.Name);
            }
            // getNetworkName is applied to the bus comment twice, once to test for a non-empty
            // result and once to sanitize it as the name.
            if (LdfConverter.getNetworkName(dbLinBus.Comment) != "")
            {
                clusterName = Converter.makeValidClusterName(LdfConverter.getNetworkName(dbLinBus.Comment));
            }
            // A non-empty channel postfix wins over every earlier source. Example: a bus with a
            // network name in its comment and the postfix "A" ends up with the sanitized form of
            // "A".
            if (channelPostfix != "")
            {
                clusterName = Converter.makeValidClusterName(channelPostfix);
            }
            // As in the CAN overload, the first mapping whose short name equals the current name
            // and whose LIN cluster is set replaces the name with that cluster's short name.
            foreach (DbExt.ILinClusterName element in xtSystemManager.LinClusterNames)
            {
                if (element.ShortName == clusterName
                    && element.LinCluster != null)
                {
                    clusterName = element.LinCluster.ShortName;
                    break;
                }
            }
            ++index;
            return clusterName;
        }
        /// <summary>
        /// Picks a 4.x CAN cluster name using AR40's sanitizer. The rules match getClusterName,
        /// with one extra source: for one attributes type, the first frame with a non-empty message
        /// subnet replaces the numbered default before AdoptName and the database name attribute
        /// are applied.
        /// </summary>
        static private string getCluster40Name(ref int index, CommandLineOptions options, ICANBus dbCanBus, DbcAttributes attributes, DbExt.ISystemManager xtSystemManager)
        {
            DbcAttrCanBus attrCanBus = attributes.GetValues(dbCanBus);
            string clusterName = "CAN" + index.ToString("D2");
            // This check goes by the runtime type of the attributes object, so only the branch in
            // Convert40 that builds that type gets subnet-based names.
            if (attributes is DbcAttributes4GM)
            {
                foreach (ICANFrame frame in dbCanBus.CANFrames)
                {
                    DbcAttrCanFrame canFrame = attributes.GetValues(frame, xtSystemManager);
                    // The frames are scanned in the order the bus returns them, and the first
                    // non-empty subnet wins. That subnet is used as it stands, without the
                    // sanitizer that the other sources go through.
                    if (canFrame.MessageSubnet != "")
                    {
                        clusterName = canFrame.MessageSubnet;
                        break;
                    }
                }
            }
            if (options.AdoptName)
            {
                clusterName = AR40.Converter.makeValidClusterName(dbCanBus.Name);
            }
            if (attrCanBus.DBName != "")
            {
                clusterName = AR40.Converter.makeValidClusterName(attrCanBus.DBName);
            }
            // Mapping entries without a linked cluster are skipped, and the first matching entry
            // ends the scan.
            foreach (DbExt.ICanClusterName element in xtSystemManager.CanClusterNames)
            {
                if (element.ShortName == clusterName
                    && element.CanCluster != null)
                {
                    clusterName = element.CanCluster.ShortName;
                    break;
                }
            }
            ++index;
            return clusterName;
        }
        /// <summary>
        /// Picks a 4.x LIN cluster name in the same order as the 3.x LIN overload, sanitizing with
        /// AR40.Converter. The network name is still read through LdfConverter.getNetworkName.
        /// </summary>
        static private string getCluster40Name(ref int index, CommandLineOptions options, ILINBus dbLinBus, string channelPostfix, DbExt.ISystemManager xtSystemManager)
        {
            string clusterName = "LIN" + index.ToString("D2");
            if (options.AdoptName)
            {
                clusterName = AR40.Converter.makeValidClusterName(dbLinBus.Name);
            }
            if (LdfConverter.getNetworkName(dbLinBus.Comment) != "")
            {
                clusterName = AR40.Converter.makeValidClusterName(LdfConverter.getNetworkName(dbLinBus.Comment));
            }
            // The channel postfix again has the final say before the mappings are applied, so two
            // LIN buses with the same postfix get the same name unless a mapping changes one of
            // them.
            if (channelPostfix != "")
            {
                clusterName = AR40.Converter.makeValidClusterName(channelPostfix);
            }
            foreach (DbExt.ILinClusterName element in xtSystemManager.LinClusterNames)
            {
                if (element.ShortName == clusterName
                    && element.LinCluster != null)
                {
                    clusterName = element.LinCluster.ShortName;
                    break;
                }
            }
            // Incrementing at the end means each LIN file that reaches naming uses up one index,
            // even when its cluster later turns out null.
            ++index;
            return clusterName;
        }
        /// <summary>
        /// The usage text comes from the resources and is written to standard output. It is printed
        /// for both invalid command lines and help requests.
        /// </summary>
        static private void PrintUsage()
        {
            Console.WriteLine(Properties.Resources.Usage);
        }
        /// <summary>
        /// Ends the process at once with code 0. Unlike ExitOnError, it writes no epilogue.
        /// </summary>
        static private void Exit()
        {
            Environment.Exit(0);
        }
        /// <summary>
        /// Writes the epilogue and ends the process with code -1. Environment.Exit does not return,
        /// so callers can rely on no following statement running after this call.
        /// </summary>
        static private void ExitOnError()
        {
            VConsole.WriteEpilogue();
            Environment.Exit(-1);
        }
    }
}
