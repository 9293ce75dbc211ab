/*
 * Tests the settings dialog, quitting, and two helper classes. A Settings handler fills the dialog
 * and presses Done. ReadBack builds a fresh Settings through its non-public constructor, so the
 * asserts see what was saved rather than Program.Settings. The storage-card test walks through
 * three cases: a missing card, then a card that appears holding a data file, which is used, then
 * switching back with that file overwriting the app-data copy.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TELRIVIA.TimeExpense.Mobile;
using TELRIVIA.TimeExpense.Mobile.Data;
using TimeExpenseDataUtil;
using Xunit;

namespace Tests;

public class SettingsAndRulesTests
{
    /// <summary>
    /// Location is a combo index: 0 gives ApplicationData and 1 gives StorageCard, as the
    /// assertions below show.
    /// </summary>
    private static Action<Form> Settings(int location, string purge, bool confirmDeletes) => settings =>
    {
        Ui.Get<ComboBox>(settings, "cboDataFileLocation").SelectedIndex = location;
        App.Type(settings, "txtPurgeThreshold", purge);
        Ui.Get<CheckBox>(settings, "chkConfirmDeletes").Checked = confirmDeletes;
        Ui.Click(settings, "menuItemDone_Click");
    };

    private static Settings ReadBack() => (Settings)Activator.CreateInstance(typeof(Settings), true);

    [Fact]
    public void Done_saves_the_settings_file_and_a_purge_default_must_be_numeric() => Ui.Run(() =>
    {
        FormStartUp home = App.Start();
        // The dialog stays open after the warning, until the threshold is put right.
        using (var dialogs = new Dialogs(Settings(0, "3O", false), Dialogs.Ok, Settings(0, "30", false)))
        {
            App.Tap(home, "menuItemSettings");
            Assert.Equal(new[] { "Purge threshold must be numeric" }, dialogs.Messages);
        }
        // "3O" holds a letter O, so the first Done is refused; the value saved is 30.
        Assert.Equal((DataFileLocation.ApplicationData, 30, false), (ReadBack().DataFileLocation, ReadBack().PurgeThreshold, ReadBack().ConfirmDeletes));
    });

    [Fact]
    public void Storage_Card_asks_for_a_card_and_a_data_file_found_there_is_used_or_overwritten() => Ui.Run(() =>
    {
        FormStartUp home = App.Start(App.Sample(DateTime.Today));
        // appData is taken while the location is still ApplicationData, since DataFile follows the
        // current setting.
        string card = Program.StorageCardPath, appData = App.DataFile;
        try
        {
            using (var dialogs = new Dialogs(Settings(1, "90", true), Dialogs.Ok, Dialogs.Cancel))
            {
                App.Tap(home, "menuItemSettings");
                // Ok answers the first message and Cancel answers the second, about the missing
                // card, so the location stays ApplicationData.
                Assert.Equal(2, dialogs.Messages.Count);
                Assert.StartsWith("Storage Card was specified for data file location but none is present.", dialogs.Messages[1]);
            }
            Assert.Equal(DataFileLocation.ApplicationData, Program.Settings.DataFileLocation);

            var onCard = new TimeExpenseData();
            onCard.Client.Rows.Add(null, "CardCo");
            // The prompt handler creates the card folder and writes a data file there before
            // answering OK. The program then finds that file and opens the form asking what to do,
            // and OK with no change uses the card file.
            using (new Dialogs(Settings(1, "90", true), Dialogs.Ok,
                prompt =>
                {
                    Directory.CreateDirectory(card);
                    onCard.WriteXml(card + "\\" + Program.Settings.DataFileName);
                    prompt.DialogResult = DialogResult.OK;
                },
                found => Ui.Click(found, "menuItemOK_Click")))
                App.Tap(home, "menuItemSettings");
            Assert.Equal(DataFileLocation.StorageCard, ReadBack().DataFileLocation);
            Assert.Equal("CardCo", App.Data.Client.FindByClientId(1).ClientName);
            // The app-data file still holds the sample data.
            Assert.Contains("Acme", File.ReadAllText(appData));

            using (new Dialogs(Settings(0, "90", true),
                found =>
                {
                    // Tapped, as the pair of boxes toggles on a tap.
                    Ui.Call(Ui.Get<CheckBox>(found, "chkOverwrite"), "OnClick", EventArgs.Empty);
                    Ui.Click(found, "menuItemOK_Click");
                }))
                App.Tap(home, "menuItemSettings");
            Assert.Equal(DataFileLocation.ApplicationData, ReadBack().DataFileLocation);
            // With Overwrite toggled on, moving back writes the card data over the app-data file.
            Assert.Contains("CardCo", File.ReadAllText(appData));
        }
        finally
        {
            // The card folder is removed even if an assertion fails, so later tests find no card.
            if (Directory.Exists(card)) Directory.Delete(card, true);
        }
    });

    [Fact]
    public void Exit_writes_the_data_file_and_closes_the_program() => Ui.Run(() =>
    {
        FormStartUp home = App.Start(App.Sample(DateTime.Today));
        App.Tap(home, "menuItemTime");
        App.Data.Client.Rows.Add(null, "Globex");

        App.Tap(home, "menuItemExit");

        Assert.True(home.IsDisposed);
        Assert.Contains("Globex", File.ReadAllText(App.DataFile));
        // Takes the quit that Application.Exit posted, as the ended program would.
        Application.DoEvents();
    });

    [Fact]
    public void StringManipulation_reads_whole_numbers_only() => Ui.Run(() =>
    {
        Assert.True(StringManipulation.IsNumeric("0930"));
        Assert.False(StringManipulation.IsNumeric(""));
        Assert.False(StringManipulation.IsNumeric("-1"));
        Assert.False(StringManipulation.IsNumeric("1.5"));
        // Whitespace alone reads as 0, while a space between digits throws FormatException.
        Assert.Equal(0, StringManipulation.StringToInt("  "));
        Assert.Equal(42, StringManipulation.StringToInt("42"));
        Assert.Throws<FormatException>(() => StringManipulation.StringToInt("4 2"));
        // Every character not found in the second string is dropped.
        Assert.Equal("1234", StringManipulation.StripAllCharsBut(" 12-3 4 ", "0123456789"));
    });

    [Fact]
    public void DesignerUtil_gives_opposite_answers_on_this_runtime() => Ui.Run(() =>
    {
        Assert.NotEqual(DesignerUtil.IsDesignTime(), DesignerUtil.IsRunTime());
        Assert.False(DesignerUtil.IsRunTime());
    });
}
