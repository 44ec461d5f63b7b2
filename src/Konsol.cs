using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CepVakit
{
    /// <summary>
    /// The window of the tray menu's Konsol item: the location, a year's timetable and the
    /// widget's options, read from and written to Form1's public static fields.
    /// </summary>
    public class Konsol : Form
    {
        private readonly Form1 widget;
        private readonly List<VakitDataLoader.LoadResult> locations = VakitDataLoader.LoadLocations();
        private ComboBox il_combo;
        private ComboBox ilce_combo;
        private ComboBox year_combo;
        private CheckBox tema_check;
        private CheckBox icon_check;
        private ComboBox icon_type_combo;
        private ListView table;

        public Konsol(Form1 widget)
        {
            this.widget = widget;
            InitializeComponent();
            year_combo.SelectedIndex = Form1.SelectedYear == Form1.OriginalYear + 1 ? 1 : 0;
            // Selecting the current province selects the current district, and that fills the table.
            il_combo.Items.AddRange(locations.Select(l => l.sn).Distinct().ToArray());
            il_combo.SelectedIndex = Math.Max(0, il_combo.Items.IndexOf(locations.FirstOrDefault(l => l.si == Form1.il_index + 1)?.sn ?? ""));
        }

        private void InitializeComponent()
        {
            il_combo = new ComboBox { Name = "il_combo", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(60, 12), Width = 150 };
            ilce_combo = new ComboBox { Name = "ilce_combo", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(270, 12), Width = 150 };
            year_combo = new ComboBox { Name = "year_combo", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(470, 12), Width = 80 };
            tema_check = new CheckBox { Text = "Açık renkli yazı", Checked = Form1.tema, Location = new Point(12, 45), AutoSize = true };
            icon_check = new CheckBox { Text = "Tepside kalan dakika", Checked = Form1.icon_change, Location = new Point(200, 45), AutoSize = true };
            icon_type_combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(400, 43), Width = 100 };
            table = new ListView { Name = "table", View = View.Details, FullRowSelect = true, GridLines = true, Location = new Point(12, 80), Size = new Size(860, 470) };
            table.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            year_combo.Items.AddRange(new object[] { Form1.OriginalYear, Form1.OriginalYear + 1 });
            icon_type_combo.Items.AddRange(new object[] { "Yuvarlak", "Kare" });
            icon_type_combo.SelectedIndex = Form1.counter_icon_type;
            table.Columns.Add("Tarih", 120);
            table.Columns.Add("Hicri", 100);
            foreach (string name in Form1.vakitler_s.Concat(new[] { "Kıble" }))
                table.Columns.Add(name, 60);
            table.Columns.Add("Dini gün", 130);
            il_combo.SelectedIndexChanged += new EventHandler(il_combo_SelectedIndexChanged);
            ilce_combo.SelectedIndexChanged += new EventHandler(ilce_combo_SelectedIndexChanged);
            year_combo.SelectedIndexChanged += new EventHandler(year_combo_SelectedIndexChanged);
            tema_check.CheckedChanged += new EventHandler(Options_Changed);
            icon_check.CheckedChanged += new EventHandler(Options_Changed);
            icon_type_combo.SelectedIndexChanged += new EventHandler(Options_Changed);
            Controls.AddRange(new Control[]
            {
                new Label { Text = "İl", Location = new Point(12, 15), AutoSize = true }, il_combo,
                new Label { Text = "İlçe", Location = new Point(225, 15), AutoSize = true }, ilce_combo,
                new Label { Text = "Yıl", Location = new Point(440, 15), AutoSize = true }, year_combo,
                tema_check, icon_check, icon_type_combo, table
            });
            ClientSize = new Size(884, 562);
            Text = "Konsol";
        }

        private List<VakitDataLoader.LoadResult> Districts() => locations.Where(l => l.sn == (string)il_combo.SelectedItem).ToList();

        private void il_combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            var districts = Districts();
            ilce_combo.Items.Clear();
            ilce_combo.Items.AddRange(districts.Select(l => l.inn).ToArray());
            ilce_combo.SelectedIndex = districts[0].si == Form1.il_index + 1 && Form1.ilce < districts.Count ? Form1.ilce : 0;
        }

        private void ilce_combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            var district = Districts()[ilce_combo.SelectedIndex];
            Form1.il_index = district.si - 1;
            Form1.ilce = ilce_combo.SelectedIndex;
            Form1.CityName = district.inn;
            Form1.oneshot = true;
            FillTable();
        }

        private void year_combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            Form1.SelectedYear = Form1.OriginalYear + year_combo.SelectedIndex;
            FillTable();
        }

        private void Options_Changed(object sender, EventArgs e)
        {
            Form1.tema = tema_check.Checked;
            Form1.icon_change = icon_check.Checked;
            Form1.counter_icon_type = icon_type_combo.SelectedIndex;
            widget.RefreshWidget();
        }

        /// <summary>
        /// Every day of SelectedYear at the chosen location, through the same Form1 members that
        /// load the widget's day. Today's row, the one the widget shows, is marked, and in it the
        /// current time.
        /// </summary>
        private void FillTable()
        {
            if (il_combo.SelectedIndex < 0)
                return;
            table.BeginUpdate();
            table.Items.Clear();
            string data = Form1.LoadTable(Form1.SelectedYear, out string error);
            if (data == null)
                table.Items.Add(error);
            DateTime today = Form1.Now();
            bool todaysTable = (today.Year == Form1.OriginalYear) == (Form1.SelectedYear == Form1.OriginalYear);
            ListViewItem todaysRow = null;
            for (int row = 0; data != null && row * 28 < data.Length; row++)
            {
                DateTime date = new DateTime(Form1.SelectedYear, 1, 1).AddDays(row);
                var item = new ListViewItem($"{date.Day} {Form1.aylar[date.Month - 1]} {Form1.gunler[(int)date.DayOfWeek]}");
                item.SubItems.Add(Form1.HijriDate(date));
                item.SubItems.AddRange(Form1.DayValues(data, date));
                item.SubItems.Add(Form1.ReligiousDay(date));
                if (todaysTable && row == today.DayOfYear - 1)
                {
                    todaysRow = item;
                    item.UseItemStyleForSubItems = false;
                    item.BackColor = Color.Gold;
                    if (Form1.ActiveTimeIndex >= 0)
                        item.SubItems[Form1.ActiveTimeIndex + 2].BackColor = Color.Gold;
                }

                table.Items.Add(item);
            }

            table.EndUpdate();
            todaysRow?.EnsureVisible();
        }
    }
}
