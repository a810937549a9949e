using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Scrolling list of touch buttons, one per item, each showing its text translated. Touching an
	/// item selects it and raises Click with a BL_EventArgs naming the item by the text it was added
	/// with. Each item shows its selection state, and the outline shows a test result (green passed,
	/// red failed).
	/// </summary>
	public class ThButtonList : UserControl
	{
		public enum SelectState { Normal, Selected };

		/// <summary>Click event data: the touched item's text and index.</summary>
		public class BL_EventArgs : EventArgs
		{
			private string m_Text;
			private int m_ItemIndex;

			public BL_EventArgs(string text, int index)
			{
				m_Text = text;
				m_ItemIndex = index;
			}
			public string Text { get { return m_Text; } }
			public int ItemIndex { get { return m_ItemIndex; } }
		}

		private const int m_DefaultButtonHeight = 50;
		private List<Button> m_Items = new List<Button>();
		private int m_SelectedIndex = -1;
		private int m_ButtonHeight = 0;

		public event EventHandler SelectedIndexChanged;

		public ThButtonList(IContainer container)
		{
			if (container != null)
				container.Add(this);
			AutoScroll = true;
			BackColor = Color.White;
		}

		#region Properties
		public int Count { get { return m_Items.Count; } }

		/// <summary>Height of each item button; 0 keeps the default height.</summary>
		public int ButtonHeight
		{
			get { return m_ButtonHeight; }
			set
			{
				m_ButtonHeight = value;
				foreach (Button b in m_Items)
					b.Height = ItemHeight;
			}
		}

		private int ItemHeight { get { return (m_ButtonHeight > 0) ? m_ButtonHeight : m_DefaultButtonHeight; } }

		/// <summary>Whether the list scrolls (and shows its scroll bar) when the items overflow.</summary>
		public bool ScrollVisible
		{
			get { return AutoScroll; }
			set { AutoScroll = value; }
		}

		/// <summary>Index of the selected item, -1 for none; an index out of range selects none.</summary>
		public int SelectedIndex
		{
			get { return m_SelectedIndex; }
			set
			{
				int index = (value >= 0 && value < m_Items.Count) ? value : -1;
				if (index != m_SelectedIndex)
				{
					m_SelectedIndex = index;
					ShowStates();
					if (SelectedIndexChanged != null)
						SelectedIndexChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>Text of the selected item ("" for none); setting it selects the item of that text.</summary>
		public string SelectedText
		{
			get { return (m_SelectedIndex >= 0) ? (string)m_Items[m_SelectedIndex].Tag : string.Empty; }
			set
			{
				if (value != null)
					SelectedIndex = Search(value);
			}
		}
		#endregion

		#region Items
		public void Add(string text)
		{
			Add(text, null);
		}

		public void Add(string text, Image image)
		{
			Button btn = new Button();
			btn.Text = Localise.Translate(text);
			btn.Tag = text;
			btn.Image = image;
			btn.ImageAlign = ContentAlignment.MiddleLeft;
			btn.TextImageRelation = TextImageRelation.ImageBeforeText;
			btn.TextAlign = ContentAlignment.MiddleLeft;
			btn.FlatStyle = FlatStyle.Flat;
			btn.FlatAppearance.BorderColor = Color.LightGray;
			btn.Height = ItemHeight;
			btn.Dock = DockStyle.Top;
			btn.TabStop = false;
			btn.Click += new EventHandler(Item_Click);
			m_Items.Add(btn);
			Controls.Add(btn);
			// Docked controls stack from the front of the z-order, so each new item goes to the front
			// to sit below the ones before it.
			btn.BringToFront();
			ShowState(m_Items.Count - 1);
		}

		public void Clear()
		{
			m_SelectedIndex = -1;
			Controls.Clear();
			foreach (Button b in m_Items)
				b.Dispose();
			m_Items.Clear();
		}

		/// <summary>Index of the item with this text, or -1.</summary>
		public int Search(string text)
		{
			return m_Items.FindIndex(b => (string)b.Tag == text);
		}

		/// <summary>Scroll the selected item into view.</summary>
		public void ShowSelected()
		{
			if (m_SelectedIndex >= 0)
				ScrollControlIntoView(m_Items[m_SelectedIndex]);
		}

		/// <summary>Selecting an item makes it the selected one; Normal deselects it if it was.</summary>
		public void SetState(int index, SelectState state)
		{
			if (state == SelectState.Selected)
				SelectedIndex = index;
			else if (index == m_SelectedIndex)
				SelectedIndex = -1;
		}

		/// <summary>Mark an item with a test result.</summary>
		public void SetResult(int index, TestResultState result)
		{
			if (index >= 0 && index < m_Items.Count)
			{
				Button btn = m_Items[index];
				btn.FlatAppearance.BorderColor = (result == TestResultState.Passed) ? Color.LimeGreen : (result == TestResultState.Failed) ? Color.Red : Color.LightGray;
				btn.FlatAppearance.BorderSize = (result == TestResultState.Passed || result == TestResultState.Failed) ? 3 : 1;
			}
		}
		#endregion

		private void ShowStates()
		{
			for (int i = 0; i < m_Items.Count; i++)
				ShowState(i);
		}

		private void ShowState(int index)
		{
			bool selected = (index == m_SelectedIndex);
			m_Items[index].BackColor = selected ? Color.SteelBlue : Color.White;
			m_Items[index].ForeColor = selected ? Color.White : Color.Black;
		}

		private void Item_Click(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			int index = m_Items.IndexOf(btn);
			SelectedIndex = index;
			OnClick(new BL_EventArgs((string)btn.Tag, index));
		}

		/// <summary>Click is raised for a touch on an item only, not on the list around the items.</summary>
		protected override void OnClick(EventArgs e)
		{
			if (e is BL_EventArgs)
				base.OnClick(e);
		}
	}
}
