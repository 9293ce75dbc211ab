/*
 * Keeps one prompt form for the whole program. GetInstance returns the shared instance and builds
 * a new one only after Dispose has cleared the static field. A caller sets Title, Instructions and
 * InputText, shows the form modally and then reads InputText back. The menu handlers only set
 * DialogResult, and setting it is what ends a modal ShowDialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELRIVIA.TimeExpense.Mobile
{
	/// <summary>
	/// The shared text prompt behind Program.PromptForText. Done closes it with OK, Cancel with
	/// Cancel.
	/// </summary>
	public class FormInput : FormBase
	{
		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu MenuInput;
		private System.Windows.Forms.MenuItem menuItemDone;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.TextBox txtInput;

		/// <summary>
		/// Built as soon as the class is first used, unlike the home form's field, which waits for
		/// GetInstance.
		/// </summary>
		protected static FormInput _frmInputInstance = new FormInput();

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Cleared first so that the next GetInstance makes a new form rather than handing back
			// this disposed one.
			_frmInputInstance = null;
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
			this.MenuInput = new System.Windows.Forms.MainMenu();
			this.menuItemDone = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.txtInput = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// MenuInput
			// 
			this.MenuInput.MenuItems.Add(this.menuItemDone);
			this.MenuInput.MenuItems.Add(this.menuItemCancel);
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
			// lblInstructions
			// 
			this.lblInstructions.Anchor = (AnchorStyles)((AnchorStyles.Top 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.lblInstructions.Location = new System.Drawing.Point(3, 4);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size(170, 44);
			// 
			// txtInput
			// 
			this.txtInput.Anchor = (AnchorStyles)((AnchorStyles.Top 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.txtInput.Location = new System.Drawing.Point(3, 51);
			this.txtInput.Name = "txtInput";
			this.txtInput.Size = new System.Drawing.Size(170, 22);
			this.txtInput.TabIndex = 0;
			// 
			// FormInput
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.txtInput);
			this.Controls.Add(this.lblInstructions);
			this.Menu = this.MenuInput;
			this.Name = "FormInput";
			this.Text = "Input";
			this.ResumeLayout(false);

		}
		#endregion

		protected FormInput()
		{
			InitializeComponent();
		}

		public static FormInput GetInstance()
		{
			if (null == _frmInputInstance)
			{
				_frmInputInstance = new FormInput();
			}

			return _frmInputInstance;
		}

		public string Title
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		public string Instructions
		{
			get { return lblInstructions.Text; }
			set { lblInstructions.Text = value; }
		}

		public string InputText
		{
			get { return txtInput.Text; }
			set { txtInput.Text = value; }
		}

		private void menuItemDone_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
