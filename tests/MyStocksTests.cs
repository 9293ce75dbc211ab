/*
 * Tests a stock-quote form by calling its event handlers and reading its controls, while web
 * requests that use the default proxy go to a local process serving fixed quotes. The fixture
 * starts that process once for the class and kills it afterwards. Each test first writes
 * MyStocks.txt next to the program, since the form loads its symbol list from that file when it
 * opens. The checks cover editing and ordering the list, fetching quotes, the detail and chart
 * view, and two error messages.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace Tests;

/// <summary>Starts the quote stand-in on a free loopback port and points the proxy at it.</summary>
public sealed class QuoteServerFixture : IDisposable
{
    private readonly Process _server;

    public QuoteServerFixture()
    {
        // Binding to port 0 lets the system pick a free loopback port. The listener is stopped at
        // once so the server process can bind that number.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string exe = Path.Combine(Path.GetDirectoryName(typeof(QuoteServerFixture).Assembly.Location), "QuoteServer.exe");
        // Runs the server under mono with the port as its argument. Stdout is redirected so that
        // its first line can be read.
        _server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port}") { UseShellExecute = false, RedirectStandardOutput = true });
        // Blocks until the server prints a line, so the tests start only after that.
        _server.StandardOutput.ReadLine();
        // Every WebRequest using the default proxy now goes to this port, whatever host it names.
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
    }

    /// <summary>
    /// Ends the server when xUnit disposes the class fixture after the class's last test.
    /// </summary>
    public void Dispose() => _server.Kill();
}

public class MyStocksTests : IClassFixture<QuoteServerFixture>
{
    private static readonly string ExeFolder = Path.GetDirectoryName(typeof(MyStocks.MyStocks).Assembly.Location);

    /// <summary>Writes MyStocks.txt, then opens the form as Program does.</summary>
    private static MyStocks.MyStocks Open(string symbols)
    {
        // The file is written before the form is built, so the form reads this list when it opens.
        File.WriteAllText(Path.Combine(ExeFolder, "MyStocks.txt"), symbols);
        var form = new MyStocks.MyStocks();
        form.Show();
        return form;
    }

    private static string[] Items(ListBox list) => list.Items.Cast<object>().Select(o => o.ToString()).ToArray();

    [Fact]
    public void Start_fills_the_Start_list_from_MyStocks_txt() => Ui.Run(() =>
    {
        using var form = Open("MSFT,IBM,INTC");
        Assert.Equal(new[] { "MSFT", "IBM", "INTC" }, Items(Ui.Get<ListBox>(form, "listBoxStocks")));
    });

    [Fact]
    public void Add_and_Remove_edit_the_list() => Ui.Run(() =>
    {
        using var form = Open("MSFT");
        var list = Ui.Get<ListBox>(form, "listBoxStocks");
        var text = Ui.Get<TextBox>(form, "textStocks");

        text.Text = "IBM";
        Ui.Click(form, "buttonAdd_Click");
        Assert.Equal(new[] { "MSFT", "IBM" }, Items(list));
        Assert.Equal("", text.Text);

        // The previous add cleared the text box, so Add with empty text leaves the count at 2.
        Ui.Click(form, "buttonAdd_Click");
        Assert.Equal(2, list.Items.Count);

        // After the selected item is removed nothing is selected, so Remove, Up and Down all turn
        // disabled.
        list.SelectedIndex = 0;
        Ui.Click(form, "buttonRemove_Click");
        Assert.Equal(new[] { "IBM" }, Items(list));
        Assert.False(Ui.Get<Button>(form, "buttonRemove").Enabled);
        Assert.False(Ui.Get<PictureBox>(form, "pictureBoxUp").Enabled);
        Assert.False(Ui.Get<PictureBox>(form, "pictureBoxDown").Enabled);
    });

    [Fact]
    public void Up_and_Down_move_the_selected_symbol_and_stop_at_the_ends() => Ui.Run(() =>
    {
        using var form = Open("A,B,C");
        var list = Ui.Get<ListBox>(form, "listBoxStocks");
        var up = Ui.Get<PictureBox>(form, "pictureBoxUp");
        var down = Ui.Get<PictureBox>(form, "pictureBoxDown");

        // Up is disabled at the top and Down at the bottom. Below, the middle item moves up, then
        // moves back down from the top.
        list.SelectedIndex = 0;
        Assert.False(up.Enabled);
        Assert.True(down.Enabled);
        list.SelectedIndex = 2;
        Assert.True(up.Enabled);
        Assert.False(down.Enabled);

        list.SelectedIndex = 1;
        Ui.Click(form, "pictureBoxUp_Click");
        Assert.Equal(new[] { "B", "A", "C" }, Items(list));
        list.SelectedIndex = 0;
        Ui.Click(form, "pictureBoxDown_Click");
        Assert.Equal(new[] { "A", "B", "C" }, Items(list));
    });

    [Fact]
    public void Go_shows_the_quotes_on_the_Summary_tab_and_saves_the_list() => Ui.Run(() =>
    {
        using var form = Open("MSFT");
        Ui.Get<TextBox>(form, "textStocks").Text = "IBM";
        Ui.Click(form, "buttonAdd_Click");

        // Go fetches quotes for the Start list, switches to tab 1 and writes the list back to the
        // file as comma-separated symbols.
        Ui.Click(form, "menuItemGo_Click");

        Assert.Equal(new[] { "MSFT     23.51  (-0.21)  -0.89%", "IBM     106.14  (+2.61)  +2.52%" }, Items(Ui.Get<ListBox>(form, "listBox")));
        Assert.Equal(1, Ui.Get<TabControl>(form, "tabControl1").SelectedIndex);
        Assert.Equal("MSFT,IBM", File.ReadAllText(Path.Combine(ExeFolder, "MyStocks.txt")));
    });

    [Fact]
    public void Go_with_an_empty_list_asks_for_a_stock() => Ui.Run(() =>
    {
        using var form = Open("MSFT");
        Ui.Get<ListBox>(form, "listBoxStocks").SelectedIndex = 0;
        Ui.Click(form, "buttonRemove_Click");

        using (var dialogs = new Dialogs(Dialogs.Ok))
        {
            Ui.Click(form, "menuItemGo_Click");
            Assert.Equal(new[] { "Please enter at least one stock." }, dialogs.Messages);
        }
        // With no symbols the quote list stays empty and MyStocks.txt keeps its old content.
        Assert.Empty(Ui.Get<ListBox>(form, "listBox").Items);
        Assert.Equal("MSFT", File.ReadAllText(Path.Combine(ExeFolder, "MyStocks.txt")));
    });

    [Fact]
    public void Selecting_a_quote_shows_its_details_and_both_charts() => Ui.Run(() =>
    {
        using var form = Open("MSFT,IBM");
        Ui.Click(form, "menuItemGo_Click");

        Ui.Get<ListBox>(form, "listBox").SelectedIndex = 1;

        string details = Ui.Get<TextBox>(form, "textResultsDetail").Text;
        Assert.StartsWith("International Business Machines\r\nSymbol:\t\tIBM\r\nLast Price:\t$106.14\r\n", details);
        Assert.Contains("52 Week:   100.02 - 113.78\r\nLast Quote: 3/28/2008 4:00pm", details);
        // Selecting a quote moves to tab 2 and loads both charts, each also saved as a file beside
        // the program.
        Assert.Equal(2, Ui.Get<TabControl>(form, "tabControl1").SelectedIndex);
        foreach (var (box, file) in new[] { ("pictureBox2", "MyStocks.jpg"), ("pictureBox3", "MyStocksw.jpg") })
        {
            Assert.Equal(new System.Drawing.Size(200, 111), Ui.Get<PictureBox>(form, box).Image.Size);
            Assert.True(File.Exists(Path.Combine(ExeFolder, file)));
        }
    });

    [Fact]
    public void A_chart_that_cannot_be_had_is_reported_and_not_opened() => Ui.Run(() =>
    {
        using var form = Open("XYZ");
        Ui.Click(form, "menuItemGo_Click");

        // The chart for this symbol cannot be fetched, so selecting it shows the message and
        // pictureBox2 stays without an image.
        using (var dialogs = new Dialogs(Dialogs.Ok))
        {
            Ui.Get<ListBox>(form, "listBox").SelectedIndex = 0;
            Assert.Equal(new[] { "Unable to access the internet." }, dialogs.Messages);
        }
        Assert.Null(Ui.Get<PictureBox>(form, "pictureBox2").Image);
        // Takes the quit that Application.Exit posted, as the ended program would.
        Application.DoEvents();
    });
}
