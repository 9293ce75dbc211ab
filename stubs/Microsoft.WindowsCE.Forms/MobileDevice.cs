// Stand-in for the device's Microsoft.WindowsCE.Forms library: only the member that
// TimeExpenseMobile uses. This host never hibernates, so the event is never raised.
using System;

namespace Microsoft.WindowsCE.Forms
{
	public static class MobileDevice
	{
#pragma warning disable 67
		public static event EventHandler Hibernate;
#pragma warning restore 67
	}
}
