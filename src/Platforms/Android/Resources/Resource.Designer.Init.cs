/*
 * Refreshes Android resource ID values once, before Resource is first used.
 */
#pragma warning disable 1591

namespace CalleTia {
	public partial class Resource {
		
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
