/*
 * Turns an XML results file into a viewable document by running an XSLT transform into an output
 * file and loading that file into the embedded browser, from which it can be printed. The three
 * filenames are write-only and must all be set to non-empty paths before Render; Print works only
 * after a Render that completed.
 */
using System;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace Torvomex.Library
{
    public partial class ResultsView
    {

        string m_ResultsFile;
        string m_TransformFile;
        string m_OutputFile;
        /// <summary>
        /// Set only after the transform finishes, so an exception from loading or transforming
        /// leaves it false and Print refused.
        /// </summary>
        bool m_Rendered;


        /// <summary>Creates a new instance of the ResultsView class</summary>
        public ResultsView()
        {
            InitializeComponent();
        }


        /// <summary>Sets the XML results filename to process.</summary>
        [System.ComponentModel.Description("Sets the XML results filename to process.")]
        public string ResultsFile
        {
            set {
                m_ResultsFile = value;
                dspFilename.Text = m_ResultsFile;
            }
        }


        /// <summary>Sets the XSLT transform filename.</summary>
        [System.ComponentModel.Description("Sets the XSLT transform filename.")]
        public string TransformFile
        {
            set
            {
                m_TransformFile = value;
            }
        }


        /// <summary>Sets the output working filename.</summary>
        [System.ComponentModel.Description("Sets the output working filename.")]
        public string OutputFile
        {
            set
            {
                m_OutputFile = value;
            }
        }


        /// <summary>Gets whether a rendered document is present.</summary>
        [System.ComponentModel.Description("Gets whether a rendered document is present.")]
        public bool Rendered
        {
            get { return m_Rendered; }
        }


        /// <summary>Renders the results using the specified transform.</summary>
        /// <param name="ShowIt">True to display the transformed results.</param>
        public void Render(bool ShowIt)
        {
            // The checks run transform, then results, then output, so when several are empty the
            // transform message is reported first.
            if (m_TransformFile.Length > 0)
            {
                if (m_ResultsFile.Length > 0)
                {
                    if (m_OutputFile.Length > 0)
                    {
                        m_Rendered = false;
                        // The true argument turns on XSLT debugging support in the compiled
                        // transform.
                        XslCompiledTransform xslt = new XslCompiledTransform(true);
                        xslt.Load(m_TransformFile);
                        xslt.Transform(m_ResultsFile, m_OutputFile);
                        // With ShowIt false the output file is still written and Rendered becomes
                        // true, but the browser is not navigated.
                        if (ShowIt) dspWebBrowser.Navigate(m_OutputFile);
                        m_Rendered = true;
                    }
                    else
                    {
                        throw new ArgumentNullException("No output file has been specfied");
                    }
                }
                else
                {
                    throw new ArgumentNullException("No results file has been specfied");
                }
            }
            else
            {
                throw new ArgumentNullException("No transform file has been specified.");
            }
        }


        /// <summary>Runs the print dialog for the transformed output.</summary>
        public void Print()
        {
            if( m_Rendered ){
                dspWebBrowser.ShowPrintDialog();
            }else{
                // Without a completed Render this throws, so no print dialog is shown.
                throw new System.Data.ConstraintException("No readable text yet rendered to print");
            }
        }
    }
}
