/*
 * Sorts command-line input paths into DBC, LDF, FIBEX and VSDE lists by file extension. From those
 * paths and an optional target path it derives one output directory, base name and extension, and
 * every output file name is built from these three fields. A single COMdbLib database is opened
 * from a file, queried for its network, attribute definitions, manufacturer, platform and obsolete
 * content, and then closed. The query methods return only their empty defaults until OpenDatabase
 * succeeds. Two helpers run external converters in place, first moving the input to a numbered
 * backup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Logging;

/* Wrapps function of COMdbLib. */

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    /// <summary>
    /// Holds the file lists and target naming fields set up in the constructor, plus the manager
    /// and database of the one open database.
    /// </summary>
    class DbHelper
    {
        // known manufacturers
        public enum Manufacturer { PelbeDex = 0, TELBEVO, PAG, BMWAG, BMWAGorig, Pelrenia, SYRIRO, Ralretor, Ford, GM, Lorvitra, SELRODEX, Jalberex, Toyota, TORRONIX_AB, Vector, Other };

        // flag to check if fatal error occurred during initialization
        private bool fatalError = false;

        // all DBC, LDF, Fibex, and VSDE files
        private readonly List<string> allDbcFiles = new List<string>();
        /// <summary>
        /// Each list is filled by extension (.ldf, .xml, .vsde) in command-line order. A file named
        /// both directly and through its directory is added twice.
        /// </summary>
        private readonly List<string> allLdfFiles = new List<string>();
        private readonly List<string> allFibexFiles = new List<string>();
        private readonly List<string> allExtensionFiles = new List<string>();

        // target directory and filename of the generated system description file
        private readonly string targetDir = "";
        /// <summary>
        /// Base name without its extension. Together with targetDir and targetExt it forms every
        /// output path. It stays empty until the first source path that is a recognised file or a
        /// directory.
        /// </summary>
        private readonly string targetFile = "";
        private readonly string targetExt = "";

        // database being converted
        private IDBManager dbManager = null;
        /// <summary>
        /// Both stay null unless OpenDatabase succeeded. CloseDatabase nulls them again, and a
        /// second OpenDatabase without a close is refused.
        /// </summary>
        private IDatabase dbDatabase = null;

        // Valid file paths and output target are passed over from command line. 
        public DbHelper(IEnumerable<string> sourcePaths, string targetPath)
        {
            // analyze all paths that user wants to convert
            foreach (string sourcePath in sourcePaths)
            {
                // single file name
                if (File.Exists(sourcePath))
                {
                    // Files are sorted by extension alone, and the first matching check wins.
                    // Their contents are never inspected.
                    FileInfo fileInfo = new FileInfo(sourcePath);
                    if (isDbcFile(fileInfo))
                    {
                        allDbcFiles.Add(fileInfo.FullName);
                    }
                    else if (isLdfFile(fileInfo))
                    {
                        allLdfFiles.Add(fileInfo.FullName);
                    }
                    else if (isFibexFile(fileInfo))
                    {
                        allFibexFiles.Add(fileInfo.FullName);
                    }
                    else if (isExtensionFile(fileInfo))
                    {
                        allExtensionFiles.Add(fileInfo.FullName);
                    }
                    else
                    {
                        // An unrecognised single file makes the run fatal and skips the
                        // target-name step, so a later valid path supplies the output base
                        // instead.
                        VConsole.WriteFatalError("File {0} has unknown format", sourcePath);
                        fatalError = true;
                        continue;
                    }

                    // use first matching filename as base for target file of system description
                    if (targetDir == "")
                    {
                        targetDir = fileInfo.DirectoryName;
                        // Strips the extension from the file name, e.g. "body.dbc" gives "body".
                        // targetDir becomes that file's directory, so the output defaults to
                        // "body.arxml" beside it.
                        targetFile = fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);
                        targetExt = ".arxml";
                    }
                }

                // directory name
                else if (Directory.Exists(sourcePath))
                {
                    // add all files with appropriate extension
                    DirectoryInfo dirInfo = new DirectoryInfo(sourcePath);
                    // Only files directly inside the directory are scanned. Unrecognised files are
                    // ignored here instead of being flagged as fatal.
                    foreach (FileInfo fileInfo in dirInfo.GetFiles())
                    {
                        if (isDbcFile(fileInfo))
                        {
                            allDbcFiles.Add(fileInfo.FullName);
                        }
                        else if (isLdfFile(fileInfo))
                        {
                            allLdfFiles.Add(fileInfo.FullName);
                        }
                        else if (isFibexFile(fileInfo))
                        {
                            allFibexFiles.Add(fileInfo.FullName);
                        }
                        else if (isExtensionFile(fileInfo))
                        {
                            allExtensionFiles.Add(fileInfo.FullName);
                        }
                    }

                    // use directory name as base for target
                    if (targetDir == "")
                    {
                        // Naming is taken from the directory itself, e.g. a directory "gateway"
                        // yields "gateway.arxml" inside it, even when it holds no database files.
                        targetDir = dirInfo.FullName;
                        targetFile = dirInfo.Name;
                        targetExt = ".arxml";
                    }
                }
                else
                {
                    // A path that is neither a file nor a directory is fatal, but the remaining
                    // paths are still processed.
                    VConsole.WriteFatalError("File {0} not found", sourcePath);
                    fatalError = true;
                }
            }

            // target path set in command line
            if (targetPath != "")
            {
                // absolute path specified in command line -> use this directory
                if (Directory.Exists(targetPath))
                {
                    // An existing directory replaces only the output directory. The base name and
                    // extension from the sources are kept.
                    targetDir = targetPath;
                }
                else
                {
                    // take all elements before last '\' in target path as directory
                    int last = targetPath.LastIndexOf(Path.DirectorySeparatorChar);
                    if (last >= 0)
                    {
                        string first = targetPath.Substring(0, last);
                        if (Directory.Exists(first))
                        {
                            targetDir = first;
                        }
                        else if (Directory.Exists(Path.Combine(targetDir, first)))
                        {
                            targetDir = Path.Combine(targetDir, first);
                        }
                    }
                    FileInfo fileInfo = new FileInfo(targetPath);
                    // The last path element minus its extension becomes the base name, so
                    // "out\sys.xml" yields "sys". Without any separator, the whole argument is
                    // taken as the name.
                    targetFile = fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);
                    // A target without an extension keeps ".arxml", or keeps an empty extension if
                    // no source path set one.
                    if (fileInfo.Extension != "")
                    {
                        targetExt = fileInfo.Extension;
                    }
                }
            }
        }

        // query whether a fatal error occurred during analysing in constructor
        public bool FatalError { get { return fatalError; } }

        // access to files that were selected in constructor
        public List<string> DbcFiles { get { return allDbcFiles; } }
        /// <summary>
        /// These properties return the internal lists themselves, so a caller that changes a list
        /// also changes the helper's own file sets.
        /// </summary>
        public List<string> LdfFiles { get { return allLdfFiles; } }
        public List<string> FibexFiles { get { return allFibexFiles; } }
        public List<string> ExtensionFiles { get { return allExtensionFiles; } }

        // open database from DBC or FIBEX file
        public OpenDatabaseResult OpenDatabase(string dbFile)
        {
            // Only one database is allowed per helper. Opening again before CloseDatabase returns
            // an error and leaves the open database untouched.
            if (dbManager != null || dbDatabase != null)
            {
                return OpenDatabaseResult.OtherOD_Error;
            }
            dbManager = COMdbLibModule.CreateDBManager();

            uint major = 0;
            uint minor = 0;
            uint build = 0;
            string info = "";
            dbManager.GetVersionInfo(ref major, ref minor, ref build, ref info);
            // Only library version 3.0 is accepted. Any other major or minor number logs the
            // version text, drops the manager and fails, so a later call can try again.
            if (major != 3)
            {
                VConsole.WriteInfo("COMdbLib version: {0}", info);
                dbManager = null;
                return OpenDatabaseResult.OtherOD_Error;
            }
            if (minor != 0)
            {
                VConsole.WriteInfo("COMdbLib version: {0}", info);
                dbManager = null;
                return OpenDatabaseResult.OtherOD_Error;
            }

            // set arbitrary noise in configuration
            long config = dbManager.Configuration;
            dbManager.SetConfiguration(config ^ Int64.Parse("7845971846276738923"));
            dbManager.SetConfiguration(0);
            dbManager.SetConfiguration(System.Diagnostics.Process.GetCurrentProcess().Id ^ config);

            // The file must describe exactly one network. Zero or several networks are rejected
            // before anything is opened.
            INetworkInfoSet networkInfoSet = dbManager.GetNetworkInfosOfDatabaseFile(dbFile);
            if (networkInfoSet.Count != 1)
            {
                VConsole.WriteInfo("COMdbLib network infos: {0}", networkInfoSet.Count);
                dbManager = null;
                return OpenDatabaseResult.OtherOD_Error;
            }
            INetworkInfo networkInfo = networkInfoSet[0];

            // make sure Umlauts are recongnised
            networkInfo.EncodingForNETStringConversions = EncodingForNETStringConversionsConfiguration.UTF8String;

            // The open call takes a set, so the single network info is wrapped in a new one. The
            // outcome is then read back from that same network info object.
            INetworkInfoSet dbNetworkInfoSet = dbManager.CreateEmptyNetworkInfoSet();
            dbNetworkInfoSet.AddNetworkInfo(networkInfo);
            dbManager.OpenDatabasesByNetworkInfos(dbNetworkInfoSet);
            // A failed open result is returned to the caller unchanged, after both fields have
            // been reset.
            if (networkInfo.OpenResult != OpenDatabaseResult.NoError)
            {
                VConsole.WriteInfo("COMdbLib result: {0}", networkInfo.OpenResult);
                dbDatabase = null;
                dbManager = null;
                return networkInfo.OpenResult;
            }

            // If no error is reported but no database object is present, this still counts as a
            // failure.
            if (networkInfo.Database == null)
            {
                VConsole.WriteInfo("COMdbLib result: {0}", networkInfo.OpenResult);
                dbManager = null;
                return OpenDatabaseResult.OtherOD_Error;
            }

            // keep database for COMdbLib access
            dbDatabase = networkInfo.Database;
            // At this point the result is always NoError, because every other value has already
            // returned above.
            return networkInfo.OpenResult;
        }

        // close database
        public void CloseDatabase()
        {
            // Does nothing when no database is open, so a second call simply returns.
            if (dbManager == null || dbDatabase == null)
            {
                return;
            }
            dbManager.CloseDatabase(dbDatabase);
            dbDatabase = null;
            dbManager = null;
        }

        // obtain attribute definitions from database
        public IAttributeDefinitionSet GetAttributeDefinitions()
        {
            // Returns null when no database is open, and callers have to check for it.
            IAttributeDefinitionSet attributeDefinitions = null;
            if (dbDatabase != null)
            {
                attributeDefinitions = dbDatabase.AttributeDefinitions;
            }
            return attributeDefinitions;
        }

        // obtain database network
        public IDBNetwork GetDBNetwork()
        {
            // Returns null when no database is open, exactly like GetAttributeDefinitions.
            IDBNetwork dbNetwork = null;
            if (dbDatabase != null)
            {
                dbNetwork = dbDatabase.DBNetwork;
            }
            return dbNetwork;
        }

        // determine the manufacturer recorded in attribute definitions
        public Manufacturer GetManufacturer(string defaultManufacturer)
        {
            if (dbDatabase == null)
            {
                // Without an open database a fixed member is returned, not the default the caller
                // passed in.
                return Manufacturer.Vector;
            }

            // DBC attributes
            if (dbDatabase.DBNetwork is ICANBus)
            {
                // For CAN networks the name comes from attributes. Definition defaults are read
                // first, then values set on the network, so a network value overrides a default.
                // Within each loop the last match wins.
                string manufacturerName = "";
                string manufacturerNameAlt = "";

                // determine manufacturer from attribute definitions
                foreach (IAttributeDefinition attributeDefinition in dbDatabase.AttributeDefinitions)
                {
                    if (attributeDefinition.Name == "Manufacturer")
                    {
                        manufacturerName = attributeDefinition.DefaultString;
                    }
                    if (attributeDefinition.Name == "Manufacturer_ALT")
                    {
                        manufacturerNameAlt = attributeDefinition.DefaultString;
                    }
                }

                // obtain attribute values that were defined in network
                foreach (IAttributeValue attributeValue in dbDatabase.DBNetwork.Attributes.AttributeValues)
                {
                    IAttributeDefinition attributeDefinition = attributeValue.AttributeDefinition;
                    if (attributeDefinition != null && attributeDefinition.Name == "Manufacturer")
                    {
                        // Enum values are turned into names through the index table. For example,
                        // index 5 gives "Ralretor", which getManufacturer maps to
                        // Manufacturer.Ralretor.
                        manufacturerName = getManufacturerName(attributeValue);
                    }
                    if (attributeDefinition != null && attributeDefinition.Name == "Manufacturer_ALT")
                    {
                        manufacturerNameAlt = getManufacturerName(attributeValue);
                    }
                }

                // special case
                if (getManufacturer(manufacturerName) == Manufacturer.BMWAG)
                {
                    // The primary attribute is checked before the alternate one, and each maps to
                    // a different member. Both checks run before the fallback for empty or unknown
                    // names.
                    return Manufacturer.BMWAGorig;
                }

                // special case
                if (getManufacturer(manufacturerNameAlt) == Manufacturer.BMWAG)
                {
                    return Manufacturer.BMWAG;
                }

                // no manufacturer name in DBC, use default
                if (manufacturerName == "")
                {
                    // Empty means neither a default nor a network value was found. The caller's
                    // default is used instead and a warning is reported.
                    VConsole.WriteWarning("DBC attribute Manufacturer not defined");
                    VConsole.AppndWarning("Use Manufacturer='{0}' as attribute value", defaultManufacturer);
                    manufacturerName = defaultManufacturer;
                }

                // unknown manufacturer name, use default
                else if (getManufacturer(manufacturerName) == Manufacturer.Other)
                {
                    // Unknown names include "<n.a.>", which comes from unsupported attribute types
                    // or out-of-range enum indexes. The default passed in may itself be unknown,
                    // in which case the result is Other.
                    VConsole.WriteWarning("DBC attribute Manufacturer has unknown value '{0}'", manufacturerName);
                    VConsole.AppndWarning("Use Manufacturer='{0}' as attribute value", defaultManufacturer);
                    manufacturerName = defaultManufacturer;
                }
                return getManufacturer(manufacturerName);
            }

            // FIBEX
            else
            {
                // Networks that are not CAN are recognised from text in the network comment
                // instead of attributes. The markers are tried in a fixed order and the first hit
                // decides.
                string netComment = dbDatabase.DBNetwork.Comment;

                // try to detect VW frame by creator in comment
                int begin = netComment.IndexOf("Ersteller:");
                if (begin >= 0)
                {
                    int end = netComment.IndexOf("*/", begin + 10);
                    if (end >= 0)
                    {
                        string cmt = netComment.Substring(begin + 10, end - begin - 10).Trim();
                        if (cmt.Contains("Audi AG"))
                        {
                            return Manufacturer.TELBEVO;
                        }
                    }
                }

                // try to detect VW frame by project in comment
                begin = netComment.IndexOf("Project:");
                if (begin >= 0)
                {
                    // Same pattern with the 8-character "Project:" marker; either of two project
                    // names selects the same member.
                    int end = netComment.IndexOf("*/", begin + 8);
                    if (end >= 0)
                    {
                        string prj = netComment.Substring(begin + 8, end - begin - 8).Trim();
                        if (prj.Contains("MLBevo") || prj.Contains("MQB"))
                        {
                            return Manufacturer.TELBEVO;
                        }
                    }
                }

                // DaVinci Network Designer
                begin = netComment.IndexOf("DaVinci Network Designer");
                if (begin >= 0)
                {
                    return Manufacturer.TORRONIX_AB;
                }

                // use default manufacturer
                return getManufacturer(defaultManufacturer);
            }
        }

        /// <summary>
        /// Returns the "Platform" attribute of a CAN network, with a network value overriding the
        /// definition default. It returns empty when no database is open, when the network is not
        /// CAN, or when no such attribute exists.
        /// </summary>
        public string GetPlatform()
        {
            if (dbDatabase == null)
            {
                return "";
            }
            if (!(dbDatabase.DBNetwork is ICANBus))
            {
                return "";
            }
            // determine platform from attribute definitions
            string platformName = "";
            foreach (IAttributeDefinition attributeDefinition in dbDatabase.AttributeDefinitions)
            {
                if (attributeDefinition.Name == "Platform")
                {
                    platformName = attributeDefinition.DefaultString;
                }
            }
            // obtain attribute values that were defined in network
            foreach (IAttributeValue attributeValue in dbDatabase.DBNetwork.Attributes.AttributeValues)
            {
                IAttributeDefinition attributeDefinition = attributeValue.AttributeDefinition;
                if (attributeDefinition != null && attributeDefinition.Name == "Platform")
                {
                    platformName = attributeValue.StringValue;
                }
            }
            return platformName;
        }

        /// <summary>
        /// Converts a Fibex+ file in place. The original is moved to a backup name and the external
        /// converter writes the result under the original name. Returns false if the converter is
        /// missing, the move fails, launching or waiting throws, or no output file exists
        /// afterwards.
        /// </summary>
        public bool FibexPlus2Fibex30(string fibexFile)
        {
            VConsole.WriteInfo("Converting Fibex+ to Fibex 3.0...");

            // backup original Fibex file
            string backupFibex = fibexFile + ".bak";
            if (File.Exists(backupFibex))
            {
                // Chooses the first unused backup name: "a.xml.bak", then "a.xml.bak1",
                // "a.xml.bak2" and so on, so earlier backups are never overwritten.
                int index = 1;
                while (true)
                {
                    if (!File.Exists(backupFibex + index))
                    {
                        backupFibex = backupFibex + index;
                        break;
                    }
                    index += 1;
                }
            }

            // determine converter program
            Assembly thisProcess = Assembly.GetEntryAssembly();
            // The converter is looked for next to the entry assembly first, then in a bin
            // directory three levels up.
            FileInfo fileInfo = new FileInfo(thisProcess.Location);
            string baseDir = fileInfo.DirectoryName;
            string fibexconverter = Path.Combine(baseDir, "VecConv.exe");
            if (!File.Exists(fibexconverter))
            {
                fibexconverter = Path.Combine(baseDir, "..", "..", "..", "bin", "VecConv.exe");
                if (!File.Exists(fibexconverter))
                {
                    VConsole.WriteError("Directory {0} contains no Fibex+ converter", baseDir);
                    // This return happens before the move, so the input file is left untouched.
                    return false;
                }
            }

            // optimized Fibex 3.0 converter command line: <source file> <destination file> 
            string converterCmd = "-oFIBEX+ToOptimizedFIBEX \"" + backupFibex + "\" \"" + fibexFile + "\"";

            // back-up original file
            try
            {
                // After this move the input exists only under the backup name until the converter
                // writes the new file.
                File.Move(fibexFile, backupFibex);
            }
            catch (Exception)
            {
                VConsole.WriteError("Cannot backup Fibex+ file {0}", fibexFile);
                return false;
            }

            // launch external Fibex+ converter
            try
            {
                ProcessStartInfo processConverter = new ProcessStartInfo(fibexconverter, converterCmd);
                processConverter.UseShellExecute = false;
                Process processFibex = Process.Start(processConverter);
                // Blocks until the converter exits. Its exit code is not examined, so success
                // depends only on the file check below.
                processFibex.WaitForExit();
                processFibex.Close();
            }

            // oops
            catch (Exception)
            {
                VConsole.WriteError("Fibex+ conversion failed");
                return false;
            }

            // converted Fibex file does not exist?
            if (!File.Exists(fibexFile))
            {
                // If conversion failed after the move, the original content remains only in the
                // backup file.
                VConsole.WriteError("Cannot find Fibex 3.0 file {0}", fibexFile);
                return false;
            }
            return true;
        }

        // check if DBC contains old DBAG signals
        public bool ContainsObsoleteDBAGData()
        {
            if (dbDatabase == null)
            {
                return false;
            }
            // Returns true as soon as any frame or PDU name has the prefix. A network with no such
            // names returns false.
            foreach (IFrameOrPDU frameOrPdu in dbDatabase.DBNetwork.FrameOrPDUs)
            {
                if (frameOrPdu.Name.StartsWith("SD_RS_"))
                {
                    return true;
                }
            }
            return false;
        }

        // check if DBC contains old CALRERA signals
        public bool ContainsObsoleteCALRERAData()
        {
            if (dbDatabase == null)
            {
                return false;
            }
            // Returns true if any frame or PDU ID has bit 30 set, e.g. ID 0x40000123. If no ID has
            // that bit, the result is false.
            foreach (IFrameOrPDU frameOrPdu in dbDatabase.DBNetwork.FrameOrPDUs)
            {
                // extended ID is set
                if ((frameOrPdu.ID & 0x40000000) == 0x40000000)
                {
                    return true;
                }
            }
            return false;
        }


        // execute DBC transformer into correct branch
        public bool Dbc2Dbc(string oem, string dbcFile)
        {
            // Follows the same backup-and-convert steps as the Fibex+ conversion. oem appears only
            // in messages and is not passed to the converter.
            VConsole.WriteInfo("Transforming {0} DBC file...", oem);

            // backup original DBC file
            string backupDbc = dbcFile + ".bak";
            if (File.Exists(backupDbc))
            {
                int index = 1;
                while (true)
                {
                    if (!File.Exists(backupDbc + index))
                    {
                        backupDbc = backupDbc + index;
                        break;
                    }
                    index += 1;
                }
            }

            // determine DBC transformer
            Assembly thisProcess = Assembly.GetEntryAssembly();
            FileInfo fileInfo = new FileInfo(thisProcess.Location);
            string baseDir = fileInfo.DirectoryName;
            string dbcconverter = Path.Combine(baseDir, "DBC2DBC_Converter.exe");
            if (!File.Exists(dbcconverter))
            {
                dbcconverter = Path.Combine(baseDir, "..", "..", "..", "bin", "DBC2DBC_Converter.exe");
                if (!File.Exists(dbcconverter))
                {
                    VConsole.WriteError("Directory {0} contains no {1} converter", baseDir, oem);
                    return false;
                }
            }

            // The converter gets the backup as input and the original path as output. Both are
            // quoted so that paths may contain spaces.
            string converterCmd = "\"" + backupDbc + "\" \"" + dbcFile + "\"";

            // back-up original file
            try
            {
                File.Move(dbcFile, backupDbc);
            }
            catch (Exception)
            {
                VConsole.WriteError("Cannot backup DBC file {0}", dbcFile);
                return false;
            }

            // launch external DBC transformer
            try
            {
                ProcessStartInfo processConverter = new ProcessStartInfo(dbcconverter, converterCmd);
                processConverter.UseShellExecute = false;
                Process processDbc = Process.Start(processConverter);
                processDbc.WaitForExit();
                processDbc.Close();
            }

            // oops
            catch (Exception)
            {
                VConsole.WriteError("{0} DBC transformation failed", oem);
                return false;
            }

            // converted file does not exist?
            if (!File.Exists(dbcFile))
            {
                VConsole.WriteError("Cannot find {0} DBC file {1}", oem, dbcFile);
                return false;
            }
            return true;
        }

        // path of the generated system description file
        public string GetSystemDescFile()
        {
            // For example, directory "C:\db", base "body" and extension ".arxml" give
            // "C:\db\body.arxml".
            return Path.Combine(targetDir, targetFile + targetExt);
        }

        /// <summary>
        /// Counts the ECUs flagged for extraction; an empty list gives 0.
        /// </summary>
        public long GetEcuExtractFilesCount(List<Model.IEcuInstance> ecuInstances)
        {
            long numFiles = 0;
            foreach (Model.IEcuInstance ecuInstance in ecuInstances)
            {
                if (ecuInstance.Extract)
                {
                    numFiles += 1;
                }
            }
            return numFiles;
        }

        public string[] GetEcuExtractFiles(List<Model.IEcuInstance> ecuInstances)
        {
            // The array is as long as the list. Each flagged ECU's path goes in its Index slot and
            // every other slot stays null. For example, base "body" and ShortName "Gw" give
            // "body_Gw.arxml" in the target directory.
            string[] extractFiles = new string[ecuInstances.Count];
            foreach (Model.IEcuInstance ecuInstance in ecuInstances)
            {
                // extract only ECUs flagged for extraction
                if (ecuInstance.Extract)
                {
                    extractFiles[ecuInstance.Index] = Path.Combine(targetDir, targetFile + "_" + ecuInstance.ShortName + targetExt);
                }
            }
            return extractFiles;
        }

        /// <summary>
        /// Same counting as the overload above, for the Model40 interface.
        /// </summary>
        public long GetEcuExtractFilesCount(List<Model40.IEcuInstance> ecuInstances)
        {
            long numFiles = 0;
            foreach (Model40.IEcuInstance ecuInstance in ecuInstances)
            {
                if (ecuInstance.Extract)
                {
                    numFiles += 1;
                }
            }
            return numFiles;
        }

        public string[] GetEcuExtractFiles(List<Model40.IEcuInstance> ecuInstances)
        {
            // Same layout as the Model overload: one slot per list entry, placed by Index, with
            // null for unflagged ECUs.
            string[] extractFiles = new string[ecuInstances.Count];
            foreach (Model40.IEcuInstance ecuInstance in ecuInstances)
            {
                // extract only ECUs flagged for extraction
                if (ecuInstance.Extract)
                {
                    extractFiles[ecuInstance.Index] = Path.Combine(targetDir, targetFile + "_" + ecuInstance.ShortName + targetExt);
                }
            }
            return extractFiles;
        }

        public string GetSwComponentFile(string suffix)
        {
            // The suffix goes between the base name and the extension, e.g. "_Swc" gives
            // "body_Swc.arxml".
            return Path.Combine(targetDir, targetFile + suffix + targetExt);
        }

        // search for input files by extension
        private bool isDbcFile(FileInfo fileInfo) { return fileInfo.Extension.ToLower() == ".dbc"; }
        /// <summary>
        /// Extensions are compared after lower-casing, so ".LDF" also matches.
        /// </summary>
        private bool isLdfFile(FileInfo fileInfo) { return fileInfo.Extension.ToLower() == ".ldf"; }
        /// <summary>
        /// Every .xml file counts as FIBEX, whatever its content.
        /// </summary>
        private bool isFibexFile(FileInfo fileInfo) { return fileInfo.Extension.ToLower() == ".xml"; }
        private bool isExtensionFile(FileInfo fileInfo) { return fileInfo.Extension.ToLower() == ".vsde"; }

        /// <summary>
        /// Maps a name by exact, case-sensitive match. Several spellings can map to the same
        /// member, and anything else, including "" and "&lt;n.a.&gt;", gives Other.
        /// </summary>
        private Manufacturer getManufacturer(string manufacturerName)
        {
            switch (manufacturerName)
            {
                case "DBAG": return Manufacturer.PelbeDex;
                case "TELBEVO": return Manufacturer.TELBEVO;
                case "PAG": return Manufacturer.PAG;
                case "BMWAG": return Manufacturer.BMWAG;
                case "PELRENIA SE GMBH": return Manufacturer.Pelrenia;
                case "Ralretor": return Manufacturer.Ralretor;
                case "RALRETOR": return Manufacturer.Ralretor;
                case "RALRETOR AUTO": return Manufacturer.Ralretor;
                case "SYRIRO": return Manufacturer.SYRIRO;
                case "Ford": return Manufacturer.Ford;
                case "GM": return Manufacturer.GM;
                case "Lorvitra": return Manufacturer.Lorvitra;
                case "SELRODEX": return Manufacturer.SELRODEX;
                case "Jalberex": return Manufacturer.Jalberex;
                case "Nissan": return Manufacturer.Jalberex;
                case "Toyota": return Manufacturer.Toyota;
                case "TORRONIX_AB": return Manufacturer.TORRONIX_AB;
                case "Vector": return Manufacturer.Vector;
                default: return Manufacturer.Other;
            }
        }

        /// <summary>
        /// Turns an enum attribute index into a name that getManufacturer recognises. Indexes
        /// outside 0 to 6 give "&lt;n.a.&gt;".
        /// </summary>
        private string getManufacturerName(long manufacturerIndex)
        {
            switch (manufacturerIndex)
            {
                case 0: return "DBAG";
                case 1: return "TELBEVO";
                case 2: return "BMWAG";
                case 3: return "PAG";
                case 4: return "GM";
                case 5: return "Ralretor";
                case 6: return "Vector";
                default: return "<n.a.>";
            }
        }

        private string getManufacturerName(IAttributeValue value)
        {
            // Enum values go through the index table and string values are returned as they are.
            // Any other attribute type gives "<n.a.>".
            if (value.ValueType == COMdbLibDataType.AtvtEnum)
            {
                return getManufacturerName((long)value.NumberValue);
            }
            if (value.ValueType == COMdbLibDataType.AtvtString)
            {
                return value.StringValue;
            }
            return "<n.a.>";
        }
    }
}
