using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELRIVIA.TimeExpense.Mobile;
using TELRIVIA.TimeExpense.Mobile.Data;

namespace Tests;

/// <summary>Starts TimeExpenseMobile as Program.Main does, on a data file of the test's own.</summary>
internal static class App
{
    public static string DataFile => Program.Settings.DataFilePath;

    public static TimeExpenseData Data => Program.TimeExpenseData;

    /// <summary>Loads the given data file (none: an empty one) and shows the home form.</summary>
    public static FormStartUp Start(TimeExpenseData data = null)
    {
        Program.Settings.DataFileLocation = DataFileLocation.ApplicationData;
        Program.Settings.ConfirmDeletes = true;
        File.Delete(DataFile);
        data?.WriteXml(DataFile);
        Program.LoadData();
        FormStartUp home = FormStartUp.GetInstance();
        home.Show();
        return home;
    }

    /// <summary>A data set with a client, a job and a task, and an entry of each kind on the day.</summary>
    public static TimeExpenseData Sample(DateTime day)
    {
        var data = new TimeExpenseData();
        data.Client.Rows.Add(null, "Acme");
        data.Job.Rows.Add(null, 1, "Website");
        data.Task.Rows.Add(null, "Design");
        data.ExpenseType.Rows.Add(null, "Travel");
        data.Time.Rows.Add(null, day, 1, 1, 1, 95, "kickoff");
        data.Expense.Rows.Add(null, day, 1, 0, 1, 0, 1205, 1000, 0, 0, true, "taxi");
        return data;
    }

    /// <summary>Answers FormInput with the text, through its Done.</summary>
    public static Action<Form> Input(string text) => form =>
    {
        ((FormInput)form).InputText = text;
        Ui.Click(form, "menuItemDone_Click");
    };

    /// <summary>Answers FormSelectDay with the day, through its Done.</summary>
    public static Action<Form> SelectDay(DateTime day) => form =>
    {
        ((FormSelectDay)form).SelectedDay = day;
        Ui.Click(form, "menuItemDone_Click");
    };

    /// <summary>Opens a listing from the home form's menu item, then moves it to the day through Change Day.</summary>
    public static T OpenOnDay<T>(Form home, string menuItem, Func<T> getInstance, DateTime day) where T : Form
    {
        Tap(home, menuItem);
        T listing = getInstance();
        using (new Dialogs(SelectDay(day)))
            Tap(listing, "menuItemChangeDay");
        return listing;
    }

    /// <summary>The grid's rows, in the display columns named.</summary>
    public static string[][] Rows(Form form, string grid, params string[] columns) =>
        ((System.Data.DataTable)Ui.Get<DataGrid>(form, grid).DataSource).Rows.Cast<System.Data.DataRow>()
            .Select(row => columns.Select(c => row[c].ToString()).ToArray()).ToArray();

    /// <summary>Selects the grid's row, as a tap on it does: the row its binding is current on.</summary>
    public static void SelectRow(Form form, string grid, int index)
    {
        DataGrid dataGrid = Ui.Get<DataGrid>(form, grid);
        dataGrid.BindingContext[dataGrid.DataSource].Position = index;
    }

    /// <summary>Sets a combo box of the form to the value (-1: "(New)").</summary>
    public static void Choose(Form form, string combo, int value) => Ui.Get<ComboBox>(form, combo).SelectedValue = value;

    public static void Type(Form form, string textBox, string text) => Ui.Get<TextBox>(form, textBox).Text = text;

    /// <summary>Raises a menu item's Click, as a tap on it does.</summary>
    public static void Tap(Form form, string menuItem) => Ui.Get<MenuItem>(form, menuItem).PerformClick();
}
