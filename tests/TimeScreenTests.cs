/*
 * Tests the time listing and its entry form on a fixed day. The grid is read through App.Rows, and
 * Dialogs handlers answer the entry form and its prompts in the order they open. The listing opens
 * on today; OpenListing moves it to Day through Change Day. The tests cover moving between days,
 * saving new and edited entries, Revert, creating clients, jobs and tasks from the entry form, and
 * delete confirmation.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELRIVIA.TimeExpense.Mobile;
using Xunit;

namespace Tests;

public class TimeScreenTests
{
    private static readonly DateTime Day = new DateTime(2026, 3, 2);

    private static FormTimeListing OpenListing(FormStartUp home) => App.OpenOnDay(home, "menuItemTime", FormTimeListing.GetInstance, Day);

    /// <summary>
    /// Gives each row as its client, job, task and time text.
    /// </summary>
    private static string[][] Rows(Form listing) => App.Rows(listing, "dgTimeListing", "Client", "Job", "Task", "Time");

    [Fact]
    public void The_listing_shows_a_days_entries_and_moves_between_days() => Ui.Run(() =>
    {
        var data = App.Sample(Day);
        // Job and task 0 show as (None), and 30 minutes shows as 00:30.
        data.Time.Rows.Add(null, Day, 1, 0, 0, 30, "");
        FormStartUp home = App.Start(data);
        App.Tap(home, "menuItemTime");
        FormTimeListing listing = FormTimeListing.GetInstance();
        Assert.Equal("Time for " + DateTime.Today.ToShortDateString(), listing.Text);
        Assert.Empty(Rows(listing));

        using (new Dialogs(App.SelectDay(Day)))
            App.Tap(listing, "menuItemChangeDay");
        Assert.Equal("Time for " + Day.ToShortDateString(), listing.Text);
        // The sample's 95 minutes show as 01:35.
        Assert.Equal(new[] { new[] { "Acme", "Website", "Design", "01:35" }, new[] { "Acme", "(None)", "(None)", "00:30" } }, Rows(listing));

        App.Tap(listing, "menuItemNextDay");
        Assert.Equal("Time for " + Day.AddDays(1).ToShortDateString(), listing.Text);
        Assert.Empty(Rows(listing));
        App.Tap(listing, "menuItemPreviousDay");
        // Two steps back from the day after Day land on the day before Day.
        App.Tap(listing, "menuItemPreviousDay");
        Assert.Equal("Time for " + Day.AddDays(-1).ToShortDateString(), listing.Text);
        App.Tap(listing, "menuItemToday");
        Assert.Equal("Time for " + DateTime.Today.ToShortDateString(), listing.Text);

        App.Tap(listing, "menuItemNextDay");
        // The expense listing opens on the time listing's current day, titled in MM/dd/yy form.
        App.Tap(listing, "menuItemExpenses");
        FormExpenseListing expenses = FormExpenseListing.GetInstance();
        Assert.True(expenses.Visible);
        Assert.Equal("Expenses for " + DateTime.Today.AddDays(1).ToString("MM/dd/yy"), expenses.Text);

        App.Tap(listing, "menuItemMainMenu");
        Assert.True(home.Visible && !home.IsDisposed);
    });

    [Fact]
    public void New_and_Edit_save_an_entry_Revert_restores_it_and_bad_numbers_are_refused() => Ui.Run(() =>
    {
        FormTimeListing listing = OpenListing(App.Start(App.Sample(Day)));
        string afterRevert = null;
        using (var dialogs = new Dialogs(
            entry =>
            {
                App.Choose(entry, "cboClient", 1);
                App.Choose(entry, "cboJob", 0);
                App.Choose(entry, "cboTask", 1);
                // "2h" is not numeric, so Done is refused. Ok answers the message, and the next
                // handler corrects the same form with hours 2.
                App.Type(entry, "txtHours", "2h");
                App.Type(entry, "txtMinutes", "05");
                Ui.Click(entry, "menuItemDone_Click");
            },
            Dialogs.Ok,
            entry =>
            {
                App.Type(entry, "txtHours", "2");
                App.Type(entry, "txtNotes", "review");
                Ui.Click(entry, "menuItemDone_Click");
            }))
        {
            App.Tap(listing, "menuItemNew");
            Assert.Equal(new[] { "Hours and Minutes must be numeric" }, dialogs.Messages);
        }
        // The new entry is the second row. It is saved with the listing's day and written to the
        // file.
        Assert.Equal(new[] { "Acme", "(None)", "Design", "02:05" }, Rows(listing)[1]);
        Assert.Equal("review", App.Data.Time.FindByTimeId(2).Notes);
        Assert.Equal(Day, App.Data.Time.FindByTimeId(2).Date);
        Assert.Contains("review", File.ReadAllText(App.DataFile));

        App.SelectRow(listing, "dgTimeListing", 1);
        using (new Dialogs(entry =>
        {
            App.Type(entry, "txtMinutes", "40");
            // Revert brings back the saved 05 minutes and discards the typed 40.
            App.Tap(entry, "menuItemRevert");
            afterRevert = Ui.Get<TextBox>(entry, "txtMinutes").Text;
            App.Choose(entry, "cboJob", 1);
            App.Type(entry, "txtMinutes", "15");
            Ui.Click(entry, "menuItemDone_Click");
        }))
            App.Tap(listing, "menuItemEdit");
        Assert.Equal("05", afterRevert);
        Assert.Equal(new[] { "Acme", "Website", "Design", "02:15" }, Rows(listing)[1]);
        // 2 hours 15 minutes is stored as 135 minutes.
        Assert.Equal(135, App.Data.Time.FindByTimeId(2).Minutes);
    });

    [Fact]
    public void New_in_a_combo_or_from_the_menu_asks_for_the_name_and_refuses_a_duplicate() => Ui.Run(() =>
    {
        FormTimeListing listing = OpenListing(App.Start(App.Sample(Day)));
        using (var dialogs = new Dialogs(
            entry =>
            {
                // New Client is answered Acme, refused as a duplicate, then Ok and Initech. New
                // Job gets Audit under Initech. New Task is cancelled, and choosing (New) in the
                // task combo asks again, answered Testing.
                App.Tap(entry, "menuItemNewClient");
                App.Tap(entry, "menuItemNewJob");
                App.Tap(entry, "menuItemNewTask");
                App.Choose(entry, "cboTask", -1);
                App.Type(entry, "txtHours", "1");
                App.Type(entry, "txtMinutes", "00");
                Ui.Click(entry, "menuItemDone_Click");
            },
            App.Input("Acme"), Dialogs.Ok, App.Input("Initech"),
            App.Input("Audit"),
            Dialogs.Cancel,
            App.Input("Testing")))
        {
            App.Tap(listing, "menuItemNew");
            Assert.Equal(new[] { "A client with this name already exists" }, dialogs.Messages);
        }
        Assert.Equal(new[] { "Initech", "Audit", "Testing", "01:00" }, Rows(listing)[1]);

        using (var dialogs = new Dialogs(
            entry =>
            {
                // Choosing (New) as the client asks for a name. The entry is then cancelled, yet
                // Globex and its Audit job stay saved.
                App.Choose(entry, "cboClient", -1);
                App.Tap(entry, "menuItemNewJob");
                Ui.Click(entry, "menuItemCancel_Click");
            },
            App.Input("Acme"), Dialogs.Ok, App.Input("Globex"), App.Input("Audit")))
        {
            App.Tap(listing, "menuItemNew");
            Assert.Equal(new[] { "A client with this name already exists" }, dialogs.Messages);
        }
        var globex = App.Data.Client.Select("ClientName='Globex'").Single()["ClientId"];
        // Audit now exists under two clients, and the last one added belongs to Globex.
        Assert.Equal(globex, App.Data.Job.Select("JobName='Audit'").Last()["ClientId"]);
    });

    [Fact]
    public void Delete_asks_first_when_Confirm_Deletes_is_on() => Ui.Run(() =>
    {
        var data = App.Sample(Day);
        data.Time.Rows.Add(null, Day, 1, 0, 0, 30, "second");
        FormTimeListing listing = OpenListing(App.Start(data));

        using (var dialogs = new Dialogs(Dialogs.Cancel))
        {
            // Cancel at the confirmation keeps both rows.
            App.Tap(listing, "menuItemDelete");
            Assert.Equal(new[] { "Are you sure you want to delete this time entry for " + Day.ToShortDateString() + "?" }, dialogs.Messages);
        }
        Assert.Equal(2, Rows(listing).Length);
        // Ok deletes the current row, the first one, and the file no longer holds its note.
        using (new Dialogs(Dialogs.Ok))
            App.Tap(listing, "menuItemDelete");
        Assert.Single(Rows(listing));
        Assert.DoesNotContain("kickoff", File.ReadAllText(App.DataFile));

        // With confirmation off, Delete opens no dialog for the empty Dialogs to answer, and the
        // remaining row goes.
        Program.Settings.ConfirmDeletes = false;
        using (new Dialogs())
            App.Tap(listing, "menuItemDelete");
        Assert.Empty(Rows(listing));
        Assert.DoesNotContain("second", File.ReadAllText(App.DataFile));
    });
}
