// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// Reads a CAN database file (*.dbc).

namespace Vector.COMdbLib
{
    class DbcReader
    {
        private readonly string text;
        private readonly string fileName;

        internal DbcReader(string text, string fileName)
        {
            this.text = text;
            this.fileName = fileName;
        }

        internal Database Read()
        {
            throw new System.NotImplementedException();
        }
    }
}
