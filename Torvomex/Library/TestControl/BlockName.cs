namespace Torvomex.Library.TestControl  {
	//
	// TestPlan & TestSession string identifiers:
	//
    /// <summary>
    /// Defines the XML segment names used in a Torvomex (test-plan) XML data file.
    /// </summary>
	public static class BlockName {
        /// <summary>
        /// File root segment for a Torvomex (test-plan) XML data file.
        /// </summary>
		public static string TestplanRoot = "TestPlan";
        /// <summary>
        /// Segment for the base information on a Torvomex (test-plan) XML data file.
        /// </summary>
		public static string TestHeader = "TestHeader";
        /// <summary>
        /// Segment identifier for the test-plan test-definition (limits, measured data,  demands) for a test step.
        /// </summary>
		public static string TestStep = "TestStep";
        /// <summary>
        /// Segment identifier for the test-plan test limits for a test step.
        /// </summary>
		public static string StepLimit = "Limits";
        /// <summary>
        /// Segment identifier for the test-plan base-variant demand informtion for a test step.
        /// </summary>
		public static string StepDemand = "Demands";
        /// <summary>
        /// Segment identifier for the test-plan single item information for a test step.
        /// </summary>
		public static string SingleItem = "SingleItem";
        /// <summary>
        /// Segment identifier for the auto-completeon recorded measured data for the test-plan test step.
        /// </summary>
		public static string StepResult = "Results";
        /// <summary>
        /// Segment identifier for the manufacturer information.
        /// </summary>
		public static string Manufacturer = "Manufacturer";
        /// <summary>
        /// Segment identifier for an optional test instruction.
        /// </summary>
		public static string OptionalItem = "OptionalItem";
        /// <summary>
        /// The category string used to label the test-plan file type for the HTestForm application.
        /// </summary>
		public static string Category = "Testfile";
        /// <summary>
        /// Segment identifier for the civav A/B/C letter to mark the test-plan complexity.
        /// </summary>
		public static string StepType = "StepType";
        /// <summary>
        /// Segment identifier used to mark each test-step-name.
        /// </summary>
		public static string StepName = "StepName";
	};
}
