using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Torvomex.Library;
using Torvomex.Library.Crypto;
using Xunit;

public class PadsAndCryptoTests
{
	[Fact]
	public void XmlCfgCryptFileReadsBackWithItsPasswordOnly()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "Settings.cfg");
		try
		{
			XmlCfgCrypt cfg = new XmlCfgCrypt(file, "secret");
			cfg.SetValue("Totals/Pump", "4711");
			cfg.Commit();
			Assert.Equal(4711, cfg.GetValue<int>("Totals/Pump", 0));
			Assert.DoesNotContain("4711", File.ReadAllText(file));

			Assert.Equal(4711, new XmlCfgCrypt(file, "secret").GetValue<int>("Totals/Pump", 0));
			Assert.ThrowsAny<CryptographicException>(() => new XmlCfgCrypt(file, "wrong"));
		}
		finally { Directory.Delete(dir, true); }
	}

	[Fact]
	public void FloatPadTakesTypedValueAndRefusesOutOfRange()
	{
		using (FloatPad dlg = new FloatPad())
		{
			dlg.Minimum = 1;
			dlg.Maximum = 10;
			dlg.Number = 2;
			dlg.Show();
			Application.DoEvents();
			Control pad = dlg.Controls[0];
			Action<string> type = keys =>
			{
				foreach (string key in keys.Split(' '))
					pad.Controls.OfType<Button>().First(b => b.Text == key).PerformClick();
			};

			type("1 2 Enter");
			Assert.Equal(2, dlg.Number);
			Assert.Equal(DialogResult.None, dlg.DialogResult);

			type("C 7 " + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + " 5 Enter");
			Assert.Equal(7.5, dlg.Number);
			Assert.Equal(DialogResult.OK, dlg.DialogResult);
		}
	}
}
