/*
 * Shows one day's expense entries in a grid and lets the user step between days, add, edit and
 * delete entries, or switch to the time listing or start-up form. GetInstance hands out one shared
 * instance, which Dispose clears. LoadEntriesForDay and the day-navigation handlers go through
 * PopulateGrid, which reads the day's expense rows, adds display columns for client, job, type and
 * dollar total, binds the grid and records the day in _dtDayDisplayed. Most later actions reuse
 * that stored day, so a day must be loaded before they are used. Every menu handler catches any
 * exception and shows a generic error dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using TELRIVIA.TimeExpense.Mobile.Data;

namespace TELRIVIA.TimeExpense.Mobile {
    public class FormExpenseListing : FormBase {

        // singleton instance
  	    protected static FormExpenseListing _frmExpenseListingInstance = new FormExpenseListing();


        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.MainMenu MenuExpenseListing;
        private System.Windows.Forms.MenuItem menuItemNew;
        private System.Windows.Forms.MenuItem menuItemMenu;
        private System.Windows.Forms.MenuItem menuItemEdit;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.MenuItem menuItemSeparator1;
        private System.Windows.Forms.MenuItem menuItemTime;
        private System.Windows.Forms.MenuItem menuItemSeparator2;
        private System.Windows.Forms.MenuItem menuItemPreviousDay;
        private System.Windows.Forms.DataGrid dgExpenseListing;
        private System.Windows.Forms.MenuItem menuItemNextDay;
        private System.Windows.Forms.MenuItem menuItemToday;
        private System.Windows.Forms.MenuItem menuItemChangeDay;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyleExpenseListing;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnClient;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnJob;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnExpenseType;
        private System.Windows.Forms.MenuItem menuItemSeparator3;
        private System.Windows.Forms.MenuItem menuItemMainMenu;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnTotalDollars;

        /// <summary>
        /// Holds the date-only day currently bound to the grid; PopulateGrid sets it only after
        /// binding succeeds, and it keeps its default value until the first load.
        /// </summary>
        private DateTime _dtDayDisplayed;

        protected FormExpenseListing() {
            InitializeComponent();
        }
        /// <summary>
        /// Creates a new form only when Dispose has nulled the shared field, so callers always get
        /// a live instance.
        /// </summary>
        public static FormExpenseListing GetInstance() {
            if (_frmExpenseListingInstance == null) {
                _frmExpenseListingInstance = new FormExpenseListing();
            }
            return _frmExpenseListingInstance;
        }
        /// <summary>
        /// The title is set after PopulateGrid, so if loading throws, the title still names the
        /// previously shown day.
        /// </summary>
        public void LoadEntriesForDay(DateTime dtDate) {
            DateTime dtDateTrunced = dtDate.Date;

            PopulateGrid(dtDateTrunced);

            this.Text = "Expenses for " + dtDateTrunced.ToString(Program.Settings.DateFormat);
        }
        /// <summary>
        /// Reloads the stored day, picking up rows changed by the entry dialog or a delete.
        /// </summary>
        private void RepopulateGrid() {
            PopulateGrid(_dtDayDisplayed);
        }
        /// <summary>
        /// The cursor is reverted in finally, so a failed lookup never leaves the wait cursor
        /// showing.
        /// </summary>
        private void PopulateGrid(DateTime dtDate) {
            Program.CursorManager.SetCursorToWait();
            try {
                DateTime dtDateTrunced = dtDate.Date;
                // Load in the the data for the day selected
                DataTable dataTable = Program.TimeExpenseData.Expense.FindByDay(dtDateTrunced);

                // Need to add columns for client name, job name, expense type name and total dollars
                // before it can populate the grid.
                dataTable.Columns.Add("Client", typeof(string));
                // These display-only columns are filled from lookups below; the grid's column
                // styles map to these names rather than to the id columns.
                dataTable.Columns.Add("Job", typeof(string));
                dataTable.Columns.Add("ExpenseType", typeof(string));
                dataTable.Columns.Add("TotalDollars", typeof(string));

                // Go through all the rows and add data to the columns.
                foreach (DataRow expenseTableRow in dataTable.Rows) {
                    // Fill in the client name column.
                    int clientId = (int)expenseTableRow["ClientId"];
                    // Every expense row is expected to reference an existing client; unlike job
                    // and type, no zero case is handled here.
                    TimeExpenseData.ClientRow clientRow = Program.TimeExpenseData.Client.FindByClientId(clientId);
                    expenseTableRow["Client"] = clientRow.ClientName;

                    // Fill in the job name column.
                    int jobId = (int)expenseTableRow["JobId"];
                    // A job id of 0 means no job, so it shows "(None)" instead of looking up a job
                    // row.
                    if (jobId == 0) {
                        expenseTableRow["Job"] = "(None)";
                    }
                    else {
                        TimeExpenseData.JobRow jobRow = Program.TimeExpenseData.Job.FindByJobId(jobId);
                        expenseTableRow["Job"] = jobRow.JobName;
                    }

                    // Fill in the expense type name column.
                    int expenseTypeId = (int)expenseTableRow["ExpenseTypeId"];
                    // As with jobs, an expense type id of 0 shows "(None)" without a lookup.
                    if (expenseTypeId == 0) {
                        expenseTableRow["ExpenseType"] = "(None)";
                    }
                    else {
                        TimeExpenseData.ExpenseTypeRow expenseTypeRow = Program.TimeExpenseData.ExpenseType.FindByExpenseTypeId(expenseTypeId);
                        expenseTableRow["ExpenseType"] = expenseTypeRow.ExpenseTypeName;
                    }

                    // Fill in the total dollars column.
                    int totalInt = int.Parse(expenseTableRow["Total"].ToString());
                    // Total is stored as a whole number of hundredths; for example 1250 becomes
                    // 12.50M and is shown as "12.50".
                    decimal totalDollars = totalInt * 0.01M;
                    expenseTableRow["TotalDollars"] = totalDollars.ToString("0.00");
                }

                // The grid applies its column styles only when the bound table's name matches the
                // style's mapping name "Expense".
                dgExpenseListing.DataSource = dataTable;
                // Recorded only after a successful bind, so navigation relative to this day stays
                // consistent with what is on screen.
                _dtDayDisplayed = dtDateTrunced;
            }
            finally {
                Program.CursorManager.RevertCursor();
            }
        }
        /// <summary>
        /// Passes the current day so the time listing opens on the same date.
        /// </summary>
        private void menuItemTime_Click(object sender, System.EventArgs e) {
            try {
                FormTimeListing frmTimeListing = FormTimeListing.GetInstance();
                frmTimeListing.LoadEntriesForDay(_dtDayDisplayed);
                frmTimeListing.Show();
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        /// Moves one calendar day back from the day shown; LoadEntriesForDay truncates the result
        /// to a date.
        /// </summary>
        private void menuItemPreviousDay_Click(object sender, System.EventArgs e) {
            try {
                LoadEntriesForDay(_dtDayDisplayed.AddDays(-1));
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        private void menuItemNextDay_Click(object sender, System.EventArgs e) {
            try {
                LoadEntriesForDay(_dtDayDisplayed.AddDays(1));
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        /// Uses today's date rather than the stored day, so it also works as a reset.
        /// </summary>
        private void menuItemToday_Click(object sender, System.EventArgs e) {
            try {
                LoadEntriesForDay(DateTime.Now.Date);
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        /// Pre-selects the shown day in the picker; any result other than Cancel reloads using the
        /// day the picker returns.
        /// </summary>
        private void menuItemChangeDay_Click(object sender, System.EventArgs e) {
            try {
                FormSelectDay frmSelectDay = FormSelectDay.GetInstance();
                frmSelectDay.SelectedDay = _dtDayDisplayed;
                DialogResult dlgResult = frmSelectDay.ShowDialog();

                if (dlgResult != DialogResult.Cancel) {
                    try {
                        Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        LoadEntriesForDay(frmSelectDay.SelectedDay);
                    }
                    finally {
                        Cursor.Current = System.Windows.Forms.Cursors.Default;
                    }
                }
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        /// The entry form is cleared for the shown day, and the grid is reloaded only when the
        /// dialog returns OK.
        /// </summary>
        private void menuItemNew_Click(object sender, System.EventArgs e) {
            try {
                FormExpenseEntry frmExpenseEntry = FormExpenseEntry.GetInstance();
                frmExpenseEntry.ClearForNewEntry(_dtDayDisplayed);
                DialogResult dlgResult = frmExpenseEntry.ShowDialog();

                if (dlgResult == DialogResult.OK) {
                    PopulateGrid(_dtDayDisplayed);
                }
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        /// Reads the id from the grid's current row; if there is no current row, the lookup throws
        /// and the generic error dialog appears.
        /// </summary>
        private void menuItemEdit_Click(object sender, System.EventArgs e) {
            try {
                int expenseId = (int)DataRowSelected["ExpenseId"];
                FormExpenseEntry frmExpenseEntry = FormExpenseEntry.GetInstance();
                frmExpenseEntry.LoadData(expenseId);
                DialogResult dlgResult = frmExpenseEntry.ShowDialog();

                if (dlgResult == DialogResult.OK) {
                    RepopulateGrid();
                }
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }
     
        /// <summary>
        /// Resolves the grid's CurrencyManager from the BindingContext keyed by the bound table;
        /// its Current item is a DataRowView because the grid is bound to a DataTable, and the
        /// underlying row comes from that view.
        /// </summary>
        public DataRow DataRowSelected {
            get {
                CurrencyManager cm = (CurrencyManager) dgExpenseListing.BindingContext[dgExpenseListing.DataSource];
                return ((DataRowView) cm.Current).Row;
            }
        }
        /// <summary>
        /// Confirmation is asked only when the ConfirmDeletes setting is on; Cancel ends the
        /// handler before anything changes.
        /// </summary>
        private void menuItemDelete_Click(object sender, System.EventArgs e) {
            try {
                if (Program.Settings.ConfirmDeletes) {
                    string caption = "Delete Expense Entry";
                        string message = "Are you sure you want to delete this expense entry for "
                            + _dtDayDisplayed.ToShortDateString() + "?";
                    DialogResult dlgResult = Program.DisplayOkCancelDialog(caption, message);
                    if (dlgResult == DialogResult.Cancel)
                        return;
                }

                // Get the id of the one to delete, from the time listing page.
                DataRow rowSelected = DataRowSelected;
                if (rowSelected == null) {
                    Program.DisplayErrorDialog("No row is selected. Please select a row to delete.");
                }
                // The grid's table is the one returned by FindByDay, so its ExpenseId is used to
                // find the matching row in the shared expense table that SaveData persists.
                int expenseId = (int)rowSelected["ExpenseId"];

                // Find the corresponding row in the time data table.
                TimeExpenseData.ExpenseRow row = Program.TimeExpenseData.Expense.FindByExpenseId(expenseId);

                // Delete it.
                row.Delete();

                // Save the changes.
                Program.SaveData();

                // Refresh.
                RepopulateGrid();
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }
        /// <summary>
        /// Brings the start-up form forward without closing this form, which stays alive as the
        /// shared instance.
        /// </summary>
        private void menuItemMainMenu_Click(object sender, System.EventArgs e) {
            try {
                FormStartUp frmStartUp = FormStartUp.GetInstance();
                frmStartUp.Focus();
            }
            catch {
                Program.DisplayUnexpectedErrorDialog();
            }
        }
        // overriden to clean up resources
        protected override void Dispose( bool disposing ) {
            // Clearing the shared field lets the next GetInstance build a new form instead of
            // returning this disposed one.
            _frmExpenseListingInstance = null;
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        // required method for windows form designer
		private void InitializeComponent() {
            this.MenuExpenseListing = new System.Windows.Forms.MainMenu();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemEdit = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemTime = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator2 = new System.Windows.Forms.MenuItem();
            this.menuItemPreviousDay = new System.Windows.Forms.MenuItem();
            this.menuItemNextDay = new System.Windows.Forms.MenuItem();
            this.menuItemToday = new System.Windows.Forms.MenuItem();
            this.menuItemChangeDay = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator3 = new System.Windows.Forms.MenuItem();
            this.menuItemMainMenu = new System.Windows.Forms.MenuItem();
            this.dgExpenseListing = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyleExpenseListing = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumnClient = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnJob = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnExpenseType = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnTotalDollars = new System.Windows.Forms.DataGridTextBoxColumn();
            this.SuspendLayout();

            // 
            // MenuExpenseListing
            // 
            this.MenuExpenseListing.MenuItems.Add(this.menuItemNew);
            this.MenuExpenseListing.MenuItems.Add(this.menuItemMenu);

            // 
            // menuItemNew
            // 
            this.menuItemNew.Text = "New";
            this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);

            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemEdit);
            this.menuItemMenu.MenuItems.Add(this.menuItemDelete);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator1);
            this.menuItemMenu.MenuItems.Add(this.menuItemTime);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator2);
            this.menuItemMenu.MenuItems.Add(this.menuItemPreviousDay);
            this.menuItemMenu.MenuItems.Add(this.menuItemNextDay);
            this.menuItemMenu.MenuItems.Add(this.menuItemToday);
            this.menuItemMenu.MenuItems.Add(this.menuItemChangeDay);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator3);
            this.menuItemMenu.MenuItems.Add(this.menuItemMainMenu);
            this.menuItemMenu.Text = "Menu";
            
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Text = "Edit";
            this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);

            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Text = "Delete";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);

            // 
            // menuItemSeparator1
            // 
            this.menuItemSeparator1.Text = "-";

            // 
            // menuItemTime
            // 
            this.menuItemTime.Text = "Time";
            this.menuItemTime.Click += new System.EventHandler(this.menuItemTime_Click);

            // 
            // menuItemSeparator 2
            // 
            this.menuItemSeparator2.Text = "-";

            // 
            // menuItemPreviousDay
            // 
            this.menuItemPreviousDay.Text = "Previous Day";
            this.menuItemPreviousDay.Click += new System.EventHandler(this.menuItemPreviousDay_Click);

            // 
            // menuItemNextDay
            // 
            this.menuItemNextDay.Text = "Next Day";
            this.menuItemNextDay.Click += new System.EventHandler(this.menuItemNextDay_Click);

            // 
            // menuItemToday
            // 
            this.menuItemToday.Text = "Today";
            this.menuItemToday.Click += new System.EventHandler(this.menuItemToday_Click);

            // 
            // menuItemChangeDay
            // 
            this.menuItemChangeDay.Text = "Change Day";
            this.menuItemChangeDay.Click += new System.EventHandler(this.menuItemChangeDay_Click);

            // 
            // menuItemSeparator3
            // 
            this.menuItemSeparator3.Text = "-";

            // 
            // menuItemMainMenu
            // 
            this.menuItemMainMenu.Text = "Home";
            this.menuItemMainMenu.Click += new System.EventHandler(this.menuItemMainMenu_Click);

            // 
            // dgExpenseListing
            // 
            this.dgExpenseListing.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.dgExpenseListing.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            this.dgExpenseListing.Location = new System.Drawing.Point(0, 0);
            this.dgExpenseListing.Name = "dgExpenseListing";
            this.dgExpenseListing.RowHeadersVisible = false;
            this.dgExpenseListing.Size = new System.Drawing.Size(176, 180);
            this.dgExpenseListing.TabIndex = 0;
            this.dgExpenseListing.TableStyles.Add(this.dataGridTableStyleExpenseListing);

            // 
            // dataGridTableStyleExpenseListing
            // 
            this.dataGridTableStyleExpenseListing.GridColumnStyles.Add(this.dataGridTextBoxColumnClient);
            this.dataGridTableStyleExpenseListing.GridColumnStyles.Add(this.dataGridTextBoxColumnJob);
            this.dataGridTableStyleExpenseListing.GridColumnStyles.Add(this.dataGridTextBoxColumnExpenseType);
            this.dataGridTableStyleExpenseListing.GridColumnStyles.Add(this.dataGridTextBoxColumnTotalDollars);
            this.dataGridTableStyleExpenseListing.MappingName = "Expense";

            // 
            // dataGridTextBoxColumnClient
            // 
            this.dataGridTextBoxColumnClient.Format = "";
            this.dataGridTextBoxColumnClient.HeaderText= "Client";
            this.dataGridTextBoxColumnClient.MappingName = "Client";

            // 
            // dataGridTextBoxColumnJob
            // 
            this.dataGridTextBoxColumnJob.Format = "";
            this.dataGridTextBoxColumnJob.HeaderText = "Job";
            this.dataGridTextBoxColumnJob.MappingName = "Job";

            // 
            // dataGridTextBoxColumnExpenseType
            // 
            this.dataGridTextBoxColumnExpenseType.Format = "";
            this.dataGridTextBoxColumnExpenseType.HeaderText = "Type";
            this.dataGridTextBoxColumnExpenseType.MappingName = "ExpenseType";

            // 
            // dataGridTextBoxColumnTotalDollars
            // 
            this.dataGridTextBoxColumnTotalDollars.Format = "";
            this.dataGridTextBoxColumnTotalDollars.HeaderText = "Total";
            this.dataGridTextBoxColumnTotalDollars.MappingName = "TotalDollars";
            // 
            // FormExpenseListing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.dgExpenseListing);
            this.KeyPreview = true;
            this.Menu = this.MenuExpenseListing;
            this.Name = "FormExpenseListing";
            this.Text = "Expenses";
            this.ResumeLayout(false);

        }
	}
}
