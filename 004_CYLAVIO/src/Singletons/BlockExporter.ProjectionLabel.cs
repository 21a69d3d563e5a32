/*
 * Builds a labelled record of a coordinate system for the active drawing and stores it, and
 * separately splits tagged key=value text into a dictionary. The two label methods run the same
 * steps: they start a ResultBuffer with the name, number and scale, and parse the projection text
 * into a Projection. They then replace text matched by a stored pattern with the drawing unit's
 * name and factor, and rewrite the false easting and northing into that unit. Finally they append
 * the text, unit name and factor, write the buffer through DocumentXrecordWriter, and call
 * CrsFooterUpdater.
 */
using LanlaZa.ApplicationServices;
using CYLAVIO.Models;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace Singletons
{
    internal partial class BlockExporter
    {
        public static void AddProjectionLabel(string name, string scale, int number, string projectionText, UnitLANNODEX unit)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Teigha.DatabaseServices.ResultBuffer data = new Teigha.DatabaseServices.ResultBuffer();
            // Each entry pairs a type code from ResourceConstants with a StringTable prefix
            // followed by the value, so the label and its value travel in one string.
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83208), StringTable.ReadInternedString(132374) + name));
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83212), StringTable.ReadInternedString(132391) + number.ToString()));
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83216), StringTable.ReadInternedString(132402) + scale));
            // The parsed Projection supplies the false easting, false northing and unit value used
            // for the offset rewrite further down; the text itself is rewritten separately, by
            // pattern.
            Projection projection = ParseProjection(projectionText);
            string replacement = "";
            // result starts as the given text, so when no replacement below matches, the text is
            // stored unchanged.
            string result = projectionText;
            string pattern = StringTable.ReadInternedString(132413);
            // Matches are taken from the given text. The indexer in the next test needs an entry
            // at the index read from ResourceConstants, and MatchCollection throws
            // ArgumentOutOfRangeException when there is none.
            MatchCollection matches = Regex.Matches(projectionText, pattern);
            double value;
            // The containment result is turned into 1 or 0 and compared with a stored integer, so
            // that integer decides which outcome runs the branch. Regex.Replace then rewrites
            // every match of the pattern, not only the one tested, with the unit's name and
            // factor.
            if ((TextContainmentChecker.Invoke(matches[ResourceConstants.ReadInt32(83220)].Value, StringTable.ReadInternedString(132726)) ? 1 : 0) == ResourceConstants.ReadInt32(83224))
            {
                string prefix = StringTable.ReadInternedString(127483);
                string unitName = MeasureUnitNameReader.Invoke(ref unit);
                string separator = StringTable.ReadInternedString(127496);
                value = LinearUnitFactorReader.Invoke(ref unit);
                replacement = prefix + unitName + separator + value.ToString();
                result = Regex.Replace(projectionText, pattern, replacement);
            }
            // The second match is looked at only when there are more matches than the stored
            // count. Its replacement is built the same way and again starts from the given text,
            // so it yields the same result as the first branch.
            if (matches.Count > ResourceConstants.ReadInt32(83228))
            {
                if ((TextContainmentChecker.Invoke(matches[ResourceConstants.ReadInt32(83232)].Value, StringTable.ReadInternedString(132726)) ? 1 : 0) == ResourceConstants.ReadInt32(83236))
                {
                    string prefix = StringTable.ReadInternedString(127483);
                    string unitName = MeasureUnitNameReader.Invoke(ref unit);
                    string separator = StringTable.ReadInternedString(127496);
                    value = LinearUnitFactorReader.Invoke(ref unit);
                    replacement = prefix + unitName + separator + value.ToString();
                    result = Regex.Replace(projectionText, pattern, replacement);
                }
            }
            // The easting pattern is picked by comparing the false northing, not the easting, with
            // a stored threshold.
            if (!(FalseNorthing.Invoke(projection) < ResourceConstants.ReadDouble(83240)))
                pattern = StringTable.ReadInternedString(127506);
            else
                pattern = StringTable.ReadInternedString(132739);
            // Both offsets are the projection's raw offset scaled by ProjectionUnitValueReader over the unit factor;
            // with ProjectionUnitValueReader at 1 and a factor of 1000, an offset of 500000 becomes 500.
            double eastingValue = ProjectionUnitValueReader.Invoke(projection) / LinearUnitFactorReader.Invoke(ref unit) * ProjectionFalseEastingReader.Invoke(projection);
            double northingValue = ProjectionUnitValueReader.Invoke(projection) / LinearUnitFactorReader.Invoke(ref unit) * FalseNorthing.Invoke(projection);
            string eastingLabel = StringTable.ReadInternedString(127613);
            // The value is rounded to a stored number of digits. double.ToString uses the current
            // culture, so the decimal separator in the label follows the machine's settings.
            value = Math.Round(eastingValue, ResourceConstants.ReadInt32(83248));
            replacement = eastingLabel + value.ToString() + StringTable.ReadInternedString(127666);
            // This replaces inside result, not projectionText; if neither unit test above passed,
            // result is still the projection text as given, and only its offsets are rewritten.
            result = Regex.Replace(result, pattern, replacement);
            // The northing pattern is chosen by the same kind of test with its own threshold, and
            // it replaces inside the text that already holds the new easting.
            pattern = FalseNorthing.Invoke(projection) < ResourceConstants.ReadDouble(83252) ? StringTable.ReadInternedString(132848) : StringTable.ReadInternedString(127669);
            string northingLabel = StringTable.ReadInternedString(127778);
            value = Math.Round(northingValue, ResourceConstants.ReadInt32(83260));
            replacement = northingLabel + value.ToString() + StringTable.ReadInternedString(127666);
            result = Regex.Replace(result, pattern, replacement);
            // The rewritten text goes in after name, number and scale and before the unit name and
            // factor, so readers of the record meet them in that order.
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83264), StringTable.ReadInternedString(132959) + result));
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83268), StringTable.ReadInternedString(132968) + MeasureUnitNameReader.Invoke(ref unit)));
            // This is the drawing unit's factor, the same one the offsets were divided by, not the
            // projection's unit value.
            value = LinearUnitFactorReader.Invoke(ref unit);
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83272), StringTable.ReadInternedString(132979) + value.ToString()));
            // CrsFooterUpdater is called only after this write returns.
            DocumentXrecordWriter.Invoke(document, StringTable.ReadInternedString(132988), StringTable.ReadInternedString(23959), data);
            CrsFooterUpdater.Invoke(document);
        }
        /// <summary>
        /// Runs the same steps as AddProjectionLabel. The only differences are the
        /// ResourceConstants entries used for type codes, thresholds and rounding, and the first
        /// string passed to DocumentXrecordWriter, so a change to the rewrite in one has to be
        /// repeated in the other to keep both records alike.
        /// </summary>
        public static void AddProjectionLabelVariant(string name, string scale, int number, string projectionText, UnitLANNODEX unit)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Teigha.DatabaseServices.ResultBuffer data = new Teigha.DatabaseServices.ResultBuffer();
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83276), StringTable.ReadInternedString(132374) + name));
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83280), StringTable.ReadInternedString(132391) + number.ToString()));
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83284), StringTable.ReadInternedString(132402) + scale));
            Projection projection = ParseProjection(projectionText);
            string replacement = "";
            string result = projectionText;
            string pattern = StringTable.ReadInternedString(132413);
            MatchCollection matches = Regex.Matches(projectionText, pattern);
            double value;
            if ((TextContainmentChecker.Invoke(matches[ResourceConstants.ReadInt32(83288)].Value, StringTable.ReadInternedString(132726)) ? 1 : 0) == ResourceConstants.ReadInt32(83292))
            {
                string prefix = StringTable.ReadInternedString(127483);
                string unitName = MeasureUnitNameReader.Invoke(ref unit);
                string separator = StringTable.ReadInternedString(127496);
                value = LinearUnitFactorReader.Invoke(ref unit);
                replacement = prefix + unitName + separator + value.ToString();
                result = Regex.Replace(projectionText, pattern, replacement);
            }
            if (matches.Count > ResourceConstants.ReadInt32(83296))
            {
                if ((TextContainmentChecker.Invoke(matches[ResourceConstants.ReadInt32(83300)].Value, StringTable.ReadInternedString(132726)) ? 1 : 0) == ResourceConstants.ReadInt32(83304))
                {
                    string prefix = StringTable.ReadInternedString(127483);
                    string unitName = MeasureUnitNameReader.Invoke(ref unit);
                    string separator = StringTable.ReadInternedString(127496);
                    value = LinearUnitFactorReader.Invoke(ref unit);
                    replacement = prefix + unitName + separator + value.ToString();
                    result = Regex.Replace(projectionText, pattern, replacement);
                }
            }
            if (!(FalseNorthing.Invoke(projection) < ResourceConstants.ReadDouble(83308)))
                pattern = StringTable.ReadInternedString(127506);
            else
                pattern = StringTable.ReadInternedString(132739);
            // Offsets are scaled as in AddProjectionLabel: the projection's unit value over the
            // drawing unit's factor, times the raw offset.
            double eastingValue = ProjectionUnitValueReader.Invoke(projection) / LinearUnitFactorReader.Invoke(ref unit) * ProjectionFalseEastingReader.Invoke(projection);
            double northingValue = ProjectionUnitValueReader.Invoke(projection) / LinearUnitFactorReader.Invoke(ref unit) * FalseNorthing.Invoke(projection);
            string eastingLabel = StringTable.ReadInternedString(127613);
            value = Math.Round(eastingValue, ResourceConstants.ReadInt32(83316));
            replacement = eastingLabel + value.ToString() + StringTable.ReadInternedString(127666);
            // Works on result, which stays the given text when no unit replacement happened above.
            result = Regex.Replace(result, pattern, replacement);
            pattern = FalseNorthing.Invoke(projection) < ResourceConstants.ReadDouble(83320) ? StringTable.ReadInternedString(132848) : StringTable.ReadInternedString(127669);
            string northingLabel = StringTable.ReadInternedString(127778);
            value = Math.Round(northingValue, ResourceConstants.ReadInt32(83328));
            replacement = northingLabel + value.ToString() + StringTable.ReadInternedString(127666);
            result = Regex.Replace(result, pattern, replacement);
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83332), StringTable.ReadInternedString(132959) + result));
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83336), StringTable.ReadInternedString(132968) + MeasureUnitNameReader.Invoke(ref unit)));
            value = LinearUnitFactorReader.Invoke(ref unit);
            data.Add(new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(83340), StringTable.ReadInternedString(132979) + value.ToString()));
            // This first argument is the only string that differs from AddProjectionLabel's write.
            DocumentXrecordWriter.Invoke(document, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959), data);
            CrsFooterUpdater.Invoke(document);
        }
        /// <summary>
        /// Splits on the tags &lt;&gt; and &lt;/&gt; as separators, dropping empty pieces, then
        /// trims each piece and splits it at its first '=' only. For
        /// "&lt;&gt;a=1&lt;/&gt;&lt;&gt;b=x=y&lt;/&gt;&lt;&gt;a=2&lt;/&gt;" the result is a = 2 and
        /// b = x=y. Pieces with no '=' are skipped. Line breaks are not separators: untagged
        /// "a=1\nb=2" gives a single key a with the value "1\nb=2". A null text throws on Split.
        /// </summary>
        public static Dictionary<string, string> ParseKeyValueLines(string text)
        {
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();

            string input = text;
            string[] couplets = input.Split(new[] { "<>", "</>" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var couplet in couplets)
            {
                string trimmed = couplet.Trim();
                string[] parts = trimmed.Split(new[] { '=' }, 2);

                if (parts.Length == 2)
                {
                    string key = parts[0].Trim();
                    string value = parts[1].Trim();
                    // Either branch leaves the key mapped to the current value, so the last
                    // occurrence wins. Keys are compared case-sensitively, so A and a stay
                    // separate.
                    if (keyValuePairs.ContainsKey(key) == false)
                    {
                        keyValuePairs.Add(key, value);
                    }
                    else
                    {
                        keyValuePairs[key] = value;
                    }
                }
            }

            // An empty or tag-only text yields an empty dictionary, not null.
            return keyValuePairs;
        }
    }
}
