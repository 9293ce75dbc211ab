using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests;

public class MyStocksTests
{
    private static readonly string ExeFolder = Path.GetDirectoryName(typeof(MyStocks.MyStocks).Assembly.Location);

    /// <summary>Writes MyStocks.txt, then opens the form as Program does.</summary>
    private static MyStocks.MyStocks Open(string symbols)
    {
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

        Ui.Click(form, "buttonAdd_Click");
        Assert.Equal(2, list.Items.Count);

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
}
