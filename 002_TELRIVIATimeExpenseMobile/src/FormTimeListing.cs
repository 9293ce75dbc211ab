/*
 * Shows the time entries for one day in a grid and lets the user move between days, add, edit and
 * delete entries, and open the matching expense listing. LoadEntriesForDay and the day-navigation
 * handlers all go through PopulateGrid, which reads the day's rows from Program.TimeExpenseData,
 * adds display columns for client, job, task and time, binds the table, and only then records the
 * day in _dtDayDisplayed. The other handlers rely on that field as the current day. The New and
 * Edit handlers open FormTimeEntry modally and rebuild the grid only on OK. Each wait cursor is
 * paired with a RevertCursor in a finally block, so nested calls unwind in order.
 */
namespace TELRIVIA.TimeExpense.Mobile
{
    #region Usings

    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using TELRIVIA.TimeExpense.Mobile.Data;

    #endregion

    /// <summary>
    ///   FormTimeListing class.
    /// </summary>
    public class FormTimeListing : FormBase
    {
        #region Fields

        /// <summary>
        /// Created when the class is first used, so GetInstance normally returns this object
        /// without building a form. Dispose sets it back to null, so the next GetInstance call
        /// builds a fresh form.
        /// </summary>
        protected static FormTimeListing _frmTimeListingInstance = new FormTimeListing();

        /// <summary>
        /// Set only by PopulateGrid after the grid is bound. It holds default(DateTime) until the
        /// first load, and Previous Day, Next Day, Change Day, New, Delete and Expenses all read
        /// it.
        /// </summary>
        private DateTime _dtDayDisplayed;
        private IContainer components;
        private MainMenu MenuTimeListing;
        private MenuItem menuItemNew;
        private DataGrid dgTimeListing;
        private MenuItem menuItemMenu;
        private MenuItem menuItemEdit;
        private MenuItem menuItemDelete;
        private MenuItem menuItemSeparator1;
        private MenuItem menuItemExpenses;
        private MenuItem menuItemSeparator2;
        private MenuItem menuItemPreviousDay;
        private DataGridTableStyle dataGridTableStyleTime;
        private DataGridTextBoxColumn dataGridTextBoxColumnClient;
        private DataGridTextBoxColumn dataGridTextBoxColumnJob;
        private DataGridTextBoxColumn dataGridTextBoxColumnTask;
        private MenuItem menuItemNextDay;
        private MenuItem menuItemToday;
        private MenuItem menuItemChangeDay;
        private MenuItem menuItemSeparator3;
        private MenuItem menuItemMainMenu;
        private DataGridTextBoxColumn dataGridTextBoxColumnTime;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="FormTimeListing" /> class.
        /// </summary>
        protected FormTimeListing()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the shared form and rebuilds it only when Dispose has cleared the field. A
        /// rebuilt form has no day loaded until LoadEntriesForDay is called.
        /// </summary>
        public static FormTimeListing GetInstance()
        {
            if (_frmTimeListingInstance == null)
            {
                // The wait cursor covers the form's construction. The finally block restores the
                // previous cursor from the cursor manager's stack even if the constructor throws.
                Program.CursorManager.SetCursorToWait();
                try
                {
                    _frmTimeListingInstance = new FormTimeListing();
                }
                finally
                {
                    Program.CursorManager.RevertCursor();
                }
            }
            return _frmTimeListingInstance;
        }

        /// <summary>
        ///   Loads the time entries for the given day.
        /// </summary>
        /// <param name="dtDate">The dt date.</param>
        public void LoadEntriesForDay(DateTime dtDate)
        {
            // Drops the time of day, so a value of 14:35 on a given day loads and titles that day
            // at midnight.
            DateTime dateToLoad = dtDate.Date;
            this.PopulateGrid(dateToLoad);
            // The title is set after PopulateGrid, so if the load throws, the caption still names
            // the previously shown day.
            this.Text = "Time for " + dateToLoad.ToShortDateString();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reloads the day already on screen. It is used after an edit, a new entry or a delete, so
        /// the grid reflects the saved data.
        /// </summary>
        private void RepopulateGrid()
        {
            this.PopulateGrid(this._dtDayDisplayed);
        }

        /// <summary>
        ///   Fills the grid with the time entries for the given day.
        /// </summary>
        /// <param name="dtDate">The dt date.</param>
        private void PopulateGrid(DateTime dtDate)
        {
            // This nests inside the wait cursor that the menu handlers already pushed. The
            // matching RevertCursor below pops only this level, so the outer handler's cursor is
            // still restored in the right order.
            Program.CursorManager.SetCursorToWait();
            try
            {
                DateTime dateToLoad = dtDate.Date;
                DataTable dataTable =
                    Program.TimeExpenseData.Time.FindByDay(dtDate);
                // These string columns exist only for display. The grid's column styles map to
                // exactly these four names, so the id columns are not shown.
                dataTable.Columns.Add("Client", typeof(string));
                dataTable.Columns.Add("Job", typeof(string));
                dataTable.Columns.Add("Task", typeof(string));
                dataTable.Columns.Add("Time", typeof(string));
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // A client is looked up for every row without a zero check, unlike job and
                    // task below.
                    int clientId = (int)dataRow["ClientId"];
                    TimeExpenseData.ClientRow clientRow =
                        Program.TimeExpenseData.Client.FindByClientId(clientId);
                    dataRow["Client"] = clientRow.ClientName;

                    int jobId = (int)dataRow["JobId"];
                    // A job id of 0 means no job is assigned, so the cell shows "(None)" and no
                    // lookup is made.
                    if (jobId != 0)
                    {
                        TimeExpenseData.JobRow jobRow =
                            Program.TimeExpenseData.Job.FindByJobId(jobId);
                        dataRow["Job"] = jobRow.JobName;
                    }
                    else
                    {
                        dataRow["Job"] = "(None)";
                    }

                    int taskId = (int)dataRow["TaskId"];
                    // Like the job column, a task id of 0 shows "(None)" instead of looking up a
                    // task.
                    if (taskId != 0)
                    {
                        TimeExpenseData.TaskRow taskRow =
                            Program.TimeExpenseData.Task.FindByTaskId(taskId);
                        dataRow["Task"] = taskRow.TaskName;
                    }
                    else
                    {
                        dataRow["Task"] = "(None)";
                    }

                    // The minutes value is parsed from its text form. Text that is not a whole
                    // number throws, which ends the load and reaches the caller's catch.
                    int timeInt = int.Parse(dataRow["Minutes"].ToString());
                    TimeSpan timeSpan = new TimeSpan(0, timeInt, 0);
                    // Formats the span as two-digit hours and minutes, for example 90 minutes
                    // gives a span of 1 hour 30 minutes, shown as "01:30".
                    dataRow["Time"] =
                        timeSpan.Hours.ToString("00") + ":" + timeSpan.Minutes.ToString("00");
                }

                // The table style has the mapping name "Time", so the column layout applies only
                // when the bound table carries that table name.
                this.dgTimeListing.DataSource = dataTable;
                // The displayed day is recorded only after binding succeeds, so a failed load
                // leaves navigation based on the last day that did load.
                this._dtDayDisplayed = dateToLoad;

                this.dgTimeListing.Focus();
            }
            finally
            {
                Program.CursorManager.RevertCursor();
            }
        }

        /// <summary>
        ///   Handles the Click event of the menuItemExpenses control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemExpenses_Click(object sender, EventArgs e)
        {
            try
            {
                Program.CursorManager.SetCursorToWait();
                FormExpenseListing formExpenseListing =
                    FormExpenseListing.GetInstance();
                // Passes the day shown here, so the expense listing opens on the same date before
                // it is displayed.
                formExpenseListing.LoadEntriesForDay(this._dtDayDisplayed);
                formExpenseListing.Show();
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
        ///   Handles the Click event of the menuItemToday control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemToday_Click(object sender, EventArgs e)
        {
            try
            {
                Program.CursorManager.SetCursorToWait();
                // DateTime.Now.Date gives today's date at midnight, and LoadEntriesForDay
                // truncates it again without changing it.
                this.LoadEntriesForDay(DateTime.Now.Date);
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
        ///   Handles the Click event of the menuItemChangeDay control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemChangeDay_Click(object sender, EventArgs e)
        {
            try
            {
                // The outer try covers getting and showing the selection dialog. The inner try
                // below covers only the reload, so each failure shows the same error dialog
                // without leaving a wait cursor on the stack.
                FormSelectDay formSelectDay = FormSelectDay.GetInstance();
                formSelectDay.SelectedDay = this._dtDayDisplayed;
                DialogResult dr = formSelectDay.ShowDialog();

                // Any result other than Cancel loads the chosen day, not just OK.
                if (dr != DialogResult.Cancel)
                {
                    try
                    {
                        Program.CursorManager.SetCursorToWait();
                        this.LoadEntriesForDay(formSelectDay.SelectedDay);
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
            }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        ///   Handles the Click event of the menuItemPreviousDay control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemPreviousDay_Click(object sender, EventArgs e)
        {
            try
            {
                Program.CursorManager.SetCursorToWait();
                // Steps back one calendar day from the displayed day. AddDays also crosses month
                // and year boundaries, for example from the 1st of March to the last day of
                // February.
                this.LoadEntriesForDay(this._dtDayDisplayed.AddDays(-1));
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
        ///   Handles the Click event of the menuItemNextDay control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemNextDay_Click(object sender, EventArgs e)
        {
            try
            {
                Program.CursorManager.SetCursorToWait();
                this.LoadEntriesForDay(this._dtDayDisplayed.AddDays(1));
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
        /// Looks up the grid's binding manager for its current data source and returns the row
        /// behind the current position. Because the grid is bound to a DataTable, the current item
        /// is a DataRowView.
        /// </summary>
        public DataRow DataRowSelected
        {
            get
            {
                BindingManagerBase bindingManager =
                    this.dgTimeListing.BindingContext[this.dgTimeListing.DataSource];
                return ((DataRowView)bindingManager.Current).Row;
            }
        }

        /// <summary>
        ///   Handles the Click event of the menuItemEdit control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the TimeId of the selected grid row to load the entry into the shared
                // time-entry form.
                int timeId = (int)DataRowSelected["TimeId"];
                FormTimeEntry formTimeEntry =
                    FormTimeEntry.GetInstance();
                formTimeEntry.LoadData(timeId);
                DialogResult dr = formTimeEntry.ShowDialog();

                // Only OK triggers a reload, so a cancelled edit leaves the grid as it was.
                if (dr == DialogResult.OK)
                {
                    this.RepopulateGrid();
                }
            }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        ///   Handles the Click event of the menuItemNew control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemNew_Click(object sender, EventArgs e)
        {
            try
            {
                FormTimeEntry formTimeEntry =
                    FormTimeEntry.GetInstance();
                // The entry form is cleared and given the displayed day before being shown
                // modally.
                formTimeEntry.ClearForNewEntry(this._dtDayDisplayed);
                DialogResult dr = formTimeEntry.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    this.RepopulateGrid();
                }
            }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        ///   Handles the Click event of the menuItemMainMenu control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemMainMenu_Click(object sender, EventArgs e)
        {
            try
            {
                FormStartUp formStartUp =
                    FormStartUp.GetInstance();

                // Brings the start-up form forward through its shared instance. This form stays
                // open and keeps its state.
                formStartUp.Focus();
            }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        /// <summary>
        ///   Handles the Click event of the menuItemDelete control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="T:System.EventArgs" /> instance containing the event data. </param>
        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Confirmation is asked only when the setting is on, and only a Cancel result
                // stops the delete. Any other result goes on to delete.
                if (Program.Settings.ConfirmDeletes)
                {
                    string caption = "Delete Time Entry";
                    string message =
                        "Are you sure you want to delete this time entry for " + this._dtDayDisplayed.ToShortDateString() + "?";
                    DialogResult dr =
                        Program.DisplayOkCancelDialog(caption, message);
                    switch (dr)
                    {
                        case DialogResult.Cancel:
                            return;
                    }
                }

                DataRow dataRow = DataRowSelected;
                if (dataRow == null)
                {
                    Program.DisplayErrorDialog("No row is selected. Please select a row to delete.");
                }

                // The TimeId from the grid row is used to find the matching row in
                // Program.TimeExpenseData.Time, and that row is the one deleted.
                int timeId = (int)dataRow["TimeId"];
                TimeExpenseData.TimeRow timeRow =
                    Program.TimeExpenseData.Time.FindByTimeId(timeId);
                timeRow.Delete();

                // The deletion is saved before the grid is rebuilt, so the reload reads data that
                // no longer contains the deleted entry.
                Program.SaveData();

                this.RepopulateGrid();
            }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
        }

        #endregion

        #region Inherited stuff

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Clearing the shared field lets GetInstance build a new form after this one is
            // disposed.
            _frmTimeListingInstance = null;
            
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///   Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.MenuTimeListing = new System.Windows.Forms.MainMenu();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemEdit = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemExpenses = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator2 = new System.Windows.Forms.MenuItem();
            this.menuItemPreviousDay = new System.Windows.Forms.MenuItem();
            this.menuItemNextDay = new System.Windows.Forms.MenuItem();
            this.menuItemToday = new System.Windows.Forms.MenuItem();
            this.menuItemChangeDay = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator3 = new System.Windows.Forms.MenuItem();
            this.menuItemMainMenu = new System.Windows.Forms.MenuItem();
            this.dgTimeListing = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyleTime = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumnClient = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnJob = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnTask = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnTime = new System.Windows.Forms.DataGridTextBoxColumn();
            this.SuspendLayout();
            // 
            // MenuTimeListing
            // 
            this.MenuTimeListing.MenuItems.Add(this.menuItemNew);
            this.MenuTimeListing.MenuItems.Add(this.menuItemMenu);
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
            this.menuItemMenu.MenuItems.Add(this.menuItemExpenses);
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
            // menuItemExpenses
            // 
            this.menuItemExpenses.Text = "Expenses";
            this.menuItemExpenses.Click += new System.EventHandler(this.menuItemExpenses_Click);
            // 
            // menuItemSeparator2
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
            // dgTimeListing
            // 
            this.dgTimeListing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) | System.Windows.Forms.AnchorStyles.Left)));
            this.dgTimeListing.BackgroundColor = System.Drawing.Color.FromArgb(((byte)(128)), ((byte)(128)), ((byte)(128)));
            this.dgTimeListing.Location = new System.Drawing.Point(0, 0);
            this.dgTimeListing.Name = "dgTimeListing";
            this.dgTimeListing.RowHeadersVisible = false;
            this.dgTimeListing.Size = new System.Drawing.Size(176, 180);
            this.dgTimeListing.TabIndex = 0;
            this.dgTimeListing.TableStyles.Add(this.dataGridTableStyleTime);

            // 
            // dataGridTableStyleTime
            // 
            this.dataGridTableStyleTime.GridColumnStyles.Add(this.dataGridTextBoxColumnClient);
            this.dataGridTableStyleTime.GridColumnStyles.Add(this.dataGridTextBoxColumnJob);
            this.dataGridTableStyleTime.GridColumnStyles.Add(this.dataGridTextBoxColumnTask);
            this.dataGridTableStyleTime.GridColumnStyles.Add(this.dataGridTextBoxColumnTime);
            this.dataGridTableStyleTime.MappingName = "Time";
            // 
            // dataGridTextBoxColumnClient
            // 
            this.dataGridTextBoxColumnClient.Format = "";
            this.dataGridTextBoxColumnClient.HeaderText = "Client";
            this.dataGridTextBoxColumnClient.MappingName = "Client";
            // 
            // dataGridTextBoxColumnJob
            // 
            this.dataGridTextBoxColumnJob.Format = "";
            this.dataGridTextBoxColumnJob.HeaderText = "Job";
            this.dataGridTextBoxColumnJob.MappingName = "Job";
            // 
            // dataGridTextBoxColumnTask
            // 
            this.dataGridTextBoxColumnTask.Format = "";
            this.dataGridTextBoxColumnTask.HeaderText = "Task";
            this.dataGridTextBoxColumnTask.MappingName = "Task";

            // 
            // dataGridTextBoxColumnTime
            // 
            this.dataGridTextBoxColumnTime.Format = "";
            this.dataGridTextBoxColumnTime.HeaderText = "Time";
            this.dataGridTextBoxColumnTime.MappingName = "Time";
            // 
            // FormTimeListing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.dgTimeListing);
            this.KeyPreview = true;
            this.Menu = this.MenuTimeListing;
            this.Name = "FormTimeListing";
            this.Text = "Time";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
