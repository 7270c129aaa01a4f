// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// The manager: finds the network of a DBC or LDF file and opens it by reading the file.

using System;
using System.IO;
using System.Text;

namespace Vector.COMdbLib
{
    public static class COMdbLibModule
    {
        public static IDBManager CreateDBManager()
        {
            return new DBManager();
        }
    }

    class NetworkInfo : INetworkInfo
    {
        internal string Path { get; set; } = "";
        public OpenDatabaseResult OpenResult { get; set; } = OpenDatabaseResult.OtherOD_Error;
        public IDatabase Database { get; set; }
        public EncodingForNETStringConversionsConfiguration EncodingForNETStringConversions { get; set; }
    }

    class DBManager : IDBManager
    {
        public long Configuration { get; private set; }

        public void SetConfiguration(long config)
        {
            Configuration = config;
        }

        public void GetVersionInfo(ref uint major, ref uint minor, ref uint build, ref string info)
        {
            major = 3;
            minor = 0;
            build = 0;
            info = "3.0.0 (DBC and LDF reader)";
        }

        // a DBC or LDF file describes one network
        public INetworkInfoSet GetNetworkInfosOfDatabaseFile(string path)
        {
            NetworkInfoSet set = new NetworkInfoSet();
            set.AddNetworkInfo(new NetworkInfo { Path = path });
            return set;
        }

        public INetworkInfoSet CreateEmptyNetworkInfoSet()
        {
            return new NetworkInfoSet();
        }

        // reads each file; a file that cannot be read gets an error result and no database
        public void OpenDatabasesByNetworkInfos(INetworkInfoSet networkInfos)
        {
            foreach (INetworkInfo item in networkInfos)
            {
                NetworkInfo info = (NetworkInfo)item;
                info.Database = null;
                info.OpenResult = OpenDatabaseResult.OtherOD_Error;
                try
                {
                    string text = readText(info.Path);
                    string name = System.IO.Path.GetFileNameWithoutExtension(info.Path);
                    if (System.IO.Path.GetExtension(info.Path).ToLowerInvariant() == ".ldf")
                    {
                        info.Database = new LdfReader(text, name).Read();
                    }
                    else
                    {
                        info.Database = new DbcReader(text, name).Read();
                    }
                    info.OpenResult = OpenDatabaseResult.NoError;
                }
                catch (Exception)
                {
                    info.Database = null;
                }
            }
        }

        public void CloseDatabase(IDatabase database)
        {
        }

        // UTF-8, or Windows-1252 where the file is no valid UTF-8
        private static string readText(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes).TrimStart('\uFEFF');
            }
            catch (DecoderFallbackException)
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                return Encoding.GetEncoding(1252).GetString(bytes);
            }
        }
    }
}
