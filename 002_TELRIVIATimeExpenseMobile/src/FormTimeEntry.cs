#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime;
using System.Xml.Serialization;
using System.ComponentModel;
using TELRIVIA.TimeExpense.Mobile.Data;
#endregion

namespace TELRIVIA.TimeExpense.Mobile
{
    /// <summary>
    /// Add and edit form for one time row, reused through GetInstance. Call LoadData to edit an
    /// existing row or ClearForNewEntry to start a new one before showing it. Done saves and closes
    /// with OK only when validation and any prompts succeed.
    /// </summary>
    public class FormTimeEntry : FormBase
    {
        #region fields

        #region formStateManager
        /// <summary>
        /// Static, so it is shared by every instance. Handlers return early unless it reads Ready,
        /// so events raised while the form fills its combos or saves are ignored.
        /// </summary>
        private static FormStateManager _formStateManager = new FormStateManager();
        #endregion

        #region _timeRow
        private TimeExpenseData.TimeRow _timeRow = null;
        #endregion

        #region _dtNewRecordDay
        private DateTime _dtNewRecordDay = DateTime.MinValue;
        #endregion

        #region _bNewRecord
        private bool _bNewRecord = false;
        #endregion

        #region components
        private System.ComponentModel.IContainer components = null;
        #endregion

        #endregion

        // singleton instance
        #region _frmTimeEntryInstance
        protected static FormTimeEntry _frmTimeEntryInstance = new FormTimeEntry();
        #endregion

        #region properties
        public bool NewRecord
        {
            get { return _bNewRecord; }
        }
        #endregion // properties

        #region methods

        #region constructors
        protected FormTimeEntry()
        {
            InitializeComponent();
        }
        #endregion

        #region GetInstance
        public static FormTimeEntry GetInstance()
        {
            // create singleton instance if null
            if (_frmTimeEntryInstance == null)
            {
                Program.CursorManager.SetCursorToWait();
                try
                {
                    _frmTimeEntryInstance = new FormTimeEntry();
                }
                finally
                {
                    Program.CursorManager.RevertCursor();
                }
            }
            return _frmTimeEntryInstance;
        }
        #endregion // GetInstance

        #region FormTimeEntry_Load
        /// <summary>
        /// Each numeric box takes focus just before Program.SetNumbersMode is called, so keep each
        /// pair together if reordering. Focus ends on the client combo.
        /// </summary>
        private void FormTimeEntry_Load(object sender, EventArgs e)
        {
            txtHours.Focus();
            Program.SetNumbersMode();
            txtMinutes.Focus();
            Program.SetNumbersMode();
            cboClient.Focus();
        }
        #endregion

        #region LoadData
        /// <summary>
        /// iTimeId must name an existing row, because the row overload reads the row's fields with
        /// no null check.
        /// </summary>
        public void LoadData(int iTimeId)
        {
            Program.CursorManager.SetCursorToWait();
            _formStateManager.SetState(FormState.LoadingData);
            try
            {
                TimeExpenseData.TimeRow timeRow = Program.TimeExpenseData.Time.FindByTimeId(iTimeId);
                LoadData(timeRow);
            }
            finally
            {
                _formStateManager.RevertState();
                Program.CursorManager.RevertCursor();
            }
        }

        public void LoadData(TimeExpenseData.TimeRow timeRow)
        {
            Program.CursorManager.SetCursorToWait();
            // While LoadingData, cboClient_SelectedValueChanged returns early, so filling the
            // client combo does not refill the job combo and lose the row's JobId.
            _formStateManager.SetState(FormState.LoadingData);
            try
            {
                // save row
                _timeRow = timeRow;
                // not a new record
                _bNewRecord = false;
                // load the comboboxes
                Program.PopulateClientCombo(cboClient, timeRow.ClientId);
                Program.PopulateJobCombo(cboJob, timeRow.ClientId, true, true, timeRow.JobId);
                Program.PopulateCombo(cboTask, Program.TimeExpenseData.Task, "TaskName", "TaskId", true, true, timeRow.TaskId);
                // enable buttons
                menuItemRevert.Enabled = true;
                // set time hours/minutes
                TimeSpan timespan = new TimeSpan(0, timeRow.Minutes, 0);
                this.txtHours.Text = ((int)timespan.TotalHours).ToString("00");
                this.txtMinutes.Text = timespan.Minutes.ToString("00");
                this.txtNotes.Text = timeRow.Notes;

                // set title
                this.Text = "Time - " + _timeRow.Date.ToString(Program.Settings.DateFormat);
            }
            finally
            {
                _formStateManager.RevertState();
                Program.CursorManager.RevertCursor();
            }
        }
        #endregion // LoadData

        #region ClearForNewEntry
        public void ClearForNewEntry(DateTime dtDay)
        {
            Program.CursorManager.SetCursorToWait();
            _formStateManager.SetState(FormState.LoadingData);
            try
            {
                // load the comboboxes
                Program.PopulateClientCombo(cboClient, -1);
                Program.PopulateJobCombo(cboJob, null, true, true);
                Program.PopulateCombo(cboTask, Program.TimeExpenseData.Task, "TaskName", "TaskId", true, true);
                // disable buttons
                menuItemRevert.Enabled = false;
                // clear time
                this.txtHours.Text = "";
                this.txtMinutes.Text = "";
                // clear notes
                this.txtNotes.Text = "";
                // save date
                _timeRow = null;
                // Time of day is dropped; this date is written to the new row on save.
                _dtNewRecordDay = dtDay.Date;

                // set title
                this.Text = "New Time - " + _dtNewRecordDay.ToString(Program.Settings.DateFormat);

                // new record
                _bNewRecord = true;
            }
            finally
            {
                _formStateManager.RevertState();
                Program.CursorManager.RevertCursor();
            }
        }

        #endregion

        #region UpdateData
        /// <summary>
        /// Returns false, leaving the form open, when a time box is not numeric or a new client,
        /// job or task prompt is cancelled. In that case the time row is not written. Exceptions
        /// from saving reach menuItemDone_Click.
        /// </summary>
        private bool UpdateData()
        {
            _formStateManager.SetState(FormState.SavingData);
            try
            {
                // validate inputs

                // hours
                this.txtHours.Text = this.txtHours.Text.Trim();
                if (!StringManipulation.IsNumeric(txtHours.Text))
                {
                    Program.DisplayWarningDialog("Hours and Minutes must be numeric");
                    txtHours.Focus();
                    return false;
                }
                // minutes
                this.txtMinutes.Text = this.txtMinutes.Text.Trim();
                if (!StringManipulation.IsNumeric(txtMinutes.Text))
                {
                    Program.DisplayWarningDialog("Hours and Minutes must be numeric");
                    txtMinutes.Focus();
                    return false;
                }

                // client combo
                int iClientId = (int)cboClient.SelectedValue;
                // check for new client
                if (iClientId == -1)
                {
                    int? iResult = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.Client);
                    if (!iResult.HasValue)
                        return false;
                    iClientId = iResult.Value;
                    Program.PopulateClientCombo(cboClient, iClientId);
                }
                // job combo
                int iJobId = (cboJob.SelectedValue != null) ? (int)cboJob.SelectedValue : 0;
                // check for new job
                if (iJobId == -1)
                {
                    // Runs after the client is resolved, so a job can be created under a client
                    // made moments earlier.
                    int? iResult = Program.PromptForAndSaveNewJob(iClientId);
                    if (!iResult.HasValue)
                        return false;
                    iJobId = iResult.Value;
                    Program.PopulateJobCombo(cboJob, iClientId, true, true, iJobId);
                }
                // task combo
                int iTaskId = (int)cboTask.SelectedValue;
                // check for new task
                if (iTaskId == -1)
                {
                    int? iResult = Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.Task);
                    if (!iResult.HasValue)
                        return false;
                    iTaskId = iResult.Value;
                    Program.PopulateCombo(cboTask, Program.TimeExpenseData.Task, "TaskName", "TaskId", true, true, iTaskId);
                }
                // parse time
                int iHours = StringManipulation.StringToInt(txtHours.Text);
                int iMinutes = StringManipulation.StringToInt(txtMinutes.Text);
                iMinutes += iHours * 60;

                // save data...
                // get/create row
                TimeExpenseData.TimeRow timeRow = null;
                // An edited row is changed in place in the table. A new row stays detached until
                // it is added below.
                if (NewRecord)
                    timeRow = Program.TimeExpenseData.Time.NewTimeRow();
                else
                    timeRow = _timeRow;
                // enforce chronology of edits
                timeRow.BeginEdit();
                // set fields
                // only change date for new record, editing date causes it to instantly
                // change group box and makes timerow invalid
                if (NewRecord)
                    timeRow.Date = _dtNewRecordDay.Date;
                timeRow.ClientId = iClientId;
                timeRow.JobId = iJobId;
                timeRow.TaskId = iTaskId;
                timeRow.Minutes = iMinutes;
                timeRow.Notes = txtNotes.Text;
                // force changes to apply
                timeRow.EndEdit();

                Program.CursorManager.SetCursorToWait();
                try
                {
                    // new record
                    if (NewRecord)
                        Program.TimeExpenseData.Time.AddTimeRow(timeRow);
                    // A new row joins the table only after EndEdit, just before the whole data set
                    // is saved.
                    Program.SaveData();
                }
                finally
                {
                    Program.CursorManager.RevertCursor();
                }
            }
            finally
            {
                _formStateManager.RevertState();
            }
            return true;
        }
        #endregion

        #region menuItemDone_Click
        private void menuItemDone_Click(object sender, EventArgs e)
        {
            // Ignored unless Ready, so Done cannot start a second save while a load or save is
            // under way.
            if (_formStateManager.CurrentState != FormState.Ready)
                return;
            try
            {
                Program.CursorManager.SetCursorToWait();
                bool bResult = UpdateData();
                // On failure DialogResult is left alone, so the form stays open for correction.
                if (bResult)
                    DialogResult = DialogResult.OK;
                // cursor is reverted in finally block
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

        #endregion // menuItemDone_Click

        #region menuItemRevert_Click
        private void menuItemRevert_Click(object sender, EventArgs e)
        {
            try
            {
                // Reloading from the stored row discards unsaved changes in the controls. A new
                // entry has nothing to revert to.
                if (_timeRow != null)
                    LoadData(_timeRow);
            }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
        }
        #endregion

        #region menuItemCancel_Click
        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            if (_formStateManager.CurrentState != FormState.Ready)
                return;
            DialogResult = DialogResult.Cancel;
        }
        #endregion // menuItemCancel_Click

        #region cboClient_SelectedValueChanged
        private void cboClient_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_formStateManager.CurrentState != FormState.Ready)
                return;

            // Changing client refills the job combo for that client, dropping any previous job
            // choice.
            if (cboClient.SelectedValue != null)
            {
                int iClientId = int.Parse(cboClient.SelectedValue.ToString());
                Program.PopulateJobCombo(cboJob, iClientId, true, true);
            }
        }
        #endregion
        #region Digits only formatting
        private void txtHours_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void txtHours_KeyUp(object sender, KeyEventArgs e)
        {
        
        
        }

        private void txtHours_KeyPress(object sender, KeyPressEventArgs e)
        {
        
        
        }
        #endregion
        #region menuItemNewClient_Click
        private void menuItemNewClient_Click(object sender, EventArgs e)
        {
            if (_formStateManager.CurrentState != FormState.Ready)
                return;
            try
            {
                // SavingData keeps the client change handler from refilling the job combo. The
                // finally reverts it even on the early return when the prompt is cancelled.
                _formStateManager.SetState(FormState.SavingData);
                // need to make sure it saves before returning, otherwise loop
                int? iClientId = null;
                // Prompts again while SaveNew returns no id. Only cancelling the prompt, which
                // returns null, leaves the loop.
                while (!iClientId.HasValue)
                {
                    // prompt for text
                    string strNewEntityName = Program.PromptForText("New Client", "Enter name for new client.");
                    if (strNewEntityName == null)
                        return;
                    // save it
                    iClientId = Program.SimpleEntityManager.SaveNew(Program.TimeExpenseData.Client, strNewEntityName);
                }
                Program.PopulateClientCombo(cboClient, iClientId);
            }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
            finally
            {
                _formStateManager.RevertState();
            }
        }
        #endregion
        #region menuItemNewJob_Click
        private void menuItemNewJob_Click(object sender, EventArgs e)
        {
            if (_formStateManager.CurrentState != FormState.Ready)
                return;
            try
            {
                _formStateManager.SetState(FormState.SavingData);
                // see if there is a selected client
                int iClientId = (int)cboClient.SelectedValue;
                // A job needs a client, so when the new-client entry is selected a client is
                // created first.
                if (iClientId == -1)
                {
                    // need to make sure it saves before returning
                    // otherwise loop
                    int? iThisClientId = null;
                    while (!iThisClientId.HasValue)
                    {
                        // prompt for new client
                        string strPromptText = "Enter name for new client that will be associated with this new job";
                        string strNewClientName =
                            Program.PromptForText("New Client", strPromptText);
                        if (strNewClientName == null)
                            return;
                        iThisClientId = Program.SimpleEntityManager.SaveNew(Program.TimeExpenseData.Client, strNewClientName);
                    }
                    iClientId = iThisClientId.Value;
                    Program.PopulateClientCombo(cboClient, iClientId);
                }
                    // now prompt for new job
                    int? iJobId = null;
                    while (!iJobId.HasValue)
                    {
                        // prompt for text
                        string strNewEntityName = Program.PromptForText("New Job", "Enter name for new job.");
                        if (strNewEntityName == null)
                            return;
                        iJobId = Program.TimeExpenseData.SaveNewJob(iClientId, strNewEntityName);
                    }
                    Program.PopulateJobCombo(cboJob, iClientId, true, true);
                    // The new job is selected after the combo is refilled. The SavingData state
                    // keeps the client handler from interfering.
                    cboJob.SelectedValue = iJobId;
                }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
            finally
            {
                _formStateManager.RevertState();
            }
        }
        #endregion
        #region menuItemNewTask_Click
        private void menuItemNewTask_Click(object sender, EventArgs e)
        {
            if (_formStateManager.CurrentState != FormState.Ready)
                return;
            try
            {
                _formStateManager.SetState(FormState.SavingData);
                // need to make sure it saves before returning
                // otherwise loop
                int? iTaskId = null;
                // Same loop as for clients: it repeats until the task saves or the prompt is
                // cancelled.
                while (!iTaskId.HasValue)
                {
                    // prompt for text
                    string strNewEntityName = Program.PromptForText("New Task", "Enter name for new task.");
                    if (strNewEntityName == null)
                        return;
                    iTaskId = Program.SimpleEntityManager.SaveNew(Program.TimeExpenseData.Task, strNewEntityName);
                }
                Program.PopulateCombo(cboTask, Program.TimeExpenseData.Task, "TaskName", "TaskId", true, true, iTaskId);
            }
            catch
            {
                Program.DisplayUnexpectedErrorDialog();
            }
            finally
            {
                _formStateManager.RevertState();
            }
        }
        #endregion


        private void cboClient_GotFocus(object sender, EventArgs e)
        {
            // Scrolls back to the top whenever the client combo takes focus, including when Load
            // leaves focus there.
            AutoScrollPosition = new Point(0,0);
        }


        #endregion // methods

        private void txtMinutes_TextChanged(object sender, EventArgs e)
        {

        }

        private void menuItemMenu_Click(object sender, EventArgs e)
        {

        }

        #region dispose
        protected override void Dispose(bool disposing)
        {
            // Cleared so GetInstance builds a new form instead of returning this disposed one.
            _frmTimeEntryInstance = null;
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion // dispose

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.MenuTimeEntry = new System.Windows.Forms.MainMenu();
            this.menuItemDone = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemNewClient = new System.Windows.Forms.MenuItem();
            this.menuItemNewJob = new System.Windows.Forms.MenuItem();
            this.menuItemNewTask = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemRevert = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.cboClient = new System.Windows.Forms.ComboBox();
            this.cboJob = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cboTask = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtHours = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtNotes = new System.Windows.Forms.TextBox();
            this.txtMinutes = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // MenuTimeEntry
            // 
            this.MenuTimeEntry.MenuItems.Add(this.menuItemDone);
            this.MenuTimeEntry.MenuItems.Add(this.menuItemMenu);
            // 
            // menuItemDone
            // 
            this.menuItemDone.Text = "Done";
            this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemNewClient);
            this.menuItemMenu.MenuItems.Add(this.menuItemNewJob);
            this.menuItemMenu.MenuItems.Add(this.menuItemNewTask);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator1);
            this.menuItemMenu.MenuItems.Add(this.menuItemRevert);
            this.menuItemMenu.MenuItems.Add(this.menuItemCancel);
            this.menuItemMenu.Text = "Menu";
            this.menuItemMenu.Click += new System.EventHandler(this.menuItemMenu_Click);
            // 
            // menuItemNewClient
            // 
            this.menuItemNewClient.Text = "Add New Client";
            this.menuItemNewClient.Click += new System.EventHandler(this.menuItemNewClient_Click);
            // 
            // menuItemNewJob
            // 
            this.menuItemNewJob.Text = "Add New Job";
            this.menuItemNewJob.Click += new System.EventHandler(this.menuItemNewJob_Click);
            // 
            // menuItemNewTask
            // 
            this.menuItemNewTask.Text = "Add New Task";
            this.menuItemNewTask.Click += new System.EventHandler(this.menuItemNewTask_Click);
            // 
            // menuItemSeparator1
            // 
            this.menuItemSeparator1.Text = "-";
            // 
            // menuItemRevert
            // 
            this.menuItemRevert.Text = "Revert";
            this.menuItemRevert.Click += new System.EventHandler(this.menuItemRevert_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // cboClient
            // 
            this.cboClient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboClient.DisplayMember = "ClientName";
            this.cboClient.Location = new System.Drawing.Point(4, 18);
            this.cboClient.Name = "cboClient";
            this.cboClient.Size = new System.Drawing.Size(165, 22);
            this.cboClient.TabIndex = 0;
            this.cboClient.ValueMember = "ClientId";
            this.cboClient.GotFocus += new System.EventHandler(this.cboClient_GotFocus);
            this.cboClient.SelectedValueChanged += new System.EventHandler(this.cboClient_SelectedValueChanged);
            // 
            // cboJob
            // 
            this.cboJob.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboJob.DisplayMember = "JobName";
            this.cboJob.Location = new System.Drawing.Point(4, 61);
            this.cboJob.Name = "cboJob";
            this.cboJob.Size = new System.Drawing.Size(165, 22);
            this.cboJob.TabIndex = 1;
            this.cboJob.ValueMember = "JobId";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 15);
            this.label1.Text = "Client:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 15);
            this.label2.Text = "Job:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 15);
            this.label3.Text = "Task:";
            // 
            // cboTask
            // 
            this.cboTask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTask.DisplayMember = "TaskName";
            this.cboTask.Location = new System.Drawing.Point(4, 104);
            this.cboTask.Name = "cboTask";
            this.cboTask.Size = new System.Drawing.Size(165, 22);
            this.cboTask.TabIndex = 7;
            this.cboTask.ValueMember = "TaskId";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 132);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 22);
            this.label4.Text = "Time (hh:mm):";
            // 
            // txtHours
            // 
            this.txtHours.Location = new System.Drawing.Point(88, 132);
            this.txtHours.MaxLength = 2;
            this.txtHours.Name = "txtHours";
            this.txtHours.Size = new System.Drawing.Size(20, 22);
            this.txtHours.TabIndex = 9;
            this.txtHours.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtHours_KeyUp);
            this.txtHours.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtHours_KeyPress);
            this.txtHours.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHours_KeyDown);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(114, 132);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(5, 22);
            this.label5.Text = ":";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 157);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(170, 15);
            this.label6.Text = "Notes:";
            // 
            // txtNotes
            // 
            this.txtNotes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNotes.Location = new System.Drawing.Point(4, 175);
            this.txtNotes.Multiline = true;
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.Size = new System.Drawing.Size(165, 75);
            this.txtNotes.TabIndex = 20;
            // 
            // txtMinutes
            // 
            this.txtMinutes.Location = new System.Drawing.Point(124, 132);
            this.txtMinutes.MaxLength = 2;
            this.txtMinutes.Name = "txtMinutes";
            this.txtMinutes.Size = new System.Drawing.Size(20, 22);
            this.txtMinutes.TabIndex = 20;
            this.txtMinutes.TextChanged += new System.EventHandler(this.txtMinutes_TextChanged);
            // 
            // FormTimeEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(169, 173);
            this.Controls.Add(this.txtMinutes);
            this.Controls.Add(this.txtNotes);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtHours);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cboTask);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cboJob);
            this.Controls.Add(this.cboClient);
            this.KeyPreview = true;
            this.Menu = this.MenuTimeEntry;
            this.Name = "FormTimeEntry";
            this.Text = "Time Entry";
            this.Load += new System.EventHandler(this.FormTimeEntry_Load);
            this.ResumeLayout(false);
        }
        private MainMenu MenuTimeEntry;
        private MenuItem menuItemDone;
        private MenuItem menuItemMenu;
        private ComboBox cboClient;
        private ComboBox cboJob;
        private Label label1;
        private Label label2;
        private Label label3;
        private ComboBox cboTask;
        private Label label4;
        private TextBox txtHours;
        private Label label5;
        private Label label6;
        private TextBox txtNotes;
        private TextBox txtMinutes;
        private MenuItem menuItemNewClient;
        private MenuItem menuItemNewJob;
        private MenuItem menuItemNewTask;
        private MenuItem menuItemSeparator1;
        private MenuItem menuItemCancel;
        private MenuItem menuItemRevert;
        #endregion

    }


}
