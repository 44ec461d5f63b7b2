using System;
using System.Reflection;
using System.Windows.Forms;
using CepVakit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CepVakit.Tests
{
    /// <summary>
    /// Form1 keeps its state in static fields, so every test starts from İSTANBUL and a fixed clock.
    /// </summary>
    public class WidgetTests
    {
        public WidgetTests()
        {
            Form1.il_index = 33;
            Form1.ilce = 0;
            Form1.SelectedYear = 0;
            Form1.Now = () => new DateTime(2023, 3, 23, 12, 0, 0);
        }

        private static T Field<T>(string name) =>
            (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void LoadDay_TakesTheDaysRowHijriDateAndReligiousDay()
        {
            Form1.LoadDay(new DateTime(2023, 3, 23));

            Assert.Equal(new[] { "05:30", "07:03", "13:11", "16:38", "19:19", "20:46", "11:54" }, Field<string[]>("vakits"));
            Assert.Equal("1 Ramazan", Field<string>("hc"));
            Assert.Equal("Ramazan Baş.", Field<string>("dg"));

            Form1.LoadDay(new DateTime(2024, 3, 11));

            Assert.Equal(new[] { "05:50", "07:22", "13:14", "16:32", "19:06", "20:32", "11:51" }, Field<string[]>("vakits"));
            Assert.Equal("1 Ramazan", Field<string>("hc"));
            Assert.Equal("Ramazan Baş.", Field<string>("dg"));
        }

        [Theory]
        [InlineData(3, -1, 5 * 60 + 30 - 3 * 60)]
        [InlineData(14, 2, 16 * 60 + 38 - 14 * 60)]
        [InlineData(22, 5, 24 * 60 + 5 * 60 + 28 - 22 * 60)]
        public void Tick_FindsTheCurrentTimeAndWhatIsLeft(int hour, int active, int left)
        {
            Form1.Now = () => new DateTime(2023, 3, 23, hour, 0, 0);

            Form1.Tick();

            Assert.Equal(active, Form1.ActiveTimeIndex);
            Assert.Equal(left, Field<int>("min"));
        }

        [Fact]
        public void Load_FillsVakitsFromTheShippedData()
        {
            // A day that no other test loads, so that the values can only come from Load.
            Form1.Now = () => new DateTime(2024, 7, 1, 10, 0, 0);
            using (var widget = new Form1())
            {
                widget.Show();

                // Load restores the saved location, which may not be İSTANBUL on a used machine.
                string table = Form1.LoadTable(2024, out string error);
                Assert.Null(error);
                Assert.Equal(Form1.DayValues(table, Form1.Now()), Field<string[]>("vakits"));
            }
        }

        [Fact]
        public void Konsol_ChoosingAnkaraMovesTheWidget()
        {
            using (var widget = new Form1())
            using (var konsol = new Konsol(widget))
            {
                ((ComboBox)konsol.Controls["il_combo"]).SelectedItem = "ANKARA";

                Assert.Equal((5, 0, "ANKARA", true), (Form1.il_index, Form1.ilce, Form1.CityName, Form1.oneshot));
                Form1.Tick();
                Assert.Equal("05:17", Field<string[]>("vakits")[0]);
            }
        }

        [Fact]
        public void Konsol_ListsEveryDayOfTheChosenYear()
        {
            using (var widget = new Form1())
            using (var konsol = new Konsol(widget))
            {
                ((ComboBox)konsol.Controls["year_combo"]).SelectedIndex = 1;

                var table = (ListView)konsol.Controls["table"];
                Assert.Equal(366, table.Items.Count);
                var row = table.Items[31 + 29 + 10];
                Assert.Equal(("11 Mart PZT", "1 Ramazan", "Ramazan Baş."), (row.Text, row.SubItems[1].Text, row.SubItems[9].Text));
            }
        }
    }
}
