/*
 * Integer-backed enumerations shared by the app: shell folder ids, data file location, entry kind,
 * form state and simple entity kinds.
 */
namespace TELRIVIA.TimeExpense.Mobile
{
	public enum CSIDL : int
	{
		CSIDL_DESKTOP = 0,
		CSIDL_PROGRAMS = 2,
		CSIDL_PERSONAL = 5,
		CSIDL_FAVORITES_GRYPHON = 6,
		CSIDL_STARTUP = 7,
		CSIDL_APPDATA = 26,
	}

	/// <summary>
	/// The values match the settings combo item indexes, so FormSettings casts between them: 0
	/// Application Data, 1 Storage Card.
	/// </summary>
	public enum DataFileLocation : int
	{
		ApplicationData = 0,
		StorageCard = 1,
	}

	public enum EntryType : int
	{
		TimeEntry = 0,
		ExpenseEntry = 1,
	}

	public enum FormState : int
	{
		Ready = 0,
		LoadingData = 1,
		SavingData = 2,
	}

	public enum SimpleEntityType : int
	{
		Client = 0,
		Task = 1,
		ExpenseType = 2,
		ExpenseAccount = 3,
		Vendor = 4,
		PaymentMethod = 5,
	}
}
