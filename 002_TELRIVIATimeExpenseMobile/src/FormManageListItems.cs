/*
 * Lets the user pick one of seven list types, shows that table's non-deleted rows sorted by name
 * in a one-column grid, and edits, adds or soft-deletes items. A menu choice passes its display
 * name to PopulateGrid, which derives table and column names, binds the grid and records the
 * choice in a static field that Edit, Add New and Delete then read. Simple tables are changed
 * through SimpleEntityManager prompts, and other tables through FormJob. Each change ends with
 * PopulateGrid on the same list so the grid shows the result. Most menu handlers ignore clicks
 * while FormStateManager is not Ready.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using TELRIVIA.TimeExpense.Mobile;

namespace TELRIVIA.TimeExpense.Mobile
{
	public class FormManageListItems : FormBase
	{
		/// <summary>
		/// PopulateGrid and Edit set LoadingData and revert it in their finally blocks, so the
		/// state is restored even when loading fails.
		/// </summary>
		private FormStateManager _formStateManager = new FormStateManager();
		/// <summary>
		/// The DataSet's tables and columns must carry exactly the derived names, or loading fails
		/// and the error dialog is shown.
		/// </summary>
		private class ListTypeInfo
		{
			public string DisplayName;
			public string TableName;
			public string IdColumn;
			public string NameColumn;
			
			public ListTypeInfo( string sDisplayName )
			{
				this.DisplayName = sDisplayName;
				// Spaces are removed from the menu text: "Expense Account" gives table
				// ExpenseAccount, with columns ExpenseAccountID and ExpenseAccountName.
				this.TableName = sDisplayName.Replace( " ", "" );
				this.IdColumn = this.TableName + "ID";
				this.NameColumn = this.TableName + "Name";
			}
		}
		
		/// <summary>
		/// Static, so it outlives a disposed form instance; Clear resets it. Edit, Add New and
		/// Delete dereference it, and those commands stay disabled until a grid has been populated.
		/// </summary>
		private static ListTypeInfo _ltiCurrentlyDisplayed = null;
		
		/// <summary>
		/// Created when the type is first used; GetInstance builds a new one after Dispose nulls
		/// this field.
		/// </summary>
		private static FormManageListItems _frmManageListItems = new FormManageListItems();

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemDone;
		private System.Windows.Forms.DataGrid dgListItems;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.MenuItem menuItemMenu;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItemAddNew;
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.MenuItem menuItemSeparator1;
		private System.Windows.Forms.MenuItem menuItemListType;
		private System.Windows.Forms.MenuItem menuItemClient;
		private System.Windows.Forms.MenuItem menuItemJob;
		private System.Windows.Forms.MenuItem menuItemTask;
		private System.Windows.Forms.MenuItem menuItemExpenseType;
		private System.Windows.Forms.MenuItem menuItemExpenseAccount;
		private System.Windows.Forms.MenuItem menuItemVendor;
		private System.Windows.Forms.MenuItem menuItemPaymentMethod;

		/// <summary>
		/// Private: callers get the form through GetInstance.
		/// </summary>
		private FormManageListItems()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Returns the shared form, building a new one if the previous one was disposed. It always
		/// resets the form with Clear, so each opening starts with no list selected.
		/// </summary>
		public static FormManageListItems GetInstance()
		{
			if (_frmManageListItems == null)
			{
				_frmManageListItems = new FormManageListItems();
			}
			_frmManageListItems.Clear();
			return _frmManageListItems;
		}

		/// <summary>
		/// Restores the initial state: instructions shown, grid hidden and unbound, and item
		/// commands disabled until a list type is chosen.
		/// </summary>
		public void Clear()
		{
			_ltiCurrentlyDisplayed = null;
			this.dgListItems.DataSource = null;
			this.dgListItems.Visible = false;
			this.lblInstructions.Visible = true;
			this.menuItemAddNew.Enabled = false;
			this.menuItemEdit.Enabled = false;
			this.menuItemDelete.Enabled = false;
		}

		private void PopulateGrid( string sDisplayName )
		{
			try
			{
				// Picking the list already shown reuses the stored info object; any other choice
				// derives names afresh.
				if( _ltiCurrentlyDisplayed != null && sDisplayName == _ltiCurrentlyDisplayed.DisplayName )
				{
					this.PopulateGrid( _ltiCurrentlyDisplayed );
				}
				else
				{
					ListTypeInfo lti = new ListTypeInfo( sDisplayName );
					this.PopulateGrid( lti );
				}
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}
		/// <summary>
		/// Binds the grid to the table's filtered, sorted default view, and also serves as the
		/// refresh step after every edit, add and delete. On failure it shows the message and keeps
		/// the previous list info, because the static field is assigned only at the end.
		/// </summary>
		private void PopulateGrid( ListTypeInfo listTypeInfo )
		{
			// Menu handlers ignore clicks unless the state is Ready, so this blocks re-entry
			// while the grid rebinds.
			this._formStateManager.SetState( FormState.LoadingData );
			try
			{
				Program.CursorManager.SetCursorToWait();
				// DefaultView is the table's single default view, not a copy, so the filter and
				// sort below are set on that shared view.
				DataView dataView = Program.TimeExpenseData.Tables[listTypeInfo.TableName].DefaultView;
				// Deleted items stay in the table with their flag set; this filter hides them, so
				// Delete only has to set the flag and refresh.
				dataView.RowFilter = "deleted=false";
				dataView.Sort = listTypeInfo.NameColumn + " asc";
				// Items are added through Add New only: the grid must not append blank rows of its own.
				dataView.AllowNew = false;
				// The style applies only when MappingName equals the bound table's name. The
				// column's MappingName must equal the name column. It is set before binding, which
				// picks the style.
				this.dgListItems.TableStyles[0].MappingName = listTypeInfo.TableName;
				this.dgListItems.TableStyles[0].GridColumnStyles[0].HeaderText = listTypeInfo.DisplayName;
				this.dgListItems.TableStyles[0].GridColumnStyles[0].MappingName = listTypeInfo.NameColumn;
				// Bound afresh, so that the grid shows the items that were added, renamed or deleted.
				this.dgListItems.DataSource = null;
				this.dgListItems.DataSource = dataView;
				this.dgListItems.Visible = true;
				this.lblInstructions.Visible = false;
				this.menuItemAddNew.Enabled = true;
				this.menuItemEdit.Enabled = true;
				this.menuItemDelete.Enabled = true;
				// An empty list has no first row to select.
				if (dataView.Count > 0)
				{
					// Selecting the first row gives Edit and Delete a current row to read.
					this.dgListItems.CurrentRowIndex = 0;
				}
				this.dgListItems.Focus();
				// Assigned last, so a failed load does not replace the list that the other
				// commands act on.
				_ltiCurrentlyDisplayed = listTypeInfo;
			}
			catch( Exception ex )
			{
				Program.DisplayErrorDialog( "An unexpected error occured populating grid: " + ex.Message );
			}
			finally
			{
				// Returns the form to its earlier state and restores the cursor set above, even
				// after an error.
				this._formStateManager.RevertState();
				TELRIVIA.TimeExpense.Mobile.Program.CursorManager.RevertCursor();
			}
		}


		private void menuItemClient_Click( object sender, System.EventArgs e )
		{
			// Ignored unless Ready; the same guard opens each of the list-type handlers below.
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this.PopulateGrid( "Client" );
		}

		private void menuItemJob_Click( object sender, System.EventArgs e)
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this.PopulateGrid( "Job" );
		}

		private void menuItemTask_Click( object sender, System.EventArgs e)
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this.PopulateGrid( "Task" );
		}

		private void menuItemExpenseType_Click( object sender, System.EventArgs e)
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this.PopulateGrid( "Expense Type" );
		}

		private void menuItemExpenseAccount_Click( object sender, System.EventArgs e)
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this.PopulateGrid( "Expense Account" );
		}

		private void menuItemVendor_Click( object sender, System.EventArgs e)
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this.PopulateGrid( "Vendor" );
		}

		private void menuItemPaymentMethod_Click( object sender, System.EventArgs e)
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this.PopulateGrid( "Payment Method" );
		}

		/// <summary>
		/// Holds LoadingData for the whole edit, so this form's menu ignores clicks until the
		/// dialog closes and the grid is rebuilt. PopulateGrid sets and reverts the state again
		/// inside this span.
		/// </summary>
		private void menuItemEdit_Click(object sender, System.EventArgs e)
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this._formStateManager.SetState( FormState.LoadingData );
			try
			{
				DataRow dataRow = Program.GetSelectedDataRowFromGrid( this.dgListItems );
				// The key and name come from the selected row through the column names derived for
				// the current list; this cast needs an int key column.
				int iItemID = (int)dataRow[_ltiCurrentlyDisplayed.IdColumn];
				string sName = dataRow[_ltiCurrentlyDisplayed.NameColumn].ToString();

				// Simple tables are renamed through a prompt. Any other table goes to FormJob,
				// which loads the row by its JobId column.
				if( Program.SimpleEntityManager.IsSimpleEntity( _ltiCurrentlyDisplayed.TableName ) )
				{
					DataTable dataTable = Program.TimeExpenseData.Tables[_ltiCurrentlyDisplayed.TableName];
					Program.SimpleEntityManager.PromptAndUpdate( dataTable, iItemID, sName );
				}
				else
				{
					FormJob frmJob = FormJob.GetInstance();
					frmJob.JobName = sName;
					frmJob.LoadData( (int)dataRow["JobId"] );
					frmJob.ShowDialog();
				}
				// Refreshes after the prompt or dialog, so the renamed item appears in its sorted
				// position.
				this.PopulateGrid( _ltiCurrentlyDisplayed );
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
			finally
			{
				this._formStateManager.RevertState();
			}
		}

		/// <summary>
		/// Unlike Edit, this handler leaves the form state alone; PopulateGrid sets and reverts it
		/// during the refresh.
		/// </summary>
		private void menuItemAddNew_Click( object sender, System.EventArgs e )
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			try
			{
				DataTable dataTable = Program.TimeExpenseData.Tables[_ltiCurrentlyDisplayed.TableName];
				if( Program.SimpleEntityManager.IsSimpleEntity( _ltiCurrentlyDisplayed.TableName ) )
				{
					Program.SimpleEntityManager.PromptAndSaveNew( dataTable );
				}
				else
				{
					FormJob frmJob = FormJob.GetInstance();
					frmJob.ClearForNewEntry();
					frmJob.ShowDialog();
				}
				// Either path ends with this refresh, so a new item appears in name order.
				this.PopulateGrid( _ltiCurrentlyDisplayed );
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}

		private void FormManageListItems_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch( e.KeyCode )
			{
				case System.Windows.Forms.Keys.F:
					break;
				case System.Windows.Forms.Keys.I:
					break;
				case System.Windows.Forms.Keys.B:
					break;
				case System.Windows.Forms.Keys.R:
					break;
				case System.Windows.Forms.Keys.A:
					break;
				case System.Windows.Forms.Keys.V:
					break;
				case System.Windows.Forms.Keys.N:
					break;
				case System.Windows.Forms.Keys.Q:
					break;
				case System.Windows.Forms.Keys.W:
					break;
				case System.Windows.Forms.Keys.E:
					break;
				case System.Windows.Forms.Keys.T:
					break;
				case System.Windows.Forms.Keys.S:
					break;
				case System.Windows.Forms.Keys.D:
					break;
				case System.Windows.Forms.Keys.P:
					break;
				case System.Windows.Forms.Keys.U:
					break;
				case System.Windows.Forms.Keys.M:
					break;
				case System.Windows.Forms.Keys.O:
					break;
				case System.Windows.Forms.Keys.K:
					break;
				case System.Windows.Forms.Keys.L:
					break;
				case System.Windows.Forms.Keys.C:
					break;
			}
		}

		/// <summary>
		/// Setting DialogResult closes a form shown with ShowDialog and returns OK to the caller.
		/// </summary>
		private void menuItemDone_Click(object sender, System.EventArgs e)
		{
			if( this._formStateManager.CurrentState != FormState.Ready )
			{
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Soft delete: the selected row is marked, not removed. With ConfirmDeletes on, the
		/// message names the list type and the item, and a Cancel answer returns before anything
		/// changes.
		/// </summary>
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				DataRow dataRow = Program.GetSelectedDataRowFromGrid( this.dgListItems );
				if( Program.Settings.ConfirmDeletes )
				{
					string sTitle = "Delete List Item";
					string sMessage = "Are you sure you want to delete this " + _ltiCurrentlyDisplayed.DisplayName
						+ " (" + dataRow[_ltiCurrentlyDisplayed.NameColumn].ToString() + ")?";
					DialogResult dialogResult = Program.DisplayOkCancelDialog( sTitle, sMessage );
					if( dialogResult == DialogResult.Cancel )
					{
						return;
					}
				}
				// Flags the row, saves all data, then rebuilds the grid, whose filter drops the
				// flagged row.
				dataRow["Deleted"] = true;
				Program.SaveData();
				this.PopulateGrid( _ltiCurrentlyDisplayed );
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
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Clearing the static reference makes the next GetInstance build a new form instead of
			// returning a disposed one.
			_frmManageListItems = null;
			
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemDone = new System.Windows.Forms.MenuItem();
			this.menuItemMenu = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemAddNew = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuItemListType = new System.Windows.Forms.MenuItem();
			this.menuItemClient = new System.Windows.Forms.MenuItem();
			this.menuItemJob = new System.Windows.Forms.MenuItem();
			this.menuItemTask = new System.Windows.Forms.MenuItem();
			this.menuItemExpenseType = new System.Windows.Forms.MenuItem();
			this.menuItemExpenseAccount = new System.Windows.Forms.MenuItem();
			this.menuItemVendor = new System.Windows.Forms.MenuItem();
			this.menuItemPaymentMethod = new System.Windows.Forms.MenuItem();
			this.dgListItems = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemDone);
			this.mainMenu1.MenuItems.Add(this.menuItemMenu);
			// 
			// menuItemDone
			// 
			this.menuItemDone.Text = "Done";
			this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
			// 
			// menuItemMenu
			// 
			this.menuItemMenu.MenuItems.Add(this.menuItemEdit);
			this.menuItemMenu.MenuItems.Add(this.menuItemAddNew);
			this.menuItemMenu.MenuItems.Add(this.menuItemDelete);
			this.menuItemMenu.MenuItems.Add(this.menuItemSeparator1);
			this.menuItemMenu.MenuItems.Add(this.menuItemListType);
			this.menuItemMenu.Text = "Menu";
			this.menuItemMenu.Click += new System.EventHandler(this.menuItemMenu_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Enabled = false;
			this.menuItemEdit.Text = "Edit";
			this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
			// 
			// menuItemAddNew
			// 
			this.menuItemAddNew.Enabled = false;
			this.menuItemAddNew.Text = "Add New";
			this.menuItemAddNew.Click += new System.EventHandler(this.menuItemAddNew_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Enabled = false;
			this.menuItemDelete.Text = "Delete";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// menuItemSeparator1
			// 
			this.menuItemSeparator1.Text = "-";
			// 
			// menuItemListType
			// 
			this.menuItemListType.MenuItems.Add(this.menuItemClient);
			this.menuItemListType.MenuItems.Add(this.menuItemJob);
			this.menuItemListType.MenuItems.Add(this.menuItemTask);
			this.menuItemListType.MenuItems.Add(this.menuItemExpenseType);
			this.menuItemListType.MenuItems.Add(this.menuItemExpenseAccount);
			this.menuItemListType.MenuItems.Add(this.menuItemVendor);
			this.menuItemListType.MenuItems.Add(this.menuItemPaymentMethod);
			this.menuItemListType.Text = "List Type";
			// 
			// menuItemClient
			// 
			this.menuItemClient.Text = "Client";
			this.menuItemClient.Click += new System.EventHandler(this.menuItemClient_Click);
			// 
			// menuItemJob
			// 
			this.menuItemJob.Text = "Job";
			this.menuItemJob.Click += new System.EventHandler(this.menuItemJob_Click);
			// 
			// menuItemTask
			// 
			this.menuItemTask.Text = "Task";
			this.menuItemTask.Click += new System.EventHandler(this.menuItemTask_Click);
			// 
			// menuItemExpenseType
			// 
			this.menuItemExpenseType.Text = "Expense Type";
			this.menuItemExpenseType.Click += new System.EventHandler(this.menuItemExpenseType_Click);
			// 
			// menuItemExpenseAccount
			// 
			this.menuItemExpenseAccount.Text = "Expense Account";
			this.menuItemExpenseAccount.Click += new System.EventHandler(this.menuItemExpenseAccount_Click);
			// 
			// menuItemVendor
			// 
			this.menuItemVendor.Text = "Vendor";
			this.menuItemVendor.Click += new System.EventHandler(this.menuItemVendor_Click);
			// 
			// menuItemPaymentMethod
			// 
			this.menuItemPaymentMethod.Text = "Payment Method";
			this.menuItemPaymentMethod.Click += new System.EventHandler(this.menuItemPaymentMethod_Click);
			// 
			// dgListItems
			// 
			this.dgListItems.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.dgListItems.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			this.dgListItems.Location = new System.Drawing.Point(0, 0);
			this.dgListItems.Name = "dgListItems";
			this.dgListItems.RowHeadersVisible = false;
			this.dgListItems.Size = new System.Drawing.Size(176, 180);
			this.dgListItems.TabIndex = 3;
			this.dgListItems.TableStyles.Add(this.dataGridTableStyle1);
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.Width = 169;
			// 
			// lblInstructions
			// 
			this.lblInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lblInstructions.Location = new System.Drawing.Point(3, 12);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size(170, 98);
			this.lblInstructions.Text = "To begin select a list type from the menu.";
			// 
			// FormManageListItems
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.lblInstructions);
			this.Controls.Add(this.dgListItems);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "FormManageListItems";
			this.Text = "Manage List Items";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormManageListItems_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
