/*
 * Tests start-up and the data layer: loading the data file, the messages for an unreadable file or
 * a missing card, key numbering and uniqueness, day and client lookups, reviving a deleted job,
 * and hibernation. Each test starts through App.Start, which writes the given data set (or none)
 * to the data file and reloads it. App.Data is therefore what the program read back.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using TELRIVIA.TimeExpense.Mobile;
using TELRIVIA.TimeExpense.Mobile.Data;
using Xunit;

namespace Tests;

public class TimeExpenseStartTests
{
    [Fact]
    public void LoadData_reads_the_data_file_back_and_starts_empty_without_one() => Ui.Run(() =>
    {
        App.Start(App.Sample(new DateTime(2026, 3, 2)));
        Assert.Equal("Acme", App.Data.Client.FindByClientId(1).ClientName);
        Assert.Equal(95, App.Data.Time.FindByTimeId(1).Minutes);
        // The data file lives under the user's HOME folder.
        Assert.StartsWith(Environment.GetEnvironmentVariable("HOME"), App.DataFile);

        // Without data the file is deleted first, so LoadData starts with empty tables.
        App.Start();
        Assert.Empty(App.Data.Client.Rows);
        Assert.Empty(App.Data.Time.Rows);
    });

    [Fact]
    public void An_unreadable_data_file_is_reported_OK_goes_on_with_a_blank_one_and_Cancel_leaves_the_file() => Ui.Run(() =>
    {
        App.Start(App.Sample(DateTime.Today));
        File.WriteAllText(App.DataFile, "not xml");
        using (var dialogs = new Dialogs(Dialogs.Ok, Dialogs.Ok))
        {
            // Ok to the error and Ok to carrying on, so LoadData returns true with a blank data
            // set.
            Assert.True(Program.LoadData());
            Assert.StartsWith("Error loading data: ", dialogs.Messages[0]);
            Assert.Equal("Continue with a blank database?", dialogs.Messages[1]);
        }
        Assert.Empty(App.Data.Client.Rows);

        // Cancel at the second question makes LoadData return false, and the unreadable file is
        // left as it is.
        using (new Dialogs(Dialogs.Ok, Dialogs.Cancel))
            Assert.False(Program.LoadData());
        Assert.Equal("not xml", File.ReadAllText(App.DataFile));
        // Takes the quit that Application.Exit posted, as the ended program would.
        Application.DoEvents();
    });

    [Fact]
    public void A_missing_storage_card_and_Cancel_end_the_start() => Ui.Run(() =>
    {
        FormStartUp home = App.Start(App.Sample(DateTime.Today));
        Program.Settings.DataFileLocation = DataFileLocation.StorageCard;
        using (var dialogs = new Dialogs(Dialogs.Cancel))
        {
            // Main runs by reflection with the card location set but no card present, and Cancel
            // ends the start.
            Ui.Call(typeof(Program), "Main");
            Assert.StartsWith("Application is configured to store data on storage card but none is present.", dialogs.Messages[0]);
        }
        Assert.True(home.IsDisposed);
        // Takes the quits that LoadData and Main posted, one each.
        Application.DoEvents();
        Application.DoEvents();
    });

    [Fact]
    public void Keys_count_from_1_and_a_duplicate_name_is_refused() => Ui.Run(() =>
    {
        App.Start();
        Assert.Equal(1, Program.SimpleEntityManager.SaveNew(App.Data.Vendor, "Cab Co"));
        Assert.Equal(2, Program.SimpleEntityManager.SaveNew(App.Data.Vendor, "Bus Co"));
        // Vendor names are unique, so a second Cab Co throws ConstraintException.
        Assert.Throws<ConstraintException>(() => App.Data.Vendor.Rows.Add(null, "Cab Co"));
        Assert.Equal(1, App.Data.Job.Rows.Add(null, 1, "Website")["JobId"]);
        // Job names are unique per client only: the same name under client 2 is accepted.
        Assert.Throws<ConstraintException>(() => App.Data.Job.Rows.Add(null, 1, "Website"));
        App.Data.Job.Rows.Add(null, 2, "Website");
    });

    [Fact]
    public void FindByDay_gives_only_that_day_under_the_tables_name() => Ui.Run(() =>
    {
        var day = new DateTime(2026, 3, 2);
        App.Start(App.Sample(day));
        App.Data.Time.Rows.Add(null, day.AddDays(1), 1, 0, 0, 30, "");

        // A time of 15:00 still matches the day, and the row on the next day is left out.
        DataTable time = App.Data.Time.FindByDay(day.AddHours(15));
        Assert.Equal("Time", time.TableName);
        Assert.Equal(new object[] { 1 }, time.Rows.Cast<DataRow>().Select(r => r["TimeId"]).ToArray());
        Assert.Equal("Expense", App.Data.Expense.FindByDay(day).TableName);
        Assert.Empty(App.Data.Expense.FindByDay(day.AddDays(1)).Rows);
    });

    [Fact]
    public void FindByClientId_keeps_a_deleted_job_only_when_asked_and_SaveNewJob_revives_it() => Ui.Run(() =>
    {
        App.Start(App.Sample(DateTime.Today));
        App.Data.Job.Rows.Add(null, 1, "Old", true);
        App.Data.Job.Rows.Add(null, 2, "Other");

        // With null only live jobs come back. Passing id 2 also keeps that job although it is
        // deleted.
        Assert.Equal(new[] { "Website" }, Names(App.Data.Job.FindByClientId(1, null)));
        Assert.Equal(new[] { "Website", "Old" }, Names(App.Data.Job.FindByClientId(1, 2)));

        // SaveNewJob revives the deleted Old and returns its id, 2. New takes id 4, after Website,
        // Old and Other. A repeat of New gives null and a message.
        Assert.Equal(2, App.Data.SaveNewJob(1, "Old"));
        Assert.False(App.Data.Job.FindByJobId(2).Deleted);
        Assert.Equal(4, App.Data.SaveNewJob(1, "New"));
        using (var dialogs = new Dialogs(Dialogs.Ok))
        {
            Assert.Null(App.Data.SaveNewJob(1, "New"));
            Assert.Equal(new[] { "A job with this name already exists" }, dialogs.Messages);
        }
    });

    private static string[] Names(DataTable jobs) => jobs.Rows.Cast<DataRow>().Select(r => (string)r["JobName"]).ToArray();

    [Fact]
    public void Hibernate_closes_all_forms_but_home_and_writes_the_data_file() => Ui.Run(() =>
    {
        FormStartUp home = App.Start(App.Sample(DateTime.Today));
        App.Tap(home, "menuItemTime");
        FormTimeListing listing = FormTimeListing.GetInstance();
        Assert.True(listing.Visible);
        App.Data.Client.Rows.Add(null, "Globex");

        // Hibernate closes the open listing, keeps home, and writes the in-memory data, which
        // stays loaded.
        Program.Hibernate(null, EventArgs.Empty);

        Assert.True(listing.IsDisposed);
        Assert.False(home.IsDisposed);
        Assert.Contains("Globex", File.ReadAllText(App.DataFile));
        Assert.Equal("Globex", App.Data.Client.FindByClientId(2).ClientName);
    });
}
