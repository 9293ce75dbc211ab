/*
 * A Windows Forms stock viewer built around a list of ticker symbols kept in MyStocks.txt beside
 * the executable. Go joins the symbols with commas, fetches one CSV quote response over HTTP,
 * parses each line into a WebServiceData, fills the Summary list and rewrites the file. Selecting
 * a summary line recovers its symbol and looks it up in wsdArray, the only data shared between Go
 * and the selection handler. It then shows the formatted details and downloads two chart images to
 * JPEG files next to the executable for the Graph tab. The download, load and parse methods catch
 * their own errors, show a message box and call Application.Exit.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Reflection;

namespace MyStocks;

public class MyStocks : Form
{
    private IContainer components;
    private MainMenu mainMenu1;
    private TabControl tabControl1;
    private TabPage tabPageDetails;
    private TabPage tabPageStart;
    private TextBox textStocks;
    private TextBox textResultsDetail;
    private MenuItem menuItemGo;
    private MenuItem menuItemExit;
    private TabPage tabSummary;
    private ListBox listBox;
    private TabPage tabAbout;
    private Label label4;
    private Label label3;
    private Label label2;
    private Label label5;
    private TabPage tabGraph;
    private PictureBox pictureBox2;
    private PictureBox pictureBox3;
    private Button buttonRemove;
    private Button buttonAdd;
    private ListBox listBoxStocks;
    private PictureBox pictureBoxUp;
    private PictureBox pictureBoxDown;
    private Label label1;

    /// <summary>
    /// Holds the quotes from the most recent Go and is replaced on each Go. It stays null until the
    /// first Go, but the Summary list only gains items during Go, so FindStock never runs before it
    /// is set.
    /// </summary>
    public WebServiceData[] wsdArray;

    public MyStocks()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The order in which the pages are added fixes their indexes: Start 0, Summary 1, Details 2,
    /// Graph 3, About 4. The handlers switch tabs by these numbers. Remove and the two arrow
    /// pictures start disabled until a symbol is selected.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MyStocks));
        mainMenu1 = new MainMenu();
        menuItemGo = new MenuItem();
        menuItemExit = new MenuItem();
        tabControl1 = new TabControl();
        tabPageStart = new TabPage();
        label1 = new Label();
        pictureBoxDown = new PictureBox();
        pictureBoxUp = new PictureBox();
        buttonRemove = new Button();
        buttonAdd = new Button();
        listBoxStocks = new ListBox();
        textStocks = new TextBox();
        tabSummary = new TabPage();
        label5 = new Label();
        listBox = new ListBox();
        tabPageDetails = new TabPage();
        textResultsDetail = new TextBox();
        tabGraph = new TabPage();
        pictureBox3 = new PictureBox();
        pictureBox2 = new PictureBox();
        tabAbout = new TabPage();
        label4 = new Label();
        label3 = new Label();
        label2 = new Label();
        tabControl1.SuspendLayout();
        tabPageStart.SuspendLayout();
        tabSummary.SuspendLayout();
        tabPageDetails.SuspendLayout();
        tabGraph.SuspendLayout();
        tabAbout.SuspendLayout();
        SuspendLayout();

        // mainMenu1
        mainMenu1.MenuItems.Add(menuItemGo);
        mainMenu1.MenuItems.Add(menuItemExit);

        // menuItemGo
        menuItemGo.Text = "&Go";
        menuItemGo.Click += new EventHandler(menuItemGo_Click);

        // menuItemExit
        menuItemExit.Text = "E&xit";
        menuItemExit.Click += new EventHandler(menuItemExit_Click);

        // tabControl1
        tabControl1.Controls.Add(tabPageStart);
        tabControl1.Controls.Add(tabSummary);
        tabControl1.Controls.Add(tabPageDetails);
        tabControl1.Controls.Add(tabGraph);
        tabControl1.Controls.Add(tabAbout);
        tabControl1.Location = new Point(0, 0);
        tabControl1.Name = "tabControl1";
        tabControl1.SelectedIndex = 0;
        tabControl1.Size = new Size(240, 265);
        tabControl1.TabIndex = 2;

        // tabPageStart
        tabPageStart.BackColor = SystemColors.Control;
        tabPageStart.Controls.Add(label1);
        tabPageStart.Controls.Add(pictureBoxDown);
        tabPageStart.Controls.Add(pictureBoxUp);
        tabPageStart.Controls.Add(buttonRemove);
        tabPageStart.Controls.Add(buttonAdd);
        tabPageStart.Controls.Add(listBoxStocks);
        tabPageStart.Controls.Add(textStocks);
        tabPageStart.Location = new Point(0, 0);
        tabPageStart.Name = "tabPageStart";
        tabPageStart.Size = new Size(240, 242);
        tabPageStart.Text = "Start";

        // label1
        label1.Location = new Point(4, 4);
        label1.Name = "label1";
        label1.Size = new Size(233, 23);
        label1.Text = "Add or Remove stock symbol and click Go";

        // pictureBoxDown
        pictureBoxDown.BackColor = SystemColors.Control;
        pictureBoxDown.Enabled = false;
        pictureBoxDown.Image = (Image)resources.GetObject("pictureBoxDown.Image");
        pictureBoxDown.Location = new Point(159, 190);
        pictureBoxDown.Name = "pictureBoxDown";
        pictureBoxDown.Size = new Size(46, 38);
        pictureBoxDown.Click += new EventHandler(pictureBoxDown_Click);

        // pictureBoxUp
        pictureBoxUp.BackColor = SystemColors.Control;
        pictureBoxUp.Enabled = false;
        pictureBoxUp.Image = (Image)resources.GetObject("pictureBoxUp.Image");
        pictureBoxUp.Location = new Point(159, 145);
        pictureBoxUp.Name = "pictureBoxUp";
        pictureBoxUp.Size = new Size(46, 39);
        pictureBoxUp.Click += new EventHandler(pictureBoxUp_Click);

        // buttonRemove
        buttonRemove.Enabled = false;
        buttonRemove.Location = new Point(144, 108);
        buttonRemove.Name = "buttonRemove";
        buttonRemove.Size = new Size(80, 22);
        buttonRemove.TabIndex = 2;
        buttonRemove.Text = "Remove";
        buttonRemove.Click += new EventHandler(buttonRemove_Click);

        // buttonAdd
        buttonAdd.Location = new Point(144, 59);
        buttonAdd.Name = "buttonAdd";
        buttonAdd.Size = new Size(80, 19);
        buttonAdd.TabIndex = 1;
        buttonAdd.Text = "Add";
        buttonAdd.Click += new EventHandler(buttonAdd_Click);

        // listBoxStocks
        listBoxStocks.Location = new Point(21, 30);
        listBoxStocks.Name = "listBoxStocks";
        listBoxStocks.Size = new Size(102, 198);
        listBoxStocks.TabIndex = 3;
        listBoxStocks.SelectedIndexChanged += new EventHandler(listBoxStocks_SelectedIndexChanged);

        // textStocks
        textStocks.Location = new Point(144, 30);
        textStocks.Name = "textStocks";
        textStocks.Size = new Size(80, 21);
        textStocks.TabIndex = 0;
        textStocks.GotFocus += new EventHandler(textStocks_GotFocus);

        // tabSummary
        tabSummary.BackColor = SystemColors.Control;
        tabSummary.Controls.Add(label5);
        tabSummary.Controls.Add(listBox);
        tabSummary.Location = new Point(0, 0);
        tabSummary.Name = "tabSummary";
        tabSummary.Size = new Size(232, 239);
        tabSummary.Text = "Summary";

        // label5
        label5.Location = new Point(24, 4);
        label5.Name = "label5";
        label5.Size = new Size(183, 15);
        label5.Text = "Tap on a stock to show details";

        // listBox
        listBox.BackColor = SystemColors.Control;
        listBox.Location = new Point(7, 22);
        listBox.Name = "listBox";
        listBox.Size = new Size(226, 212);
        listBox.TabIndex = 3;
        listBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);

        // tabPageDetails
        tabPageDetails.BackColor = SystemColors.Control;
        tabPageDetails.Controls.Add(textResultsDetail);
        tabPageDetails.Location = new Point(0, 0);
        tabPageDetails.Name = "tabPageDetails";
        tabPageDetails.Size = new Size(232, 239);
        tabPageDetails.Text = "Details";

        // textResultsDetail
        textResultsDetail.BackColor = SystemColors.Control;
        textResultsDetail.Location = new Point(7, 8);
        textResultsDetail.Multiline = true;
        textResultsDetail.Name = "textResultsDetail";
        textResultsDetail.ReadOnly = true;
        textResultsDetail.ScrollBars = ScrollBars.Vertical;
        textResultsDetail.Size = new Size(211, 232);
        textResultsDetail.TabIndex = 8;
        textResultsDetail.TabStop = false;

        // tabGraph
        tabGraph.BackColor = SystemColors.Control;
        tabGraph.Controls.Add(pictureBox3);
        tabGraph.Controls.Add(pictureBox2);
        tabGraph.Location = new Point(0, 0);
        tabGraph.Name = "tabGraph";
        tabGraph.Size = new Size(232, 239);
        tabGraph.Text = "Graph";

        // pictureBox3
        pictureBox3.BackColor = SystemColors.Control;
        pictureBox3.Location = new Point(21, 131);
        pictureBox3.Name = "pictureBox3";
        pictureBox3.Size = new Size(200, 111);

        // pictureBox2
        pictureBox2.BackColor = SystemColors.Control;
        pictureBox2.Location = new Point(21, 11);
        pictureBox2.Name = "pictureBox2";
        pictureBox2.Size = new Size(200, 111);

        // tabAbout
        tabAbout.BackColor = SystemColors.Control;
        tabAbout.Controls.Add(label4);
        tabAbout.Controls.Add(label3);
        tabAbout.Controls.Add(label2);
        tabAbout.Location = new Point(0, 0);
        tabAbout.Name = "tabAbout";
        tabAbout.Size = new Size(240, 242);
        tabAbout.Text = "About";

        // label4
        label4.Location = new Point(17, 119);
        label4.Name = "label4";
        label4.Size = new Size(198, 76);
        label4.Text = "MyStocks requires internet access to gather the stock quotes.  You may be charged for internet access by your service provider. ";

        // label3
        label3.Location = new Point(17, 14);
        label3.Name = "label3";
        label3.Size = new Size(200, 105);
        label3.Text = "MyStocks will retrieve the quotes and charts for the stock symbols listed in the Start tab.  The stock data is courtesy of the Yahoo Finance web service and are delayed 20 minutes.";

        // label2
        label2.Location = new Point(17, 212);
        label2.Name = "label2";
        label2.Size = new Size(196, 20);
        label2.Text = "(c) 2008 Northwind Apps v1.1";

        // MyStocks
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        AutoScroll = true;
        BackColor = SystemColors.Control;
        ClientSize = new Size(240, 268);
        Controls.Add(tabControl1);
        Icon = (Icon)resources.GetObject("$this.Icon");
        Menu = mainMenu1;
        Name = "MyStocks";
        Text = "MyStocks";
        Load += new EventHandler(MyStocks_Load);
        tabControl1.ResumeLayout(false);
        tabPageStart.ResumeLayout(false);
        tabSummary.ResumeLayout(false);
        tabPageDetails.ResumeLayout(false);
        tabGraph.ResumeLayout(false);
        tabAbout.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Every value is kept as the text received, not as a number. ParseStockString strips quote
    /// characters from only some fields, so the rest may still carry them.
    /// </summary>
    public struct WebServiceData
    {
        public string Symbol;
        public string LastPrice;
        public string Date;
        public string Time;
        public string Change;
        public string Open;
        public string High;
        public string Low;
        public string ChangePercent;
        public string CompanyName;
        public string Volume;
        public string MarketCap;
        public string PreviousClose;
        public string Range52Weeks;
        public string EarningsPerShare;
        public string PE_Ratio;
    }

    //---------------------------------------------------------------
    // Retrieve a stock chart image from the internet and save it to a file
    //---------------------------------------------------------------
    public void GetStockGraph(string URL, string SaveTO)
    {
        HttpWebRequest Request = null;
        HttpWebResponse Response = null;
        FileStream FS = null;
        Stream ResponseStream = null;
        BinaryReader BR = null;
        BinaryWriter BW = null;
        int iRead = 0;
        byte[] iBuffer = new byte[1024];

        // Deleting the old file first means a failed request or a non-OK status leaves no file at
        // all. The caller relies on this in its File.Exists check.
        try
        {
            // See if the destination file already exists, if so delete it
            if (File.Exists(SaveTO))
            {
                File.Delete(SaveTO);
            }
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "MyStocks", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            // Application.Exit only asks the application to close and returns, so execution still
            // continues into the download attempt below.
            Application.Exit();
        }

        try
        {
            Request = (HttpWebRequest)WebRequest.Create(URL);
            Response = (HttpWebResponse)Request.GetResponse();

            // Check for OK response from the server
            if (Response.StatusCode == HttpStatusCode.OK)
            {
                // Create the FileStream for the destination
                FS = new FileStream(SaveTO, FileMode.Create);
                ResponseStream = Response.GetResponseStream();
                // The encoding only matters for character reads, so the bytes are copied
                // unchanged.
                BR = new BinaryReader(ResponseStream, Encoding.Default);
                BW = new BinaryWriter(FS);

                // Send the download data to the file
                do
                {
                    // Read returns up to 1024 bytes and 0 at the end of the stream. The final pass
                    // therefore writes zero bytes before the loop stops.
                    iRead = BR.Read(iBuffer, 0, iBuffer.Length);
                    BW.Write(iBuffer, 0, iRead);
                }
                while (iRead > 0);
                BR.Close();
                BW.Close();
                FS.Close();
            }
        }
        catch (Exception)
        {
            MessageBox.Show("Unable to access the internet.", "MyStocks", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            Application.Exit();
        }
        finally
        {
            // FS may already be closed on the success path, and closing a FileStream again does
            // nothing, so this also covers early exits through the catch.
            if (FS != null) FS.Close();
            if (Response != null) Response.Close();
        }
    }

    public string GetWebServiceData(string URL)
    {
        HttpWebRequest Request = null;
        HttpWebResponse Response = null;
        MemoryStream MemStream = null;
        Stream ResponseStream = null;
        BinaryReader BReader = null;
        BinaryWriter BWriter = null;
        int iRead = 0;
        byte[] iBuffer = new byte[1024];
        // Counts the bytes actually received so that only that many are decoded. For example,
        // reads of 1024, 500 and 0 give 1524.
        int iTotalRead = 0;
        string strResults = string.Empty;

        try
        {
            // Create an HttpWebRequest using the desired web service URI
            Request = (HttpWebRequest)WebRequest.Create(URL);

            // Submit the HttpWebRequest and save the response from the web server
            Response = (HttpWebResponse)Request.GetResponse();

            // Check for an "OK" response from the web server
            if (Response.StatusCode == HttpStatusCode.OK)
            {
                // Allocate a MemoryStream object to hold the data returned from the server
                MemStream = new MemoryStream();
                ResponseStream = Response.GetResponseStream();
                BReader = new BinaryReader(ResponseStream, Encoding.Default);
                BWriter = new BinaryWriter(MemStream);

                do
                {
                    // Read the data from the server and save it in the MemoryStream
                    iRead = BReader.Read(iBuffer, 0, iBuffer.Length);
                    iTotalRead += iRead;
                    BWriter.Write(iBuffer, 0, iRead);
                }
                while (iRead > 0);
                BReader.Close();
                // Clearing Response after closing it keeps the finally block from closing it a
                // second time.
                Request = null;
                Response.Close();
                Response = null;
            }

            // Convert the data in the MemoryStream into a string
            MemStream.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] ms = new byte[MemStream.Length];
            // The buffer is sized from the stream length, which equals iTotalRead, because
            // everything written to the MemoryStream came from the loop.
            MemStream.Read(ms, 0, iTotalRead);
            // ASCII decoding maps each byte to a character. Bytes above 127 come out as '?', so
            // the response is treated as plain ASCII CSV.
            strResults = System.Text.Encoding.ASCII.GetString(ms, 0, iTotalRead);
            BWriter.Close();
            MemStream.Close();
        }
        catch (Exception)
        {
            MessageBox.Show("Unable to access the Internet.", "MyStocks", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            Application.Exit();
        }
        finally
        {
            if (BWriter != null) BWriter.Close();
            if (Response != null) Response.Close();
        }
        // Return the string containing the data from the web server
        return strResults;
    }

    //---------------------------------------------------------------
    // Parse the comma separated stock data string
    //---------------------------------------------------------------
    private WebServiceData ParseStockString(string sStock)
    {
        WebServiceData Data = new WebServiceData();
        try
        {
            // Parse the string returned by the web server into a WebServiceData object

            // Strip off the first part containing the stock symbol
            string[] sParse;
            // The line must split into at least 16 pieces, indexes 0 to 15. A shorter line throws,
            // which reaches the catch below. A line like "\"ABC\",12.5,..." gives Symbol ABC once
            // the quotes are removed.
            sParse = sStock.Split(',');
            Data.Symbol = sParse[0].Replace("\"", string.Empty);

            // Retrieve the remaining data from the initial string
            Data.LastPrice = sParse[1];
            Data.Date = sParse[2].Replace("\"", string.Empty);
            Data.Time = sParse[3].Replace("\"", string.Empty);
            Data.Change = sParse[4];
            Data.Open = sParse[5];
            Data.High = sParse[6];
            Data.Low = sParse[7];
            Data.Volume = sParse[8];
            Data.MarketCap = sParse[9];
            Data.PreviousClose = sParse[10];
            Data.ChangePercent = sParse[11].Replace("\"", string.Empty);
            Data.Range52Weeks = sParse[12].Replace("\"", string.Empty);
            Data.EarningsPerShare = sParse[13];
            Data.PE_Ratio = sParse[14];
            // CompanyName is taken as it stands, without removing quotes.
            Data.CompanyName = sParse[15];
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "MyStocks", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            Application.Exit();
        }

        return Data;
    }

    private string FormatDetails(WebServiceData Data)
    {
        string str = string.Empty;

        // Display the stock data in the details tab
        str = str + Data.CompanyName + "\r\n";
        // Lines end with \r\n because the details box is a multiline TextBox. Tabs roughly align
        // the values. A default struct from FindStock prints empty values, since concatenating a
        // null string adds nothing.
        str = str + "Symbol:\t\t" + Data.Symbol + "\r\n";
        str = str + "Last Price:\t$" + Data.LastPrice + "\r\n";
        str = str + "Change:\t\t" + Data.Change + "\r\n";
        str = str + "Change Percent:\t" + Data.ChangePercent + "\r\n";
        str = str + "Open:\t\t$" + Data.Open + "\r\n";
        str = str + "Low:\t\t$" + Data.Low + "\r\n";
        str = str + "High:\t\t$" + Data.High + "\r\n";
        str = str + "Previous Close:\t$" + Data.PreviousClose + "\r\n";
        str = str + "Volume:\t\t" + Data.Volume + "\r\n";
        str = str + "Market Cap:\t" + Data.MarketCap + "\r\n";
        str = str + "Earning Per Share:\t" + Data.EarningsPerShare + "\r\n";
        str = str + "P/E Ratio:\t" + Data.PE_Ratio + "\r\n";
        str = str + "52 Week:   " + Data.Range52Weeks + "\r\n";
        str = str + "Last Quote: " + Data.Date + " " + Data.Time;

        return str;
    }

    //---------------------------------------------------------------
    // Form the URL to retrieve the listed stocks from the web server.
    //---------------------------------------------------------------
    private string GetStockDetails(string sStockList)
    {
        // The symbol list is appended to the query string as it stands. The format code after &f
        // decides the column order that ParseStockString reads by index.
        string sDestination = "http://download.finance.yahoo.com/d/quotes.csv?s=" + sStockList + "&f=sl1d1t1c1ohgvj1pp2wern";
        return GetWebServiceData(sDestination);
    }

    //---------------------------------------------------------------
    // Form Load
    //---------------------------------------------------------------
    private void MyStocks_Load(object sender, EventArgs e)
    {
        try
        {
            // Get a list of symbols from the saved file and show 
            // it in the Start tab
            string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            filePath = filePath + "\\MyStocks.txt";
            StreamReader p_Reader = new StreamReader(filePath);
            string str = p_Reader.ReadToEnd();
            p_Reader.Close();
            int iCount = 0;

            string[] sParse;
            // "MSFT,IBM" becomes two list items. An empty file gives a single empty item, because
            // Split on an empty string returns one empty element. A missing file throws and
            // reaches the catch.
            sParse = str.Split(',');
            foreach (string strParse in sParse)
            {
                listBoxStocks.Items.Add(strParse);
                iCount++;
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(exc.Message, "MyStocks", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            Application.Exit();
        }
    }

    //---------------------------------------------------------------
    // Select all the text when the textbox receives focus
    //---------------------------------------------------------------
    private void textStocks_GotFocus(object sender, EventArgs e)
    {
        textStocks.SelectAll();
    }

    private string SerializeListBoxStocks()
    {
        string strCommaDelimitedList = string.Empty;
        // A comma goes after every item except the last, so the items A, B, C give "A,B,C" and an
        // empty list gives an empty string. Go uses the result both for the request and for the
        // saved file.
        for (int i = 0; i < listBoxStocks.Items.Count; i++)
        {
            strCommaDelimitedList = strCommaDelimitedList + listBoxStocks.Items[i].ToString();
            if (i < listBoxStocks.Items.Count - 1)
            {
                strCommaDelimitedList = strCommaDelimitedList + ",";
            }
        }
        return strCommaDelimitedList;
    }

    //---------------------------------------------------------------
    // Go Menu Item - retrieve and display the stock data for the
    // listed stocks
    //---------------------------------------------------------------
    private void menuItemGo_Click(object sender, EventArgs e)
    {
        if (listBoxStocks.Items.Count != 0)
        {
            string strResults = string.Empty;

            // Serialize the listbox contents so that it can be sent as a webrequest
            string strStockList = SerializeListBoxStocks();

            // The wait cursor is set before the network call, which blocks the UI thread until the
            // quotes arrive.
            Cursor.Current = Cursors.WaitCursor;

            // Clear the summary listbox
            listBox.Items.Clear();

            //---------------------------------------------
            // Get each of the stock quotes
            //---------------------------------------------
            strResults += GetStockDetails(strStockList);

            //---------------------------------------------
            // Parse the individual stock strings and add
            // them to the listbox
            string[] saArray;
            // Lines are split on '\n'. A response ending in a newline therefore yields a final
            // empty piece, which the loop skips. For example, "A...\nB...\n" gives three pieces.
            // wsdArray then gets length 3, slots 0 and 1 are filled, and slot 2 keeps a default
            // struct whose null Symbol matches no symbol.
            saArray = strResults.Split('\n');
            Int32 idx = 0;
            wsdArray = new WebServiceData[saArray.Length];
            WebServiceData savedStock;
            string strSummary;
            foreach (string strParse in saArray)
            {
                if (strParse != string.Empty)
                {
                    savedStock = ParseStockString(strParse);
                    wsdArray[idx++] = savedStock;
                    // The summary line starts with the symbol followed by spaces.
                    // listBox_SelectedIndexChanged relies on the first space to cut the symbol
                    // back out.
                    strSummary = savedStock.Symbol + "     " + savedStock.LastPrice + "  (" +
                                 savedStock.Change + ")  " + savedStock.ChangePercent;
                    listBox.Items.Add(strSummary);
                }
            }

            // Switch to the Summary tab
            tabControl1.SelectedIndex = 1;

            //---------------------------------------------
            // Save the stock list to a file
            //---------------------------------------------
            string strCommaDelimitedList = SerializeListBoxStocks();

            // The list is saved only after a fetch, so additions, removals and reordering on the
            // Start tab persist only once Go is clicked.
            string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            filePath = filePath + "\\MyStocks.txt";
            StreamWriter p_Writer = new StreamWriter(filePath);
            p_Writer.Write(strCommaDelimitedList);
            p_Writer.Close();

            Cursor.Current = Cursors.Default;
        }
        else
        {
            // With an empty list nothing is fetched and the file is not rewritten.
            MessageBox.Show("Please enter at least one stock.", "MyStocks");
        }
    }

    //---------------------------------------------------------------
    // Exit Menu Item
    //---------------------------------------------------------------
    private void menuItemExit_Click(object sender, EventArgs e)
    {
        Application.Exit();
    }

    //---------------------------------------------------------------
    // Find the stock data for the given symbol
    //---------------------------------------------------------------
    private WebServiceData FindStock(string sStock)
    {
        WebServiceData tmpStock = new WebServiceData();
        // Every entry is compared, so the last match wins if a symbol appears twice. With no match
        // the method returns a default struct whose fields are all null.
        foreach (WebServiceData data in wsdArray)
        {
            if (sStock == data.Symbol)
                tmpStock = data;
        }
        return tmpStock;
    }

    //---------------------------------------------------------------
    // Take the selected stock from the summary and show the details
    //---------------------------------------------------------------
    private void listBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Clearing the summary for a new Go leaves nothing selected.
        if (listBox.SelectedItem == null) return;

        Cursor.Current = Cursors.WaitCursor;

        // Retrieve the symbol
        string sSymbol = listBox.SelectedItem.ToString();
        // For "MSFT     28.5  (+0.3)  +1.1%", the first space is at index 4, so Substring(0, 4)
        // gives "MSFT".
        int pos = sSymbol.IndexOf(' ');
        sSymbol = sSymbol.Substring(0, pos);

        // Use the symbol to obtain the details for the selected stock
        WebServiceData foundStock = FindStock(sSymbol);

        // Format and display the stock options in the details text box
        string strDetails = FormatDetails(foundStock);
        textResultsDetail.Text = strDetails;

        // Show the details tab
        tabControl1.SelectedIndex = 2;

        // Retrieve the stock charts and display    
        string strCreatedFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        // Path.Combine, since the file name is also handed to the native image loader.
        strCreatedFileName = Path.Combine(strCreatedFileName, "MyStocks.jpg");
        // The previous Bitmap is disposed before the download because a Bitmap loaded from a file
        // keeps that file locked. GetStockGraph deletes and recreates the same file.
        Image oldPicture = pictureBox2.Image;
        pictureBox2.Image = null;
        if (oldPicture != null) oldPicture.Dispose();
        GetStockGraph("http://ichart.yahoo.com/t?s=" + sSymbol, strCreatedFileName);
        // No file means the download failed or the status was not OK, so the earlier delete left
        // nothing behind and the picture box stays empty.
        if (!File.Exists(strCreatedFileName)) return;
        Bitmap bitmapPicture = new Bitmap(strCreatedFileName);
        pictureBox2.Image = bitmapPicture;
        pictureBox2.Refresh();

        // The second chart goes to a sibling file. Its name is derived by swapping the file name
        // inside the full path.
        strCreatedFileName = strCreatedFileName.Replace("MyStocks.jpg", "MyStocksw.jpg");
        Image oldPicturew = pictureBox3.Image;
        pictureBox3.Image = null;
        if (oldPicturew != null) oldPicturew.Dispose();
        GetStockGraph("http://ichart.yahoo.com/v?s=" + sSymbol, strCreatedFileName);
        if (!File.Exists(strCreatedFileName)) return;
        Bitmap bitmapPicturew = new Bitmap(strCreatedFileName);
        pictureBox3.Image = bitmapPicturew;
        pictureBox3.Refresh();

        Cursor.Current = Cursors.Default;
    }

    private void buttonAdd_Click(object sender, EventArgs e)
    {
        // The text is added as typed, without trimming or checking for duplicates.
        if (textStocks.Text != string.Empty)
        {
            listBoxStocks.Items.Add(textStocks.Text);
            textStocks.Text = string.Empty;
        }
    }

    private void buttonRemove_Click(object sender, EventArgs e)
    {
        if (listBoxStocks.SelectedIndex != -1)
        {
            listBoxStocks.Items.RemoveAt(listBoxStocks.SelectedIndex);
            // After the removal nothing is selected, so the controls that act on a selection are
            // disabled until the next SelectedIndexChanged.
            buttonRemove.Enabled = false;
            pictureBoxUp.Enabled = false;
            pictureBoxDown.Enabled = false;
        }
    }


    private void pictureBoxUp_Click(object sender, EventArgs e)
    {
        if (listBoxStocks.SelectedIndex != -1)
        {
            // Moves the item by removing it and reinserting it one place earlier. The down handler
            // below does the same one place later.
            int idx = listBoxStocks.SelectedIndex;
            string str = listBoxStocks.SelectedItem.ToString();
            listBoxStocks.Items.RemoveAt(idx);
            listBoxStocks.Items.Insert(idx - 1, str);
        }
    }

    private void pictureBoxDown_Click(object sender, EventArgs e)
    {
        if (listBoxStocks.SelectedIndex != -1)
        {
            int idx = listBoxStocks.SelectedIndex;
            string str = listBoxStocks.SelectedItem.ToString();
            listBoxStocks.Items.RemoveAt(idx);
            listBoxStocks.Items.Insert(idx + 1, str);
        }
    }

    private void listBoxStocks_SelectedIndexChanged(object sender, EventArgs e)
    {
        buttonRemove.Enabled = true;

        // Up is enabled except on the first item, and down except on the last. For three items
        // with index 2 selected, up is enabled and down is disabled.
        if (listBoxStocks.SelectedIndex != 0)
        {
            pictureBoxUp.Enabled = true;
        }
        else
        {
            pictureBoxUp.Enabled = false;
        }

        if (listBoxStocks.SelectedIndex != listBoxStocks.Items.Count - 1)
        {
            pictureBoxDown.Enabled = true;
        }
        else
        {
            pictureBoxDown.Enabled = false;
        }
    }
}
