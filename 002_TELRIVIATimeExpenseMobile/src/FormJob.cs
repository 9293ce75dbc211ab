/*
 * Dialog for adding or editing a job, which pairs a client with a name in the Job table. Callers
 * take the shared form from GetInstance, call LoadData for an existing job or ClearForNewEntry for
 * a new one, and show it. Done runs UpdateData, which may create a client first and revives a
 * soft-deleted job with the same client and name instead of adding another row. The field _jobRow
 * carries the row from the load step to the save step.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TELRIVIA.TimeExpense.Mobile
{
	public class FormJob : FormBase
	{
		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemDone;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private System.Windows.Forms.ComboBox cboClient;
		private System.Windows.Forms.Label lblClient;
		private System.Windows.Forms.Label lblJobName;
		private System.Windows.Forms.TextBox txtJobName;

	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Clearing the static reference makes the next GetInstance build a new form instead of
			// returning a disposed one.
			_frmJob = null;
			if( disposing )
			{
				if( components != null ) 
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemDone = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.cboClient = new System.Windows.Forms.ComboBox();
			this.lblClient = new System.Windows.Forms.Label();
			this.lblJobName = new System.Windows.Forms.Label();
			this.txtJobName = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemDone);
			this.mainMenu1.MenuItems.Add(this.menuItemCancel);
			// 
			// menuItemDone
			// 
			this.menuItemDone.Text = "Done";
			this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
			// 
			// menuItemCancel
			// 
			this.menuItemCancel.Text = "Cancel";
			this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
			// 
			// cboClient
			// 
			this.cboClient.Anchor = (AnchorStyles)((AnchorStyles.Top 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.cboClient.Location = new System.Drawing.Point(3, 29);
			this.cboClient.Name = "cboClient";
			this.cboClient.Size = new System.Drawing.Size(169, 22);
			this.cboClient.TabIndex = 0;
			// 
			// lblClient
			// 
			this.lblClient.Location = new System.Drawing.Point(3, 4);
			this.lblClient.Name = "lblClient";
			this.lblClient.Size = new System.Drawing.Size(169, 22);
			this.lblClient.Text = "Client:";
			// 
			// lblJobName
			// 
			this.lblJobName.Location = new System.Drawing.Point(4, 58);
			this.lblJobName.Name = "lblJobName";
			this.lblJobName.Size = new System.Drawing.Size(168, 22);
			this.lblJobName.Text = "Name:";
			// 
			// txtJobName
			// 
			this.txtJobName.Anchor = (AnchorStyles)((AnchorStyles.Top 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.txtJobName.Location = new System.Drawing.Point(4, 84);
			this.txtJobName.Name = "txtJobName";
			this.txtJobName.Size = new System.Drawing.Size(168, 22);
			this.txtJobName.TabIndex = 3;
			// 
			// FormJob
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.txtJobName);
			this.Controls.Add(this.lblJobName);
			this.Controls.Add(this.lblClient);
			this.Controls.Add(this.cboClient);
			this.Menu = this.mainMenu1;
			this.Name = "FormJob";
			this.Text = "Job";
			this.ResumeLayout(false);

		}
		#endregion

		protected static FormJob _frmJob =  new FormJob();

		/// <summary>
		/// Null after ClearForNewEntry, which makes UpdateData treat the save as a new job.
		/// </summary>
		private TELRIVIA.TimeExpense.Mobile.Data.TimeExpenseData.JobRow _jobRow;

		private FormJob()
		{
			InitializeComponent();
          
		}

		static public FormJob  GetInstance()
		{
			if (null == _frmJob)
			{
				_frmJob = new FormJob();
				
			}

			return _frmJob;
		}


		public string JobName
		{
			get
			{
				return txtJobName.Text;

			}
			set	
			{ 
				txtJobName.Text = value; 

			}

		}

		public void LoadData (int iJobId)
		{
			// The lookup runs before the try block, so an exception here reaches the caller
			// instead of the error dialog.
			TELRIVIA.TimeExpense.Mobile.Data.TimeExpenseData.JobRow row = Program.TimeExpenseData.Job.FindByJobId(iJobId);

			Program.CursorManager.SetCursorToWait();

			try
			{

				// The job's client id is passed so that client is preselected.
				Program.PopulateCombo(cboClient, Program.TimeExpenseData.Client, "ClientName", "ClientId",true, true, row.ClientId);

                txtJobName.Text = row.JobName;
				
				_jobRow = row;

			}
			catch (Exception ex)
			{
				Program.DisplayErrorDialog("unexpected error:"+ex.Message);
			}
			finally
			{
				Program.CursorManager.RevertCursor();
			}
		}

		public void ClearForNewEntry()
		{
			Program.CursorManager.SetCursorToWait();

			try
			{
				// Passes -1 where LoadData passes a client id.
				Program.PopulateCombo(cboClient, Program.TimeExpenseData.Client, "ClientName", "ClientId",true, true, -1);
                txtJobName.Text = "";
				_jobRow = null;
			}
			catch (Exception ex)
			{
				Program.DisplayErrorDialog("Unexpected error:"+ex.Message);
			}
			finally
			{
				Program.CursorManager.RevertCursor();
			}
		}

		/// <summary>
		/// Returns true only after the row is written and SaveData returns; false when the client
		/// prompt is cancelled or an error dialog was shown.
		/// </summary>
		private  bool  UpdateData ()
		{
			Program.CursorManager.SetCursorToWait();

			try
			{
				// A selected value of -1 is handled below as a request to create a client; an
				// empty selection makes this cast throw into the general catch.
				int clientId =  (int) cboClient.SelectedValue;

				if (-1 == clientId)
				{
					// The prompt repeats until a client saves or the user cancels; null means
					// cancel, so nothing is saved.
					int? iNewClientId =Program.SimpleEntityManager.PromptAndSaveNew(Program.TimeExpenseData.Client);

					if (!iNewClientId.HasValue)
					{
						return false;

					}

					clientId = iNewClientId.Value;
				}
				// A row that a failed Done left detached is still a new job.
				bool bNewJob = (null == _jobRow || _jobRow.RowState == DataRowState.Detached);
				string sJobName = txtJobName.Text.Trim();

				if (bNewJob)
				{
					//check to see if job exists as deleted, in which case we undelete it.
					string sFilter = string.Format("ClientId={0}", clientId);

					// Quotes are doubled so a name like O'Hara becomes 'O''Hara' in the filter and
					// cannot end the literal early.
					sFilter += " and JobName='"+sJobName.Replace("'", "''")+"'";
					sFilter += " and Deleted=true";

					//get all deleted jobs
					DataRow[] rows = Program.TimeExpenseData.Job.Select(sFilter);
							
					// If several deleted rows match, the first one is revived.
					if (rows.Length >0)
					{
						_jobRow = (TELRIVIA.TimeExpense.Mobile.Data.TimeExpenseData.JobRow) rows[0];
					}
					else
					{
						// The new row stays detached until it is added below.
						_jobRow = Program.TimeExpenseData.Job.NewJobRow();
					}
				}

				_jobRow.BeginEdit();
				_jobRow.ClientId = clientId;
				_jobRow.JobName = txtJobName.Text.Trim();
				// This is what revives a soft-deleted match.
				_jobRow.Deleted = false;
				_jobRow.EndEdit();

				// A revived job is already in the table.
				if (bNewJob && _jobRow.RowState == DataRowState.Detached)
				{
					Program.TimeExpenseData.Job.AddJobRow(_jobRow); 
				}

				Program.SaveData();

				return true;
			}
			catch (ConstraintException)
			{
				string sMsg = "A job with this name already exists";
				Program.DisplayErrorDialog(sMsg);
				return false;

			}
			catch (Exception e)
			{
				Program.DisplayErrorDialog("Unexpected error: "+e.Message);
				return false;
			}
			finally
			{
				Program.CursorManager.RevertCursor();
			}
		}

		private void menuItemDone_Click(object sender, System.EventArgs e)
		{
			try
			{
				bool bJobAdded = UpdateData ();

				// On false the form stays open so the user can correct the entry.
				if( bJobAdded )
				{
					this.DialogResult = DialogResult.OK;
				}
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}

		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;

		}
	}
}
