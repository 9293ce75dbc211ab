/*
 * Settings dialog for the data file location, the purge threshold in days and delete confirmation,
 * all kept in Program.Settings. Load copies the settings into the controls; Done runs SaveSettings
 * and closes with OK if it succeeds. SaveSettings can wait for a storage card, then ask through
 * FormFileFoundInLocation whether to use a data file that already exists at the new location, and
 * either reload data from it or save the current data under the new setting before persisting the
 * settings. Done and Cancel ignore clicks while the form state is not Ready.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TimeExpenseDataUtil;


namespace TELRIVIA.TimeExpense.Mobile
{
	public class FormSettings : FormBase
	{
		/// <summary>
		/// Created lazily by GetInstance and cleared by Dispose.
		/// </summary>
		private static FormSettings _frmSettingsInstance;

		private FormSettings()
		{
			InitializeComponent();

		}
		
		public static FormSettings  GetInstance()
		{
			if (null == _frmSettingsInstance)
			{
				_frmSettingsInstance = new FormSettings();
				
			}

			return _frmSettingsInstance;

		}

		private FormStateManager _formStateManager = new FormStateManager();


		private void FormSettings_Load(object sender, System.EventArgs e)
		{
			// Focus goes to the purge box before Program.SetNumbersMode and to the location combo
			// after it; settings load last.
			txtPurgeThreshold.Focus();
			Program.SetNumbersMode();
			cboDataFileLocation.Focus();
			LoadSettings();
		}
		
		public void LoadSettings()
		{
			// The enum value is used directly as the combo index, in the order the items are
			// added.
			cboDataFileLocation.SelectedIndex = (int)Program.Settings.DataFileLocation;
			txtPurgeThreshold.Text = Program.Settings.PurgeThreshold.ToString();
			chkConfirmDeletes.Checked = Program.Settings.ConfirmDeletes;

		}

		private void menuItemDone_Click(object sender, System.EventArgs e)
		{
			// A click while the form state is anything other than Ready is ignored.
			if( FormState.Ready != _formStateManager.CurrentState )
			{
				return;

			}

			try
			{
				Program.CursorManager.SetCursorToWait();

				bool bSettingsSaved = SaveSettings();

				if( bSettingsSaved )
				{
					this.DialogResult = DialogResult.OK;
				
				}
				// A purge threshold that is not numeric keeps the dialog open for correction.
				else if( StringManipulation.IsNumeric(txtPurgeThreshold.Text) )
				{
					// Numeric threshold but a false result (a cancelled prompt or a false
					// Settings.Save) closes with Cancel; values already assigned to
					// Program.Settings stay in memory.
					this.DialogResult = DialogResult.Cancel;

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
		/// Returns false when the purge threshold is not numeric or the user cancels the storage
		/// card prompt or the file-found dialog. Otherwise it returns the result of Settings.Save.
		/// </summary>
		private bool SaveSettings()
		{
			//purge threshold

			if( !StringManipulation.IsNumeric(txtPurgeThreshold.Text))
			{
				// Returns before any setting is changed, so a bad threshold leaves all settings as
				// they were.
				Program.DisplayWarningDialog("Purge threshold must be numeric");
				txtPurgeThreshold.Focus();
				return false;

			}
			else
			{
       			// The text box allows three characters at most, so typed values reach at most 999.
       			Program.Settings.PurgeThreshold = int.Parse(txtPurgeThreshold.Text);
			
			}
			Program.Settings.ConfirmDeletes = chkConfirmDeletes.Checked;

			//data file location
			DataFileLocation dataFileLocation = (DataFileLocation) cboDataFileLocation.SelectedIndex;

			// The card check runs only when Storage Card is chosen and its directory is missing.
			if( DataFileLocation.StorageCard == dataFileLocation && !Directory.Exists(Program.StorageCardPath) )
			{
				DialogResult dialogResult;
				// The card is checked again after each OK, so the prompt repeats until the card
				// appears or the user does not press OK.
				do
				{
					string sMessage = "Storage Card was specified for data file location but none is present.\nPlease insert a storage card to continue or cancel.";
					dialogResult = Program.DisplayOkCancelDialog( "No Storage Card", sMessage );
				
				}
				while( !Directory.Exists(Program.StorageCardPath) && DialogResult.OK == dialogResult );

				// If the card appeared, the result is OK and saving goes on.
				if( DialogResult.Cancel == dialogResult )
				{
					return false;

				}

			}

			// When the location does not change, no data is moved and only the settings are saved.
			if( dataFileLocation != Program.Settings.DataFileLocation )
			{
				// Reports whether a data file already exists at the target location.
				DataFileLocationInfo dataFileLocationInfo = new DataFileLocationInfo(dataFileLocation);

				if( dataFileLocationInfo.FileExists )
				{
					// The default cursor is shown while the dialog waits for input; the finally
					// block restores the wait cursor.
					Program.CursorManager.SetCursorToDefault();
			
					DialogResult dialogResult;
				
					FormFileFoundInLocation frmFileFoundInLocation;

					try 
					{
						frmFileFoundInLocation = FormFileFoundInLocation.GetInstance();
						dialogResult = frmFileFoundInLocation.ShowDialog();

					}
					finally
					{
						Program.CursorManager.RevertCursor();

					}

					if( DialogResult.Cancel == dialogResult )
					{
						return false;

					}

					// Current data is unloaded before the location changes, and then loaded from
					// the file found at the new location.
					if( frmFileFoundInLocation.UseFileFound )
					{
						Program.UnloadData();
						Program.Settings.DataFileLocation = dataFileLocation;
						Program.LoadData();

					}
					else
					{
						// The location is changed before SaveData, so the save uses the new
						// setting.
						Program.Settings.DataFileLocation = dataFileLocation;
						Program.SaveData();

					}
				}
				else
				{
					Program.Settings.DataFileLocation = dataFileLocation;
					Program.SaveData();

				}
			}
		
			// Its result decides whether Done closes the dialog with OK.
			return Program.Settings.Save();
		}

		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			if( FormState.Ready != _formStateManager.CurrentState )
			{
				return;

			}

			this.DialogResult = DialogResult.Cancel;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Clearing the static reference makes GetInstance build a new form after disposal.
			_frmSettingsInstance = null;
			if( disposing )
			{
				if( components != null ) 
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		
		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemDone;
		private System.Windows.Forms.MenuItem menuItemCancel;
		/// <summary>
		/// Items are added in the same order as the DataFileLocation values.
		/// </summary>
		private System.Windows.Forms.ComboBox cboDataFileLocation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtPurgeThreshold;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkConfirmDeletes;
	
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemDone = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.cboDataFileLocation = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtPurgeThreshold = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.chkConfirmDeletes = new System.Windows.Forms.CheckBox();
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
			// cboDataFileLocation
			// 
			this.cboDataFileLocation.Anchor = (AnchorStyles)((AnchorStyles.Top 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.cboDataFileLocation.Items.Add("Application Data");
			this.cboDataFileLocation.Items.Add("Storage Card");
			this.cboDataFileLocation.Location = new System.Drawing.Point(3, 35);
			this.cboDataFileLocation.Name = "cboDataFileLocation";
			this.cboDataFileLocation.Size = new System.Drawing.Size(170, 22);
			this.cboDataFileLocation.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(170, 22);
			this.label1.Text = "Data File Location:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(3, 62);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(170, 22);
			this.label2.Text = "Purge default:";
			// 
			// txtPurgeThreshold
			// 
			this.txtPurgeThreshold.Location = new System.Drawing.Point(3, 81);
			this.txtPurgeThreshold.MaxLength = 3;
			this.txtPurgeThreshold.Name = "txtPurgeThreshold";
			this.txtPurgeThreshold.Size = new System.Drawing.Size(25, 22);
			this.txtPurgeThreshold.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(34, 81);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(37, 22);
			this.label3.Text = "days";
			// 
			// chkConfirmDeletes
			// 
			this.chkConfirmDeletes.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Bold);
			this.chkConfirmDeletes.Location = new System.Drawing.Point(3, 115);
			this.chkConfirmDeletes.Name = "chkConfirmDeletes";
			this.chkConfirmDeletes.Size = new System.Drawing.Size(103, 22);
			this.chkConfirmDeletes.TabIndex = 2;
			this.chkConfirmDeletes.Text = "Confirm Deletes";
			// 
			// FormSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.txtPurgeThreshold);
			this.Controls.Add(this.chkConfirmDeletes);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cboDataFileLocation);
			this.Menu = this.mainMenu1;
			this.Name = "FormSettings";
			this.Text = "Settings";
			this.Load += new System.EventHandler(this.FormSettings_Load);
			this.ResumeLayout(false);

		}
		#endregion

	
	}
}
