/*
 * Defines the version 1 A259 test plan, which hands its file name and the v1 step definitions to
 * the base TestPlan and tags the plan with its part code, category, layout 1.00 and a v1 header.
 */
using System.Linq;
using System.IO;

using Torvomex.Library;
using Torvomex.Library.TestControl;

// This namespace covers conversions from A259 version 1 Test Plans.
//
namespace HEUI180.TestPlanA259
{
        public class TestPlanA259v1 : TestPlan
        {
        const string C_AppPartCode = "A259A600";
        const string C_CategoryID = "Test Plan File";
        const string C_testplanFileLayout = "1.00";
 
        /// <summary>
        /// The v1 step definitions are registered as an argument to the base constructor, so
        /// Register() runs before the body below.
        /// </summary>
        public TestPlanA259v1(string planfilename) : base(planfilename,v1.StepDefn.Register()) 
        {
            this.PartCode = C_AppPartCode;   
            this.Category= C_CategoryID;
            this.LayoutVersion = C_testplanFileLayout;
            this.TestHeader = new v1.TestHeader();
            this.StepTypeIdName = "Name";
        } 

    }
}
