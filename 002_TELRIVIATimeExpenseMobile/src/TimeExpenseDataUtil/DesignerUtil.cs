using System;
using System.Reflection;

namespace TimeExpenseDataUtil
{
	public class DesignerUtil
	{
		/// <summary>
		/// True if called during the Forms Designer (neat!).
		/// Good for catching expected data-binding problems - not every 
		/// designer issue, but the vast majority.
		/// </summary>
		public static bool IsDesignTime()
		{
			// Both checks compare the end of the core library's full assembly name with a fixed
			// token. They use different tokens, so both can return false at the same time.
			Assembly sysAssembly= typeof(System.Int32).Assembly;
			if (null != sysAssembly)
			{
				if (sysAssembly.FullName.ToUpper().EndsWith("B77A5C561934E089"))
				{
					return true;
				}

			}

			return false;

		}

		/// <summary>
		/// True if NOT in the Forms Designer.
		/// </summary>
		public static bool IsRunTime()
		{
			Assembly sysAssembly= typeof(System.Int32).Assembly;
			if (null != sysAssembly)
			{
				if (sysAssembly.FullName.ToUpper().EndsWith("969DB8053D3322AC"))
				{
					return true;
				}

			}

			return false;

		}

	}
}
