/*
 * Tests the ThunderUI touch controls inside real WinForms forms: page switching through BasePage's
 * static active-page state, a button list's click and search, a demand display's limits on values
 * typed on its pad, an alert's yes/no callback, and the save-as dialog's name check. Each test
 * builds and shows its own form, presses buttons or raises events as an operator would, and then
 * checks the public state. The page test sets BasePage's static title label and page set only
 * after its pages are on the shown form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using Xunit;

public class ThunderUITests
{
	/// <summary>A page as the program's pages are: disabled at first, set up when enabled.</summary>
	class Page : TouchPage
	{
		public BasePage ActiveWhenEnabled;

		public Page(string name)
		{
			PageName = name;
			PageLabel = name + " title";
			Enabled = false;
			// Records which page is active at the moment this page becomes enabled, so a test can
			// check that the page was already active when it was enabled.
			EnabledChanged += delegate { if (Enabled) ActiveWhenEnabled = GetActivePage(); };
		}
	}

	/// <summary>A demand display that the test can touch.</summary>
	class TouchDemand : ThDemand
	{
		/// <summary>
		/// OnClick is protected, so it is raised here to act as a touch on the display.
		/// </summary>
		public void Touch() { OnClick(EventArgs.Empty); }
	}

	static Button ButtonOf(Control parent, string text)
	{
		// First throws if no button carries the text, which fails the calling test.
		return parent.Controls.OfType<Button>().First(b => b.Text == text);
	}

	[Fact]
	public void SwitchingPagesEnablesOnlyTheActiveOneAndBackReturnsToTheOneBefore()
	{
		using (Form form = new Form())
		{
			Page select = new Page("TestPlanSelect"), plan = new Page("TestPlan"), view = new Page("ViewAndPrint");
			form.Controls.AddRange(new Control[] { select, plan, view });
			Label title = new Label();
			form.Controls.Add(title);
			form.Show();
			BasePage.PageTitleLabel = title;
			BasePage.NotifyPageSet(form.Controls);

			// Activating the select page first makes it the parent that FromParent reports once
			// the plan page becomes active.
			BasePage.SetActivePage("TestPlanSelect");
			BasePage.SetActivePage("TestPlan");
			Assert.Same(plan, BasePage.GetActivePage());
			Assert.Same(plan, plan.ActiveWhenEnabled);
			Assert.True(plan.Enabled && plan.Visible);
			Assert.False(select.Enabled || select.Visible || view.Enabled || view.Visible);
			Assert.Equal("TestPlan title", title.Text);
			Assert.Same(select, BasePage.FromParent);

			// Going back makes select active again, and the page that was left is reported as
			// FromChild.
			BasePage.BackToPreviousPage();
			Assert.Same(select, BasePage.GetActivePage());
			Assert.True(select.Enabled && !plan.Enabled);
			Assert.Same(plan, BasePage.FromChild);
		}
	}

	[Fact]
	public void ButtonListClickReportsTheItemAndSearchFindsAnItem()
	{
		using (Form form = new Form())
		{
			ThButtonList list = new ThButtonList(null);
			list.Size = new System.Drawing.Size(200, 300);
			form.Controls.Add(list);
			list.Add("TP_001");
			list.Add("TP_002");
			list.Add("TP_003");
			ThButtonList.BL_EventArgs clicked = null;
			list.Click += (s, e) => clicked = e as ThButtonList.BL_EventArgs;
			form.Show();
			// Lets the shown form handle its pending messages before a button is clicked.
			Application.DoEvents();

			ButtonOf(list, "TP_002").PerformClick();
			// Indexes count from zero, so the second item is 1, and Search gives -1 for a text
			// that is not in the list.
			Assert.Equal(1, clicked.ItemIndex);
			Assert.Equal(1, list.SelectedIndex);
			Assert.Equal("TP_002", list.SelectedText);
			Assert.Equal(2, list.Search("TP_003"));
			Assert.Equal(-1, list.Search("TP_004"));
		}
	}

	[Fact]
	public void DemandRefusesAValueOutsideItsLimits()
	{
		using (Form form = new Form())
		using (Timer operator_ = new Timer())
		{
			TouchDemand demand = new TouchDemand();
			demand.UseNumericPad = true;
			demand.DecimalPlaces = 0;
			// The limits hold 100 and 10, so 80 lies inside them and 150 does not.
			demand.ValueLimits = new SIBounds<double>(100, 10);
			demand.Value = 50;
			int changes = 0;
			demand.ValueChanged += delegate { changes++; };
			form.Controls.Add(demand);
			form.Show();

			// The operator enters a number on the pad and presses OK.
			double entry = 0;
			// The timer acts as the operator: every 50 ms it finds a visible pad, writes the
			// current entry into it and closes it with OK.
			operator_.Interval = 50;
			operator_.Tick += delegate
			{
				FloatPad pad = Application.OpenForms.OfType<FloatPad>().FirstOrDefault();
				if (pad != null && pad.Visible)
				{
					pad.Number = entry;
					pad.DialogResult = DialogResult.OK;
				}
			};
			operator_.Start();

			entry = 80;
			demand.Touch();
			Assert.Equal(80, demand.Value);
			Assert.Equal(1, changes);

			entry = 150;
			demand.Touch();
			// An entry of 150 leaves the earlier value of 80 in place and raises no ValueChanged.
			Assert.Equal(80, demand.Value);
			Assert.Equal(1, changes);
		}
	}

	[Fact]
	public void AlertInYesNoModeHandsTheChosenResultToItsCallback()
	{
		DialogResult answer = DialogResult.None;
		// The callback receives the DialogResult of the button that was pressed.
		ThAlertMessage box = new ThAlertMessage("Close the application?", "Close", (b, r) => answer = r, ThAlertMessage.Mode.YesNo, ThAlertMessage.MessageIcon.Question);
		box.Show();
		Application.DoEvents();
		ButtonOf(box, "No").PerformClick();
		// Lets the click's effects be processed before the answer is checked.
		Application.DoEvents();
		Assert.Equal(DialogResult.No, answer);
	}

	[Fact]
	public void FileSaveAsRefusesAnExcludedName()
	{
		// A fresh folder under the temp path, so no earlier file can clash with the names being
		// saved.
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		try
		{
			using (ThFileSaveAsDlg dlg = new ThFileSaveAsDlg())
			{
				dlg.FolderPath = folder;
				dlg.FileExtension = ".xml";
				dlg.ExcludeHART = true;
				dlg.AllowDot = false;
				dlg.InitialName = "TP_HART_01";
				dlg.Show();
				Application.DoEvents();

				ButtonOf(dlg, "OK").PerformClick();
				// With ExcludeHART set, a name containing HART does not close the dialog with OK.
				Assert.NotEqual(DialogResult.OK, dlg.DialogResult);

				dlg.InitialName = "TP_01";
				ButtonOf(dlg, "OK").PerformClick();
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
				// Filename joins the folder, the accepted name and the extension.
				Assert.Equal(Path.Combine(folder, "TP_01.xml"), dlg.Filename);
			}
		}
		finally
		{
			Directory.Delete(folder, true);
		}
	}
}
