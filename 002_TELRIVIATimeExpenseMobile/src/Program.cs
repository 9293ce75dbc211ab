/*
 * Starts the application and holds its shared state: one XML-backed data set, the cursor manager
 * and a registry of open forms. Main shows the start-up form disabled, loads the data, then
 * enables it and runs the message loop. On hibernation, registered forms other than the start-up
 * form are closed and the data is written out and dropped; the TimeExpenseData property reloads it
 * on the next access. The dialog helpers show the default cursor while a box is up and restore the
 * previous cursor afterwards. The combo helpers add marker rows with value 0 for "(None)" and -1
 * for "(New)".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TELRIVIA.TimeExpense.Mobile.Data;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using Microsoft.WindowsCE.Forms;

namespace TELRIVIA.TimeExpense.Mobile
{
	static class Program
	{
        /// <summary>
        /// This message and this mode are sent together by SetNumbersMode to the control that has
        /// focus.
        /// </summary>
        private const UInt32 EM_SETINPUTMODE = 0x00DE;
        private const UInt32 EIM_NUMBERS = 0x0002;

		#region Private fields
		/// <summary>
		/// Null before the first load and again after UnloadData; the TimeExpenseData property
		/// reloads it when it is null.
		/// </summary>
		private static TimeExpenseData _dsTimeExpenseData = null;

		private static FormManager _formManager = new FormManager();
		private static CursorManager _cursorManager = CursorManager.GetInstance();

		private static SimpleEntityManager _simpleEntityManager = new SimpleEntityManager();
		#endregion

		#region WindowsCE dll imports
		[DllImport("coredll.dll")]
		static extern int SendMessage(int hWnd, uint wMsg,
			UInt32 wParam, UInt32 lParam);

		[DllImport("coredll.dll")]
		static extern int GetFocus();

		[DllImport("coredll.dll", CharSet = CharSet.Unicode)]
		static extern bool SHGetSpecialFolderPath(int hwndOwner,string lpszPath,CSIDL nFolder, bool fCreate);

		#endregion

		#region Application entrance
		[MTAThread]
		static void Main()
		{
			MobileDevice.Hibernate += new System.EventHandler(Hibernate);
            FormStartUp frmStartUp = FormStartUp.GetInstance();
            // The form stays disabled while LoadData may be showing its own dialogs, so it can't
            // be used before any data exists.
            frmStartUp.Enabled = false;
            frmStartUp.Show();
			// On false the application exits before the message loop ever starts.
			if (!LoadData())
			{
				Application.Exit();
				return;
			}
            frmStartUp.Enabled = true;
			Application.Run(frmStartUp);
		}
		#endregion

		#region "Global" properties
		public static TimeExpenseData TimeExpenseData
		{
			get
			{
				if (_dsTimeExpenseData == null)
				{
					// The result is not checked here; on the paths shown, LoadData leaves a new
					// data set in the field even when the load fails or is cancelled.
					LoadData();
				}
				return _dsTimeExpenseData;
			}
		}

		public static Settings Settings
		{
			get
			{
				return Settings.GetInstance();

			}
		}

		public static CursorManager CursorManager
		{
			get
			{
				return _cursorManager;
			}
		}
		public static SimpleEntityManager SimpleEntityManager
		{
			get
			{
				return _simpleEntityManager;
			}
		}
		#endregion

		#region Load, save, unload data
		public static void SaveData()
		{
			try
			{
				_dsTimeExpenseData.WriteXml(Settings.DataFilePath);
			}
			catch (Exception ex)
			{
				string sMsg = "An unexpected error occured saving data: "+ex.Message;
				DisplayErrorDialog(sMsg);
				// Cancel leads to End, which attempts the write again through UnloadData and then
				// exits.
				DialogResult result = DisplayOkCancelDialog("Continue?","Do you wish to continue?");
				if (result != DialogResult.OK)
				{
					End();
				}
			}
		}

		/// <summary>
		/// Returns true when the file was read or when no file exists, which leaves an empty data
		/// set. Returns false when the user declines to go on.
		/// </summary>
		public static bool LoadData()
		{
			CursorManager.SetCursorToWait();
			try
			{
				try
				{
					// The previous data set is disposed before it is replaced, so reloading after
					// a failed load doesn't keep two alive.
					if (_dsTimeExpenseData!=null) _dsTimeExpenseData.Dispose();
					_dsTimeExpenseData = new TimeExpenseData();
					// For example, if the location is StorageCard and the "\Storage Card" folder
					// is missing, the user is asked. OK switches the setting to ApplicationData
					// and saves it before the file path is read below.
					if (Settings.DataFileLocation == DataFileLocation.StorageCard && !Directory.Exists(Program.StorageCardPath))
					{
						string sMsg = "Application is configured to store data on storage card but none is present.\n";
						if (File.Exists(ApplicationDataFolderPath+"\\"+Settings.DataFileName))
						{
							sMsg+="A file was located in: \n"+Program.ApplicationDataFolderPath+"\nWould you like to continue with this file?";
						}
						else
						{
							sMsg+="Would you like to continue with a new file?";
						}
						DialogResult result = DisplayOkCancelDialog("TELRIVIA Time Expense", sMsg);
						if (result == DialogResult.OK)
						{
							Settings.DataFileLocation = DataFileLocation.ApplicationData;
							Settings.Save();
						}
						else
						{
							Application.Exit();
							return false;
						}
					}
					// A missing file is not an error; the new empty data set stands and the method
					// returns true.
					if (File.Exists(Settings.DataFilePath))
					{
						_dsTimeExpenseData.ReadXml(Settings.DataFilePath);
					}
					return true;
				}
				catch (Exception ex)
				{
					DisplayErrorDialog("Error loading data: "+ex.Message);
					// What was read before the failure is dropped, so the data set is blank, with its
					// constraints on.
					_dsTimeExpenseData.Dispose();
					_dsTimeExpenseData = new TimeExpenseData();
					// Returns true only on OK, which keeps the blank data set; Cancel ends the
					// application without writing it over the file.
					DialogResult result = DisplayOkCancelDialog("Continue?","Continue with a blank database?");
					if (result == DialogResult.Cancel)
					{
						Application.Exit();
					}
					return result == DialogResult.OK;
				}
			}
			finally
			{
				// This runs on every return path, including the early false and the catch block,
				// so the wait cursor never stays set.
				CursorManager.RevertCursor();
			}
		}

        public static int SetNumbersMode()
        {
            int focus = GetFocus();
            return SendMessage(focus, EM_SETINPUTMODE, 0, EIM_NUMBERS);
        }

		public static string GetSpecialFolderPath(CSIDL csidl)
		{
			// A buffer of 255 spaces is handed to the native call, which writes the path into it.
			// The path is then cut at its first null character; if there is none, the padded
			// string comes back as it is.
			string sPath = "".PadLeft(255,' ');
			SHGetSpecialFolderPath(0,sPath,csidl,false);
			if (sPath.IndexOf('\0') > -1)
			{
				sPath = sPath.Substring(0,sPath.IndexOf('\0'));
			}
			return sPath;

		}
		public static string ApplicationDataFolderPath
		{
			get
			{
				return GetSpecialFolderPath(CSIDL.CSIDL_APPDATA);
			}

		}

		public static string StorageCardPath
		{
			get
			{
				return "\\Storage Card";
			}

		}

		#endregion

		#region Dialog handling, helper methods

		public static void DisplayErrorDialog(string sErrorMessage)
		{
			// The default cursor is shown during the message box so it doesn't appear under a wait
			// cursor; the finally block restores whatever was set before.
			CursorManager.SetCursorToDefault();
			try
			{
				MessageBox.Show(sErrorMessage, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
			}
			finally
			{
				CursorManager.RevertCursor();
			}
		}

		public static void DisplayUnexpectedErrorDialog()
		{
			DisplayErrorDialog("An unexpected error occured");
		}
		public static void DisplayWarningDialog(string sWarningMessage)
		{
			CursorManager.SetCursorToDefault();
			try
			{
				MessageBox.Show(sWarningMessage, "Warning", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
			finally
			{
				CursorManager.RevertCursor();
			}
		}
		public static DialogResult DisplayOkCancelDialog(string sQueryTitle, string sQuery)
		{
			CursorManager.SetCursorToDefault();
			try
			{
				// Returns whichever button was pressed; the finally block still restores the
				// cursor after the result is taken.
				return MessageBox.Show(sQuery, 
					sQueryTitle, 
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question, 
					MessageBoxDefaultButton.Button1);
			}
			finally
			{
				CursorManager.RevertCursor();
			}
		}

		public static string PromptForText(string sTitle, string sInstructions)
		{
			return PromptForText(sTitle, sInstructions, null);
		}
		public static string PromptForText(string sTitle, string sInstructions, string sEditText)
		{
			// The input form is a shared instance, so the title, instructions and text are set
			// again on every call. A null edit text becomes an empty box.
			FormInput frmInput = FormInput.GetInstance();
			frmInput.Title = sTitle;
			frmInput.Instructions = sInstructions;
			frmInput.InputText = (sEditText == null ? "" : sEditText);
			CursorManager.SetCursorToDefault();
			DialogResult dialogResult;
			try
			{
				 dialogResult=frmInput.ShowDialog();
			}
			finally
			{
				CursorManager.RevertCursor();
			}
			// Cancel gives null, so callers can tell it apart from an empty string that was
			// submitted.
			if (dialogResult == DialogResult.Cancel)
			{
				return null; // user cancelled
			}
			
			return frmInput.InputText; // submitted
		}
		public static int? PromptForAndSaveNewJob(int iClientId)
		{
			int? iJobId = null;
			// Loops while SaveNewJob returns no id, asking for the name again each time; only a
			// cancelled prompt leaves the loop with null.
			while (!iJobId.HasValue)
			{
				// cancel out of new job
				string sJobName = PromptForText("New Job", "Enter name for new job");
				if (sJobName == null)
				{
					return null;
				}
				iJobId = TimeExpenseData.SaveNewJob(iClientId, sJobName);
			}
			return iJobId;
		}
		#endregion
		
		public static void RegisterActiveForm(Form frmActive)
		{
			_formManager.RegisterActiveForm(frmActive);
		}
		public static void UnRegisterActiveForm(Form frmActive)
		{
			_formManager.UnRegisterActiveForm(frmActive);
		}
		// populate client combo box
		public static void PopulateClientCombo(ComboBox cboClient)
		{
			PopulateClientCombo(cboClient,null);
		}
		public static void PopulateClientCombo(ComboBox cboClient,int? iValueToSelect)
		{
            PopulateCombo(cboClient, TimeExpenseData.Client,"ClientName","ClientId",false,true,iValueToSelect);
			// With nothing to select, value -1 picks the "(New)" row that PopulateCombo adds at
			// the end.
			if (iValueToSelect == null)
			{
				cboClient.SelectedValue = -1;
			}
		}
		public static void PopulateCombo(ComboBox comboBox, DataTable dataTable,string sDisplayMember, string sValueMember,bool bIncludeItemForNone,bool bIncludeItemForNew)
		{
			PopulateCombo(comboBox,dataTable,sDisplayMember,sValueMember,bIncludeItemForNone,bIncludeItemForNew,null);
		}
		// populate a combo box with data from a table
		public static void PopulateCombo(ComboBox comboBox, DataTable dataTable,string sDisplayMember, string sValueMember,bool bIncludeItemForNone,bool bIncludeItemForNew,int? iValueToSelect)
		{
            // Let's exclude previously deleted values (but include the value of this particular deleted item if iValueToSelect is set,
            // since that was an explicit way of selecting it to be present)
			DataView dv = new DataView(dataTable);
			// For example, with value member "ClientId" and 7 to select, the filter becomes
			// "deleted=false or ClientId=7", so a deleted row that is explicitly selected still
			// shows. The table needs a "deleted" column.
			string sFilter = "deleted=false";
			if (iValueToSelect!=null)
			{
				sFilter+=" or "+sValueMember+"="+iValueToSelect.ToString();
			}
			dv.RowFilter = sFilter;
			// The marker rows go into this copy, so the data set's own table never gains them.
			DataTable dtTemp = dv.ToTable();
			if (bIncludeItemForNone)
			{
				// "(None)" goes first with value 0, and "(New)" goes last with value -1; callers
				// tell them apart from real ids by these values.
				DataRow drNone = dtTemp.NewRow();
				drNone[sValueMember]=0;
				drNone[sDisplayMember]="(None)";
				dtTemp.Rows.InsertAt(drNone, 0);
			}
			if (bIncludeItemForNew)
			{
				DataRow drNone = dtTemp.NewRow();
				drNone[sValueMember]=-1;
				drNone[sDisplayMember]="(New)";
				dtTemp.Rows.Add(drNone);
			}
			comboBox.DataSource = dtTemp;
			comboBox.DisplayMember = sDisplayMember;    
			comboBox.ValueMember = sValueMember;
			// The selection is made only after DataSource and ValueMember are set, because
			// SelectedValue is looked up through the value member.
			if (iValueToSelect != null)
			{
				comboBox.SelectedValue = iValueToSelect;
			}
		}
		public static void PopulateJobCombo(ComboBox cboJob, int? iClientId, bool bIncludeItemForNone, bool bIncludeItemForNew)
		{
			PopulateJobCombo(cboJob, iClientId,bIncludeItemForNone,bIncludeItemForNew,null);
		}
		public static void PopulateJobCombo(ComboBox cboJob, int? iClientId, bool bIncludeItemForNone, bool bIncludeItemForNew,int? iValueToSelect)
		{
			DataTable dtJobs;
			if (iClientId == null)
			{
				// Clone copies the schema but no rows, so with no client the combo shows only the
				// marker rows that are requested.
				dtJobs = TimeExpenseData.Job.Clone();
			}
			else
			{
				dtJobs = TimeExpenseData.Job.FindByClientId((int)iClientId,iValueToSelect);
			}
			if (bIncludeItemForNone)
			{
				DataRow drNone = dtJobs.NewRow();
				drNone["JobId"]=0;
				drNone["JobName"]="(None)";
				dtJobs.Rows.InsertAt(drNone, 0);
			}
			if (bIncludeItemForNew)
			{
				DataRow drNone = dtJobs.NewRow();
				drNone["JobId"]=-1;
				drNone["JobName"]="(New)";
				dtJobs.Rows.Add(drNone);
			}
			cboJob.DataSource = dtJobs;
			cboJob.ValueMember = "JobId";
			cboJob.DisplayMember = "JobName";
			if (iValueToSelect != null)
			{
				cboJob.SelectedValue = iValueToSelect;
			}
		}
		public static DataRow GetSelectedDataRowFromGrid(DataGrid dataGrid)
		{
			// Takes the current row of the grid's binding manager; the cast needs the grid to be
			// bound to rows that come as DataRowView, such as a DataTable or DataView.
			BindingManagerBase bindingManager = dataGrid.BindingContext[dataGrid.DataSource];
			return ((DataRowView)bindingManager.Current).Row;
		}

		#region Hibernate, end current data session methods

		public static void Hibernate(object sender, System.EventArgs e)
		{
			// Forms are closed before the data is written and dropped.
			_formManager.Hibernate();
			UnloadData();
		}
		public static void UnloadData()
		{
			try
			{
				// Skipping a null field makes repeated calls, such as Hibernate followed by End,
				// harmless.
				if (_dsTimeExpenseData!=null)
				{
					// The data set is written before it is disposed, and the field is then cleared
					// so the next TimeExpenseData access reloads from the file.
					_dsTimeExpenseData.WriteXml(Settings.DataFilePath);
					_dsTimeExpenseData.Dispose();
					_dsTimeExpenseData = null;
				}
			}
			catch
			{
				// If writing fails, the field keeps the undisposed data set.
				Program.DisplayErrorDialog("An error occured unloading data");
			}
		}
		public static void End()
		{
			// Application.Exit is in the finally block, so the application exits whatever happens
			// while unloading.
			try
			{
				try
				{
					UnloadData();
				}
				catch
				{
				}
			}
			finally
			{
				Application.Exit();
			}
		}


		#endregion
		#region FormManager helper class
		// helper class to manage information about currently
		// active foreground forms, both to be able to close them
		// when hibernating and prevent proliferation of objects
		private class FormManager
		{
			/// <summary>
			/// Each form appears at most once, because RegisterActiveForm checks before adding.
			/// </summary>
			private List<Form> _lActiveForms = new List<Form>();
			public void RegisterActiveForm(Form frmActive)
			{
				if (!_lActiveForms.Contains(frmActive))
				{
					_lActiveForms.Add(frmActive);
				}
			}
			public void UnRegisterActiveForm(Form frmActive)
			{
				// trying to close a form which somehow wasnt regsitered?
				// don't necc throw an error since
				// we're just needing to tidy up
				
				_lActiveForms.Remove(frmActive);
			}
			public void CloseAllForms()
			{
				Form[] frmClose = _lActiveForms.ToArray();
				foreach (Form frm in _lActiveForms)
				{
					frm.Close();
				}
			}
			public void Hibernate()
			{
				try
				{
					// Closing a form may lead to UnRegisterActiveForm removing it from the list,
					// so the loop goes over a copy.
					Form[] frmClose = _lActiveForms.ToArray();
					foreach (Form frm in frmClose)
					{
						// FormStartUp is the form that Main passes to Application.Run, so it stays
						// open through hibernation.
						if (!(frm is FormStartUp))
						{
							frm.Close();
						}
					}
				}
				catch
				{
					// just continue unharmed... user has pressed suspend so 
					// no point in bugging 'em 
				}
			}


		}
		#endregion

	}
}
