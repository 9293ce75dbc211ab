/*
 * Gives derived forms a shared base: an empty main menu, DPI auto-scaling and scrolling, and
 * registration with Program for the form's lifetime. Registration happens at construction and is
 * undone in Dispose.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TELRIVIA.TimeExpense.Mobile.Data;

namespace TELRIVIA.TimeExpense.Mobile {
    public class FormBase : System.Windows.Forms.Form {

  	    private System.ComponentModel.IContainer components;

	    private System.Windows.Forms.MainMenu mainMenu1;


        public FormBase() {
            // required for windows form designer
            InitializeComponent();
            // Runs after InitializeComponent so the form is fully built before Program sees it;
            // Dispose makes the matching UnRegisterActiveForm call before releasing components.
            Program.RegisterActiveForm(this);
        }

        // overriden to clean up resources
        protected override void Dispose( bool disposing ) {
            Program.UnRegisterActiveForm(this);
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        // required method for windows form designer
    	private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.Menu = this.mainMenu1;
            // common properties
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Text = "FormBase";
            this.AutoScroll = true;
        }
    }
}
