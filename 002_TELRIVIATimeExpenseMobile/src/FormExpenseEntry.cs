/*
 * A single reused dialog that edits one expense record, keeping amounts as whole cents split
 * across dollar and cent text boxes. ClearForNewEntry prepares it for a new entry on a given day,
 * and LoadData fills it from an existing row. Done then runs UpdateData, which validates the
 * amounts and turns any "+Add new" choice (value -1) into a newly saved lookup entity. It then
 * writes the controls into the row and saves the data set. A FormStateManager is switched to
 * LoadingData or SavingData around that work, and most handlers return early unless the state is
 * Ready, so combo repopulation done by the form itself doesn't re-run them. Dispose clears the
 * static instance so that GetInstance builds a fresh form afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TELRIVIA.TimeExpense.Mobile
{
	public class FormExpenseEntry : FormBase
	{
		
		/// <summary>
		/// Created eagerly when the class is first used, and rebuilt by GetInstance only after
		/// Dispose has set it to null.
		/// </summary>
		private static FormExpenseEntry _frmExpenseEntryInstance = new FormExpenseEntry();
			
		#region " Private/protected member variables "
		
		/// <summary>
		/// The row being edited. It is null after ClearForNewEntry, which makes Revert do nothing.
		/// </summary>
		private TELRIVIA.TimeExpense.Mobile.Data.TimeExpenseData.ExpenseRow _expenseRow;
		/// <summary>
		/// The day a new record is dated with, already stripped to midnight. UpdateData reads it
		/// only when _bNewRecord is true.
		/// </summary>
		private System.DateTime _dtNewRecordDay;
		/// <summary>
		/// Tracks Loading, Saving and Ready states. Every SetState here is paired with RevertState
		/// in a finally block.
		/// </summary>
		private FormStateManager _formStateManager = new FormStateManager();
		/// <summary>
		/// Set true by ClearForNewEntry and false by LoadData(row). UpdateData uses it to choose
		/// between creating a new row and editing _expenseRow.
		/// </summary>
		private bool _bNewRecord;
		#endregion
		
		#region " Windows Form Designer generated code "
		
		/// <summary>
		/// Private, so instances come only from the static field and GetInstance.
		/// </summary>
		private FormExpenseEntry() : base()
		{
			
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			
			//Add any initialization after the InitializeComponent() call
			
		}
		
		#endregion
		
		#region " Public member variables or properties "
		
		public bool NewRecord
		{
			get
			{
				return _bNewRecord;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Returns the shared form, recreating it if it was disposed, and re-enables it on every
		/// call.
		/// </summary>
		public static FormExpenseEntry GetInstance()
		{
			
			if (_frmExpenseEntryInstance == null)
			{
				_frmExpenseEntryInstance = new FormExpenseEntry();
			}
			_frmExpenseEntryInstance.Enabled = true;
			return _frmExpenseEntryInstance;
			
		}
		
		#region " Private/protected functions "
		
		/// <summary>
		/// Sets DialogResult to OK only when UpdateData reports success. Validation failures and
		/// cancelled prompts leave the dialog open with its entries intact, and any exception shows
		/// the generic error dialog instead.
		/// </summary>
		private void menuItemDone_Click(System.Object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				//' Done
				Program.CursorManager.SetCursorToWait();
				bool bSaveSuccessful = UpdateData();
				if (bSaveSuccessful)
				{
					this.DialogResult = DialogResult.OK;
				}
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
			finally
			{
				Program.CursorManager.RevertCursor();
			}
		}
		
		/// <summary>
		/// Returns false, having saved nothing, when an amount is not numeric or a prompt for a new
		/// entity yields no id. Otherwise it writes every control into the row and saves. The order
		/// matters: client before job, because a new job needs the client id resolved here.
		/// </summary>
		private bool UpdateData()
		{
			
			// While the state is SavingData, the client-change handler returns early, so
			// repopulating cboClient below does not refilter or reset the job combo.
			_formStateManager.SetState(FormState.SavingData);
			try
			{
				//' Save the entry
		
				string sErrorDetails = "Total and Billable must be numeric";
				
				// Each box is trimmed in place, so the trimmed text stays visible. The first
				// non-numeric box gets focus and stops the save before anything is prompted or
				// written.
				TextBox[] aTxtBoxes = new TextBox[]{txtTotalDollars, txtTotalCents, txtBillableDollars, txtBillableCents};
				foreach (TextBox txtBox in aTxtBoxes)
				{
					txtBox.Text = txtBox.Text.Trim();
					if(!StringManipulation.IsNumeric(txtBox.Text))
					{
						Program.DisplayWarningDialog(sErrorDetails);
						txtBox.Focus();
						return false;
					}
				}
				
				//' Client ID can be -1 if +Add new was selected
				int? iClientId = ((int)cboClient.SelectedValue);
				if (iClientId == -1)
				{
					// A null id means nothing was saved, so the whole save stops and the form
					// stays open. The finally block still reverts the state.
					int? iNewClientId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.Client);
					if (!iNewClientId.HasValue )
					{
						return false;
					}
					iClientId = iNewClientId.Value;
					
					// ' Repopulate the combo and set the newly selected client
					Program.PopulateClientCombo(cboClient, iClientId);
				} 
				
				
				//' Job ID can be -1 if +Add new was selected
				int iJobId = cboJob.SelectedValue == null ? 0 : (int)cboJob.SelectedValue;
				// A job combo with no selection is stored as JobId 0 rather than rejected.
				if (iJobId == -1)
				{
					// Uses the client id resolved above, which may be one created a moment ago in
					// this same save.
					int? iNewJobId = Program.PromptForAndSaveNewJob(iClientId.Value);
					if (!iNewJobId.HasValue )
					{
						return false;
					}
					iJobId = iNewJobId.Value;
					
					// ' Repopulate the combo and set the newly selected job
					Program.PopulateJobCombo(cboJob, iClientId, true, true, iJobId);
				}
				
				
				//' ExpenseType ID can be -1 if +Add new was selected
				int? iExpenseTypeId = ((int)cboExpenseType.SelectedValue);
				if (iExpenseTypeId == -1)
				{
					// Same pattern as the client: prompt, stop on null, then repopulate the combo
					// with the new id preselected.
					iExpenseTypeId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.ExpenseType);
					if (! iExpenseTypeId.HasValue )
					{
						return false;
					}
					
					// ' Repopulate the combo and set the newly selected ExpenseType
					Program.PopulateCombo(cboExpenseType, Program.TimeExpenseData.ExpenseType, "ExpenseTypeName", "ExpenseTypeId", true, true, iExpenseTypeId.Value);
				}
				
				
				//' ExpenseAccount ID can be -1 if +Add new was selected
				int? iExpenseAccountId = ((int)cboExpenseAccount.SelectedValue);
				if (iExpenseAccountId == -1)
				{
					iExpenseAccountId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.ExpenseAccount);
					if (! iExpenseAccountId.HasValue )
					{
						return false;
					}
					
					// ' Repopulate the combo and set the newly selected ExpenseAccount
					Program.PopulateCombo(cboExpenseAccount, Program.TimeExpenseData.ExpenseAccount, "ExpenseAccountName", "ExpenseAccountId", true, true, iExpenseAccountId.Value);
				}
				
				
				//' Vendor ID can be -1 if +Add new was selected
				int? iVendorId = ((int)cboVendor.SelectedValue);
				if (iVendorId == -1)
				{
					iVendorId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.Vendor);
					if (! iVendorId.HasValue )
					{
						return false;
					}
					
					// ' Repopulate the combo and set the newly selected Vendor
					Program.PopulateCombo(cboVendor, Program.TimeExpenseData.Vendor, "VendorName", "VendorId", true, true, iVendorId);
				}
				
				
				//' PaymentMethod ID can be -1 if +Add new was selected
				int? iPaymentMethodId = ((int)cboPaymentMethod.SelectedValue);
				if (iPaymentMethodId == -1)
				{
					iPaymentMethodId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.PaymentMethod);
					if (! iPaymentMethodId.HasValue )
					{
						return false;
					}
					
					// ' Repopulate the combo and set the newly selected PaymentMethod
					Program.PopulateCombo(cboPaymentMethod, Program.TimeExpenseData.PaymentMethod, "PaymentMethodName", "PaymentMethodId", true, true, iPaymentMethodId);
				}
				
				
				
				// At this point, lets get the dollars and cents entries for Total and Billable (if these fail for some reason things would be really bad anyway!)
				int iTotalDollars = txtTotalDollars.Text.Trim().Length == 0 ? 0 : Int32.Parse(txtTotalDollars.Text);
				// An empty box counts as 0, and the parsed text is the trimmed text from the
				// validation loop above.
				int iTotalCents  = txtTotalCents.Text.Trim().Length == 0 ? 0 : Int32.Parse(txtTotalCents.Text);
				int iBillableDollars  = txtBillableDollars.Text.Trim().Length == 0 ? 0 : Int32.Parse(txtBillableDollars.Text);
				int iBillableCents  = txtBillableCents.Text.Trim().Length == 0 ? 0 : Int32.Parse(txtBillableCents.Text);
		
		
				//' Have everything we need... Insert/Update the data
				TELRIVIA.TimeExpense.Mobile.Data.TimeExpenseData.ExpenseRow rowExpense = null;
				// A new row is only created here. It joins the Expense table after EndEdit, inside
				// the save block below.
				if(NewRecord)
				{
					rowExpense = Program.TimeExpenseData.Expense.NewExpenseRow();
				} else
				{
					rowExpense = _expenseRow;
				}
				
				
				
				// BeginEdit and EndEdit wrap all the field assignments as one edit of the row.
				rowExpense.BeginEdit();
				if(_bNewRecord)
				{
					// Only new records get a date; an edited row keeps the date it was loaded
					// with.
					rowExpense.Date = _dtNewRecordDay.Date;
				}
				rowExpense.ClientId = iClientId.Value;
				rowExpense.JobId = iJobId;
				rowExpense.ExpenseTypeId = iExpenseTypeId.Value;
				rowExpense.ExpenseAccountId = iExpenseAccountId.Value;
				// Amounts are stored as whole cents. For example, Total dollars "12" and cents "5"
				// give 12 * 100 + 5 = 1205.
				rowExpense.Total = iTotalDollars * 100 + iTotalCents;
				rowExpense.Billable = iBillableDollars * 100 + iBillableCents;
				rowExpense.VendorId = iVendorId.Value;
				rowExpense.PaymentMethodId = iPaymentMethodId.Value;
				rowExpense.HaveReceipt = chkHaveReceipt.Checked;
				rowExpense.Notes = txtNotes.Text;
				rowExpense.EndEdit();
				
				// Nested inside Done's own wait cursor. The finally block below reverts just this
				// one, before the outer revert in Done.
				Program.CursorManager.SetCursorToWait();
				try
				{
					if(NewRecord)
					{
						// Only new rows are added. An edited row already belongs to the table, and
						// adding it again would be a duplicate add.
						Program.TimeExpenseData.Expense.AddExpenseRow(rowExpense);
					}
					// Persists the whole shared data set, not just this row.
					Program.SaveData();
				}
				finally
				{
					Program.CursorManager.RevertCursor();
				}
			}
			finally
			{
				
				// Runs on every exit, including the early returns for bad input or a cancelled
				// prompt, so the form returns to its prior state.
				_formStateManager.RevertState();
		
			}
			
			// Signal success
			return true;
			
		}
		
		/// <summary>
		/// Ignored while loading or saving. Otherwise it closes the dialog without touching any
		/// row.
		/// </summary>
		private void menuItemCancel_Click(System.Object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			
			// Cancel
			this.DialogResult = DialogResult.Cancel;
		}
		
		/// <summary>
		/// Looks the row up by id, then delegates to the row overload. If no row matches, the
		/// overload's catch shows its load error dialog.
		/// </summary>
		public void LoadData(int iExpenseId)
		{
			Program.CursorManager.SetCursorToWait();
			_formStateManager.SetState(FormState.LoadingData);
			try
			{
				TELRIVIA.TimeExpense.Mobile.Data.TimeExpenseData.ExpenseRow rowExpense = Program.TimeExpenseData.Expense.FindByExpenseId(iExpenseId);
				LoadData(rowExpense);
			}
			finally
			{
				_formStateManager.RevertState();
				Program.CursorManager.RevertCursor();
			}
		}
		
		/// <summary>
		/// Binds the form to an existing row and copies each field into its control. It also
		/// enables Revert and titles the window with the row's date.
		/// </summary>
		public void LoadData(TELRIVIA.TimeExpense.Mobile.Data.TimeExpenseData.ExpenseRow expenseRow)
		{
			Program.CursorManager.SetCursorToWait();
			try
			{
				_formStateManager.SetState(FormState.LoadingData);
				_expenseRow = expenseRow;
				_bNewRecord = false;
				
				// The client combo is filled first, but its change handler does nothing in the
				// LoadingData state. So the job combo is filled explicitly next, filtered by the
				// row's client and preselecting its job.
				Program.PopulateClientCombo(cboClient, expenseRow.ClientId);
				Program.PopulateJobCombo(cboJob, expenseRow.ClientId, true, true, expenseRow.JobId);
				Program.PopulateCombo(cboExpenseType, Program.TimeExpenseData.ExpenseType, "ExpenseTypeName", "ExpenseTypeId", true, true, expenseRow.ExpenseTypeId);
				Program.PopulateCombo(cboExpenseAccount, Program.TimeExpenseData.ExpenseAccount, "ExpenseAccountName", "ExpenseAccountId", true, true, expenseRow.ExpenseAccountId);
				
				// Deal with the Total and Billable
				int iValue = expenseRow.Total;
				// Splits whole cents back into two boxes. For example, 1205 gives cents 5, shown
				// as "05", and dollars (1205 - 5) / 100 = 12.
				int iCents = iValue % 100;
				int iDollars = (iValue - iCents) / 100;
				txtTotalDollars.Text = iDollars.ToString();
				txtTotalCents.Text = iCents.ToString("00");
				
				iValue = expenseRow.Billable;
				iCents = iValue % 100;
				iDollars = (iValue - iCents) / 100;
				txtBillableDollars.Text = iDollars.ToString();
				txtBillableCents.Text = iCents.ToString("00");
				
				Program.PopulateCombo(cboVendor, Program.TimeExpenseData.Vendor, "VendorName", "VendorId", true, true, expenseRow.VendorId);
				Program.PopulateCombo(cboPaymentMethod, Program.TimeExpenseData.PaymentMethod, "PaymentMethodName", "PaymentMethodId", true, true, expenseRow.PaymentMethodId);
				
				chkHaveReceipt.Checked = expenseRow.HaveReceipt;
				
				txtNotes.Text = expenseRow.Notes;
				
				// Revert only makes sense when there is a stored row to reload from.
				menuItemRevert.Enabled = true;
				
				txtNotes.Text = expenseRow.Notes;
				
				// Uses the row's own date in the format chosen in the settings.
				this.Text = "Expense - " + _expenseRow.Date.ToString(Program.Settings.DateFormat);
			}
			catch
			{
				// Any failure while filling the controls shows one generic message, and the
				// finally block still restores the state and cursor.
				Program.DisplayErrorDialog("An error occured loading data");
			}
			finally
			{
				_formStateManager.RevertState();
				Program.CursorManager.RevertCursor();
			}
		}
		
		/// <summary>
		/// Resets every control for a new expense on dtDay. Combos are filled without a
		/// preselection, and the job combo lists all jobs because no client is given.
		/// </summary>
		public void ClearForNewEntry(DateTime dtDay)
		{
			Program.CursorManager.SetCursorToWait();
			_formStateManager.SetState(FormState.LoadingData);
			try
			{
				Program.PopulateClientCombo(cboClient);
				Program.PopulateJobCombo(cboJob, null, true, true);
				Program.PopulateCombo(cboExpenseType, Program.TimeExpenseData.ExpenseType, "ExpenseTypeName", "ExpenseTypeId", true, true);
				Program.PopulateCombo(cboExpenseAccount, Program.TimeExpenseData.ExpenseAccount, "ExpenseAccountName", "ExpenseAccountId", true, true);
				txtTotalDollars.Text = "";
				txtTotalCents.Text = "";
				txtBillableDollars.Text = "";
				txtBillableCents.Text = "";
				Program.PopulateCombo(cboVendor, Program.TimeExpenseData.Vendor, "VendorName", "VendorId", true, true);
				Program.PopulateCombo(cboPaymentMethod, Program.TimeExpenseData.PaymentMethod, "PaymentMethodName", "PaymentMethodId", true, true);
				chkHaveReceipt.Checked = false;
				txtNotes.Text = "";
				menuItemRevert.Enabled = false;
				// Clearing the row reference makes Revert a no-op until LoadData is called again.
				_expenseRow = null;
				
				// Only the date part is kept, so a time of day in dtDay never reaches the saved
				// record.
				_dtNewRecordDay = dtDay.Date;
				this.Text = "New Expense - " + _dtNewRecordDay.ToString(Program.Settings.DateFormat);
				
				// Set last, once all controls are reset, so UpdateData will create a new row.
				_bNewRecord = true;
			}
			finally
			{
				_formStateManager.RevertState();
				Program.CursorManager.RevertCursor();
			}
		}
		
		/// <summary>
		/// Adds a client straight from the menu and selects it. The expense itself is not saved
		/// until Done.
		/// </summary>
		private void menuItemNewClient_Click(object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				int? iNewClientId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.Client);
				if (!iNewClientId.HasValue )
				{
					return;
				}
				// Repopulate the combo and set the newly selected client
				Program.PopulateClientCombo(cboClient, iNewClientId);
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
			
		}
		
		/// <summary>
		/// Adds a job for the selected client. If "+Add new" is the current client, it first
		/// prompts for the client, using a custom title and message.
		/// </summary>
		private void menuItemNewJob_Click(object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				// If there isn't a client selected then prompt to add them
				int? iClientId = ((int)cboClient.SelectedValue);
				if (iClientId == -1)
				{
					iClientId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.Client, "New Client", "Enter name for new client that will be associated with this new job");
					if (!iClientId.HasValue )
					{
						return;
					}
					// Repopulate the combo and set the newly selected client
					Program.PopulateClientCombo(cboClient, iClientId);
				}
				
				int? iNewJobId = Program.PromptForAndSaveNewJob(iClientId.Value);
				if (!iNewJobId.HasValue)
				{
					return;
				}
				
				// Repopulate and show the new job
				Program.PopulateJobCombo(cboJob, (int)cboClient.SelectedValue, true, true);
				// The job combo is refilled for the client now selected in cboClient, and the new
				// job is then selected by value.
				cboJob.SelectedValue = iNewJobId;
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
			
		}
		
		/// <summary>
		/// Unlike UpdateData, this handler repopulates the combo without a preselection and then
		/// sets SelectedValue separately. The three handlers below follow the same shape.
		/// </summary>
		private void menuItemNewExpenseType_Click(object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				int? iNewId = null;
				iNewId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.ExpenseType);
				if (!iNewId.HasValue )
				{
					return;
				}
				// Repopulate the combo and set the newly selected expense type
				Program.PopulateCombo(cboExpenseType, Program.TimeExpenseData.ExpenseType, "ExpenseTypeName", "ExpenseTypeId", true, true);
				cboExpenseType.SelectedValue = iNewId;
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
			
		}
		
		/// <summary>
		/// Same flow as the expense type handler, applied to the expense account combo.
		/// </summary>
		private void menuItemNewExpenseAccount_Click(object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				int? iNewId = null;
				iNewId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.ExpenseAccount);
				if (!iNewId.HasValue )
				{
					return;
				}
				// Repopulate the combo and set the newly selected expense account
				Program.PopulateCombo(cboExpenseAccount, Program.TimeExpenseData.ExpenseAccount, "ExpenseAccountName", "ExpenseAccountId", true, true);
				cboExpenseAccount.SelectedValue = iNewId;
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
			
		}
		
		/// <summary>
		/// Same flow, applied to the vendor combo.
		/// </summary>
		private void menuItemNewVendor_Click(object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				int? iNewId = null;
				iNewId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.Vendor);
				if (!iNewId.HasValue )
				{
					return;
				}
				// Repopulate the combo and set the newly selected vendor
				Program.PopulateCombo(cboVendor, Program.TimeExpenseData.Vendor, "VendorName", "VendorId", true, true);
				cboVendor.SelectedValue = iNewId;
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
			
		}
		
		/// <summary>
		/// Same flow, applied to the payment method combo.
		/// </summary>
		private void menuItemNewPaymentMethod_Click(object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				int? iNewId = null;
				iNewId = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.PaymentMethod);
				if (!iNewId.HasValue )
				{
					return;
				}
				// Repopulate the combo and set the newly selected payment method
				Program.PopulateCombo(cboPaymentMethod, Program.TimeExpenseData.PaymentMethod, "PaymentMethodName", "PaymentMethodId", true, true);
				cboPaymentMethod.SelectedValue = iNewId;
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
			
		}
		
		/// <summary>
		/// Discards edits made in the controls by reloading them from the stored row. UpdateData is
		/// the only place that changes the row.
		/// </summary>
		private void menuItemRevert_Click(object sender, System.EventArgs e)
		{
			
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				if (_expenseRow != null)
				{
					LoadData(_expenseRow);
				}
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}
		
		private void menuItemMenu_Click(object sender, System.EventArgs e)
		{
			
		}
		
		/// <summary>
		/// Not guarded by state. Each amount box is focused in turn and Program.SetNumbersMode is
		/// called while it has focus, then focus moves to the client combo.
		/// </summary>
		private void FormExpenseEntry_Load(object sender, System.EventArgs e)
		{
			try
			{
				txtTotalDollars.Focus();
				Program.SetNumbersMode();
				 txtTotalCents.Focus();
				Program.SetNumbersMode();
				 txtBillableDollars.Focus();
				Program.SetNumbersMode();
				 txtBillableCents.Focus();
				Program.SetNumbersMode();
				
				 cboClient.Focus();
				
				// Pins the form to the top of the screen.
				this.Top = 0;
			} catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}
		
		/// <summary>
		/// Refilters the job combo whenever the client changes, but only in the Ready state. A
		/// value that is not numeric lists all jobs instead.
		/// </summary>
		private void cboClient_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (_formStateManager.CurrentState != FormState.Ready)
			{
				return;
			}
			try
			{
				if (cboClient.SelectedValue != null)
				{
					string sClientId = cboClient.SelectedValue.ToString();
			
					if (StringManipulation.IsNumeric(sClientId))
					{
						int iClientId = Int32.Parse(sClientId);
						
						//' Filter the job drop down based on client?
						Program.PopulateJobCombo(cboJob, iClientId, true, true);
					} else
					{
						// If no ClientId, then populate all jobs
						Program.PopulateJobCombo(cboJob, null, true, true);
					}
				}
			} catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}
		
		/// <summary>
		/// Scrolls the form back to its top-left whenever the client combo, the first field, gets
		/// focus.
		/// </summary>
		private void cboClient_GotFocus(object sender, System.EventArgs e)
		{
			try
			{
				this.AutoScrollPosition = new Point(0, 0);
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}
		#endregion
				

		
		/// <summary>
		/// Clearing the static field first means the next GetInstance call creates a new form
		/// instead of returning this disposed one.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_frmExpenseEntryInstance = null;
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region " Windows Form Designer generated code "
		
		private System.Windows.Forms.MainMenu MenuExpenseEntry;
		private System.Windows.Forms.MenuItem menuItemDone;
		private System.Windows.Forms.MenuItem menuItemMenu;
		private System.Windows.Forms.ComboBox cboClient;
		private System.Windows.Forms.Label lblClient;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cboJob;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cboExpenseType;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cboExpenseAccount;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtTotalDollars;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtBillableDollars;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cboVendor;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cboPaymentMethod;
		private System.Windows.Forms.CheckBox chkHaveReceipt;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtNotes;
		private System.Windows.Forms.MenuItem menuItemNewClient;
		private System.Windows.Forms.MenuItem menuItemNewJob;
		private System.Windows.Forms.MenuItem menuItemNewExpenseType;
		private System.Windows.Forms.MenuItem menuItemSeparator1;
		private System.Windows.Forms.MenuItem menuItemRevert;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private System.Windows.Forms.MenuItem menuItemNewExpenseAccount;
		private System.Windows.Forms.MenuItem menuItemNewVendor;
		private System.Windows.Forms.MenuItem menuItemNewPaymentMethod;
		/// <summary>
		/// InitializeComponent limits the two cents boxes to two characters, so cents typed as
		/// digits stay between 0 and 99.
		/// </summary>
		private System.Windows.Forms.TextBox txtTotalCents;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtBillableCents;
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.MenuExpenseEntry = new System.Windows.Forms.MainMenu();
			this.menuItemDone = new System.Windows.Forms.MenuItem();
			this.menuItemMenu = new System.Windows.Forms.MenuItem();
			this.menuItemNewClient = new System.Windows.Forms.MenuItem();
			this.menuItemNewJob = new System.Windows.Forms.MenuItem();
			this.menuItemNewExpenseType = new System.Windows.Forms.MenuItem();
			this.menuItemNewExpenseAccount = new System.Windows.Forms.MenuItem();
			this.menuItemNewVendor = new System.Windows.Forms.MenuItem();
			this.menuItemNewPaymentMethod = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuItemRevert = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.cboClient = new System.Windows.Forms.ComboBox();
			this.lblClient = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cboJob = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cboExpenseType = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cboExpenseAccount = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtTotalDollars = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtBillableDollars = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cboVendor = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.cboPaymentMethod = new System.Windows.Forms.ComboBox();
			this.chkHaveReceipt = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.txtNotes = new System.Windows.Forms.TextBox();
			this.txtTotalCents = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.txtBillableCents = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			//MenuExpenseEntry
			//
			this.MenuExpenseEntry.MenuItems.Add(this.menuItemDone);
			this.MenuExpenseEntry.MenuItems.Add(this.menuItemMenu);
			//
			//menuItemDone
			//
			this.menuItemDone.Text = "Done";
			this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
			//
			//menuItemMenu
			//
			this.menuItemMenu.MenuItems.Add(this.menuItemNewClient);
			this.menuItemMenu.MenuItems.Add(this.menuItemNewJob);
			this.menuItemMenu.MenuItems.Add(this.menuItemNewExpenseType);
			this.menuItemMenu.MenuItems.Add(this.menuItemNewExpenseAccount);
			this.menuItemMenu.MenuItems.Add(this.menuItemNewVendor);
			this.menuItemMenu.MenuItems.Add(this.menuItemNewPaymentMethod);
			this.menuItemMenu.MenuItems.Add(this.menuItemSeparator1);
			this.menuItemMenu.MenuItems.Add(this.menuItemRevert);
			this.menuItemMenu.MenuItems.Add(this.menuItemCancel);
			this.menuItemMenu.Text = "Menu";
			this.menuItemMenu.Click += new System.EventHandler(this.menuItemMenu_Click);
			//
			//menuItemNewClient
			//
			this.menuItemNewClient.Text = "Add New Client";
			this.menuItemNewClient.Click += new System.EventHandler(this.menuItemNewClient_Click);
			//
			//menuItemNewJob
			//
			this.menuItemNewJob.Text = "Add New Job";
			this.menuItemNewJob.Click += new System.EventHandler(this.menuItemNewJob_Click);
			//
			//menuItemNewExpenseType
			//
			this.menuItemNewExpenseType.Text = "Add New Expense Type";
			this.menuItemNewExpenseType.Click += new System.EventHandler(this.menuItemNewExpenseType_Click);
			//
			//menuItemNewExpenseAccount
			//
			this.menuItemNewExpenseAccount.Text = "Add New Expense Account";
			this.menuItemNewExpenseAccount.Click += new System.EventHandler(this.menuItemNewExpenseAccount_Click);
			//
			//menuItemNewVendor
			//
			this.menuItemNewVendor.Text = "Add New Vendor";
			this.menuItemNewVendor.Click += new System.EventHandler(this.menuItemNewVendor_Click);
			//
			//menuItemNewPaymentMethod
			//
			this.menuItemNewPaymentMethod.Text = "Add New Payment Method";
			this.menuItemNewPaymentMethod.Click += new System.EventHandler(this.menuItemNewPaymentMethod_Click);
			//
			//menuItemSeparator1
			//
			this.menuItemSeparator1.Text = "-";
			//
			//menuItemRevert
			//
			this.menuItemRevert.Text = "Revert";
			this.menuItemRevert.Click += new System.EventHandler(this.menuItemRevert_Click);
			//
			//menuItemCancel
			//
			this.menuItemCancel.Text = "Cancel";
			this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
			//
			//cboClient
			//
			this.cboClient.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top);
			this.cboClient.Location = new System.Drawing.Point(4, 29);
			this.cboClient.Name = "cboClient";
			this.cboClient.Size = new System.Drawing.Size(165, 22);
			this.cboClient.TabIndex = 0;
			this.cboClient.GotFocus += new System.EventHandler(this.cboClient_GotFocus);
			this.cboClient.SelectedValueChanged += new System.EventHandler(this.cboClient_SelectedValueChanged);
			//
			//lblClient
			//
			this.lblClient.Location = new System.Drawing.Point(4, 4);
			this.lblClient.Name = "lblClient";
			this.lblClient.Size = new System.Drawing.Size(166, 22);
			this.lblClient.Text = "Client:";
			//
			//label3
			//
			this.label3.Location = new System.Drawing.Point(4, 54);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 15);
			this.label3.Text = "Job:";
			//
			//cboJob
			//
			this.cboJob.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top);
			this.cboJob.DisplayMember = "JobName";
			this.cboJob.Location = new System.Drawing.Point(4, 72);
			this.cboJob.Name = "cboJob";
			this.cboJob.Size = new System.Drawing.Size(165, 22);
			this.cboJob.TabIndex = 4;
			this.cboJob.ValueMember = "JobId";
			//
			//label2
			//
			this.label2.Location = new System.Drawing.Point(4, 101);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(169, 22);
			this.label2.Text = "Expense Type:";
			//
			//cboExpenseType
			//
			this.cboExpenseType.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top);
			this.cboExpenseType.Location = new System.Drawing.Point(4, 127);
			this.cboExpenseType.Name = "cboExpenseType";
			this.cboExpenseType.Size = new System.Drawing.Size(165, 22);
			this.cboExpenseType.TabIndex = 7;
			//
			//label4
			//
			this.label4.Location = new System.Drawing.Point(4, 156);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(169, 22);
			this.label4.Text = "Expense Account:";
			//
			//cboExpenseAccount
			//
			this.cboExpenseAccount.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top);
			this.cboExpenseAccount.Location = new System.Drawing.Point(4, 182);
			this.cboExpenseAccount.Name = "cboExpenseAccount";
			this.cboExpenseAccount.Size = new System.Drawing.Size(165, 22);
			this.cboExpenseAccount.TabIndex = 9;
			//
			//label5
			//
			this.label5.Location = new System.Drawing.Point(4, 211);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(49, 22);
			this.label5.Text = "Total:";
			//
			//txtTotalDollars
			//
			this.txtTotalDollars.Location = new System.Drawing.Point(89, 210);
			this.txtTotalDollars.Name = "txtTotalDollars";
			this.txtTotalDollars.Size = new System.Drawing.Size(31, 22);
			this.txtTotalDollars.TabIndex = 10;
			//
			//label6
			//
			this.label6.Location = new System.Drawing.Point(3, 239);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(50, 22);
			this.label6.Text = "Billable:";
			//
			//txtBillableDollars
			//
			this.txtBillableDollars.Location = new System.Drawing.Point(89, 239);
			this.txtBillableDollars.Name = "txtBillableDollars";
			this.txtBillableDollars.Size = new System.Drawing.Size(31, 22);
			this.txtBillableDollars.TabIndex = 12;
			//
			//label7
			//
			this.label7.Location = new System.Drawing.Point(4, 264);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(169, 22);
			this.label7.Text = "Vendor:";
			//
			//cboVendor
			//
			this.cboVendor.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top);
			this.cboVendor.Location = new System.Drawing.Point(4, 289);
			this.cboVendor.Name = "cboVendor";
			this.cboVendor.Size = new System.Drawing.Size(165, 22);
			this.cboVendor.TabIndex = 15;
			//
			//label8
			//
			this.label8.Location = new System.Drawing.Point(3, 314);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(169, 22);
			this.label8.Text = "Payment Method:";
			//
			//cboPaymentMethod
			//
			this.cboPaymentMethod.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top);
			this.cboPaymentMethod.Location = new System.Drawing.Point(4, 339);
			this.cboPaymentMethod.Name = "cboPaymentMethod";
			this.cboPaymentMethod.Size = new System.Drawing.Size(165, 22);
			this.cboPaymentMethod.TabIndex = 17;
			//
			//chkHaveReceipt
			//
			this.chkHaveReceipt.Location = new System.Drawing.Point(4, 367);
			this.chkHaveReceipt.Name = "chkHaveReceipt";
			this.chkHaveReceipt.Size = new System.Drawing.Size(166, 22);
			this.chkHaveReceipt.TabIndex = 19;
			this.chkHaveReceipt.Text = "Have Receipt";
			//
			//label9
			//
			this.label9.Location = new System.Drawing.Point(4, 396);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(168, 22);
			this.label9.Text = "Notes:";
			//
			//txtNotes
			//
			this.txtNotes.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top);
			this.txtNotes.Location = new System.Drawing.Point(4, 422);
			this.txtNotes.MaxLength = 100;
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.Size = new System.Drawing.Size(165, 75);
			this.txtNotes.TabIndex = 21;
			//
			//txtTotalCents
			//
			this.txtTotalCents.Location = new System.Drawing.Point(132, 211);
			this.txtTotalCents.MaxLength = 2;
			this.txtTotalCents.Name = "txtTotalCents";
			this.txtTotalCents.Size = new System.Drawing.Size(28, 22);
			this.txtTotalCents.TabIndex = 11;
			//
			//label10
			//
			this.label10.Location = new System.Drawing.Point(122, 215);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(10, 18);
			this.label10.Text = ".";
			//
			//label11
			//
			this.label11.Location = new System.Drawing.Point(122, 243);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(10, 18);
			this.label11.Text = ".";
			//
			//txtBillableCents
			//
			this.txtBillableCents.Location = new System.Drawing.Point(132, 239);
			this.txtBillableCents.MaxLength = 2;
			this.txtBillableCents.Name = "txtBillableCents";
			this.txtBillableCents.Size = new System.Drawing.Size(28, 22);
			this.txtBillableCents.TabIndex = 13;
			//
			//FormExpenseEntry
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(169, 173);
			this.Controls.Add(this.txtBillableCents);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.txtTotalCents);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.txtNotes);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.chkHaveReceipt);
			this.Controls.Add(this.cboPaymentMethod);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.cboVendor);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.txtBillableDollars);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.txtTotalDollars);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.cboExpenseAccount);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cboExpenseType);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cboJob);
			this.Controls.Add(this.lblClient);
			this.Controls.Add(this.cboClient);
			this.Menu = this.MenuExpenseEntry;
			this.Name = "FormExpenseEntry";
			this.Text = "Expense Entry";
			this.Load += new System.EventHandler(this.FormExpenseEntry_Load);
			this.ResumeLayout(false);
		}
		#endregion
		
	}
	
}
