/*
 * Drives the Windows Forms controls inside a real, shown form: entry boxes that reject or
 * range-check typed text, the numeric and alphanumeric pads pressed key by key, displays whose
 * colour, scale or visibility follow their data, the injector selector's events and datum, the
 * splash panel's stages, and owner details rendered through an XSL transform.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torvomex.Library;
using Xunit;

public class LibraryWidgetsTests
{
	private static Form Host(params Control[] controls)
	{
		Form form = new Form();
		form.Controls.AddRange(controls);
		// Showing the form and pumping messages creates the handles that validation and painting
		// need.
		form.Show();
		Application.DoEvents();
		return form;
	}

	private static void Press(Control pad, string keys)
	{
		// Keys are space-separated button texts matched exactly; First throws if the pad has no
		// such button.
		foreach (string key in keys.Split(' '))
			pad.Controls.OfType<Button>().First(b => b.Text == key).PerformClick();
	}

	[Fact]
	public void EntryBoxesKeepInRangeNumbersAndPadsReturnTheirEntry()
	{
		LimitFloatBox limit = new LimitFloatBox();
		FloatBox plain = new FloatBox();
		IntegerBox whole = new IntegerBox();
		HNumericUpDown updown = new HNumericUpDown { Minimum = 0, Maximum = 10, OverRangeValue = 5 };
		DelimitedDigitsUI digits = new DelimitedDigitsUI();
		using (Form form = Host(limit, plain, whole, updown, digits))
		{
			limit.Data.LowerLimit = 1;
			limit.Data.UpperLimit = 10;
			// 12 is above the upper limit of 10, so the text takes the out-of-range colour and
			// validation fails.
			limit.Text = "12";
			Assert.Equal(limit.EntryOutOfRangeColour, limit.ForeColor);
			Assert.False(form.ValidateChildren());
			limit.Text = "7.456";
			Assert.Equal(limit.EntryInRangeColour, limit.ForeColor);
			Assert.True(form.ValidateChildren());
			// Validation rounds 7.456 to two places, 7.46, written in the current culture.
			Assert.Equal(7.46.ToString(), limit.Text);

			plain.Text = "2.5";
			plain.Text = "2.5x";
			// Text that is not a number resets the box to "0" instead of keeping 2.5.
			Assert.Equal("0", plain.Text);
			whole.Text = "1-2";
			Assert.Equal("0", whole.Text);

			updown.Value = 3;
			updown.Text = "15";
			Assert.True(form.ValidateChildren());
			// 15 is above Maximum 10, and validation sets OverRangeValue 5, not the clamp 10 or
			// the earlier 3.
			Assert.Equal(5m, updown.Value);

			digits.Text = "1234567";
			// The display groups digits in threes with spaces, while Text stays undelimited.
			Assert.Equal("123 456 7", digits.Controls[0].Text);
			Assert.Equal("1234567", digits.Text);
		}

		using (IntegerPad ipad = new IntegerPad { Minimum = 1, Maximum = 10, Number = 2 })
		{
			ipad.Show();
			Application.DoEvents();
			// C clears the starting 2, 7 is keyed and Enter accepts with OK.
			Press(ipad.Controls[0], "C 7 Enter");
			Assert.Equal(7, ipad.Number);
			Assert.Equal(DialogResult.OK, ipad.DialogResult);
		}

		using (AlphaNumKeys keys = new AlphaNumKeys { TextEntry = "a" })
		{
			keys.Show();
			Application.DoEvents();
			// From "a": b appends, the 123 key adds no character, 7 is appended and then removed
			// by <-, and 2 appends, giving "ab2".
			Press(keys.Controls[0], "b 123 7 <- 2 Enter");
			Assert.Equal("ab2", keys.TextEntry);
			Assert.Equal(DialogResult.OK, keys.DialogResult);
		}
	}

	[Fact]
	public void DisplaysShowStatesValuesAndScaleToTheirData()
	{
		BarChart chart = new BarChart { AutoAdjust = true, Bars = new List<BarItem> { new BarItem(10), new BarItem(20), new BarItem(40) } };
		RangeViewBox range = new RangeViewBox { LowLimit = 1, HighLimit = 10 };
		SimpleLED led = new SimpleLED();
		InjectorCtrlBox injectors = new InjectorCtrlBox();
		using (Form form = Host(chart, range, led, injectors))
		{
			// The chart is painted before its scale is read; bars of 10, 20 and 40 are expected to
			// give a scale of 5 to 45, five beyond each end.
			chart.DrawToBitmap(new Bitmap(chart.Width, chart.Height), chart.ClientRectangle);
			Assert.Equal(5, chart.Minimum);
			Assert.Equal(45, chart.Maximum);

			// 12 bar is above HighLimit 10 and shows red; 5 bar is inside and black, and Value
			// returns the text as set.
			range.Value = "12 bar";
			Control value = range.Controls.Find("dspValue", true)[0];
			Assert.Equal(Color.Red, value.ForeColor);
			range.Value = "5 bar";
			Assert.Equal(Color.Black, value.ForeColor);
			Assert.Equal("5 bar", range.Value);

			led.Value = SimpleLED.States.Error;
			Bitmap shot = new Bitmap(led.Width, led.Height);
			led.DrawToBitmap(shot, led.ClientRectangle);
			// A pixel just off the centre must be strongly red for Error; the colour text is the
			// failure message.
			Color c = shot.GetPixel(led.Width / 2 + 2, led.Height / 2 + 2);
			Assert.True(c.R > 128 && c.G < 64, c.ToString());

			List<string> log = new List<string>();
			// Ticking Inj3 raises exactly one event, and clearing injector 3 after making it the
			// datum resets the datum to 0.
			injectors.InjectorStateChanged += (s, e) => log.Add(e.Injector + "=" + e.isActive);
			((CheckBox)injectors.Controls.Find("Inj3", true)[0]).Checked = true;
			Assert.Equal(new[] { "3=True" }, log);
			Assert.True(injectors.GetActive(3) && injectors.NumberActive == 1);
			injectors.SetDatum(3);
			Assert.Equal(3, injectors.GetDatum());
			injectors.SetActive(3, false);
			Assert.Equal(0, injectors.GetDatum());
			injectors.MaxUsableInjector = 4;
			Assert.False(injectors.Controls.Find("Inj5", true)[0].Visible);
		}
		using (SplashPanel splash = new SplashPanel { TotalStages = 2 })
		{
			splash.Show();
			Application.DoEvents();
			// With two stages, the panel stays visible after the first NextStage and hides after
			// the second.
			splash.NextStage();
			Assert.True(splash.Visible);
			splash.NextStage();
			Assert.False(splash.Visible);
		}
	}

	[Fact]
	public void OwnerInfoKeepsItsDetailsAndResultsViewRendersThem()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		try
		{
			// The discarded instance's settings persist in the folder; a new instance reads
			// Company back, and the unset FaxNo reads as an empty string.
			new OwnerInfo(dir) { Company = "Bench Ltd", Town = "Leeds" };
			OwnerInfo owner = new OwnerInfo(dir);
			Assert.Equal("Bench Ltd", owner.Company);
			Assert.Equal("", owner.FaxNo);

			File.WriteAllText(Path.Combine(dir, "r.xsl"), "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><html><xsl:value-of select='//Company'/></html></xsl:template></xsl:stylesheet>");
			// The stored OwnerInfo.dat is the transform's input, and the stylesheet copies its
			// Company element into the HTML.
			ResultsView view = new ResultsView { ResultsFile = Path.Combine(dir, "OwnerInfo.dat"), TransformFile = Path.Combine(dir, "r.xsl"), OutputFile = Path.Combine(dir, "r.html") };
			view.Render(false);
			Assert.True(view.Rendered);
			Assert.Contains("Bench Ltd", File.ReadAllText(Path.Combine(dir, "r.html")));
			// A view with no files set throws ConstraintException on Print.
			Assert.Throws<System.Data.ConstraintException>(() => new ResultsView().Print());
		}
		finally { Directory.Delete(dir, true); }
	}
}
