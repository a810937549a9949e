/*
 * Exercises the file helpers in a fresh temporary folder for each test instance: zip archiving
 * from patterns and a selection file, MD5 sum parsing, age-based deletion, exception text, Intel
 * HEX records and files, timestamped and plain logs, folder matching and the tamper-evident log.
 * Each test writes its inputs directly and checks results through the file system or the library's
 * own readers.
 */
using System;
using System.IO;
using System.Linq;
using Torvomex.Library;
using Torvomex.Library.FileIO;
using VELMERA.Library.FileIO;
using Xunit;

public class LibraryFilesTests : IDisposable
{
	private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public LibraryFilesTests() { Directory.CreateDirectory(m_dir); }

	public void Dispose()
	{
		// A recursive Directory.Delete fails on read-only files, and the audit log may be left
		// read-only, so every file is reset first.
		foreach (string f in Directory.GetFiles(m_dir, "*", SearchOption.AllDirectories))
			File.SetAttributes(f, FileAttributes.Normal);
		Directory.Delete(m_dir, true);
	}

	private string F(string name) { return Path.Combine(m_dir, name); }

	[Fact]
	public void FolderIsArchivedSumsLoadAndAgedFilesGo()
	{
		File.WriteAllText(F("a.log"), "a");
		File.WriteAllText(F("b.log"), "b");
		File.WriteAllText(F("c.dat"), "c");
		// The selection file's first line starts with ';' and its second is a wildcard path, so
		// the archive holds a.log, b.log, c.dat and sel.txt itself.
		File.WriteAllText(F("sel.txt"), "; selection\n" + F("*.dat") + "\n");
		ArchiveFileSet set = new ArchiveFileSet();
		set.Add(F("*.log"));
		set.SelectFrom(F("sel.txt"));
		set.WriteTo(F("out.zip"));
		using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(F("out.zip")))
		{
			Assert.Contains("sel.txt", zip.EntryFileNames);
			Assert.Equal(3, zip.EntryFileNames.Count(n => n.EndsWith(".log") || n.EndsWith(".dat")));
		}

		// A 32-hex-digit hash, then '*' and the name in md5sum's binary-mode form; ImageFileName
		// comes back without the '*', and bad.md5's four-digit hash makes Load return false.
		File.WriteAllText(F("img.md5"), "0123456789abcdef0123456789abcdef *image.bin\n");
		MD5SumFile sum = new MD5SumFile();
		Assert.True(sum.Load(F("img.md5")));
		Assert.Equal("image.bin", sum.ImageFileName);
		File.WriteAllText(F("bad.md5"), "0123 image.bin\n");
		Assert.False(sum.Load(F("bad.md5")));

		File.SetLastWriteTime(F("a.log"), DateTime.Now.AddDays(-10));
		// Only a.log is older than the 7-day cutoff, so b.log stays and the count is 1.
		Assert.Equal(1, FileCtrl.DeleteAged(m_dir, "*.log", 7));
		Assert.False(File.Exists(F("a.log")));

		Exception ex = new Exception("outer", new IOException("inner"));
		// Each message in the inner-exception chain follows a newline, outer first.
		Assert.Equal("\nouter\ninner", ExceptionInfo.ExtractText(ex));
	}

	[Fact]
	public void IntelHexRecordsParseWriteAndVerify()
	{
		// By the Intel HEX layout this is byte count 0x10, address 0100, type 00 (data), sixteen
		// data bytes and checksum 40 in the last two characters.
		const string data = ":10010000214601360121470136007EFE09D2190140";
		IntelHexRecord rec = IntelHexRecord.Parse(data);
		Assert.Equal(IntelHexRecord.Types.Data, rec.Type);
		Assert.Equal(0x0100, rec.Address);
		Assert.Equal(0x40, rec.Checksum);
		Assert.Equal(data, rec.ToString());
		// The record is 43 characters; keeping the first 41 and appending "41" changes only the
		// checksum.
		IntelHexException bad = Assert.Throws<IntelHexException>(() => IntelHexRecord.Parse(data.Substring(0, 41) + "41"));
		Assert.Equal(IntelHexException.Kind.InvalidChecksum, bad.Cause);

		File.WriteAllLines(F("fw.hex"), new[] { data, ":04000005000000CD2A", ":00000001FF" });
		Assert.True(IntelHexFile.Verify(F("fw.hex")));
		// fw2.hex differs from fw.hex only by leaving out the type 05 record, and Verify fails.
		File.WriteAllLines(F("fw2.hex"), new[] { data, ":00000001FF" });
		Assert.False(IntelHexFile.Verify(F("fw2.hex")));
	}

	[Fact]
	public void LogsAndPlainTextFilesWriteAndReadLines()
	{
		TimeStampLog ts = new TimeStampLog(F("ts.log"));
		ts.Write("first");
		ts.Close();
		Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d,first$", File.ReadAllLines(F("ts.log"))[0]);

		DailyTimeStampLog daily = new DailyTimeStampLog(F("day.log"));
		daily.Write("d");
		daily.Close();
		// The daily log inserts "_" and today's yyyyMMdd before the extension.
		Assert.EndsWith(",d", File.ReadAllText(F("day_" + DateTime.Now.ToString("yyyyMMdd") + ".log")).Trim());

		TextLog text = new TextLog(F("t.txt"));
		text.Write("plain");
		text.Close();
		OptionalLog opt = new OptionalLog(F("t.txt"));
		opt.Write("more");
		opt.Close();
		// OptionalLog appends to t.txt; this write after Close reaches nothing, as the read-back
		// of t.txt shows.
		opt.Write("ignored");

		using (PlainTextWriter w = new PlainTextWriter(F("p.txt")))
			w.WriteAllLines(new[] { "x1", "x2" });
		using (PlainTextReader r = new PlainTextReader(F("t.txt")))
			Assert.Equal(new[] { "plain", "more" }, r.ReadAllLines());

		FileMatch fm = new FileMatch();
		Directory.CreateDirectory(F("sub"));
		fm.FolderName = m_dir;
		fm.FileExt = "txt";
		fm.Pattern = "P";
		// Only p.txt matches "P" among the .txt files, so the match ignores case; the folder sub
		// is listed separately.
		Assert.Equal(1, fm.Match());
		Assert.Equal("p.txt", fm.FilenameList[0]);
		Assert.Equal(new[] { "sub" }, fm.FolderList);
	}

	[Fact]
	public void AntiTamperLogFindsAnEditedLine()
	{
		AntiTamperLog log = new AntiTamperLog(F("audit.log"));
		Assert.True(log.Write("calibrated"));
		Assert.True(log.Write("tested"));
		Assert.True(log.Open(F("audit.log")));
		Assert.True(log.CheckIntegrity());
		log.Close();

		File.SetAttributes(F("audit.log"), FileAttributes.Normal);
		File.WriteAllText(F("audit.log"), File.ReadAllText(F("audit.log")).Replace("tested", "TESTED"));
		log.Open(F("audit.log"));
		Assert.False(log.CheckIntegrity());
		// ErrorLine is 3 for the entry of the second Write, the edited one.
		Assert.Equal(3u, log.ErrorLine);
		log.Close();
	}
}
