/*
 * Tests for the shared library pieces: string tables with English fallback, the Narrative message
 * box, style sheet switching, timers and timed tasks, the profile and decimal places files, screen
 * scaling, and function keys and command tabs. xUnit makes a new instance for each test, so each
 * test gets its own temporary folder from the constructor, and Dispose deletes it afterwards.
 * Localise, Narrative, AppControl, Display and the key classes hold static state, so the tests
 * restore or unhook what they change.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torvomex.Library;
using Xunit;

public class LibraryAppTests : IDisposable
{
	/// <summary>
	/// A random name, so concurrent or leftover runs never share files.
	/// </summary>
	private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public LibraryAppTests() { Directory.CreateDirectory(m_dir); }

	public void Dispose() { Directory.Delete(m_dir, true); }

	private string F(string name) { return Path.Combine(m_dir, name); }

	/// <summary>
	/// Writes a language file named by its ID, holding the given string elements in the __Main__
	/// section.
	/// </summary>
	private void Lang(string id, string name, string strings)
	{
		// laid out one element a line, as the language files are
		File.WriteAllText(F(id + ".xml"), ("<StringTable Language=\"" + name + "\" EnglishName=\"" + name + "\" Culture=\"" + id +
			"\"><section name=\"__Main__\">" + strings + "</section></StringTable>").Replace("><", ">\n<"));
	}

	[Fact]
	public void LocaliseTranslatesWithFallbackNarrativeQueuesAndStyleSheetsFollow()
	{
		Lang("EN", "English", "<string id=\"@Hello\"><text>Hello</text></string><string id=\"@Bye\"><text>Goodbye</text><comment>c</comment></string>");
		Lang("FR", "Francais", "<string id=\"@Hello\"><text>Bonjour</text></string>");
		// French has no @Bye, so the asserts below expect the English text for it and the ID
		// itself for an ID in no table.
		Localise.Initialise(m_dir, "FR");
		try
		{
			Assert.Equal("Bonjour", Localise.Translate("@Hello"));
			Assert.Equal("Goodbye", Localise.Translate("@Bye"));
			Assert.Equal("@None", Localise.Translate("@None"));
			Assert.Equal("Francais", Localise.LanguageName);
			Assert.Equal(new[] { "English", "Francais" }, Localise.LanguageList().OrderBy(s => s));
			Assert.Equal("FR", Localise.IDforLanguage("Francais"));
			Panel page = new Panel();
			Label l = new Label { Text = "@Hello" };
			page.Controls.Add(l);
			// Translating a page rewrites each control's text; Restore puts the IDs back, so a
			// page can be translated again into another language.
			Localise.Translate(page);
			Assert.Equal("Bonjour", l.Text);
			Localise.Restore(page);
			Assert.Equal("@Hello", l.Text);
		}
		finally
		{
			// Localise is static: later tests and the rest of this one expect English.
			Localise.Initialise(m_dir, "EN");
		}

		Label box = new Label();
		Narrative.NotifyUI(box);
		bool cleared = false;
		Narrative.Message("first", () => cleared = true);
		Narrative.AddMessage("second");
		// With two messages queued, the first Clear still shows "first"; only the second runs the
		// action given with it and empties the box.
		Narrative.Clear();
		Assert.Equal("first", box.Text);
		Narrative.Clear();
		Assert.True(cleared);
		Assert.Equal("", box.Text);

		Directory.CreateDirectory(F("French"));
		File.WriteAllText(F(Path.Combine("French", "Results.xsl")), "fr");
		// Copies the sheet from the language's subfolder into the folder itself; a language
		// without a subfolder gives false.
		Assert.True(StyleSheetSet.ToLanguage(m_dir, "French"));
		Assert.Equal("fr", File.ReadAllText(F("Results.xsl")));
		Assert.False(StyleSheetSet.ToLanguage(m_dir, "German"));
	}

	[Fact]
	public void TimersCountTasksRunAndAppSignalsReachSubscribers()
	{
		int ticks = 0, refreshed = 0, tenths = 0, thirds = 0;
		bool expired = false, timed = false;
		CountDown cd = new CountDown(1, () => expired = true);
		TimedEvent te = new TimedEvent(100, () => timed = true);
		TimedTaskList tasks = new TimedTaskList();
		TimedTask task = new TimedTask(() => ticks++, 0.2);
		AppControl.OnOneSecond second = () => { };
		AppControl.AtOneSecond(second);
		AppControl.AtRefreshUI(() => refreshed++);
		cd.Start();
		te.Start();
		tasks.Add(task);
		tasks.Add(new TimedTask(() => tenths++, 0.1));
		tasks.Add(new TimedTask(() => thirds++, 0.3));
		Assert.True(AppControl.Instance.SignalRefreshUI());
		Assert.Equal(1, refreshed);
		Thread.Sleep(1300);
		tasks.DisableAll();
		int atStop = ticks;
		Thread.Sleep(300);
		Assert.True(expired && cd.Expired);
		Assert.True(timed && te.Expired);
		// A 0.2 s task over 1.3 s ticks about 6 times (1.3 / 0.2 = 6.5); the range allows for
		// timer jitter.
		Assert.InRange(atStop, 4, 7);
		// No tick after DisableAll.
		Assert.Equal(atStop, ticks);
		// 0.3 s is three ticks
		Assert.InRange(thirds, (tenths - 1) / 3, tenths / 3);
		// Unhooked so the static AppControl stops calling it in later tests.
		AppControl.NotOneSecond(second);
	}

	[Fact]
	public void ProfileAndDecimalPlacesComeFromTheirFiles()
	{
		new Profile(F("profile.dat"));
		Profile.Store("Runs", 3);
		// A second Profile on the same file reads back the value stored through the first.
		new Profile(F("profile.dat"));
		Assert.Equal(3, Profile.Load("Runs", 0));

		File.WriteAllText(F("dp.dat"), "<DP><Pressure><psi>4</psi></Pressure></DP>");
		SIdpSet set = new SIdpSet(F("dp.dat"));
		Assert.Equal(4, set.ForUnitsOf(Pressure.Units.psi));
		// A unit missing from the file takes Pressure's default places; DPConfig gives -1 for it.
		Assert.Equal(Pressure.GetUnitDefaultDP(Pressure.Units.bar), set.ForUnitsOf(Pressure.Units.bar));
		Assert.Equal(-1, new DPConfig(F("dp.dat")).ValueFor("Pressure", "bar"));
	}

	[Fact]
	public void DisplayScalesAFormToTheScreen()
	{
		Form form = new Form { FormBorderStyle = FormBorderStyle.None, Size = new Size(400, 300) };
		Button b = new Button { Bounds = new Rectangle(40, 40, 80, 30) };
		form.Controls.Add(b);
		// The base size is half the screen, so everything doubles: (40, 40, 80, 30) becomes (80,
		// 80, 160, 60).
		Display.BaseSize = new Point(Screen.PrimaryScreen.Bounds.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2);
		Display.AdaptToScreen(form, true);
		Assert.Equal(new Rectangle(80, 80, 160, 60), b.Bounds);
		form.Dispose();
	}

	[Fact]
	public void FunctionKeysRunTheirActionsOnlyWhenEnabled()
	{
		Form form = new Form();
		Button[] btns = { new Button(), new Button() };
		form.Controls.AddRange(btns);
		form.Show();
		Application.DoEvents();
		int runs = 0;
		Image[] icons = { new Bitmap(4, 4), new Bitmap(4, 4), new Bitmap(4, 4), new Bitmap(4, 4) };
		IconFnKeys.NotifyButtonSet(btns);
		IconFnKeys.DefineKey(2, icons, IconFnKeys.State.Enabled, () => runs++);
		btns[1].PerformClick();
		IconFnKeys.KeyDownHandler(new KeyEventArgs(Keys.F2));
		IconFnKeys.SetKeyState(2, IconFnKeys.State.Disabled);
		btns[1].PerformClick();
		// The enabled click and F2 each ran once; the click after disabling did not.
		Assert.Equal(2, runs);
		Assert.Equal(IconFnKeys.State.Disabled, IconFnKeys.GetState(2));

		Button[] plain = { new Button() };
		form.Controls.AddRange(plain);
		FnKeys.NotifyButtonSet(plain);
		FnKeys.DefineKey(1, "Go", true, () => runs++);
		plain[0].PerformClick();
		Assert.Equal(3, runs);

		TabControl tabs = new TabControl();
		tabs.TabPages.Add("a");
		tabs.TabPages.Add("b");
		form.Controls.Add(tabs);
		CmdTab.NotifyTabControl(tabs);
		// Tabs count from 1: selecting index 1 runs tab 2's action, taking runs from 3 to 13.
		CmdTab.DefineTab(2, "Two", true, () => runs += 10);
		tabs.SelectedIndex = 1;
		Application.DoEvents();
		Assert.Equal(13, runs);
		form.Close();
	}
}
