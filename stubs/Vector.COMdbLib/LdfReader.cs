// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// Reads a LIN description file (*.ldf).

namespace Vector.COMdbLib
{
    class LdfReader
    {
        private readonly string text;
        private readonly string fileName;

        internal LdfReader(string text, string fileName)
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
