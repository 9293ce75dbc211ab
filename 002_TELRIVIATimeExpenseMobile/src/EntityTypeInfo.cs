/*
 * Declares an internal class that has only an empty public constructor.
 */
using System.Windows.Forms;

namespace TELRIVIA.TimeExpense.Mobile
{
	internal class EntityTypeInfo
	{
		public EntityTypeInfo()
		{
		}
	}
}
