using System;
using System.Linq;
using CepVakit;
using Xunit;

namespace CepVakit.Tests
{
    public class DataTests
    {
        [Fact]
        public void Decode_ReadsDirectDifferenceShorthandAndDirectRows()
        {
            // Q is GGG and O is HH, so "QOGG" stands for the difference row GGGHHGG.
            string encoded = "0530064512301530180019301130" + "FGHGGGG" + "QOGG" + "0600070012001500170019001100";

            string decoded = VakitDataDecoder.Decode(encoded);

            Assert.Equal("0530064512301530180019301130" + "0529064512311530180019301130"
                + "0529064512311531180119301130" + "0600070012001500170019001100", decoded);
            Assert.Throws<ArgumentException>(() => VakitDataDecoder.Decode("0530064512301530180019301130FGH"));
        }

        [Fact]
        public void LoadVakitData_ReadsAShippedLocationForBothYears()
        {
            foreach (var (current, rows) in new[] { (true, 365), (false, 366) })
            {
                var result = VakitDataLoader.LoadVakitData(3401, current);

                Assert.True(result.Success, result.ErrorMessage);
                Assert.Equal(("İSTANBUL", 34, "İSTANBUL", "TR"), (result.inn, result.si, result.sn, result.cc));
                string table = VakitDataDecoder.Decode(result.vakit_data);
                Assert.Equal(rows * 28, table.Length);
                int[] day = Enumerable.Range(0, 6).Select(i => int.Parse(table.Substring(100 * 28 + i * 4, 4))).ToArray();
                Assert.Equal(day.OrderBy(v => v), day);
            }
        }

        [Fact]
        public void LoadVakitData_NamesAnUnknownLocation()
        {
            var result = VakitDataLoader.LoadVakitData(9999, true);

            Assert.False(result.Success);
            Assert.Contains("ii=9999", result.ErrorMessage);
        }
    }
}
