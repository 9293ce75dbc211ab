// Stand-in for the quote and chart web services that MyStocks names (download.finance.yahoo.com
// and ichart.yahoo.com), which cannot be reached here. It answers /d/quotes.csv, /t and /v by
// path, whatever the Host header says, computing every answer from the data in quotes.csv.
// MyStocks reaches it through the http_proxy setting.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace QuoteServer;

internal class Company
{
    public string Name;
    public double Shares;
    public double EarningsPerShare;
    public List<Day> Days = new List<Day>();
}

internal class Day
{
    public DateTime Date;
    public double Open, High, Low, Close;
    public long Volume;
}

internal static class Program
{
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    private static readonly Dictionary<string, Company> Companies = new Dictionary<string, Company>(StringComparer.OrdinalIgnoreCase);

    private static void Main(string[] args)
    {
        Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quotes.csv"));
        var listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("QuoteServer listening on port " + args[0]);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                context.Response.Close();
            }
        }
    }

    private static void Load(string path)
    {
        foreach (string line in File.ReadAllLines(path))
        {
            string[] f = line.Split(',');
            if (f[0] == "company")
            {
                Companies[f[1]] = new Company { Name = f[2], Shares = Number(f[3]), EarningsPerShare = Number(f[4]) };
            }
            else if (f[0] == "day")
            {
                Companies[f[1]].Days.Add(new Day
                {
                    Date = DateTime.ParseExact(f[2], "yyyy-MM-dd", Invariant),
                    Open = Number(f[3]), High = Number(f[4]), Low = Number(f[5]), Close = Number(f[6]),
                    Volume = long.Parse(f[7], Invariant),
                });
            }
        }
    }

    private static double Number(string s) => double.Parse(s, Invariant);

    private static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string symbols = context.Request.QueryString["s"] ?? "";
        byte[] body;
        if (path == "/d/quotes.csv")
        {
            string format = context.Request.QueryString["f"] ?? "";
            var lines = symbols.Split(',').Where(s => s.Length > 0).Select(s => QuoteLine(s, format));
            body = Encoding.ASCII.GetBytes(string.Concat(lines.Select(l => l + "\n")));
            context.Response.ContentType = "text/csv";
        }
        else if ((path == "/t" || path == "/v") && Companies.TryGetValue(symbols, out Company company))
        {
            // t: the last five days; v: all of the data.
            List<Day> days = path == "/t" ? company.Days.Skip(Math.Max(0, company.Days.Count - 5)).ToList() : company.Days;
            body = Chart(symbols.ToUpperInvariant(), days);
            context.Response.ContentType = "image/png";
        }
        else
        {
            context.Response.StatusCode = 404;
            return;
        }
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
    }

    /// <summary>One CSV line: a field for each letter (with its digit) of the f= format.</summary>
    private static string QuoteLine(string symbol, string format)
    {
        Companies.TryGetValue(symbol, out Company c);
        var fields = new List<string>();
        foreach (Match m in Regex.Matches(format, "[a-z][0-9]?"))
        {
            fields.Add(m.Value == "s" ? Quote(symbol.ToUpperInvariant()) : c == null || c.Days.Count == 0 ? "N/A" : Field(m.Value, c));
        }
        return string.Join(",", fields);
    }

    private static string Field(string code, Company c)
    {
        Day last = c.Days[c.Days.Count - 1];
        double previous = c.Days.Count > 1 ? c.Days[c.Days.Count - 2].Close : last.Open;
        double change = last.Close - previous;
        switch (code)
        {
            case "l1": return Price(last.Close);
            case "d1": return Quote(last.Date.ToString("M/d/yyyy", Invariant));
            // The trade time is always 4:00pm in this stub, while the quote service gives the time
            // of the last trade.
            case "t1": return Quote("4:00pm");
            case "c1": return Signed(change);
            case "o": return Price(last.Open);
            case "h": return Price(last.High);
            case "g": return Price(last.Low);
            case "v": return last.Volume.ToString(Invariant);
            case "j1": return Size(last.Close * c.Shares);
            case "p": return Price(previous);
            case "p2": return Quote(Signed(change / previous * 100) + "%");
            case "w": return Quote(Price(c.Days.Min(d => d.Low)) + " - " + Price(c.Days.Max(d => d.High)));
            case "e": return Price(c.EarningsPerShare);
            case "r": return Price(last.Close / c.EarningsPerShare);
            case "n": return c.Name;
            default: return "N/A";
        }
    }

    private static string Quote(string s) => "\"" + s + "\"";

    private static string Price(double value) => value.ToString("0.00", Invariant);

    private static string Signed(double value) => (value >= 0 ? "+" : "") + Price(value);

    /// <summary>Written like 234.5B: thousands (K), millions (M), billions (B) or trillions (T).</summary>
    private static string Size(double value)
    {
        string[] units = { "", "K", "M", "B", "T" };
        int unit = 0;
        while (value >= 1000 && unit < units.Length - 1)
        {
            value /= 1000;
            unit++;
        }
        return value.ToString("0.0", Invariant) + units[unit];
    }

    /// <summary>A line chart of the closes, sized for the 200x111 picture boxes, as a PNG.</summary>
    private static byte[] Chart(string symbol, List<Day> days)
    {
        const int width = 200, height = 111, margin = 14;
        using var bitmap = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            double low = days.Min(d => d.Close), high = days.Max(d => d.Close);
            double span = Math.Max(high - low, 0.01);
            PointF[] points = days.Select((d, i) => new PointF(
                margin + i * (width - 2 * margin) / (float)Math.Max(days.Count - 1, 1),
                height - margin - (float)((d.Close - low) / span * (height - 2 * margin)))).ToArray();
            g.DrawRectangle(Pens.Gray, margin - 1, margin - 1, width - 2 * margin + 2, height - 2 * margin + 2);
            if (points.Length > 1)
            {
                g.DrawLines(Pens.Blue, points);
            }
            using var font = new Font(FontFamily.GenericSansSerif, 7);
            g.DrawString(symbol + " " + days[0].Date.ToString("M/d", Invariant) + " - " + days[days.Count - 1].Date.ToString("M/d", Invariant), font, Brushes.Black, 1, 0);
            g.DrawString(Price(low), font, Brushes.Black, 1, height - 12);
        }
        using var stream = new MemoryStream();
        bitmap.Save(stream, ImageFormat.Png);
        return stream.ToArray();
    }
}
