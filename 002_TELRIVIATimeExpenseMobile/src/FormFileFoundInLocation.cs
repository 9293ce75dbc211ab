/*
 * Asks, after a data file turns up in a newly chosen location, whether to use that file or move
 * the loaded data over it. The two check boxes act as one either-or choice, each handler flipping
 * the other, and the menu items end the dialog with OK or Cancel so the caller can then read
 * UseFileFound. GetInstance hands out one shared instance and builds a new one once it has been
 * disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELRIVIA.TimeExpense.Mobile 
{
	public class FormFileFoundInLocation : FormBase
	{
        private System.ComponentModel.IContainer components;

		private MainMenu mainMenu1;
		private MenuItem menuItemOK;
		private MenuItem menuItemCancel;
        private CheckBox chkOverwrite;
        private Label label1;
        private Label label2;
        private Label label3;
        private CheckBox chkUseFile;

		#region class protocol
		protected override void Dispose( bool disposing )
		{
			// Clearing the shared reference first makes the next GetInstance call build a new form
			// instead of returning a disposed one.
			_frmFileFoundInLocation = null;
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemOK = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.chkOverwrite = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chkUseFile = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemOK);
            this.mainMenu1.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemOK
            // 
            this.menuItemOK.Text = "OK";
            this.menuItemOK.Click += new System.EventHandler(this.menuItemOK_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // chkOverwrite
            // 
            this.chkOverwrite.BackColor = System.Drawing.Color.White;
            this.chkOverwrite.Location = new System.Drawing.Point(3, 118);
            this.chkOverwrite.Name = "chkOverwrite";
            this.chkOverwrite.Size = new System.Drawing.Size(170, 55);
            this.chkOverwrite.TabIndex = 1;
            this.chkOverwrite.Text = "Move";
            this.chkOverwrite.CheckStateChanged += new System.EventHandler(this.chkOverwrite_CheckStateChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(169, 46);
            this.label1.Text = "A data file was found in the location you specified.\r\nWould you like to...";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label2.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(21, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 46);
            this.label2.Text = "Use this file. Currently loaded data file will still be available in previous loc" +
                "ation.\r\n";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label3.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(21, 123);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(140, 46);
            this.label3.Text = "Move currently loaded data to new location. Existing file there will be overwrit" +
                "ten.";
            // 
            // chkUseFile
            // 
            this.chkUseFile.Checked = true;
            this.chkUseFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseFile.Location = new System.Drawing.Point(3, 57);
            this.chkUseFile.Name = "chkUseFile";
            this.chkUseFile.Size = new System.Drawing.Size(170, 55);
            this.chkUseFile.TabIndex = 0;
            this.chkUseFile.Text = "Use";
            this.chkUseFile.CheckStateChanged += new System.EventHandler(this.chkUseFile_CheckStateChanged);
            // 
            // FormFileFoundInLocation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chkOverwrite);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkUseFile);
            this.Menu = this.mainMenu1;
            this.Name = "FormFileFoundInLocation";
            this.Text = "File Found";
            this.Load += new System.EventHandler(this.FormFileFoundInLocation_Load);
            this.ResumeLayout(false);

        }
        #endregion
        #region Singleton
		public static FormFileFoundInLocation GetInstance()
		{
			if (_frmFileFoundInLocation==null)
			{
				_frmFileFoundInLocation = new FormFileFoundInLocation();
			}
			return _frmFileFoundInLocation;
		}
		private static FormFileFoundInLocation _frmFileFoundInLocation = new FormFileFoundInLocation();
        #endregion
        #region Public members
        /// <summary>
        /// True means Use is ticked; false means Move is ticked.
        /// </summary>
        public bool UseFileFound
        {
            get
            {
                return chkUseFile.Checked;
            }
        }
        #endregion
        #region Constructor
        private FormFileFoundInLocation()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }
        #endregion
        #region Event handling
        private void menuItemOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
        private void menuItemCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;	
        }
        private void chkUseFile_CheckStateChanged(object sender, System.EventArgs e)
        {
            // Setting the partner box runs its handler, which assigns this box the value it
            // already has, so the exchange stops after one round.
            this.chkOverwrite.Checked = !this.chkUseFile.Checked;
        }

        private void chkOverwrite_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.chkUseFile.Checked = !this.chkOverwrite.Checked;
        }
        #endregion

        private void FormFileFoundInLocation_Load(object sender, EventArgs e)
        {

        }


	}


}
