using System;
using System.Data;
using System.Collections;

namespace TELRIVIA.TimeExpense.Mobile
{
	/// <summary>
	/// Manages simple entities: Client, Task, ExpenseType, etc.
	/// </summary>
	public class SimpleEntityManager
	{

		/// <summary>
		/// Entries must equal DataTable.TableName exactly, and the Contains check is
		/// case-sensitive.
		/// </summary>
		private ArrayList _alSimpleEntityNames;
		/// <summary>
		/// Constructor.
		/// </summary>
		public SimpleEntityManager()
		{
            string[] rgSimpleEntityNames = {"Client", "Task", "ExpenseType", "ExpenseAccount", "Vendor", "PaymentMethod"  };
			
			_alSimpleEntityNames = new ArrayList(rgSimpleEntityNames);
			
		}
		
		/// <summary>
		/// Determines if a table is a simple entity
		/// </summary>
		public bool IsSimpleEntity ( string sTableName)
		{
			return _alSimpleEntityNames.Contains (sTableName);			
		}

		/// <summary>
		/// Returns the id of the new or revived row, or null if the user cancelled.
		/// </summary>
		public int? PromptAndSaveNew( DataTable dataTable)
		{
			return PromptForAndSaveSimpleEntity (dataTable, null, null);
		}

		public int? PromptAndSaveNew( DataTable dataTable, string sTitle,  string sInstructions )
		{
			return PromptForAndSaveSimpleEntity (dataTable, null, sTitle,  sInstructions, null);
		}

		/// <summary>
		/// True when saved. Failed saves prompt again, so false means the user cancelled.
		/// </summary>
		public bool PromptAndUpdate(DataTable dataTable,  int iRowId, string sEditText)
		{
			return (null != PromptForAndSaveSimpleEntity (dataTable, iRowId, sEditText));
		}

		public bool PromptAndUpdate(DataTable dataTable,  int iRowId,  string sTitle, string sInstructions, string sEditText)
		{
			return (null != PromptForAndSaveSimpleEntity (dataTable, iRowId, sTitle,  sInstructions, sEditText));
		}

		public int? SaveNew( DataTable dataTable, string sName)
		{
			return SaveSimpleEntity(dataTable, null, sName);
		}

		public bool Update( DataTable dataTable, int iRowId, string sName)
		{
			return (null != SaveSimpleEntity(dataTable, iRowId, sName));
		}


		/// <summary>
		/// Displays a dialog with with a text box for the user to enter a name,
		/// then validates the new name, and saves it if it's okay.
		/// </summary>
		private int? PromptForAndSaveSimpleEntity(DataTable dataTable,  int? iRowId, string sEditText)
		{
			string sEntityName = GetDisplayName(dataTable);

			string sTitle;
			string sInstructions;
			if (null == iRowId)
			{
				sTitle = "New "+sEntityName;
				sInstructions = "Enter name for new "+sEntityName.ToLower();
			}
			else
			{
				sTitle = "Edit "+sEntityName;
				sInstructions = "Edit name for "+sEntityName.ToLower();
			}

			return PromptForAndSaveSimpleEntity(dataTable, iRowId, sTitle,  sInstructions, sEditText);

		}

		/// <summary>
		/// Displays a dialog with with a text box for the user to enter a name,
		/// then validates the new name, and saves it if it's okay.
		/// </summary>
		private int? PromptForAndSaveSimpleEntity(DataTable dataTable,  int? iRowId, 
			string sTitle,  string sInstructions, string sEditText)
		{

			// Each failed save, such as a duplicate name, prompts again with the same starting
			// text. Only a null reply from the prompt leaves without an id.
			int? iNewRowId = null;

			while (null == iNewRowId)
			{

				String sName = Program.PromptForText (sTitle,  sInstructions, sEditText);

				if (null == sName)
				{
					return null;
				}

				iNewRowId = SaveSimpleEntity(dataTable, iRowId, sName);


			}
			return iNewRowId;
		}


		private int? SaveSimpleEntity(DataTable dataTable,int? iRowID, string sName)
		{
			int? iNewRowID = null;
			string sDisplayName  = GetDisplayName (dataTable);

			// Assumes a single-column integer primary key and a name column called TableName +
			// "Name". For example, table "Vendor" uses "VendorName".
			string sPrimaryKeyName = dataTable.PrimaryKey[0].ColumnName;
			string sNameColumnName =  dataTable.TableName + "Name";

			Program.CursorManager.SetCursorToWait();
			try
			{

				if(null == iRowID)
				{
					//Check to see if this exists in the deleted state.
					//If so, undelete it. Otherwise, create a new one.

					string sSelect = sNameColumnName +"='"+ (sName ?? "").Replace("'", "''")+"'";
					// Quotes in the name are doubled so the filter stays valid. Matching a deleted
					// row revives it and keeps its existing id.
					sSelect += " and Deleted=true";
					DataRow[] rows = dataTable.Select (sSelect);

					if (rows.Length > 0)
					{
						rows[0]["Deleted"] = false;
						rows[0][sNameColumnName] = sName;
						iNewRowID = (int)rows[0][sPrimaryKeyName];
					}
					else 
					{
						//add a new row

						DataRow aRow = dataTable.NewRow ();
						aRow[sNameColumnName] = sName;
						dataTable.Rows.Add (aRow);
		
						// The key is read right after the row is added, so the table must supply
						// it by then.
						iNewRowID = (int) aRow[sPrimaryKeyName];
		
					}
				}

				// Editing also clears Deleted, so a renamed row is always active.
				if(null != iRowID)
				{
					string sSelect = sPrimaryKeyName+"="+iRowID.ToString();
				
					DataRow[] rows = dataTable.Select (sSelect);
				
					rows[0][sNameColumnName] = sName;
					rows[0]["Deleted"] = false;

					iNewRowID = iRowID;
				
				}
				// Every successful change is written to the data file at once.
				Program.SaveData();
		
		
			}
			catch (ConstraintException )
			{
				string sMsg = string.Format("A {0} with this name already exists", sDisplayName.ToLower());
				
				Program.DisplayErrorDialog(sMsg);
				iNewRowID = null;

			}
			catch (Exception e)
			{
				string sMsg = "An unexpected error occured: \n"+e.Message;
				Program.DisplayErrorDialog(sMsg);
				iNewRowID = null;
			}
			finally
			{
				Program.CursorManager.RevertCursor();
			}
			return iNewRowID;

		}


		/// <summary>
		/// Three tables get spaced display names. The rest use TableName as it is, for example
		/// "Client".
		/// </summary>
		private string GetDisplayName( DataTable dataTable)
		{
			string sEntityName;
			if( Program.TimeExpenseData.ExpenseType == dataTable)
			{
				sEntityName = "Expense Type";
			}
			else
				if ( Program.TimeExpenseData.ExpenseAccount == dataTable)
				{
					sEntityName = "Expense Account";

				}
				else
					if( Program.TimeExpenseData.PaymentMethod == dataTable)
					{
						sEntityName = "Payment Method";
					}
					else
					{
						sEntityName = dataTable.TableName;

					}


			return sEntityName;
		}
	
	}
}
