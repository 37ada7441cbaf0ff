/*
 * Reads UTF-8 strings separated by zero bytes from a byte array, moving one shared index forward
 * so that each GetNext call returns the next string.
 */
using System.Text;


namespace Fidelity.Localization
{
    public struct SeparatedStringReader
    {
        private byte[] bytes;
        private int index;
        
        
        public SeparatedStringReader(byte[] bytes, int startingIndex = 0)
        {
            this.bytes = bytes;
            this.index = startingIndex;
        }


        public bool HasNext()
        {
            return index != bytes.Length;
        }


        public string GetNext()
        {
            int start = index;
            // Stops at the next zero byte or at the array end, so a last string with no separator
            // is still returned.
            while(index != bytes.Length && bytes[index] != 0)
            {
                index++;
            }
            
            string nextString = Encoding.UTF8.GetString(bytes, start, index - start);
            
            //Move past inbetweener string separators if they are there
            if(index != bytes.Length)
            {
                index++;
            }

            return nextString;
        }
    }
}
