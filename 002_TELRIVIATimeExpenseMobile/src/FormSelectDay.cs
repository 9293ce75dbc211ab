/*
 * Reusable dialog with one date picker: callers set SelectedDay, show the form, and read
 * SelectedDay back after OK. Both the getter and the setter drop the time of day. Dispose clears
 * the shared instance so GetInstance builds a new form next time.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELRIVIA.TimeExpense.Mobile
{
	public class FormSelectDay : FormBase
	{
		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu MenuSelectDay;
		private System.Windows.Forms.DateTimePicker dtpSelectDay;
		private System.Windows.Forms.MenuItem menuItemDone;
		private System.Windows.Forms.MenuItem menuItemCancel;

		/// <summary>
		/// Created when the class is first used; GetInstance only recreates it after Dispose clears
		/// it.
		/// </summary>
		protected static FormSelectDay _frmSelectDayInstance = new FormSelectDay();

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			_frmSelectDayInstance = null;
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
			this.MenuSelectDay = new System.Windows.Forms.MainMenu();
			this.menuItemDone = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.dtpSelectDay = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// MenuSelectDay
			// 
			this.MenuSelectDay.MenuItems.Add(this.menuItemDone);
			this.MenuSelectDay.MenuItems.Add(this.menuItemCancel);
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
			// dtpSelectDay
			// 
			this.dtpSelectDay.Anchor = (AnchorStyles)((AnchorStyles.Top 
				| AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.dtpSelectDay.Location = new System.Drawing.Point(0, 34);
			this.dtpSelectDay.Name = "dtpSelectDay";
			this.dtpSelectDay.Size = new System.Drawing.Size(176, 23);
			this.dtpSelectDay.TabIndex = 0;
			// 
			// FormSelectDay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.dtpSelectDay);
			this.KeyPreview = true;
			this.Menu = this.MenuSelectDay;
			this.Name = "FormSelectDay";
			this.Text = "Select Day";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Protected, so outside code goes through GetInstance.
		/// </summary>
		protected FormSelectDay()
		{
			InitializeComponent();
          
		}

		public DateTime SelectedDay
		{
			get
			{
				// Only the date is returned, so 14:30 on a day comes back as midnight of that day.
				return dtpSelectDay.Value.Date;

			}
			set	
			{ 
				dtpSelectDay.Value = value.Date; 

			}

		}

		public static FormSelectDay  GetInstance()
		{
			if (null == _frmSelectDayInstance)
			{
				_frmSelectDayInstance = new FormSelectDay();
				
			}

			return _frmSelectDayInstance;
		}

		private void menuItemDone_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal dialog; the chosen day is read through
			// SelectedDay.
			this.DialogResult = DialogResult.OK;
		}

		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
