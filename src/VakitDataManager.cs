/*
 * Turns bundled time tables into plain numbers in two stages. VakitDataLoader reads the embedded
 * locations list and finds the entry whose ii matches. It then reads this year's or next year's
 * table file, named after that entry's ci, and returns the entry's still-encoded vv string with
 * the location fields, or an error message instead of an exception. VakitDataDecoder.Decode takes
 * such a string, expands one-character shorthands into runs of difference letters, then rebuilds
 * rows of seven numbers, each either given directly or as per-column changes from the row before.
 * The result is one string of four-digit values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Reflection;
using System.IO;

namespace CepVakit
{
    /// <summary>
    /// Decoding keeps no state between calls; malformed input ends in an ArgumentException thrown
    /// by DecodeRows.
    /// </summary>
    public static class VakitDataDecoder
    {
        /// <summary>
        /// Each key is replaced by its run of letters. Every replacement uses only the letters E to
        /// I, all of which ReverseCodes knows. No key is a digit or one of A to M, so digits and
        /// difference letters pass through step 1 unchanged.
        /// </summary>
        private static readonly Dictionary<char, string> ReversePatterns = new()
        {
            { 'N', "GG" }, { 'O', "HH" }, { 'P', "GH" }, { 'Q', "GGG" }, { 'R', "HG" },
            { 'S', "FF" }, { 'T', "GF" }, { 'U', "FG" }, { 'V', "GGGG" }, { 'W', "GHH" },
            { 'X', "HHG" }, { 'Y', "GGH" }, { 'Z', "HGG" }, { 'a', "HHH" }, { 'b', "EE" },
            { 'c', "FE" }, { 'd', "HI" }, { 'e', "GGGGG" }, { 'f', "GHG" }, { 'g', "IH" },
            { 'h', "EF" }, { 'i', "HGF" }, { 'j', "GGGH" }, { 'k', "GGHH" }, { 'l', "GFF" },
            { 'm', "HGGG" }, { 'n', "FFG" }, { 'o', "FGG" }, { 'p', "EG" }, { 'q', "GGF" },
            { 'r', "FGH" }, { 's', "HHGG" }, { 't', "GHHH" }, { 'x', "GHHG" }, { 'u', "FH" },
            { 'v', "IG" }, { 'w', "HF" }, { 'y', "GFG" }, { 'z', "HHHG" }, { ' ', "II" },
            { '+', "FFF" }, { '-', "GGGGGG" }, { '.', "HHGF" }, { '/', "GGHG" }, { '=', "GHGG" },
            { '>', "GE" }, { '?', "GHI" }, { '@', "HGGGG" }, { '[', "GGGGH" }, { ']', "GFE" },
            { '^', "FGHH" }, { '_', "EGH" }, { '`', "GGGHH" }, { '{', "FHH" }, { '|', "HHF" },
            { '}', "HHGGG" }, { '~', "HGH" }
        };

        /// <summary>
        /// Amount added to the same column of the previous row: G keeps the value, letters before
        /// it subtract and letters after it add, up to six either way.
        /// </summary>
        private static readonly Dictionary<char, int> ReverseCodes = new()
        {
            { 'A', -6 }, { 'B', -5 }, { 'C', -4 }, { 'D', -3 }, { 'E', -2 }, { 'F', -1 },
            { 'G', 0 }, { 'H', 1 }, { 'I', 2 }, { 'J', 3 }, { 'K', 4 }, { 'L', 5 }, { 'M', 6 }
        };

        public static string Decode(string vakitData)
        {
            // Order matters: DecodeRows understands only digits and the letters A to M, so shorthands
            // must be expanded first.
            string expanded = ExpandPatterns(vakitData);
            return DecodeRows(expanded);
        }

        private static string ExpandPatterns(string encodedText)
        {
            if (string.IsNullOrEmpty(encodedText))
                return "";

            string result = encodedText;

            bool changed;
            // Keeps making full passes over the table until one leaves the text unchanged, so no
            // key of ReversePatterns remains in the result.
            do
            {
                changed = false;
                string oldText = result;

                foreach (var pattern in ReversePatterns)
                {
                    // The string overload of Replace compares ordinally and replaces every
                    // occurrence of the key character.
                    result = result.Replace(pattern.Key.ToString(), pattern.Value);
                }

                if (result != oldText)
                    changed = true;
            }
            while (changed);

            return result;
        }

        private static string DecodeRows(string encodedData)
        {
            if (string.IsNullOrEmpty(encodedData))
                return "";

            StringBuilder result = new StringBuilder();
            // Holds the last decoded row; difference rows are computed against it column by
            // column.
            var previousNumbers = new List<int>(7);

            int position = 0;

            // Start: first 28 char direct encoded
            if (encodedData.Length < 28)
                throw new ArgumentException($"Kodlanmış veri ilk chunk için çok kısa. Uzunluk: {encodedData.Length}, Gerekli: 28");

            string firstChunk = encodedData.Substring(0, 28);
            var currentNumbers = new List<int>(7);

            // The first row is always direct: seven four-character fields. Each is re-emitted with
            // D4, so a field that int.TryParse accepts, such as "+530" or " 530", comes out as
            // "0530".
            for (int i = 0; i < 7; i++)
            {
                int startIdx = i * 4;
                string numberStr = firstChunk.Substring(startIdx, 4);
                if (!int.TryParse(numberStr, out int number))
                    throw new ArgumentException($"İlk chunk içinde geçersiz sayı formatı: '{numberStr}'");

                result.Append(number.ToString("D4"));
                currentNumbers.Add(number);
            }

            previousNumbers = currentNumbers;
            position = 28;

            // Each further row is either seven difference letters or 28 digit characters.
            while (position < encodedData.Length)
            {
                currentNumbers = new List<int>(7);

                // Checked before the row type is known, so any trailing fragment shorter than
                // seven characters throws, even where a direct row was intended.
                if (position + 7 > encodedData.Length)
                    throw new ArgumentException($"Kodlanmış veri beklenmedik şekilde sonlandı. Kalan uzunluk < 7. Index: {position}");

                bool isDifferentialCode = true;
                // Only the second character decides the row type. A direct row has a digit there,
                // a difference row a letter. The first character is not inspected.
                if (char.IsDigit(encodedData[position + 1]))
                {
                    isDifferentialCode = false;
                }

                if (isDifferentialCode)
                {
                    string codeSegment = encodedData.Substring(position, 7);

                    for (int i = 0; i < 7; i++)
                    {
                        char c = codeSegment[i];
                        if (!ReverseCodes.TryGetValue(c, out int difference))
                            throw new ArgumentException($"Geçersiz fark kodu: '{c}' at index {position + i}");

                        // Example: a previous row starting 0530, 0645, 1230 with codes starting
                        // "FGH" gives 0529, 0645, 1231. D4 pads to at least four digits, so a
                        // result below zero or above 9999 would not be four characters wide.
                        int newNumber = previousNumbers[i] + difference;
                        result.Append(newNumber.ToString("D4"));
                        currentNumbers.Add(newNumber);
                    }
                    position += 7;
                }
                else // direct 28-char
                {
                    if (position + 28 > encodedData.Length)
                        throw new ArgumentException($"Doğrudan kodlanmış chunk bekleniyordu ama yeterli veri yok. Index: {position}, Kalan: {encodedData.Length - position}");

                    string directChunk = encodedData.Substring(position, 28);
                    // The chunk is appended exactly as read rather than reformatted. It is parsed
                    // only so the next row can take differences from it.
                    result.Append(directChunk);

                    for (int i = 0; i < 7; i++)
                    {
                        int startIdx = i * 4;
                        string numberStr = directChunk.Substring(startIdx, 4);
                        if (!int.TryParse(numberStr, out int number))
                            throw new ArgumentException($"Doğrudan kodlanmış chunk içinde geçersiz sayı formatı: '{numberStr}' at index {position}");

                        currentNumbers.Add(number);
                    }

                    position += 28;
                }

                // Every row becomes the base for the next, so a wrong value in one row carries
                // into all later difference rows until a direct row resets it.
                previousNumbers = currentNumbers;
            }

            return result.ToString();
        }
    }

    /// <summary>
    /// Never throws to the caller: every failure comes back as a LoadResult with Success false and
    /// an ErrorMessage.
    /// </summary>
    public static class VakitDataLoader
    {
        private class LocationsRoot
        {
            public List<LocationItem> data { get; set; }
        }

        private class LocationItem
        {
            public int ii { get; set; }
            public string @in { get; set; }
            public int si { get; set; }
            public string sn { get; set; }
            public int ci { get; set; }
            public string cc { get; set; }
            public string cn { get; set; }
            
            /// <summary>
            /// Lets the value arrive either as a JSON number or as a quoted number.
            /// </summary>
            [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
            public double? la { get; set; }
            
            [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
            public double? lo { get; set; }
            
            [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
            public int? an { get; set; }
        }

        /// <summary>
        /// On failure, the location fields may already be filled if the failure came at the
        /// time-table step.
        /// </summary>
        public class LoadResult
        {
            public int ii { get; set; }
            public int si { get; set; }
            public int ci { get; set; }
            public string inn { get; set; }
            public string sn { get; set; }
            public string cn { get; set; }
            public string cc { get; set; }
            public string vakit_data { get; set; }
            public bool Success { get; set; }
            public string ErrorMessage { get; set; }
        }

        private class VakitDataRoot
        {
            public List<VakitDataItem> data { get; set; }
        }

        private class VakitDataItem
        {
            public int ii { get; set; }
            public string vv { get; set; }
        }

        /// <summary>
        /// Every entry of locations_cv.json in file order, with the location fields of LoadResult
        /// and no time table; an empty list when the file cannot be read.
        /// </summary>
        public static List<LoadResult> LoadLocations()
        {
            string locationsJson = ReadEmbeddedResource("CepVakit.Data.locations_cv.json");
            if (string.IsNullOrEmpty(locationsJson))
                return new List<LoadResult>();

            var options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowReadingFromString };
            var locationsRoot = JsonSerializer.Deserialize<LocationsRoot>(locationsJson, options);
            return (locationsRoot?.data ?? new List<LocationItem>()).Select(loc => new LoadResult
            {
                ii = loc.ii, si = loc.si, ci = loc.ci, inn = loc.@in, sn = loc.sn, cn = loc.cn, cc = loc.cc, Success = true
            }).ToList();
        }

        /// <summary>
        /// orj_yil_b true reads the current table file; false reads the one under next_year.
        /// </summary>
        public static LoadResult LoadVakitData(int ii, bool orj_yil_b)
        {
            var result = new LoadResult { Success = false };

            try
            {
                // locations_cv.json embedded resource'tan okunur
                string locationsJson = ReadEmbeddedResource("CepVakit.Data.locations_cv.json");
                if (string.IsNullOrEmpty(locationsJson))
                {
                    result.ErrorMessage = "locations_cv.json dosyası okunamadı.";
                    return result;
                }

                // Applies quoted-number reading to every numeric property, so an ii written as
                // "123" still deserializes and matches.
                var options = new JsonSerializerOptions
                {
                    NumberHandling = JsonNumberHandling.AllowReadingFromString
                };

                var locationsRoot = JsonSerializer.Deserialize<LocationsRoot>(locationsJson, options);
                if (locationsRoot?.data == null)
                {
                    result.ErrorMessage = "locations_cv.json parse edilemedi.";
                    return result;
                }

                LocationItem locationItem = null;
                // The first entry with the requested ii wins; later duplicates are ignored.
                foreach (var loc in locationsRoot.data)
                {
                    if (loc.ii == ii)
                    {
                        locationItem = loc;
                        break;
                    }
                }

                if (locationItem == null)
                {
                    result.ErrorMessage = $"ii={ii} değeri locations_cv.json içinde bulunamadı.";
                    return result;
                }

                result.ii = locationItem.ii;
                result.si = locationItem.si;
                result.ci = locationItem.ci;
                result.inn = locationItem.@in;
                result.sn = locationItem.sn;
                result.cn = locationItem.cn;
                result.cc = locationItem.cc;

                string vakitDataResourceName;
                if (orj_yil_b)
                {
                    // Manifest resource names join the default namespace and folder path with
                    // dots, so this resolves to the file named by ci inside Data.
                    vakitDataResourceName = $"CepVakit.Data.{locationItem.ci}.json";
                }
                else
                {
                    vakitDataResourceName = $"CepVakit.Data.next_year.{locationItem.ci}.json";
                }

                // Vakit data JSON file'ı da embedded resource'tan okunur
                string vakitDataJson = ReadEmbeddedResource(vakitDataResourceName);
                if (string.IsNullOrEmpty(vakitDataJson))
                {
                    result.ErrorMessage = $"{vakitDataResourceName} dosyası okunamadı.";
                    return result;
                }
                var vakitDataRoot = JsonSerializer.Deserialize<VakitDataRoot>(vakitDataJson, options);
                if (vakitDataRoot?.data == null)
                {
                    result.ErrorMessage = $"{vakitDataResourceName} parse edilemedi.";
                    return result;
                }

                VakitDataItem vakitItem = null;
                // The table file is chosen by ci, but the row inside it is matched by the
                // requested ii.
                foreach (var vt in vakitDataRoot.data)
                {
                    if (vt.ii == ii)
                    {
                        vakitItem = vt;
                        break;
                    }
                }

                if (vakitItem == null)
                {
                    result.ErrorMessage = $"ii={ii} değeri {vakitDataResourceName} içinde bulunamadı.";
                    return result;
                }

                // vv is returned undecoded; it is not passed through VakitDataDecoder.Decode here.
                result.vakit_data = vakitItem.vv;
                result.Success = true;
                return result;
            }
            catch (Exception ex)
            {
                // Catches any exception, including JSON errors from Deserialize; fields set before
                // the failure remain in result.
                result.ErrorMessage = "Hata oluştu: " + ex.Message;
                return result;
            }
        }

        private static string ReadEmbeddedResource(string resourceName)
        {
            try
            {
                // GetManifestResourceStream returns null when no resource has this exact name.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    if (stream == null)
                        return null;

                    // StreamReader reads UTF-8 by default and honours a byte-order mark if
                    // present.
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch
            {
                // A read failure is reported the same way as a missing resource, by returning
                // null, which the caller treats as an unreadable file.
                return null;
            }
        }
    }
}
