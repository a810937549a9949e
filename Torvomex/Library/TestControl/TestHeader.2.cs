using System.ComponentModel;
using System.Linq;
using Torvomex.Library.Generic;

//
// updated for common library version 1.0
//

namespace Torvomex.Library.TestControl
{
   // July 1013, allowed TestHeader to actually load/store the file
   /// <summary>
   /// Provides an object to contain and control a test file header.
   /// </summary>
   /// <remarks>
   /// This object is to be flexible enough to
   /// be extended later to include application specific information
   /// The Application name is intended to be set at project set-up.
   /// </remarks>
   public class TestHeader : ITestHeader
   {
      private SingleItem<string> m_testPlanName;
      private SingleItem<uint> m_issueNo;       // issue number from Project
      private SingleItem<string> m_manufacturer;
      private SingleItem<string> m_deviceType;
      private SingleItem<string> m_technology;
      private SingleItem<bool> m_torvomexFileType;
      private SingleItem<bool> m_resultsPresent;
      private SingleItem<int> m_totalSteps;        // total number of steps

      /// <summary>
      /// Gets block ID to identify the block.
      /// </summary>
      [Description("Gets block ID to identify the block.")]
      public string BlockID { get { return BlockName.Header; } }

      /// <summary>
      /// Gets, sets Plan name.
      /// </summary>
      [Description("Gets, sets Plan name.")]
      public string PlanName
      {
         get { return m_testPlanName.Value; }
         set { m_testPlanName.Value = value; }
      }

      /// <summary>
      /// Gets, sets the issue number from the Project parent.
      /// </summary>
      [Description("Gets, sets the issue number from the Project parent.")]
      public uint IssueNo
      {
         get { return m_issueNo.Value; }
         set { m_issueNo.Value = value; }
      }

      /// <summary>
      /// Gets, sets Manufacturer.
      /// </summary>
      [Description("Gets, sets Manufacturer.")]
      public string Manufacturer
      {
         get { return m_manufacturer.Value; }
         set { m_manufacturer.Value = value; }
      }

      /// <summary>
      /// Gets, sets Device type.
      /// </summary>
      [Description("Gets, sets Device type.")]
      public string DeviceType
      {
         get { return m_deviceType.Value; }
         set { m_deviceType.Value = value; }
      }

      /// <summary>
      /// Gets, sets Technology.
      /// </summary>
      [Description("Gets, sets Technology.")]
      public string Technology
      {
         get { return m_technology.Value; }
         set { m_technology.Value = value; }
      }

      /// <summary>
      /// Gets, sets Use Torvomex file format.
      /// </summary>
      [Description("Gets, sets Use Torvomex file format.")]
      public bool TorvomexFile
      {
         get { return m_torvomexFileType.Value; }
         set { m_torvomexFileType.Value = value; }
      }

      /// <summary>
      /// Gets, sets indicator if test results are present in the 
      /// file to be loaded.
      /// </summary>
      [Description("Gets, sets indicator if test results are present in the file to be loaded.")]
      public bool ResultsPresent
      {
         get { return m_resultsPresent.Value; }
         set { m_resultsPresent.Value = value; }
      }

      /// <summary>
      /// Gets, sets the total no of steps in the test plan.
      /// </summary>
      [Description("Gets, sets the total no of steps in the test plan.")]
      public int TotalSteps
      {
         get { return m_totalSteps.Value; }
         set { m_totalSteps.Value = value; }
      }

      /// <summary>
      /// Constructor to be called by test session.
      /// </summary>
      /// <remarks>
      /// Needs must be called by Application to assist in setting up the
      /// test session object.
      /// </remarks>
      public TestHeader()
      {
         // Defaults used for a new plan until a file is loaded: issue 1, a false results flag and
         // zero steps.
         m_testPlanName = new SingleItem<string>(BlockName.Name, BlockName.NewPlanName);
         m_issueNo = new SingleItem<uint>(BlockName.IssueNo, 1);
         m_manufacturer = new SingleItem<string>(BlockName.Manufacturer, "Generic");
         m_deviceType = new SingleItem<string>(BlockName.DeviceType, BlockName.NewDevName);
         m_technology = new SingleItem<string>(BlockName.Technology, "Workshop");
         m_torvomexFileType = new SingleItem<bool>(BlockName.TorvomexCode, false);
         m_resultsPresent = new SingleItem<bool>(BlockName.ResultsFlag, false);
         m_totalSteps = new SingleItem<int>(BlockName.Length, 0); // a default
      }

      /// <summary>
      /// Loads the header from the storage object.
      /// </summary>
      /// <param name="xfile">An XmlDatFile object.</param>
      /// <param name="segAddr">The address prefix of the header block.</param>
      public bool Load(XmlDatFile xfile, string segAddr)
      {
         bool status;
         m_testPlanName.Load(xfile, segAddr);
         m_issueNo.Load(xfile, segAddr);
         m_manufacturer.Load(xfile, segAddr);
         m_deviceType.Load(xfile, segAddr);
         m_technology.Load(xfile, segAddr);
         m_torvomexFileType.Load(xfile, segAddr);
         // the following items may or may not be present,
         // then must allow error on load
         status = m_resultsPresent.Load(xfile, segAddr);
         m_totalSteps.Load(xfile, segAddr);
         return true;
      }

      /// <summary>
      /// Stores the header to the storage object.
      /// </summary>
      /// <param name="xfile">An XmlDatFile object.</param>
      /// <param name="segAddr">The address prefix of the header block.</param>
      public bool Store(XmlDatFile xfile, string segAddr)
      {
         m_testPlanName.Store(xfile, segAddr);
         m_issueNo.Store(xfile, segAddr);
         m_manufacturer.Store(xfile, segAddr);
         m_deviceType.Store(xfile, segAddr);
         m_technology.Store(xfile, segAddr);
         m_torvomexFileType.Store(xfile, segAddr);
         // The results flag is written only when it is true. A file saved without results
         // therefore has no flag, which is why Load expects it may be missing.
         if (m_resultsPresent.Value == true)
         {
            m_resultsPresent.Store(xfile, segAddr);
         }
         // TotalSteps is written last. TestPlan sets it from the step list just before calling
         // Store.
         m_totalSteps.Store(xfile, segAddr);
         return true;
      }

   }


}
