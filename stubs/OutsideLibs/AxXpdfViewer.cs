// Stand-in for the Xpdf viewer ActiveX wrapper (AxInterop of XpdfViewer), which can't be had:
// Mono has no ActiveX. Own code, written from its caller PdfViewer. A plain Control that loads a
// PDF file, counts its pages and keeps the current page and zoom; it renders nothing and shows
// the file name and page.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxXpdfViewer
{
	public class AxXpdfViewer : Control, ISupportInitialize
	{
		private const int C_ZoomPage = -1;

		private string m_File = null;
		private int m_NumPages = 0;
		private int m_CurrentPage = 0;

		public AxXpdfViewer()
		{
			BackColor = Color.Gray;
		}

		public AxHost.State OcxState { get; set; }

		public void BeginInit() { }

		public void EndInit() { }

		public int zoom { get; set; }

		public int zoomPage
		{
			get { return C_ZoomPage; }
		}

		public int numPages
		{
			get { return m_NumPages; }
		}

		public int currentPage
		{
			get { return m_CurrentPage; }
		}

		/// <summary>
		/// Pages are counted from the page objects ("/Type /Page") in the file.
		/// </summary>
		public void loadFile(string fileName)
		{
			string text = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(fileName));
			m_File = fileName;
			m_NumPages = Regex.Matches(text, @"/Type\s*/Page\b").Count;
			m_CurrentPage = m_NumPages > 0 ? 1 : 0;
			Invalidate();
		}

		public void closeFile()
		{
			m_File = null;
			m_NumPages = 0;
			m_CurrentPage = 0;
			Invalidate();
		}

		public void gotoFirstPage() { GoTo(1); }

		public void gotoPreviousPage() { GoTo(m_CurrentPage - 1); }

		public void gotoNextPage() { GoTo(m_CurrentPage + 1); }

		public void gotoLastPage() { GoTo(m_NumPages); }

		private void GoTo(int page)
		{
			if (m_NumPages > 0)
				m_CurrentPage = Math.Max(1, Math.Min(m_NumPages, page));
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_File != null)
				TextRenderer.DrawText(e.Graphics, Path.GetFileName(m_File) + "  " + m_CurrentPage + " / " + m_NumPages,
					Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
