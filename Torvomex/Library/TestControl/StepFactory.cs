using System;
using System.Collections.Generic;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// A factory class providing the registration and creation of test step types.
    /// </summary>
    public class StepFactory : IStepFactory
    {
        /// <summary>
        /// Registers an executable test step type with this factory
        /// In some applications only certain types are permitted for incorporation in the test plans.
        /// The subclass must inherit from ITestStep.
        /// </summary>
        /// <typeparam name="T">The step type id.</typeparam>
        /// <param name="ID">Unique general identity for this type of step.</param>
        /// <param name="dataPane">The data user control for this step.</param>
        /// <param name="permitted">Indicates if this step is permitted in any test plan.</param>
        public void Register<T>(string ID, string dataPane, Boolean permitted) where T : ITestStep
        {
            // Abstract and interface types are rejected here because Activator.CreateInstance
            // could not build them later in Create.
            Type theType = typeof(T);
            if (theType.IsAbstract || theType.IsInterface)
                throw new ArgumentException("Cannot register class [" + ID + "] type: " + theType.ToString());

            // Dictionary.Add throws ArgumentException on a duplicate ID. Because _stepSet is added
            // to first, a duplicate leaves all four collections unchanged.
            _stepSet.Add(ID, theType);
            _stepPanes.Add(ID, dataPane);
            // The list keeps registration order, which is the order StepTypeIdList returns.
            _typeIdList.Add(ID);
            _stepPermitted.Add(ID, permitted);
        }  
        
        /// <summary>
        /// Creates a new test step of the given test step type Id.
        /// </summary>
        /// <param name="stepID">The step type Id for this new step.</param>
        /// <returns></returns>
        public ITestStep Create(string stepID)
        {
            // An unknown ID throws ArgumentOutOfRangeException. A registered type needs a public
            // parameterless constructor for Activator.CreateInstance.
            Type foundType = null;

            // the ID has been used before...
            if (!_stepSet.TryGetValue(stepID, out foundType))
                throw new ArgumentOutOfRangeException("No registered step type for ID= " + stepID);

            // now we have the type, create a runtime instance...
            ITestStep newInstance = (ITestStep) Activator.CreateInstance(foundType);

            // assign inidividuality
            newInstance.DataPane = DataPaneFor(stepID);
            // Permission comes from registration, and every new step starts enabled.
            newInstance.IsPermitted = PermissionFor(stepID);
            newInstance.IsEnabled = true;

            return newInstance;
        }

        /// <summary>
        /// Provides a list of all step types registered in this factory.
        /// </summary>
        /// <returns></returns>
        public string[] StepTypeIdList()
        {
            // Returns a new array, so callers cannot alter the registered list.
            return _typeIdList.ToArray();
        }

        /// <summary>
        /// Provides the registered UI datapane class name for the given test step type id.
        /// </summary>
        /// <param name="stepID">The step type id for which a pane is required.</param>
        /// <returns>A string class name for the datapane.</returns>
        public string DataPaneFor(string stepID)
        {
            string retVal = String.Empty;

            // An unregistered ID throws rather than returning an empty pane name.
            if (!_stepPanes.TryGetValue(stepID, out retVal))
                throw new ArgumentOutOfRangeException("Step ID not registered, " + stepID);

            return retVal;
        }

        /// <summary>
        /// Provides the registered permission status of a registered test step type.
        /// </summary>
        /// <param name="stepID">The step type id for which a permission status is required.</param>
        /// <returns>the permitted status</returns>
        public Boolean PermissionFor(string stepID)
        {
            Boolean retVal = false;

            // An unregistered ID throws rather than returning false.
            if (!_stepPermitted.TryGetValue(stepID, out retVal))
                throw new ArgumentOutOfRangeException("Step ID not registered, " + stepID);

            return retVal;
        }
      
        // ==========================================================

        private Dictionary<string, Type> _stepSet = new Dictionary<string, Type>();
        private Dictionary<string, string> _stepPanes = new Dictionary<string, string>();
        private Dictionary<string, Boolean> _stepPermitted = new Dictionary<string, Boolean>();
        private List<string> _typeIdList = new List<string>();
    }
}
