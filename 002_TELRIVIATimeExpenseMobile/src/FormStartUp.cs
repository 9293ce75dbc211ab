/*
 * Home screen, held as one lazily built instance that Dispose clears, whose menu leads to the
 * other screens. Time and Expenses take their listing's shared instance, load it with today's
 * entries and show it without blocking, so home stays open behind it. Lists and Settings run their
 * forms modally and return here when those close. Each of these four handlers catches any
 * exception and shows the generic error dialog, so a failure in another screen does not escape the
 * menu event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELRIVIA.TimeExpense.Mobile
{
	/// <summary>
	/// The home form: the one Program.Main runs, kept open through hibernation, and the way in to
	/// the time and expense listings, the list manager and the settings.
	/// </summary>
	public class FormStartUp : FormBase
	{
		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu MenuStartUp;
		private System.Windows.Forms.MenuItem menuItemTime;
		private System.Windows.Forms.MenuItem menuItemMenu;
		private System.Windows.Forms.MenuItem menuItemExpenses;
		private System.Windows.Forms.MenuItem menuItemLists;
		private System.Windows.Forms.MenuItem menuItemSettings;
		private System.Windows.Forms.MenuItem menuItemExit;

		/// <summary>
		/// Starts null and is set on the first GetInstance call; Dispose sets it back to null, so a
		/// later call builds a new form.
		/// </summary>
		protected static FormStartUp _frmStartUpInstance;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			_frmStartUpInstance = null;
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
			this.MenuStartUp = new System.Windows.Forms.MainMenu();
			this.menuItemTime = new System.Windows.Forms.MenuItem();
			this.menuItemMenu = new System.Windows.Forms.MenuItem();
			this.menuItemExpenses = new System.Windows.Forms.MenuItem();
			this.menuItemLists = new System.Windows.Forms.MenuItem();
			this.menuItemSettings = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// MenuStartUp
			// 
			this.MenuStartUp.MenuItems.Add(this.menuItemTime);
			this.MenuStartUp.MenuItems.Add(this.menuItemMenu);
			// 
			// menuItemTime
			// 
			this.menuItemTime.Text = "Time";
			this.menuItemTime.Click += new System.EventHandler(this.menuItemTime_Click);
			// 
			// menuItemMenu
			// 
			this.menuItemMenu.MenuItems.Add(this.menuItemExpenses);
			this.menuItemMenu.MenuItems.Add(this.menuItemLists);
			this.menuItemMenu.MenuItems.Add(this.menuItemSettings);
			this.menuItemMenu.MenuItems.Add(this.menuItemExit);
			this.menuItemMenu.Text = "Menu";
			// 
			// menuItemExpenses
			// 
			this.menuItemExpenses.Text = "Expenses";
			this.menuItemExpenses.Click += new System.EventHandler(this.menuItemExpenses_Click);
			// 
			// menuItemLists
			// 
			this.menuItemLists.Text = "Lists";
			this.menuItemLists.Click += new System.EventHandler(this.menuItemLists_Click);
			// 
			// menuItemSettings
			// 
			this.menuItemSettings.Text = "Settings";
			this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// FormStartUp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Menu = this.MenuStartUp;
			this.Name = "FormStartUp";
			this.Text = "TELRIVIA Time Expense";
			this.ResumeLayout(false);

		}
		#endregion

		protected FormStartUp()
		{
			InitializeComponent();
		}

		public static FormStartUp GetInstance()
		{
			if (null == _frmStartUpInstance)
			{
				_frmStartUpInstance = new FormStartUp();
			}

			return _frmStartUpInstance;
		}

		private void menuItemTime_Click(object sender, System.EventArgs e)
		{
			try
			{
				FormTimeListing frmTimeListing = FormTimeListing.GetInstance();
				// Date drops the time of day, and the listing is reloaded with today's entries on
				// every tap, whatever day it was left on.
				frmTimeListing.LoadEntriesForDay(DateTime.Now.Date);
				frmTimeListing.Show();
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}

		private void menuItemExpenses_Click(object sender, System.EventArgs e)
		{
			try
			{
				FormExpenseListing frmExpenseListing = FormExpenseListing.GetInstance();
				frmExpenseListing.LoadEntriesForDay(DateTime.Now.Date);
				frmExpenseListing.Show();
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}

		private void menuItemLists_Click(object sender, System.EventArgs e)
		{
			try
			{
				FormManageListItems.GetInstance().ShowDialog();
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}

		private void menuItemSettings_Click(object sender, System.EventArgs e)
		{
			try
			{
				FormSettings.GetInstance().ShowDialog();
			}
			catch
			{
				Program.DisplayUnexpectedErrorDialog();
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Program.End();
		}
	}
}
