/*
 * Reads the first line of a checksum file and splits it into a reference checksum and an image
 * file name, which the two properties expose after Load.
 */
namespace Torvomex.Library
{
    using System;
    using System.IO;

    public class MD5SumFile
    {
        /* Characters used to split while keeping remainder (no TRIMS)  */
        private char[] C_Delim = { ' ', '*' };

        private String m_imageName;
        public String ImageFileName
        {
            get { return m_imageName; }
        }

        private String m_refChkSum;
        public String ReferenceCheckSum
        {
            get { return m_refChkSum; }
        }

        public bool Load(String sumFile)
        {
            bool good = false;
            if (File.Exists(sumFile))
            {
                String[] sumLines = File.ReadAllLines(sumFile);
                if (sumLines.Length == 0)
                {
                    return good;
                }
                String sumLine = sumLines[0];
                // Splitting on spaces and asterisks with empty entries removed turns "<checksum>
                // *disk.img" into two parts. A name containing a space yields more than two parts,
                // so Load fails.
                String[] sumParts = sumLine.Split(C_Delim, StringSplitOptions.RemoveEmptyEntries);
                if (sumParts.Length == 2)
                {
                    m_refChkSum = sumParts[0];
                    m_imageName = sumParts[1];
                    // Load succeeds only for exactly two parts whose checksum has 32 characters,
                    // the length of a hex MD5 digest.
                    good = m_refChkSum.Length == 32 && m_imageName.Length > 0;
                }
            }
            return good;
        }
    }
}
