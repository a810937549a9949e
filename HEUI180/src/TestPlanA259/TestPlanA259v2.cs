/*
 * Defines the version 2 A259 test plan and the conversion of a loaded v1 plan into it. The
 * constructor registers two custom data blocks and keeps a typed reference to the header. Import
 * copies the header fields and style sheet, then converts each v1 step with a non-zero duration
 * through CreateStepFrom_v1 and appends it. A second Import overload fills the default
 * manufacturer data and the header's technology from a v1 manufacturer info file. The header must
 * exist before either Import runs, which the constructor ensures.
 */
using System;
using System.Linq;

using Torvomex.Library;
using Torvomex.Library.TestControl;

namespace HEUI180.TestPlanA259
{
    using TestControl = Torvomex.Library.TestControl;
        public class TestPlanA259v2 : TestPlan
        {
        const string C_AppPartCode = "A259A600";
        const string C_testplanFileLayout = "2.00";

 
        public TestPlanA259v2(string planfilename) : base(planfilename,v2.StepDefn.Register()) 
        {
            PartCode = C_AppPartCode;   
            LayoutVersion = C_testplanFileLayout;
            TestHeader = new TestControl.TestHeader();

            // Get more info for the custom plan data
            m_resultsInfo = new v2.ResultsInfo();
            // Both custom blocks are created and registered here, so ResultsInfo and
            // ManDataDefault are non-null right after construction.
            RegisterCustom(m_resultsInfo);

            m_manDataDefault = new v2.ManufacturerData();
            RegisterCustom(m_manDataDefault);

            // thV2 is the same object as TestHeader, cast once so ImportTestHeader and the
            // manufacturer Import can set v2 header fields directly.
            thV2 = (TestControl.TestHeader)TestHeader;
        }

        public v2.ResultsInfo ResultsInfo
        {
            get { return m_resultsInfo; }
        }

        public v2.ManufacturerData ManDataDefault
        {
            get { return m_manDataDefault; }
            // The setter only replaces the field; it does not call RegisterCustom for the new
            // object.
            set { m_manDataDefault = value; }
        }

        // Transfer step content of a v1 plan into a new v2 plan.
        public bool Import(TestPlanA259v1 srcPlan)
        {
            // fOK is overwritten by ImportTestHeader straight away, which always returns true.
            bool fOK = false;

            StepFactory sf = v2.StepDefn.Factory;
            // Steps are read by 1-based position from 1 to TotalSteps inclusive.
            int ntotalsteps = srcPlan.TestHeader.TotalSteps;

            // standard test header items
            fOK = ImportTestHeader(srcPlan);

            // The other standard items
            StyleSheetFile = srcPlan.StyleSheetFile;

            // Test steps; zero duration steps are skipped
            for (int i = 1; i <= ntotalsteps; ++i)
            {
                ITestStep v1step = srcPlan.GetStepAt(i);
                // Steps whose v1 duration is exactly zero seconds are dropped; e.g. a 3-step plan
                // whose second step has zero duration gives a v2 plan with 2 steps.
                if ((v1step as v1.BaseStep).DurationDemand != new Time(0, Time.Units.Seconds))
                {
                    ITestStep newstep = CreateStepFrom_v1(v1step);
                    if (newstep != null)
                        fOK = fOK && AppendStep(newstep);
                    else
                    {
                        // A step that cannot be converted ends the import and makes the result
                        // false.
                        fOK = false;
                        break; // Don't want partially copied steps
                    }
                }
            }

            // A source plan with zero steps gives false even when the header copied fine.
            fOK = fOK && (ntotalsteps > 0);     // v2 plans are not meant to be empty

            return fOK;
        }           // Import

        // Radical change at v7.0, where we really have two calculation engines, v1 and v2, 
        // which need to be invoked separately.
        public ITestStep CreateStepFrom_v1(ITestStep v1step)
        {
            StepFactory sf = v2.StepDefn.Factory;
            TestControl.TestHeader h = (TestControl.TestHeader) TestHeader;

            ITestStep newstep = null;
            bool fOK = false;

            // Matching is case-insensitive on the v1 type ID, so "Rate" from RateStep becomes
            // "RATE" and picks a Delivery step, while "Electrical" picks a Coil step.
            switch (v1step.StepTypeID.ToUpper())
            {
                case "PURGE":
                case "IDLE":
                case "RATE":
                case "MID":
                case "TORQUE":
                    newstep = sf.Create("Delivery");
                    fOK = (newstep as v2.DeliveryStep).Import(v1step);
                    break;
                case "ELECTRICAL":
                    newstep = sf.Create("Coil");
                    fOK = (newstep as v2.CoilStep).Import(v1step);
                    break;

                // Unlisted types such as the base step's "BaseStep" also become Delivery steps.
                default:        // Others are empty and only have duration defined
                    newstep = sf.Create("Delivery");
                    fOK = (newstep as v2.DeliveryStep).Import(v1step);
                    break;
            }

            // A failed Import on the new step yields null rather than a half-filled step, which
            // Import(TestPlanA259v1) treats as a hard failure.
            if (!fOK)
            {
                newstep = null;
            }

            return newstep;

        }

        // Copies the standard items
        private bool ImportTestHeader(TestPlanA259v1 srcPlan)
        {
            v1.TestHeader headerV1 = (v1.TestHeader)srcPlan.TestHeader;

            thV2.PlanName = headerV1.PlanName;
            thV2.Manufacturer = headerV1.Manufacturer;
            thV2.DeviceType = headerV1.DeviceType;
            thV2.IssueNo = headerV1.IssueNo;
            // TorvomexFile is set when the source file name contains "_hart" in any letter case,
            // e.g. "Plan_HART.xml" gives true.
            thV2.TorvomexFile = srcPlan.Filename.ToLower().Contains("_hart");

            return true;
        }

        public bool Import(v1.ManInfoFile mdV1)
        {
            // The technology is set before the manufacturer data import, and the return value
            // reflects only m_manDataDefault.Import.
            thV2.Technology = mdV1.SelectType;
            return m_manDataDefault.Import(mdV1);
        }

        TestControl.TestHeader thV2;

        v2.ResultsInfo m_resultsInfo;
        v2.ManufacturerData m_manDataDefault;
    }
}
namespace HEUI180.TestPlanA259.v2 { }
