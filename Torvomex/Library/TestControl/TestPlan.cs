using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using Torvomex.Library.Generic;

//
// Updated for Library Version 1.0
//

namespace Torvomex.Library.TestControl
{
   // July 2013    0.721        added accessor, TestHeader
   // July 2015   21.721        updated for the common library version 1.0
   //                           Data storage indices are reset to base 1.
   //
   /// <summary>
   /// Provides a containing object for a test plan, a header describing the
   /// file and test, and a sequence of test steps encapsulating test actions. 
   /// </summary>
   public class TestPlan : ITestPlan
   {
      //
      // the current layout of the file and identifying tags
      //

      private const string C_xsl_PI = "xml-stylesheet";
      private const string C_xsl_Prefix = "type='text/xsl' href=";

      //
      // private definitions of saved values
      //

      private string m_fileName;
      private string m_partCode;
      private string m_fileCategory;
      private string m_layoutVersion;
      private XmlDatFile m_tpf;
      private XmlHeader m_stdHdr;
      private string m_styleSheetFile;

      private IStepFactory m_factory = null;
      private List<ITestStep> m_StepList;
      private Dictionary<string, ICustomBlock> m_HdrBlk;
      private List<string> m_customIdList;

      public event StepLoadedFn OnStepLoaded;   // called by load for each step
      public delegate void StepLoadedFn(object sender, StepEventArgs args);

      private ITestHeader m_tstHdr = null;    // for interface ITestPlan

      //
      // The following properties are defined for the user to declare
      // the elements that may be written into the test plan file.
      //

      /// <summary>
      /// Sets the test plan back to a completely empty configuration,
      /// </summary>
      [Description("Sets the test-plan back to completely empty.")]
      protected void NullifyPlan()
      {
         MakeEmptyPlan();
      }

      /// <summary>
      /// Gets, sets the part code for this application, used to identify compatible files.
      /// </summary>
      [Description("Gets, sets the part code for this application, used to identify compatible files.")]
      public string PartCode
      {
         get { return m_partCode; }
         set { m_partCode = value; }
      }

      /// <summary>
      /// Gets, sets the layout version written by the application steps.
      /// </summary>
      [Description("Gets, sets the layout version written by the application steps.")]
      public string LayoutVersion
      {
         get { return m_layoutVersion; }// layout format version ID
         set { m_layoutVersion = value; }
      }

      /// <summary>
      /// Gets, sets a test-header object describing this test plan. 
      /// </summary>
      [Description("Gets, sets a test-header object describing this test plan.")]
      public ITestHeader TestHeader
      {
         get { return m_tstHdr; }
         set { m_tstHdr = value; }
      }

      [Description("Gets the number of steps in this test plan.")]
      public int Length
      {
         // Reports the count held in the header, which every add and delete refreshes. MoveStepUp
         // and MoveStepDown leave it unchanged because the count stays the same.
         get { return m_tstHdr.TotalSteps; }
      }

      [Description("Gets, sets the category in the file main header.")]
      public string Category
      {
         get { return m_fileCategory; }
         set { m_fileCategory = value; }
      }

      private string C_stepTypeValue = BlockName.StepType;
      private string C_stepNameValue = BlockName.StepName;

      [Description("Gets, sets the step variable defining the step type identifier")]
      public string StepTypeIdName
      {
         get { return C_stepTypeValue; }
         set { C_stepTypeValue = value; }
      }

      [Description("Gets, sets the path of an xsl formatting stylesheet for the file")]
      public string StyleSheetFile
      {
         get { return m_styleSheetFile; }
         set { m_styleSheetFile = value; }
      }

      //
      // Public member functions
      //

      /// <summary>
      /// Gets the layout version of the loaded file.
      /// </summary>
      [Description("Gets the layout version of the loaded file.")]
      public string LayoutLoaded
      {
         get { return m_stdHdr.Version; }
      }

      /// <summary>
      /// Gets the full path name of the loaded file.
      /// </summary>
      [Description("Gets the full path name of the loaded file.")]
      public string Filename
      {
         get { return m_fileName; }
      }

      /// <summary>
      /// Gets indicator that the file exists on disc.
      /// </summary>
      [Description("Gets indicator that the file exists on disc.")]
      public bool FileExists
      {
         get { return m_tpf.FileExists; }
      }

      /// <summary>
      /// Gets the date and time when last written.
      /// </summary>
      [Description("Gets the date and time when last written.")]
      public DateTime DateWritten
      {
         get { return m_stdHdr.DateWritten; }
         set { m_stdHdr.DateWritten = value; }
      }

      /// <summary>
      /// Gets, sets if the the file header timestamp is left unchanged when the file is written.
      /// </summary>
      [Description("Gets, sets if the the file header timestamp is left unchanged when the file is written.")]
      public bool PreserveTimeStamp
      {
         get { return m_stdHdr.PreserveTimeStamp; }
         set { m_stdHdr.PreserveTimeStamp = value; }
      }


      //
      // Protected helper functions 
      //

      /// <summary>
      /// Gets file reference to assist load/store.
      /// </summary>
      [Description("Gets file reference to assist load/store.")]
      protected XmlDatFile FileRef
      {
         get { return m_tpf; }
      }

      /// <summary>
      /// Default constructor, loads an empty test plan. 
      /// </summary>
      /// <param name="filename">
      /// Path of the xmldat file to be accessed.</param>
      public TestPlan(string filename, IStepFactory factory)
      {
         // The empty plan clears the file name, the factory and the handler, so these three are
         // set afterwards in this order.
         MakeEmptyPlan();
         m_fileName = filename;
         m_factory = factory;
         m_tpf = MakeXmlHandler(m_fileName);
      }

      //
      // Private operations
      //

      /// <summary>
      /// Default virtual constructor just returns a basic XmDat file object. 
      /// </summary>
      protected virtual XmlDatFile MakeXmlHandler(string filename)
      {
         return new XmlDatFile(filename);
      }

      /// <summary>
      /// Basic initialisation to be performed for an empty object
      /// </summary> 
      private void MakeEmptyPlan()
      {
         m_fileName = string.Empty;
         m_factory = null;
         m_tpf = null;
         m_stdHdr = new XmlHeader();
         m_tstHdr = new TestHeader();
         m_StepList = new List<ITestStep>(); 
         m_HdrBlk = new Dictionary<string, ICustomBlock>();
         m_customIdList = new List<string>();
         m_styleSheetFile = string.Empty;
         m_partCode = "unknown";
         m_layoutVersion = "0.00";
         m_fileCategory = BlockName.Category;
      }

      public string[] StepNamesList()
      {
         // Relies on TotalSteps matching the list, which add, append, delete and load keep true.
         int n = m_tstHdr.TotalSteps;
         string[] lst = new string[n];
         for (int i=0; i<n; i++)
         {
            lst[i] = m_StepList[i].StepName;
         }
         return lst;
      }

      public string[] StepTypesList()
      {
         // Throws if the plan was built without a factory.
         return m_factory.StepTypeIdList();
      }

      public ITestStep GetStepAt(int stepNo)
      {
         ITestStep step = null;
         // Step numbers are 1-based. Numbers outside 1 to Count return null instead of throwing.
         if ((stepNo > 0) && (stepNo <= m_StepList.Count))
         {
            int listEntry = stepNo - 1;
            step = m_StepList[listEntry];
         }
         return step;
      }

      public bool AddStepAt(int stepNo, ITestStep newStep)
      {
         bool success = false;
         // Count+1 is accepted, so a step can be inserted just after the last one.
         if ((stepNo > 0) && (stepNo <= (m_StepList.Count+1)))
         {
            int listEntry = stepNo - 1;
            m_StepList.Insert(listEntry, newStep);
            m_tstHdr.TotalSteps = m_StepList.Count;
            success = true;
         }
         return success;
      }

      public bool AppendStep(ITestStep newStep)
      {
         bool success = false;
         int listEntry = m_StepList.Count;
         m_StepList.Insert(listEntry, newStep);
         m_tstHdr.TotalSteps = m_StepList.Count;
         success = true;
         return success;
      }

      public bool DeleteStepAt(int stepNo)
      {
         bool success = false;
         if ((stepNo > 0) && (stepNo <= m_StepList.Count))
         {
            int listEntry = stepNo - 1;
            m_StepList.RemoveAt(listEntry);
            m_tstHdr.TotalSteps = m_StepList.Count;
            success = true;
         }
         return success;
      }

      public bool MoveStepUp(int stepNo)
      {
         bool success = false;
         if ((stepNo>0)&&(stepNo<m_StepList.Count))
         {
            int listEntry = stepNo -1;
            // Swaps the step with the one after it, so stepNo 2 of 5 becomes step 3. The last step
            // is refused because there is nothing below it to swap with.
            m_StepList.Reverse(listEntry, 2);
            success = true;
         }
         return success;
      }
      public bool MoveStepDown(int stepNo)
      {
         bool success = false;
         if ((stepNo>1)&&(stepNo<=m_StepList.Count))
         {
            int listEntry = stepNo-1;
            // Swaps the step with the one before it, so stepNo 3 becomes step 2. Step 1 is refused
            // because the pair would start at list index -1.
            m_StepList.Reverse(listEntry-1, 2);
            success = true;
         }
         return success;
      }

      public bool MoveStepTo(int fromStepNo, int toStepNo)
      {
         bool success = false;
         if ((fromStepNo>0) && (fromStepNo<=m_StepList.Count) &&
            (toStepNo>0) && (toStepNo<=m_StepList.Count))
         {
            if (fromStepNo != toStepNo)
            {
               int fromEntry = fromStepNo-1;
               int toEntry = toStepNo-1;
               ITestStep moveStep = m_StepList[fromEntry];
               // After the removal every later index shifts down by one, so inserting at toEntry
               // places the step exactly at toStepNo. Moving step 2 to 4 in a list of five leaves
               // it fourth.
               m_StepList.RemoveAt(fromEntry);
               m_StepList.Insert(toEntry, moveStep);
            }
            // Moving a step onto its own position still counts as success, with the list left
            // unchanged.
            success = true;
         }
         return success;

      }

      public TestResultState OverallResult()
      {
         bool pass = true;
         for (int i=0; i<m_StepList.Count; i++)
         {
            // Any status other than Pass fails the plan, including steps that have not run. An
            // empty plan reports Pass.
            pass = pass && (m_StepList[i].StepStatus == TestResultState.Pass);
         }
         if (pass == false)
         {
            return TestResultState.Fail;
         }
         return TestResultState.Pass;
      }

      public bool HasRunOnce()
      {
         bool hasRun = false;
         for (int i = 0; i < m_StepList.Count; i++)
         {
            // True as soon as any single step has a status other than NotRun, whatever its result.
            if (m_StepList[i].StepStatus != TestResultState.NotRun)
            {
               hasRun= true;
               break;
            }
         }
         return hasRun;
      }

      // 
      // Defines a virtual function to load the data from the
      // internal storage format, called from Init.
      // Returns true if it loads correctly.
      //
      public virtual bool Load()
      {
         bool success = false;
         // An empty part code or a missing file returns false without reading anything.
         if ((m_partCode.Length > 0) && (m_tpf.FileExists))
         {
            m_stdHdr.Load(m_tpf);    // load standard stuff
            // check this file can be used with this version of the app
            if (m_stdHdr.SignatureOK(m_partCode, m_fileCategory) && VersionMatch())
            {
               int noOfSteps;
               //save current culture
               CultureInfo currentThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
               try
               {
                  // use the saved language settings
                  string cc = XmlHeader.GetCulturecode(m_stdHdr.CurrentLang);
                  // The file is read under the culture saved in its own header, so numbers and
                  // dates parse as they were written. The caller's culture is put back in every
                  // path.
                  Thread.CurrentThread.CurrentCulture = new CultureInfo(cc);
                  // now read the file
                  m_tstHdr.Load(m_tpf, "");
                  // Custom blocks load in dictionary order, and their results are read only when
                  // the header just loaded says results are present.
                  for (int c = 0; c < m_HdrBlk.Count; c++)
                  {
                     m_HdrBlk.ElementAt(c).Value.Load(m_tpf, "");
                     if (m_tstHdr.ResultsPresent)
                     {
                        m_HdrBlk.ElementAt(c).Value.LoadResults(m_tpf, "");
                     }
                  }
                  // The step count comes from the file header. The list is rebuilt from scratch,
                  // so steps held before the load are dropped.
                  noOfSteps = m_tstHdr.TotalSteps;
                  m_StepList = new List<ITestStep>();
                  for (int i = 0; i < noOfSteps; i++)
                  {
                     // calculate the storage addresses for each step in the file
                     string segAddr = BlockAddr.Indexed(BlockName.TestStep, i + 1);
                     // have to load the type identifier to find out what kind of step we have
                     string sid = m_tpf.GetValue<string>(segAddr + C_stepTypeValue);
                     ITestStep newStep = m_factory.Create(sid);
                     m_StepList.Insert(i, newStep);
                     m_StepList[i].Load(m_tpf, segAddr);
                     if (m_tstHdr.ResultsPresent)
                     {
                        m_StepList[i].LoadResults(m_tpf, segAddr);
                     }
                     try
                     {
                        // A missing step name falls back to the type id rather than failing the
                        // whole load.
                        m_StepList[i].StepName = m_tpf.GetValue<string>(segAddr + C_stepNameValue);
                     }
                     catch
                     {
                        m_StepList[i].StepName = sid;   // default to code value
                     }
                     // call the handler if defined by user
                     if (OnStepLoaded != null)
                     {
                        // and provide step number and class but discard type info
                        OnStepLoaded(this, new StepEventArgs((uint)(i + 1), newStep));
                     }
                  }
                  // Recovers the stylesheet path from the processing instruction, so a later Store
                  // or StoreAs writes the same reference.
                  m_styleSheetFile = XslFileExtract(m_tpf.GetProcessInstruction(C_xsl_PI));
                  success = true;
               }
               catch (Exception excp)
               {
                  Thread.CurrentThread.CurrentCulture = currentThreadCulture;
                  // Rethrowing the caught object this way resets the exception's stack trace to
                  // this line.
                  throw excp;
               }
               finally
               {
                  Thread.CurrentThread.CurrentCulture = currentThreadCulture;
               }
            }
         }
         return success;
      }

      //
      // Defines a virtual function to store the data in the
      // internal storage format. 
      // Return true if success.
      //
      // Note: This function is virtual to allow derivation 
      // of a class that also copies the file to a new
      // sequential file when saving the data, so that
      // each saved data copy is unique.
      //
      public virtual bool Store()
      {
         // A new document and stylesheet instruction are created only for a file not yet on disc.
         // An existing file keeps its current processing instructions.
         if (!m_tpf.FileExists)
         {
            // non existing file, need correct header
            m_tpf.CreateNewDocument(BlockName.TestplanRoot);
            if (m_styleSheetFile.Length > 0)
            {
               // add stylesheet instruction if one defined
               m_tpf.AddProcessInstruction(C_xsl_PI, XslInstructionParameter(m_styleSheetFile));
            }
         }
         return WriteFileContents(m_tpf);    // existing file, reuse handler
      }

      public virtual bool StoreAs(string fname)
      {
         bool success = false;
         // The new file is built and written first. The active file and name switch only if
         // writing succeeds, so a failed save-as leaves the plan on the old file.
         XmlDatFile newFile = MakeXmlHandler(fname);    // make new handle for file
         newFile.CreateNewDocument(BlockName.TestplanRoot);    // with correct root
         if (m_styleSheetFile.Length > 0)
         {
            // if stylesheet defined, add to file
            newFile.AddProcessInstruction(C_xsl_PI, XslInstructionParameter(m_styleSheetFile));
         }
         // if successful, then make new name active
         if (WriteFileContents(newFile))
         {
            m_tpf = newFile;
            m_fileName = fname;
            success = true;
         }
         return success;
      }

      private bool WriteFileContents(XmlDatFile xmf)
      {
         bool success = false;
         bool isStored = true;
         // stamp new file with modified data
         m_stdHdr.Category = m_fileCategory;
         m_stdHdr.PartCode = m_partCode;
         m_stdHdr.Version = m_layoutVersion;

         // All step nodes are removed before writing, so a plan that now has fewer steps leaves no
         // old numbered steps in the file.
         xmf.DeleteAllNodes(BlockName.TestStep);      // stops stale steps if file updated
         if (m_stdHdr.Store(xmf))
         {
            // TotalSteps is refreshed from the list before the header is written, so the count
            // Load reads always matches the steps written.
            m_tstHdr.TotalSteps = m_StepList.Count;
            m_tstHdr.Store(xmf, "");
            for (int c = 0; c < m_HdrBlk.Count; c++)
            {
               // Each custom block node is removed before it is rewritten, so no old entries
               // remain inside it.
               xmf.DeleteNode(m_HdrBlk.ElementAt(c).Value.BlockID);   // removes exising custom data
               m_HdrBlk.ElementAt(c).Value.Store(xmf, "");
               if (m_tstHdr.ResultsPresent)
               {
                  m_HdrBlk.ElementAt(c).Value.StoreResults(xmf, "");
               }
            }
            for (int i = 0; i < m_StepList.Count; i++)
            {
               String segAddr = BlockAddr.Indexed(BlockName.TestStep, i + 1);
               // The type id and name are written ahead of the step's own data under the same
               // 1-based address, which is the order Load reads them back.
               xmf.SetValue(segAddr + C_stepTypeValue, m_StepList[i].StepTypeID);
               xmf.SetValue(segAddr + C_stepNameValue, m_StepList[i].StepName);
               // Every step calls Store and StoreResults even after an earlier step reports
               // failure. The file is still committed.
               isStored = m_StepList[i].Store(xmf, segAddr) && isStored;
               if (m_tstHdr.ResultsPresent)
               {
                  isStored = m_StepList[i].StoreResults(xmf, segAddr) && isStored;
               }
            }
            xmf.Commit();
            success = isStored;
         }
         return success;
      }

      /// <summary>
      /// Saves an id type for a custom header block
      /// </summary>
      public void RegisterCustom(ICustomBlock hdrBlock)
      {
         string bId = hdrBlock.BlockID;
         // Dictionary.Add throws if a block with the same BlockID is already registered.
         m_HdrBlk.Add(bId, hdrBlock);
         m_customIdList.Add(bId);

      }

      /// <summary>
      /// Get the object for a specified custom header block
      /// </summary>
      public ICustomBlock GetCustom(string IdName)
      {
         if (m_HdrBlk.ContainsKey(IdName))
         {
            return m_HdrBlk[IdName];
         }
         return null;
      }

      /// <summary>
      /// Gets the custom header block id tags as alist of strings
      /// </summary>
      public string[] CustomIdList()
      {
         return m_customIdList.ToArray();
      }

      /// <summary>
      /// Check the file version and action on error.
      /// </summary>
      private bool VersionMatch()
      {
         // Exact string comparison, so "1.0" and "1.00" count as different layout versions and the
         // load is refused.
         return m_layoutVersion == m_stdHdr.Version;   // if strings match this will be true
      }

      private string XslInstructionParameter(string xslFilename)
      {
         string param = string.Empty;
         if (xslFilename.Length > 0)
         {
            // Yields type='text/xsl' href='name' for a stylesheet name, wrapping the path in
            // single quotes.
            param = C_xsl_Prefix + '\'' + xslFilename + '\'';
         }
         return param;
      }

      private string XslFileExtract(string xslInstruction)
      {
         string filename = string.Empty;
         string[] separators = { "'" };
         // Splitting on single quotes gives "type=", "text/xsl", " href=", then the path, so the
         // path is the fourth part. A path that contains a quote is cut short.
         string[] parts = xslInstruction.Split(separators, StringSplitOptions.RemoveEmptyEntries);
         if (parts.Length >= 4)
         {
            // With fewer than four parts, such as an empty or absent instruction, no stylesheet is
            // reported.
            filename = parts[3];
         }
         return filename;
      }

      //
      // An event object that is used to allow information about the
      // step being loaded from a file to be globally handled by the 
      // application that uses this base class. It replaces the need to
      // scan the file twice, once to instatiate the step, then again 
      // to store the step contents.
      //
      public class StepEventArgs : EventArgs
      {
         public uint StepNo;
         public ITestStep Step;

         public StepEventArgs(uint stepNo, ITestStep step)
         {
            StepNo = stepNo;
            Step = step;
         }
      }
   }


   /// <summary>
   /// A generic class to manage simple data items of any type that can 
   /// be converted to a string
   /// </summary>
   public class SingleItem<T> : IDataBlock
   {
      private string m_valueID;
      private T m_itemValue;
      private bool m_UseDecPlaces;
      private int m_decPlaces;

      // define the BlockID that'll scan for a multifile load
      public string BlockID { get { return BlockName.SingleItem; } }

      public SingleItem(string valueID)
      {
         m_valueID = valueID;
         // Without the dp argument, values are written without the decimal places setting.
         m_itemValue = default(T);
      }

      public SingleItem(string valueID, T Value)
      {
         m_valueID = valueID;
         m_itemValue = Value;
      }

      public SingleItem(string valueID, T Value, int dp)
      {
         m_valueID = valueID;
         m_itemValue = Value;
         m_UseDecPlaces = true;
         m_decPlaces = dp;
      }

      public T Value
      {
         get { return m_itemValue; }
         set { m_itemValue = value; }
      }

      public bool UseDecimalPlaces
      {
         get { return m_UseDecPlaces; }
         set { m_UseDecPlaces = value; }
      }

      public int DecimalPlaces
      {
         get { return m_decPlaces; }
         set { m_decPlaces = value; }
      }

      public bool Load(XmlDatFile xfile, string segAddr)
      {
         // The element address is the segment prefix joined to the value id. Any failure to read
         // or convert comes from GetValue, and Load always returns true.
         m_itemValue = xfile.GetValue<T>(segAddr + m_valueID);
         return true;
      }

      public bool Store(XmlDatFile xfile, string segAddr)
      {
         if (m_UseDecPlaces)
         {
            xfile.SetValue(segAddr + m_valueID, SIGeneric.ToStringTagId<T>(m_itemValue, m_decPlaces));
         }
         else
         {
            xfile.SetValue(segAddr + m_valueID, SIGeneric.ToStringTagId<T>(m_itemValue));
         }
         return true;
      }

   }

   public interface IDataBlock
   {
      string BlockID { get; }
      bool Load(XmlDatFile xfile, string segAddr);
      bool Store(XmlDatFile xfile, string segAddr);
   }

   public interface IResults
   {
      bool LoadResults(XmlDatFile xfile, string segAddr);
      bool StoreResults(XmlDatFile xfile, string segAddr);
   }

   public interface ISessionInfo
   {
      // providies a callback when a test steps ends normally
      void onStepComplete();
      // provides a callback when a test step ends abnormally
      void onStepHalt();
      // provides callback when step has to insert a pause in execution
      void onStepHaltContinue();
      // provides callback when a step error indicating test plan should abort
      void onTestHalt();
      // provides a callback when a test step throws an error
      void onStepError(ref bool cancel, string fault);
      // provides callback to indicate step progress, roughly when called
      void  onReportProgress(float percent, string description); 
   }

   /// <summary>
   /// Defines an interface for a test step. 
   /// </summary>
   public interface ITestStep : IDataBlock, IResults
   {
      string StepTypeID { get; }
      string StepName { get; set; }
      string DataPane { get; set; }
      TestResultState StepStatus { get; set; }
      ISessionInfo session { get; set; }
      bool IsPermitted { get; set; }
      bool IsEnabled { get; set; }
      bool Execute(aTestSession session);
      bool Stop();
   }




   /// <summary>
   /// Defines an interface for a test header. 
   /// </summary>
   public interface ITestHeader : IDataBlock
   {
      string PlanName { get; set; }
      uint IssueNo { get; set; }
      string Manufacturer { get; set; }
      string DeviceType { get; set; }
      string Technology { get; set; }
      bool TorvomexFile { get; set; }
      bool ResultsPresent { get; set; }
      int TotalSteps { get; set; }
   }

   /// <summary>
   /// Defines an interface for a test plan to be supported by a complete project. 
   /// </summary>
   /// <remarks>
   /// An externally defined object containing a list of test steps that
   /// can be automatically run, together with the data required to write test 
   /// results to a file.
   /// </remarks>
   public interface ITestPlan
   {
      string PartCode { get; set; }
      string Filename { get; }
      string LayoutVersion { get; set; }
      bool Load();
      bool Store();
      bool StoreAs(string fname);
      bool FileExists { get; }
      string LayoutLoaded { get; }
      int Length { get;}
      string[] StepNamesList();
      string[] StepTypesList();
      ITestHeader TestHeader { get; set; }
      ITestStep GetStepAt(int stepNo);
      bool AddStepAt(int stepNo, ITestStep newStep);
      bool AppendStep(ITestStep newStep);
      bool DeleteStepAt(int stepNo);
      bool MoveStepUp(int stepNo);
      bool MoveStepDown(int stepNo);
      bool MoveStepTo(int fromStepNo, int toStepNo);
      // functions for customisable header
      void RegisterCustom(ICustomBlock hdrBlock);
      ICustomBlock GetCustom(string IdName);
      string[] CustomIdList();
   }

   public interface IStepFactory
   {
      ITestStep Create(string stepID);
      string[] StepTypeIdList();
   }

}
namespace Torvomex.Library.Generic { }         // For documentation
