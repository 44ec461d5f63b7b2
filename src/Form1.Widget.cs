using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CepVakit.Properties;

namespace CepVakit
{
    /// <summary>
    /// The widget's behaviour: loading a day from the time tables, the tick of backgroundWorker1,
    /// painting, the tray icon and the mouse.
    /// </summary>
    public partial class Form1
    {
        /// <summary>
        /// The one clock that the widget and Konsol read, so that a test can hand in a date.
        /// </summary>
        public static Func<DateTime> Now = () => DateTime.Now;

        private Konsol konsol;
        private Point grab;
        private Icon counterIcon;
        private string counterText;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The decoded table of year y at the location of il_index and ilce (the ilce-th entry of
        /// province il_index + 1 in file order): the current file when y is OriginalYear, else the
        /// next_year one. Null, with the loader's ErrorMessage in error, when it cannot be read.
        /// </summary>
        public static string LoadTable(int y, out string error)
        {
            var location = VakitDataLoader.LoadLocations().Where(l => l.si == il_index + 1).ElementAtOrDefault(ilce);
            var result = VakitDataLoader.LoadVakitData(location?.ii ?? 0, y == OriginalYear);
            error = result.ErrorMessage;
            return result.Success ? VakitDataDecoder.Decode(result.vakit_data) : null;
        }

        /// <summary>
        /// The seven values of date's row in a decoded table, as "HH:MM": the six times of
        /// vakitler_s, then Kıble saati.
        /// </summary>
        public static string[] DayValues(string table, DateTime date)
        {
            string row = table.Substring((date.DayOfYear - 1) * 28, 28);
            return Enumerable.Range(0, 7).Select(i => row.Substring(i * 4, 2) + ":" + row.Substring(i * 4 + 2, 2)).ToArray();
        }

        /// <summary>
        /// The HijriMonths set of date's year is [days of the first month that fall in this year,
        /// name1, length1, name2, length2, ...], so 1 January is day length1 - days + 1 of name1.
        /// </summary>
        public static string HijriDate(DateTime date)
        {
            string[] months = date.Year == OriginalYear ? HijriMonthsSet1 : HijriMonthsSet2;
            int day = date.DayOfYear + int.Parse(months[2]) - int.Parse(months[0]);
            int i = 1;
            while (day > int.Parse(months[i + 1]))
            {
                day -= int.Parse(months[i + 1]);
                i += 2;
            }

            return day + " " + months[i];
        }

        /// <summary>
        /// The label of the ReligiousDays entry of date's year whose DDMM is date's, else "".
        /// </summary>
        public static string ReligiousDay(DateTime date)
        {
            string[] days = date.Year == OriginalYear ? ReligiousDaysSet1 : ReligiousDaysSet2;
            string entry = days.FirstOrDefault(d => d.StartsWith(date.ToString("ddMM") + " "));
            return entry?.Substring(5) ?? "";
        }

        /// <summary>
        /// Loads date's day into vdata, vakits, vakiti, hc and dg and clears oneshot. A failed load
        /// leaves vakits at "-" and puts the loader's ErrorMessage in dg, which the widget shows.
        /// </summary>
        public static void LoadDay(DateTime date)
        {
            year = date.Year;
            gunt = date.DayOfYear;
            oneshot = false;
            if (SelectedYear == 0)
                SelectedYear = year == OriginalYear ? OriginalYear : OriginalYear + 1;

            vdata = LoadTable(year, out string error) ?? "x";
            if (error != null)
            {
                vakits = Enumerable.Repeat("-", 7).ToArray();
                hc = "";
                dg = error;
                return;
            }

            vakits = DayValues(vdata, date);
            for (int i = 0; i < 6; i++)
                vakiti[i] = Minutes(vakits[i]);
            hc = HijriDate(date);
            dg = ReligiousDay(date);
        }

        private static int Minutes(string time) => int.Parse(time.Substring(0, 2)) * 60 + int.Parse(time.Substring(3, 2));

        /// <summary>
        /// Reloads the day when the date has changed or oneshot is set, then sets ActiveTimeIndex,
        /// the last time already reached (-1 before İmsak), and min, the minutes left to the next
        /// one (after Yatsı, to the next day's İmsak). Both stay -1 while no day is loaded.
        /// </summary>
        public static void Tick()
        {
            DateTime now = Now();
            if (now.Year != year || now.DayOfYear != gunt || oneshot)
                LoadDay(now);

            ActiveTimeIndex = -1;
            min = -1;
            if (vakits[0] == "-")
                return;

            int minute = now.Hour * 60 + now.Minute;
            for (int i = 0; i < 6; i++)
            {
                if (minute >= vakiti[i])
                    ActiveTimeIndex = i;
            }

            min = ActiveTimeIndex < 5
                ? vakiti[ActiveTimeIndex + 1] - minute
                : 1440 + Minutes(DayValues(vdata, now.Date.AddDays(1))[0]) - minute;
        }

        /// <summary>
        /// One tick as the widget shows it: the tray's text and icon, then a repaint.
        /// </summary>
        internal void RefreshWidget()
        {
            Tick();
            notifyIcon1.Text = min < 0 ? Text : TimeLeft();
            string shown = icon_change && min >= 0 ? counter_icon_type + "/" + min : null;
            if (shown != counterText)
            {
                Icon old = counterIcon;
                counterIcon = shown == null ? null : CounterIcon(min, counter_icon_type);
                notifyIcon1.Icon = counterIcon ?? Icon;
                counterText = shown;
                if (old != null && Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(old.Handle);
                old?.Dispose();
            }

            Invalidate();
        }

        /// <summary>
        /// The next time's name and the hours and minutes left to it, as the widget and the tray
        /// show them.
        /// </summary>
        private static string TimeLeft() => $"{vakitler_s[(ActiveTimeIndex + 1) % 6]} vaktine {min / 60:D2}:{min % 60:D2}";

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// The minutes left on a 16×16 tray icon: style 0 a green disc, style 1 a black square.
        /// </summary>
        private static Icon CounterIcon(int minutes, int style)
        {
            using (var bitmap = new Bitmap(16, 16))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, minutes > 99 ? 7f : 10f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                if (style == 0)
                    g.FillEllipse(Brushes.DarkGreen, 0, 0, 15, 15);
                else
                    g.FillRectangle(Brushes.Black, 0, 0, 16, 16);
                g.DrawString(minutes.ToString(), font, style == 0 ? Brushes.White : Brushes.Yellow, new RectangleF(0, 0, 16, 16), format);
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            Settings settings = Settings.Default;
            il_index = settings.il_index;
            ilce = settings.ilce;
            CityName = settings.CityName;
            tema = settings.tema;
            icon_change = settings.icon_change;
            counter_icon_type = settings.counter_icon_type;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = settings.WidgetLocation.IsEmpty ? new Point(area.Right - Width, area.Bottom - Height) : settings.WidgetLocation;
            notifyIcon1.Icon = Icon;
            RefreshWidget();
            backgroundWorker1.RunWorkerAsync();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!backgroundWorker1.CancellationPending)
            {
                backgroundWorker1.ReportProgress(0);
                Thread.Sleep(1000);
            }
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e) => RefreshWidget();

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) => Close();

        private void Exit_Click(object sender, EventArgs e) => backgroundWorker1.CancelAsync();

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Settings settings = Settings.Default;
            settings.il_index = il_index;
            settings.ilce = ilce;
            settings.CityName = CityName;
            settings.tema = tema;
            settings.icon_change = icon_change;
            settings.counter_icon_type = counter_icon_type;
            settings.Save();
            // Mono's NotifyIcon would try to leave the tray once more from its finalizer.
            notifyIcon1.Visible = false;
        }

        private void Consol_MenuItem_Click(object sender, EventArgs e)
        {
            if (konsol == null || konsol.IsDisposed)
                konsol = new Konsol(this);
            konsol.Show();
            konsol.Activate();
        }

        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Smoothed edges would blend with the TransparencyKey colour and leave a fringe.
            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
            DateTime now = Now();
            using (var big = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold))
            using (var font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold))
            using (Brush text = new SolidBrush(tema ? Color.White : Color.Black))
            using (Brush mark = new SolidBrush(tema ? Color.Gold : Color.DarkRed))
            {
                g.DrawString(CityName, big, text, 10, 10);
                g.DrawString($"{now.Day} {aylar[now.Month - 1]} {now.Year} {gunler[(int)now.DayOfWeek]}", font, text, 10, 50);
                g.DrawString(hc, font, text, 10, 75);
                g.DrawString(dg, font, mark, new RectangleF(10, 100, 260, 40));
                for (int i = 0; i < 6; i++)
                {
                    Brush brush = i == ActiveTimeIndex ? mark : text;
                    g.DrawString((i == ActiveTimeIndex ? "► " : "") + vakitler_s[i], big, brush, 10, 145 + i * 36);
                    g.DrawString(vakits[i], big, brush, 190, 145 + i * 36);
                }

                if (min >= 0)
                    g.DrawString(TimeLeft(), font, mark, 10, 370);
            }
        }

        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (Visible)
            {
                Hide();
                return;
            }

            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// The backdrop shows where the borderless widget is, so that it can be grabbed.
        /// </summary>
        private void Form1_MouseEnter(object sender, EventArgs e) => BackColor = tema ? Color.DimGray : Color.Silver;

        private void Form1_MouseLeave(object sender, EventArgs e) => BackColor = SystemColors.Control;

        /// <summary>
        /// Without the left button, keeps the pointer's place on the widget; with it, drags the
        /// widget so that the pointer stays on that place.
        /// </summary>
        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                Location = new Point(Cursor.Position.X - grab.X, Cursor.Position.Y - grab.Y);
            else
                grab = e.Location;
        }

        private void Form1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                contextMenuStrip1.Show(Cursor.Position);
        }

        private void Form1_Move(object sender, EventArgs e)
        {
            if (Visible && WindowState == FormWindowState.Normal)
                Settings.Default.WidgetLocation = Location;
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                Hide();
        }
    }
}
