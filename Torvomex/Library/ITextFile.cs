namespace Torvomex.Library
{
    /// <summary>
    /// A plain text file written line by line.
    /// </summary>
    public interface ITextFileWriter
    {
        string Filename { get; }
        bool IsOpen { get; }
        void Close();
        void Write(string text);
        void WriteLine(string line);
        void WriteAllLines(string[] lines);
    }

    /// <summary>
    /// A plain text file read line by line.
    /// </summary>
    public interface ITextFileReader
    {
        string Filename { get; }
        bool IsOpen { get; }
        bool EndOfStream { get; }
        void Close();
        string ReadLine();
        string[] ReadAllLines();
    }
}
