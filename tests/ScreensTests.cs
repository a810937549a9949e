/*
 * Drives the program's screens in-process through the AppPages helpers, which build the main form,
 * touch controls, press function keys and answer dialogs from timers. MakePlans resets the
 * test-plan folder to two maker folders and points the user settings at it, so the tests start
 * from a known selection. One maker folder holds range and plan lookups and three stored plans.
 * The tests follow the front page into plan selection; check filtering, loading, copying and
 * deleting plans; check shutdown with a simulated ACB3 board; and check that settings chosen on
 * screen are saved and read back. Results are read straight from static classes such as
 * UserSettings, AppDat and COMs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using HEUI180;
using HEUI180.TestPlanA259;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using Xunit;

/// <summary>HEUI180's screens, driven behind the licence through their keys and controls.</summary>
public class ScreensTests
{
	/// <summary>
	/// TestPlans/Bosch (ranges HA and HB, plans HA100 and HA200 on TP_A, HB300 on TP_B, customer plan
	/// HA_Mine) and an empty TestPlans/Delphi; the page starts on Bosch, all ranges, TP_A loaded.
	/// </summary>
	static string MakePlans()
	{
		AppPages.Licences();
		// Every existing maker folder is removed, so leftovers from earlier tests do not reach the
		// lists.
		foreach (string old in Directory.GetDirectories(ProgEnviron.TestPlanPath))
			Directory.Delete(old, true);
		string bosch = Path.Combine(ProgEnviron.TestPlanPath, "Bosch");
		Directory.CreateDirectory(Path.Combine(bosch, "Customer"));
		Directory.CreateDirectory(Path.Combine(ProgEnviron.TestPlanPath, "Delphi"));
		File.WriteAllLines(Path.Combine(bosch, "_RangeLookup.dat"), new[] { "Range,Prefix", "HEUI A,HA", "HEUI B,HB" });
		File.WriteAllLines(Path.Combine(bosch, "_TestplanLookup.dat"), new[] { "2024-01-01", "HA100,TP_A,TB_A", "HA200,TP_A,", "HB300,TP_B," });
		TestPlanA259v2 a = new TestPlanA259v2(Path.Combine(bosch, "TP_A_HART.xml"));
		// A 48 V supply demand in this plan lets the select test see the loaded plan reach the
		// board.
		a.ManDataDefault.SupplyVoltage = new Voltage(48, Voltage.Units.Volts);
		a.Store();
		new TestPlanA259v2(Path.Combine(bosch, "TP_B_HART.xml")).Store();
		new TestPlanA259v2(Path.Combine(bosch, "Customer", "HA_Mine.xml")).Store();
		UserSettings.PrefixIndex = UserSettings.TPlanIndex = 0;
		// The index follows the actual order of the folder listing, so the page opens on this
		// maker in whatever order the file system returns folders.
		UserSettings.ManufIndex = Array.IndexOf(Directory.GetDirectories(ProgEnviron.TestPlanPath), bosch);
		UserSettings.Pattern = UserSettings.InjRef = "";
		// Manufacturer and customer plans are both shown at the start.
		UserSettings.IsManufacturer = UserSettings.IsCustomer = true;
		UserSettings.LastTestPlan = Path.Combine(bosch, "TP_A_HART.xml");
		return bosch;
	}

	static string[] Items(ThButtonList list)
	{
		// Button texts in the reverse of the Controls collection order, which is the order the
		// assertions compare against.
		return list.Controls.OfType<Button>().Reverse().Select(b => b.Text).ToArray();
	}

	static ThButtonList Plans(TestPlanSelectPage page)
	{
		return (ThButtonList)AppPages.Get(page, "dspTestplan");
	}

	/// <summary>
	/// Returns the timer that clicks Yes on the next alert; callers dispose it when they are done.
	/// </summary>
	static Timer AnswerYes()
	{
		return AppPages.Answer<ThAlertMessage>(box => ((Button)box.Controls["btnYes"]).PerformClick());
	}

	static void Click(ThButtonList list, string item)
	{
		AppPages.Touch(list.Controls.OfType<Button>().First(b => b.Text == item));
	}

	/// <summary>The select page as the first timer tick after the front page leaves it.</summary>
	static TestPlanSelectPage SelectPage()
	{
		BasePage.SetActivePage("TestPlanSelect");
		TestPlanSelectPage page = (TestPlanSelectPage)BasePage.GetActivePage();
		page.RefreshData();
		// Pumps pending messages so queued work runs before the page is returned.
		Application.DoEvents();
		return page;
	}

	[Fact]
	public void FrontPageFirstClickLeavesForTestPlanSelect()
	{
		MakePlans();
		using (MainForm form = AppPages.Build())
		{
			IMessageFilter front = (IMessageFilter)BasePage.GetActivePage();
			Assert.Equal("FrontPage", BasePage.GetActivePage().PageName);
			// 0x0201 is the Windows left-button-down message; the front page's message filter
			// takes it and switches page.
			Message click = Message.Create(form.Handle, 0x0201, IntPtr.Zero, IntPtr.Zero);
			Assert.True(front.PreFilterMessage(ref click));
			Assert.Equal("TestPlanSelect", BasePage.GetActivePage().PageName);
		}
	}

	[Fact]
	public void AMissingLastPlanIsReportedOnceNotAgainAfterItsAlertCloses()
	{
		// A last-plan path that does not exist raises the alert when the select page opens.
		UserSettings.LastTestPlan = Path.Combine(ProgEnviron.TestPlanPath, "Gone.xml");
		int alerts = 0;
		using (MainForm form = AppPages.Build())
		using (Timer ok = AppPages.Answer<ThAlertMessage>(box => { alerts++; ((Button)box.Controls["btnYes"]).PerformClick(); }))
		{
			BasePage.SetActivePage("TestPlanSelect");
			// Pumps messages for up to 2 s and stops early at 3 alerts, so a repeating alert shows
			// up as a count above 1 rather than a hang.
			for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end && alerts < 3; )
				Application.DoEvents();
		}
		Assert.Equal(1, alerts);
	}

	[Fact]
	public void SelectPageListsFiltersAndLoadsAPlanIntoTheBoard()
	{
		string bosch = MakePlans();
		// The simulated board is started before the form connects to it, and AppPages.Close shuts
		// both down in the finally block.
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		try
		{
			MainForm form = AppPages.Build(board);
			{
				TestPlanSelectPage page = SelectPage();
				ThButtonList manuf = (ThButtonList)AppPages.Get(page, "dspManuType");
				ThButtonList ranges = (ThButtonList)AppPages.Get(page, "dspSelectType");
				ThButtonList plans = (ThButtonList)AppPages.Get(page, "dspTestplan");
				// The maker list is sorted before comparing, because its order is not fixed.
				Assert.Equal(new[] { "Bosch", "Delphi" }, Items(manuf).OrderBy(m => m));
				// the whole range shows its English label and lists every plan of the maker
				Assert.Equal(new[] { "All", "HEUI A", "HEUI B" }, Items(ranges));
				// The customer plan comes first, then the lookup rows.
				Assert.Equal(new[] { "HA_Mine", "HA100", "HA200", "HB300" }, Items(plans));

				Click(ranges, "HEUI B");
				Assert.Equal(new[] { "HB300" }, Items(plans));
				Click(ranges, "HEUI A");
				// After this touch the customer plan is no longer listed, leaving the two rows of
				// the first range.
				AppPages.Touch((Control)AppPages.Get(page, "dspCustomer"));
				Assert.Equal(new[] { "HA100", "HA200" }, Items(plans));
				// The keypad is answered with "200", and the list is filtered by that text.
				using (AppPages.Answer<AlphaNumKeys>(pad => { pad.TextEntry = "200"; pad.DialogResult = DialogResult.OK; }))
					AppPages.Touch((Control)AppPages.Get(page, "txtSearchEntry"));
				Assert.Equal(new[] { "HA200" }, Items(plans));

				Click(plans, "HA200");
				// HA200 loads the plan file it shares with HA100 and records its own name, and the
				// plan's 48 V supply demand reaches the board's injector.
				Assert.Equal(Path.Combine(bosch, "TP_A_HART.xml"), AppDat.TPName);
				Assert.Equal("HA200", AppDat.TestPlanOrPartNumber);
				Assert.Equal(48, COMs.ACB.Injector.PowerSupplyDmnd.GetValueAs(Voltage.Units.Volts));
			}
		}
		finally
		{
			AppPages.Close(board);
		}
	}

	[Fact]
	public void TheTouchedPlanIsLoadedAfterAFilterChangeAndATouchOffTheItemsDoesNothing()
	{
		string bosch = MakePlans();
		// A Manufacturer.inf in the customer folder is left out of the list, before the plan Mine
		File.WriteAllText(Path.Combine(bosch, "Customer", "Manufacturer.inf.xml"), "<Manufacturer/>");
		new TestPlanA259v2(Path.Combine(bosch, "Customer", "Mine.xml")).Store();
		using (MainForm form = AppPages.Build())
		{
			TestPlanSelectPage page = SelectPage();
			ThButtonList plans = Plans(page);
			// No plan touched yet, so no fitting instructions: F5 stays off
			AppPages.Key(5);
			Assert.Equal(IconFnKeys.State.Disabled, IconFnKeys.GetState(5));
			Click(plans, "HA_Mine");
			// Touching the list itself, off any item, leaves the loaded plan unchanged.
			AppPages.Touch(plans);
			Assert.Equal(Path.Combine(bosch, "Customer", "HA_Mine.xml"), AppDat.TPName);
			Click(plans, "Mine");
			Assert.Equal(Path.Combine(bosch, "Customer", "Mine.xml"), AppDat.TPName);
			// HB300 is now first, where HA_Mine was
			Click((ThButtonList)AppPages.Get(page, "dspSelectType"), "HEUI B");
			// Touching the item at HB300's position must load HB300's own file, not the file of
			// the plan listed there before the filter change.
			Click(plans, "HB300");
			Assert.Equal(Path.Combine(bosch, "TP_B_HART.xml"), AppDat.TPName);
		}
	}

	[Fact]
	public void EveryIdInTheProgramsSourcesHasAnEnglishText()
	{
		Localise.Initialise(ProgEnviron.LangPath, "EN");
		// The source folder is four levels up from the test assembly's folder, then the program's
		// src folder.
		string src = Path.Combine(Path.GetDirectoryName(typeof(ScreensTests).Assembly.Location), "..", "..", "..", "..", "HEUI180", "src");
		// The first pattern matches each double-quoted literal, allowing escaped characters. The
		// second picks ids made of '@' and word characters with an optional colon. Translate
		// returning the id itself means the id has no English text.
		string[] missing = Directory.GetFiles(src, "*.cs").SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"(?:[^\"\\\\\n]|\\\\.)*\"").Cast<Match>())
			.SelectMany(literal => Regex.Matches(literal.Value, "@\\w+:?").Cast<Match>()).Select(m => m.Value).Where(id => Localise.Translate(id) == id).Distinct().ToArray();
		Assert.Empty(missing);
	}

	[Fact]
	public void ShutDownAfterYesLeavesTheBenchSafeAndEndsTheProgramWithItsSettingsWritten()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		try
		{
			MainForm form = AppPages.Build(board);
			// The driver is held before shutdown so its rail demand can still be read after the
			// connection ends.
			Torvomex.ACB3A259.ACB3_A259 acb = COMs.ACB;
			// A 300 bar rail pressure is set so the test can show that shutdown brings the demand
			// back to 0.
			Assert.True(DAQ.Instance().SetRailPressure(new Pressure(300, Pressure.Units.bar)));
			string[] written = { ProgEnviron.OwnerInfoFile, ProgEnviron.ElectricalCalFile, ProgEnviron.ServicePeriod };
			// These files are deleted, so their presence afterwards shows that shutdown wrote
			// them.
			foreach (string file in written)
				File.Delete(file);
			// The operator touches Shut down in the program's loop and answers Yes; a loop still running after 15 s fails the test.
			using (AnswerYes())
			using (Timer touch = new Timer { Interval = 100 })
			using (Timer guard = new Timer { Interval = 15000 })
			{
				// The touch fires once, 100 ms into Application.Run; the guard throws out of the
				// message loop if the loop is still running after 15 s.
				touch.Tick += delegate { touch.Stop(); AppPages.Touch((Control)AppPages.Get(form, "ShutDown")); };
				guard.Tick += delegate { guard.Stop(); throw new TimeoutException("Application.Run did not end"); };
				touch.Start();
				guard.Start();
				Application.Run(form);
			}
			// The rail demand must be 0, the connection closed and the form hidden.
			Assert.Equal(0, acb.Rail.Demand.GetValueAs(Pressure.Units.bar));
			Assert.False(COMs.Connected || form.Visible);
			Assert.All(written, file => Assert.True(File.Exists(file)));
		}
		finally
		{
			AppPages.Close(board);
		}
	}

	[Fact]
	public void F3SavesACopyOfThePlanInCustomerAndSelectsIt()
	{
		string bosch = MakePlans();
		using (MainForm form = AppPages.Build())
		{
			ThButtonList plans = Plans(SelectPage());
			Click(plans, "HA100");
			// The save-as dialog is answered with a name and OK; F3 then stores the copy in the
			// customer folder and selects it.
			using (AppPages.Answer<ThFileSaveAsDlg>(dlg => { dlg.InitialName = "HA_Copy"; ((Button)dlg.Controls["btnOK"]).PerformClick(); }))
				AppPages.Key(3);
			Assert.True(new TestPlanA259v2(Path.Combine(bosch, "Customer", "HA_Copy.xml")).Load());
			Assert.Equal("HA_Copy", plans.SelectedText);
		}
	}

	[Fact]
	public void F4DeletesACustomerPlanAfterYesButNotAManufacturerPlan()
	{
		string bosch = MakePlans();
		using (MainForm form = AppPages.Build())
		{
			ThButtonList plans = Plans(SelectPage());
			Click(plans, "HA100");
			// F4 stays disabled while a manufacturer plan is selected.
			Assert.Equal(IconFnKeys.State.Disabled, IconFnKeys.GetState(4));
			Click(plans, "HA_Mine");
			using (AnswerYes())
				AppPages.Key(4);
			// Yes confirms deleting the customer plan, which leaves both the folder and the list.
			Assert.False(File.Exists(Path.Combine(bosch, "Customer", "HA_Mine.xml")));
			Assert.Equal(new[] { "HA100", "HA200", "HB300" }, Items(plans));
		}
	}

	[Fact]
	public void TestModeReachesUserSettingsAndOwnerInfoAtExit()
	{
		MakePlans();
		UserSettings.AutoTest = UserSettings.AbortOnFailure = UserSettings.EnduranceTest = false;
		UserSettings.AllowEndurance = true;
		using (MainForm form = AppPages.Build())
		{
			TestPlanSelectPage page = SelectPage();
			Click(Plans(page), "HA100");
			// OnMouseUp is protected, so it is invoked through reflection to toggle the
			// auto/manual control.
			typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(AppPages.Get(page, "dspAutoManual"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
			AppPages.Touch((Control)AppPages.Get(page, "chkAbortOnFailure"));
			// F7 and RunEnds complete the exit, after which the settings file is read again below.
			AppPages.Key(7);
			AppPages.RunEnds();
		}
		// The flags are cleared first, so LoadData is the only source of the true values.
		UserSettings.AutoTest = UserSettings.AbortOnFailure = UserSettings.EnduranceTest = false;
		Assert.True(UserSettings.LoadData());
		Assert.True(UserSettings.AutoTest && UserSettings.AbortOnFailure && UserSettings.EnduranceTest);
	}

	[Fact]
	public void WorkshopDetailsAreShownInTheGridAndEditedThereSavedToOwnerInfo()
	{
		using (MainForm form = AppPages.Build())
		{
			BasePage.SetActivePage("WorkShopDetail");
			DataGridView grid = (DataGridView)AppPages.Get(BasePage.GetActivePage(), "WSDetails");
			// Editing the first row's value cell sets the owner name.
			grid.Rows[0].Cells[1].Value = "Acme Diesel";
			Application.DoEvents();
			// on the screen, the first row's caption cell, not the panel picture behind the grid, and
			// text drawn in it ("Owner name") and in its value cell; the grid's part that the screen holds, as its
			// width follows the fonts found
			System.Drawing.Rectangle shown = System.Drawing.Rectangle.Intersect(grid.RectangleToScreen(new System.Drawing.Rectangle(System.Drawing.Point.Empty, grid.Size)), Screen.PrimaryScreen.Bounds);
			using (System.Drawing.Bitmap screen = new System.Drawing.Bitmap(shown.Width, shown.Height))
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(screen))
			{
				g.CopyFromScreen(shown.Location, System.Drawing.Point.Empty, screen.Size);
				Assert.Equal(System.Drawing.Color.AliceBlue.ToArgb(), screen.GetPixel(5, 5).ToArgb());
				// A pixel counts as dark when R + G + B is below 450.
				Assert.All(new[] { 0, 1 }.Select(column => System.Drawing.Rectangle.Intersect(grid.GetCellDisplayRectangle(column, 0, false), new System.Drawing.Rectangle(System.Drawing.Point.Empty, screen.Size))), cell => Assert.Contains(
					Enumerable.Range(cell.Left, cell.Width).SelectMany(x => Enumerable.Range(cell.Top, cell.Height).Select(y => screen.GetPixel(x, y))), c => c.R + c.G + c.B < 450));
			}
			// OnCellClick is protected, so it is invoked through reflection for the edited value
			// cell.
			typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 0) });
			// F7 answered with Yes saves the details; after the name is cleared, LoadData must
			// read it back from the owner info.
			using (AnswerYes())
				AppPages.Key(7);
		}
		UserSettings.OwnersName = "";
		Assert.True(UserSettings.LoadData());
		Assert.Equal("Acme Diesel", UserSettings.OwnersName);
	}

	[Fact]
	public void LanguagesAreListedAndTheChoiceIsUsedAtTheNextStart()
	{
		string de = Path.Combine(ProgEnviron.LangPath, "DE.xml");
		try
		{
			using (MainForm form = AppPages.Build())
			{
				BasePage.SetActivePage("WorkShopDetail");
				ComboBox languages = (ComboBox)AppPages.Get(BasePage.GetActivePage(), "dspLanguage");
				// a language file added while the program runs is offered when the list is opened
				File.WriteAllText(de, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<StringTable Language=\"Deutsch\" EnglishName=\"German\" Culture=\"de-DE\">\n"
					+ "<section name=\"__Main__\"><string id=\"@Language\"><text>Sprache</text></string></section>\n</StringTable>");
				// Opening the drop-down re-reads the language files, picking up the German file
				// written after the form was built.
				languages.DroppedDown = true;
				Application.DoEvents();
				languages.DroppedDown = false;
				Assert.Equal(new[] { "Deutsch", "English" }, languages.Items.Cast<string>().OrderBy(l => l));
				languages.SelectedItem = "Deutsch";
				using (AnswerYes())
					AppPages.Key(7);
				AppPages.RunEnds();
			}
			// Reloading the settings makes the next build start in the chosen language.
			Assert.True(UserSettings.LoadData());
			using (MainForm form = AppPages.Build())
				Assert.Equal("Sprache", Localise.Translate("@Language"));
		}
		finally
		{
			// English is restored for the other tests.
			File.Delete(de);
			UserSettings.Language = "EN";
			Localise.Initialise(ProgEnviron.LangPath, "EN");
		}
	}
}
