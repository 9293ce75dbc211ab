/*
 * Drives the Lists form through its menus, with each Dialogs handler answering the next dialog
 * that opens, in the order listed, and Messages collecting the text of each message box. One test
 * works expense types: adding, renaming, a cancelled and a confirmed delete, then re-adding a
 * deleted name and a taken one. The other adds, revives and edits jobs through the job form,
 * creating a client on the way. Values gathered inside the handlers are asserted only after the
 * Dialogs block ends.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TELRIVIA.TimeExpense.Mobile;
using Xunit;

namespace Tests;

public class ListsTests
{
    /// <summary>
    /// The grid's source is a DataView, so rows come back in displayed, sorted order. The first
    /// column style's MappingName names the column that holds the name.
    /// </summary>
    private static string[] Names(Form lists)
    {
        var view = (DataView)Ui.Get<DataGrid>(lists, "dgListItems").DataSource;
        string column = Ui.Get<DataGrid>(lists, "dgListItems").TableStyles[0].GridColumnStyles[0].MappingName;
        return view.Cast<DataRowView>().Select(row => row[column].ToString()).ToArray();
    }

    private static void Select(Form lists, string name) => App.SelectRow(lists, "dgListItems", Array.IndexOf(Names(lists), name));

    [Fact]
    public void Lists_pick_add_rename_delete_and_revive_items() => Ui.Run(() =>
    {
        FormStartUp home = App.Start();
        string[] listTypes = { "Client", "Job", "Task", "ExpenseType", "ExpenseAccount", "Vendor", "PaymentMethod" };
        string[] headers = null, added = null, renamed = null, deleted = null;
        string editText = null;
        using (var dialogs = new Dialogs(
            lists =>
            {
                headers = listTypes.Select(type =>
                {
                    App.Tap(lists, "menuItem" + type);
                    return Ui.Get<DataGrid>(lists, "dgListItems").TableStyles[0].GridColumnStyles[0].HeaderText;
                }).ToArray();
                // The two adds are answered by Input("Travel") then Input("Meals"). added reads
                // Meals, Travel, so the view sorts by name rather than by order of entry.
                App.Tap(lists, "menuItemExpenseType");
                App.Tap(lists, "menuItemAddNew");
                App.Tap(lists, "menuItemAddNew");
                added = Names(lists);
                Select(lists, "Travel");
                App.Tap(lists, "menuItemEdit");
                renamed = Names(lists);
                Select(lists, "Lodging");
                App.Tap(lists, "menuItemDelete");
                App.Tap(lists, "menuItemDelete");
                deleted = Names(lists);
                // Lodging was soft-deleted, so adding it again revives row 1 with no message.
                // Adding Meals again gives the duplicate message, answered by Ok and then Cancel.
                App.Tap(lists, "menuItemAddNew");
                App.Tap(lists, "menuItemAddNew");
                Ui.Click(lists, "menuItemDone_Click");
            },
            App.Input("Travel"), App.Input("Meals"),
            input => { editText = ((FormInput)input).InputText; App.Input("Lodging")(input); },
            Dialogs.Cancel, Dialogs.Ok,
            App.Input("Lodging"),
            App.Input("Meals"), Dialogs.Ok, Dialogs.Cancel))
        {
            App.Tap(home, "menuItemLists");
            Assert.Equal(new[]
            {
                "Are you sure you want to delete this Expense Type (Lodging)?",
                "Are you sure you want to delete this Expense Type (Lodging)?",
                "A expense type with this name already exists",
            }, dialogs.Messages);
        }
        Assert.Equal(new[] { "Client", "Job", "Task", "Expense Type", "Expense Account", "Vendor", "Payment Method" }, headers);
        Assert.Equal(new[] { "Meals", "Travel" }, added);
        Assert.Equal("Travel", editText);
        Assert.Equal(new[] { "Lodging", "Meals" }, renamed);
        Assert.Equal(new[] { "Meals" }, deleted);
        // Id 1, not deleted, and two rows in all: the revive reused the renamed Travel row instead
        // of adding a row.
        Assert.Equal(1, App.Data.ExpenseType.Select("ExpenseTypeName='Lodging'").Single()["ExpenseTypeId"]);
        Assert.False((bool)App.Data.ExpenseType.FindByExpenseTypeId(1)["Deleted"]);
        Assert.Equal(2, App.Data.ExpenseType.Rows.Count);
    });

    [Fact]
    public void The_job_form_adds_edits_and_revives_jobs() => Ui.Run(() =>
    {
        var data = App.Sample(DateTime.Today);
        data.Job.Rows.Add(null, 1, "Old", true);
        FormStartUp home = App.Start(data);
        // The client is chosen before the name, so that -1 ("(New)") can open its client-name
        // prompt first; Done then saves.
        Action<Form> Job(int client, string name) => job =>
        {
            App.Choose(job, "cboClient", client);
            ((FormJob)job).JobName = name;
            Ui.Click(job, "menuItemDone_Click");
        };
        string[] jobs = null;
        using (new Dialogs(
            lists =>
            {
                App.Tap(lists, "menuItemJob");
                // Website is a duplicate, so Ok answers the message and Job(1, "Audit") answers
                // the job form again. Launch under (New) gets the new client Globex, id 2. Old
                // revives the deleted row 2.
                App.Tap(lists, "menuItemAddNew");
                App.Tap(lists, "menuItemAddNew");
                App.Tap(lists, "menuItemAddNew");
                Select(lists, "Audit");
                App.Tap(lists, "menuItemEdit");
                jobs = Names(lists);
                Ui.Click(lists, "menuItemDone_Click");
            },
            Job(1, "Website"), Dialogs.Ok, Job(1, "Audit"),
            Job(-1, "Launch"), App.Input("Globex"),
            Job(1, "Old"),
            job => Job(2, ((FormJob)job).JobName + " 2")(job)))
            App.Tap(home, "menuItemLists");
        Assert.Equal(new[] { "Audit 2", "Launch", "Old", "Website" }, jobs);
        // The dictionary is keyed by name, so the Count check also shows that no name was saved
        // twice.
        var byName = App.Data.Job.Rows.Cast<DataRow>().ToDictionary(r => (string)r["JobName"], r => ((int)r["JobId"], (int)r["ClientId"], (bool)r["Deleted"]));
        Assert.Equal((2, 1, false), byName["Old"]);
        Assert.Equal(2, byName["Audit 2"].Item2);
        Assert.Equal(2, byName["Launch"].Item2);
        Assert.Equal("Globex", App.Data.Client.FindByClientId(2).ClientName);
        Assert.Equal(4, byName.Count);
    });
}
