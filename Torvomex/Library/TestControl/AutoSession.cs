/*
 * Blocks the step-by-step controls that AutoSession inherits from aTestSession. Each of the five
 * overrides (Apply, Next, Previous, Last and Select) throws NotImplementedException with a message
 * naming the member. Code that drives an AutoSession must not call them.
 */
using System;
using System.ComponentModel;

namespace Torvomex.Library.TestControl {

	public class AutoSession : aTestSession {

		#region Override aTestSession harmless selectors not for use in automatic test updates
		/// <summary>
		/// EditorBrowsableState.Never hides these overrides from code completion, but calls to them
		/// still compile and fail only at run time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Apply()	{ throw (new NotImplementedException(" Action -Apply- not available in an auto session.")); }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Next()	{ throw (new NotImplementedException(" Selector -Next- not available in an auto session.")); }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Previous()	{ throw (new NotImplementedException(" Selector -Previous- not available in an auto session.")); }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Last()	{ throw (new NotImplementedException(" Selector -Last- not available in an auto session.")); }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Select( int stepNo )	{ throw (new NotImplementedException(" Selector -Select- not available in an auto session.")); }
		#endregion
	}	//- AutoSession CLASS
}
