/*
 * Checks whether a file reads as an Intel HEX image by parsing every line with
 * IntelHexRecord.TryParse and noting which record types appear. It returns true only if the file
 * exists, every line parses with a matching checksum, and at least one Data, one EndOfFile and one
 * StartLinearAddress record are seen.
 */
namespace Torvomex.Library.FileIO
{
    public class IntelHexFile
    {
        public static bool Verify(string filename)
        {
            bool valid = false;
            bool[] flags;
            string[] lines;
            int noOfTypes = System.Enum.GetValues(typeof(IntelHexRecord.Types)).Length;
            if (System.IO.File.Exists(filename))
            {
                IntelHexRecord record = null;
                flags = new bool[noOfTypes];
                lines = System.IO.File.ReadAllLines(filename);
                valid = true;
                for (int i = 0; i < lines.Length; i++)
                {
                    if (IntelHexRecord.TryParse(lines[i], out record))
                    {
                        valid &= record.Valid;
                        if (record.Valid)
                        {
                            flags[(int)record.Type] = true;
                        }
                    }
                    else
                    {
                        // Any line that fails to parse, a blank line included, rejects the whole
                        // file, so the scan stops there.
                        valid = false;
                        break;
                    }
                }
                valid &= flags[(int)IntelHexRecord.Types.Data]
                    && flags[(int)IntelHexRecord.Types.EndOfFile]
                    && flags[(int)IntelHexRecord.Types.StartLinearAddress];
            }
            return valid;
        }
    }
}
