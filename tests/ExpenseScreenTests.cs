/*
 * Drives the real expense forms through menu taps and typed text. Each test starts the app on
 * fresh data, either empty or a sample with one expense on Day, opens the expense listing, and
 * checks its grid, the typed data set and the saved data file. Modal screens are handled by a
 * Dialogs object whose handlers are listed in the order those screens open: entry form, message
 * boxes, input prompts. Any change to that order in the forms means the handler lists must change
 * with it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELRIVIA.TimeExpense.Mobile;
using Xunit;

namespace Tests;

public class ExpenseScreenTests
{
    /// <summary>
    /// A fixed day away from today, so each test can tell the listing's chosen day apart from the
    /// day it opens on.
    /// </summary>
    private static readonly DateTime Day = new DateTime(2026, 3, 2);

    private static FormExpenseListing OpenListing(FormStartUp home) => App.OpenOnDay(home, "menuItemExpenses", FormExpenseListing.GetInstance, Day);

    private static string[][] Rows(Form listing) => App.Rows(listing, "dgExpenseListing", "Client", "Job", "ExpenseType", "TotalDollars");

    /// <summary>
    /// Two-digit month, day and year; the time listing's title in the first test uses the short
    /// date format instead.
    /// </summary>
    private static string Title(DateTime day) => "Expenses for " + day.ToString("MM/dd/yy");

    private static void Amounts(Form entry, string totalDollars, string totalCents, string billableDollars, string billableCents)
    {
        App.Type(entry, "txtTotalDollars", totalDollars);
        App.Type(entry, "txtTotalCents", totalCents);
        App.Type(entry, "txtBillableDollars", billableDollars);
        App.Type(entry, "txtBillableCents", billableCents);
    }

    [Fact]
    public void The_listing_shows_a_days_expenses_in_dollars_and_moves_between_days() => Ui.Run(() =>
    {
        FormStartUp home = App.Start(App.Sample(Day));
        App.Tap(home, "menuItemExpenses");
        FormExpenseListing listing = FormExpenseListing.GetInstance();
        // The listing opens on today, not on the sample's day, so the test changes day before
        // checking the rows.
        Assert.Equal(Title(DateTime.Today), listing.Text);

        using (new Dialogs(App.SelectDay(Day)))
            App.Tap(listing, "menuItemChangeDay");
        Assert.Equal(Title(Day), listing.Text);
        // A job id of 0 shows as (None), and the total shows in dollars.
        Assert.Equal(new[] { new[] { "Acme", "(None)", "Travel", "12.05" } }, Rows(listing));

        App.Tap(listing, "menuItemNextDay");
        Assert.Equal(Title(Day.AddDays(1)), listing.Text);
        Assert.Empty(Rows(listing));
        App.Tap(listing, "menuItemPreviousDay");
        Assert.Single(Rows(listing));
        App.Tap(listing, "menuItemToday");
        Assert.Equal(Title(DateTime.Today), listing.Text);
        App.Tap(listing, "menuItemPreviousDay");

        App.Tap(listing, "menuItemTime");
        FormTimeListing time = FormTimeListing.GetInstance();
        Assert.True(time.Visible);
        // After Today and one Previous Day the listing shows yesterday, and the time listing opens
        // on that same day rather than on today.
        Assert.Equal("Time for " + DateTime.Today.AddDays(-1).ToShortDateString(), time.Text);

        App.Tap(listing, "menuItemMainMenu");
        Assert.True(home.Visible && !home.IsDisposed);
    });

    [Fact]
    public void New_and_Edit_save_an_expense_in_cents_Revert_restores_it_and_bad_amounts_are_refused() => Ui.Run(() =>
    {
        FormExpenseListing listing = OpenListing(App.Start(App.Sample(Day)));
        using (var dialogs = new Dialogs(
            entry =>
            {
                App.Choose(entry, "cboClient", 1);
                App.Choose(entry, "cboJob", 1);
                App.Choose(entry, "cboExpenseType", 1);
                // The 5O ends in the letter O, so the total cents are not numeric and Done is
                // refused; Dialogs.Ok answers the message.
                Amounts(entry, "7", "5O", "7", "50");
                Ui.Click(entry, "menuItemDone_Click");
            },
            Dialogs.Ok,
            entry =>
            {
                // This handler only retypes the amounts, so the saved row keeps the client, job
                // and type chosen before the refused Done.
                Amounts(entry, "12", "05", "10", "00");
                Ui.Get<CheckBox>(entry, "chkHaveReceipt").Checked = true;
                App.Type(entry, "txtNotes", "hotel");
                Ui.Click(entry, "menuItemDone_Click");
            }))
        {
            App.Tap(listing, "menuItemNew");
            Assert.Equal(new[] { "Total and Billable must be numeric" }, dialogs.Messages);
        }
        Assert.Equal(new[] { "Acme", "Website", "Travel", "12.05" }, Rows(listing)[1]);
        // Id 2, since the sample's expense holds 1; 12 dollars and 05 cents are stored as 1205.
        var saved = App.Data.Expense.FindByExpenseId(2);
        Assert.Equal((Day, 1205, 1000, true, "hotel"), (saved.Date, saved.Total, saved.Billable, saved.HaveReceipt, saved.Notes));
        Assert.Contains("hotel", File.ReadAllText(App.DataFile));

        string afterRevert = null;
        App.SelectRow(listing, "dgExpenseListing", 1);
        using (new Dialogs(entry =>
        {
            // Revert is expected to bring back the saved 12.05 and drop the typed 99; the 05 cents
            // then stay with the new 20 dollars, giving 2005.
            App.Type(entry, "txtTotalCents", "99");
            App.Tap(entry, "menuItemRevert");
            afterRevert = Ui.Get<TextBox>(entry, "txtTotalDollars").Text + "." + Ui.Get<TextBox>(entry, "txtTotalCents").Text;
            App.Type(entry, "txtTotalDollars", "20");
            Ui.Click(entry, "menuItemDone_Click");
        }))
            App.Tap(listing, "menuItemEdit");
        Assert.Equal("12.05", afterRevert);
        Assert.Equal("20.05", Rows(listing)[1][3]);
        Assert.Equal(2005, App.Data.Expense.FindByExpenseId(2).Total);
    });

    [Fact]
    public void New_in_each_combo_and_each_Add_New_menu_item_add_that_item() => Ui.Run(() =>
    {
        FormExpenseListing listing = OpenListing(App.Start());
        string[] combos = { "cboClient", "cboJob", "cboExpenseType", "cboExpenseAccount", "cboVendor", "cboPaymentMethod" };
        using (new Dialogs(
            entry =>
            {
                foreach (string combo in combos)
                    App.Choose(entry, combo, -1);
                Amounts(entry, "3", "00", "0", "00");
                Ui.Click(entry, "menuItemDone_Click");
            },
            App.Input("Acme"), App.Input("Website"), App.Input("Travel"), App.Input("Sales"), App.Input("Cab Co"), App.Input("Card")))
            App.Tap(listing, "menuItemNew");
        var row = App.Data.Expense.FindByExpenseId(1);
        // Every table started empty, so each new item has id 1.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { row.ClientId, row.JobId, row.ExpenseTypeId, row.ExpenseAccountId, row.VendorId, row.PaymentMethodId });
        Assert.Equal(new[] { "Acme", "Website", "Travel", "3.00" }, Rows(listing)[0]);

        string[] items = { "menuItemNewClient", "menuItemNewJob", "menuItemNewExpenseType", "menuItemNewExpenseAccount", "menuItemNewVendor", "menuItemNewPaymentMethod" };
        int[] selected = null;
        using (new Dialogs(
            entry =>
            {
                foreach (string item in items)
                    App.Tap(entry, item);
                // Each Add New item leaves its new entry selected, so every combo should hold id
                // 2.
                selected = combos.Select(c => (int)Ui.Get<ComboBox>(entry, c).SelectedValue).ToArray();
                Ui.Click(entry, "menuItemCancel_Click");
            },
            App.Input("Globex"), App.Input("Audit"), App.Input("Meals"), App.Input("Admin"), App.Input("Diner"), App.Input("Cash")))
            App.Tap(listing, "menuItemNew");
        Assert.Equal(new[] { 2, 2, 2, 2, 2, 2 }, selected);
        // The new job Audit belongs to client 2 because Globex was added, and selected, just
        // before it.
        Assert.Equal(2, App.Data.Job.FindByJobId(2).ClientId);
        Assert.Equal("Cash", App.Data.PaymentMethod.Rows.Find(2)["PaymentMethodName"]);
    });

    [Fact]
    public void Delete_asks_first_when_Confirm_Deletes_is_on() => Ui.Run(() =>
    {
        var data = App.Sample(Day);
        // null lets the auto-increment pick ExpenseId; 300 is 3.00 in cents, giving the day a
        // second expense.
        data.Expense.Rows.Add(null, Day, 1, 0, 0, 0, 300, 0, 0, 0, false, "second");
        FormExpenseListing listing = OpenListing(App.Start(data));

        using (var dialogs = new Dialogs(Dialogs.Cancel))
        {
            App.Tap(listing, "menuItemDelete");
            Assert.Equal(new[] { "Are you sure you want to delete this expense entry for " + Day.ToShortDateString() + "?" }, dialogs.Messages);
        }
        Assert.Equal(2, Rows(listing).Length);
        using (new Dialogs(Dialogs.Ok))
            App.Tap(listing, "menuItemDelete");
        Assert.Single(Rows(listing));
        Assert.DoesNotContain("taxi", File.ReadAllText(App.DataFile));

        // With the setting off, the empty Dialogs expects no prompt, and the delete still happens.
        Program.Settings.ConfirmDeletes = false;
        using (new Dialogs())
            App.Tap(listing, "menuItemDelete");
        Assert.Empty(Rows(listing));
        Assert.DoesNotContain("second", File.ReadAllText(App.DataFile));
    });
}
