/*
 * Builds a borderless, partly transparent 280×420 form with a tray icon, a two-item context menu
 * and a background worker that reports progress and can be cancelled. InitializeComponent creates
 * these parts and attaches the form's load, paint, mouse, move, resize and closing handlers and
 * the worker's three events. Default state lives in static fields that the static constructor sets
 * once, so every Form1 instance shares them: Turkish day, prayer-time and month names, a city name
 * and index, a year, and two sets of religious-day labels and Hijri month tables.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CepVakit
{
    public partial class Form1 : Form
    {
        private static int x;
        private static int min;
        private static string kss = "&";
        private static string hc = "";
        private static string dg = "";
        private static bool b2 = true;
        private static int m3;
        public static int ActiveTimeIndex;
        private static int gunt;
        private static int glnv;
        private static int ksi;
        private static int gsi;
        private static int hgunt;
        public static string[] gunler;
        public static string[] vakitler_s;
        public static string[] aylar;
        private static string[] vakits;
        private static int[] vakiti;
        public static string vdata;
        public static string CityName;
        public static int il_index;
        public static int ilce;
        public static int counter_icon_type;
        public static bool oneshot;
        public static bool icon_change;
        public static bool tema;
        private static int year;
        public static int OriginalYear;
        public static int SelectedYear;
        public static string[] ReligiousDaysSet1;
        public static string[] HijriMonthsSet1;
        public static string[] ReligiousDaysSet2;
        public static string[] HijriMonthsSet2;
        private IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private NotifyIcon notifyIcon1;
        private BackgroundWorker backgroundWorker1;
        private ToolStripMenuItem Consol_MenuItem;
        private ToolStripMenuItem Exit;

        /// <summary>
        /// The context menu and tray icon are created with the components container, so disposing
        /// the container releases both; on a finalizer call (disposing false), only the base class
        /// runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout wrap the setup so that layout runs once, after all
        /// properties are set, rather than after each change.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            Consol_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            Exit = new System.Windows.Forms.ToolStripMenuItem();
            notifyIcon1 = new System.Windows.Forms.NotifyIcon(components);
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            Consol_MenuItem,
            Exit});
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(111, 48);
            // 
            // Consol_MenuItem
            // 
            Consol_MenuItem.Image = global::CepVakit.Properties.Resources.settings;
            Consol_MenuItem.Name = "Consol_MenuItem";
            Consol_MenuItem.Size = new System.Drawing.Size(110, 22);
            Consol_MenuItem.Text = "Konsol";
            Consol_MenuItem.Click += new System.EventHandler(Consol_MenuItem_Click);
            // 
            // Exit
            // 
            Exit.Image = global::CepVakit.Properties.Resources.exit;
            Exit.Name = "Exit";
            Exit.Size = new System.Drawing.Size(110, 22);
            Exit.Text = "Çıkış";
            Exit.Click += new System.EventHandler(Exit_Click);
            // 
            // notifyIcon1
            // 
            notifyIcon1.ContextMenuStrip = contextMenuStrip1;
            notifyIcon1.Text = "CepVakit";
            notifyIcon1.Visible = true;
            notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(notifyIcon1_MouseClick);
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(280, 420);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CepVakit";
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form1_FormClosing);
            this.Load += new System.EventHandler(Form1_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(Form1_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(Form1_MouseClick);
            this.MouseEnter += new System.EventHandler(Form1_MouseEnter);
            this.MouseLeave += new System.EventHandler(Form1_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(Form1_MouseMove);
            this.Move += new System.EventHandler(Form1_Move);
            this.Resize += new System.EventHandler(Form1_Resize);
            contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The static constructor runs once, before Form1 is first used, and these values stay in
        /// place until other code changes them.
        /// </summary>
        static Form1()
        {
            min = -1;
            m3 = 0;
            ActiveTimeIndex = -1;
            gunt = -1;
            glnv = 0;
            ksi = -1;
            gsi = -1;
            hgunt = 1;
            gunler = new[] { "PZR", "PZT", "SAL", "ÇAR", "PER", "CUM", "CMT" };
            vakitler_s = new[] { "İmsak", "Güneş", "Öğle", "İkindi", "Akşam", "Yatsı" };
            aylar = new[]
            {
                "Ocak", "Şubat", "Mart", "Nisan", "Mayıs", "Haziran", "Temmuz", "Ağustos", "Eylül", "Ekim", "Kasım",
                "Aralık"
            };
            // vakits starts with seven "-" placeholders, while vakitler_s has six names and vakiti
            // holds six integers.
            vakits = new[] { "-", "-", "-", "-", "-", "-", "-" };
            vakiti = new int[6];
            vdata = "x";
            CityName = "İSTANBUL";
            il_index = 33;
            ilce = 0;
            counter_icon_type = 0;
            oneshot = false;
            icon_change = true;
            tema = true;
            year = 0;
            OriginalYear = 2023;
            SelectedYear = 0;
            // Each entry begins with a four-digit code and a space, followed by a label; the last
            // three entries are "0000", with no label.
            ReligiousDaysSet1 = new[]
            {
                "2301 Üç Aylar Baş.",
                "2601 Regaib Kand.",
                "1702 Miraç Kand.",
                "0603 Berat Kand.",
                "2303 Ramazan Baş.",
                "1704 Kadir Gecesi",
                "2004 Arefe",
                "2104 Ramazn Bay.1g",
                "2204 Ramazn Bay.2g",
                "2304 Ramazn Bay.3g",
                "2706 Arefe",
                "2806 Kurban Bay.1g",
                "2906 Kurban Bay.2g",
                "3006 Kurban Bay.3g",
                "0107 Kurban Bay.4g",
                "1907 Hicri Yılbaşı",
                "2807 Aşure Günü",
                "2609 Mevlid Kand.",
                "0000",
                "0000",
                "0000"
            };
            // Numeric strings alternate with month names, so the array starts and ends with a
            // number, holds 27 items and pairs each name with the numbers on either side of it.
            HijriMonthsSet1 = new[]
            {
                "22", "C.ahir", "30", "Recep", "29", "Şaban", "30", "Ramazan", "29", "Şevval", "30", "Zilkade", "29",
                "Zilhicce", "30", "Muharrem", "29", "Safer", "30", "R.evvel", "30", "R.ahir", "29", "C.evvel", "30",
                "C.ahir", "29"
            };
            // This second set has the same 21-entry layout and the same label order as
            // ReligiousDaysSet1, but its four-digit codes are different.
            ReligiousDaysSet2 = new[]
            {
                "1101 Regaib Kand.",
                "1201 Üç Aylar Baş.",
                "0602 Miraç Kand.",
                "2402 Berat Kand.",
                "1103 Ramazan Baş.",
                "0504 Kadir Gecesi",
                "0904 Arefe",
                "1004 Ramazn Bay.1g",
                "1104 Ramazn Bay.2g",
                "1204 Ramazn Bay.3g",
                "1506 Arefe",
                "1606 Kurban Bay.1g",
                "1706 Kurban Bay.2g",
                "1806 Kurban Bay.3g",
                "1906 Kurban Bay.4g",
                "0707 Hicri Yılbaşı",
                "1607 Aşure Günü",
                "1409 Mevlid Kand.",
                "0000",
                "0000",
                "0000"
            };
            HijriMonthsSet2 = new[]
            {
                "11", "C.ahir", "29", "Recep", "30", "Şaban", "29", "Ramazan", "30", "Şevval", "29", "Zilkade", "29",
                "Zilhicce", "30", "Muharrem", "29", "Safer", "30", "R.evvel", "30", "R.ahir", "30", "C.evvel", "29",
                "C.ahir", "30"
            };
        }
    }
}
