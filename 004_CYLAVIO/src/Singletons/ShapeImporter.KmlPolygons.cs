/*
 * Turns KML-style XML into a list of polygon objects. Two parsers share one traversal: find named
 * item elements under the given elements, read each item's name and text, then parse one polygon
 * from every matching descendant of that item. Each polygon gets the item's name and either a
 * style cut from the item's text or a style name read from an ancestor element. The second parser
 * also rewrites each coordinate string with a regex and a substring replacement before parsing it,
 * and decides the style from the text rather than from the parsed colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace Singletons
{
	internal partial class ShapeImporter
	{
		/// <summary>
		/// Returns a fresh list with one polygon per matching descendant of every matching item; if
		/// nothing matches, the list comes back empty rather than null.
		/// </summary>
		public static System.Collections.Generic.List<CYLAVIO.Models.KML.kmlPolygon> ParseKmlPolygons(System.Collections.Generic.List<System.Xml.Linq.XElement> elements, System.Xml.Linq.XNamespace ns)
		{
			System.Collections.Generic.List<CYLAVIO.Models.KML.kmlPolygon> polygons = KmlPolygonListFactory.CreateList();
			CYLAVIO.Models.KML.kmlPolygon polygon = null;
			System.Collections.Generic.List<System.Xml.Linq.XElement> children = null;
			string name = "";
			// Descendants are gathered across all input elements and copied into a list first, so
			// the walk below runs over a fixed snapshot.
			System.Collections.Generic.List<System.Xml.Linq.XElement> items = System.Linq.Enumerable.ToList<System.Xml.Linq.XElement>(System.Xml.Linq.Extensions.Descendants<System.Xml.Linq.XElement>(elements, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(106729))));
			System.Collections.Generic.List<System.Xml.Linq.XElement>.Enumerator itemEnumerator = XElementListEnumeratorGetter.GetEnumerator(items);
			try
			{
				// The list enumerator is a struct, so it is passed by ref; a copy would advance
				// without moving this local, and the loop would never end.
				while (XElementEnumeratorMover.MoveNext(ref itemEnumerator))
				{
					System.Xml.Linq.XElement item = XElementEnumeratorReader.GetCurrent(ref itemEnumerator);
					// The name is reset for every item, so an item without this child gets an
					// empty name instead of the previous item's name.
					if (System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(26286)))) != null) name = XmlElementValueReader.GetValue(System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(26286))))); else name = "";
					string text = "";
					System.Xml.Linq.XElement primary = System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145177))));
					System.Xml.Linq.XElement secondary;
					// The secondary element is read only when the primary one is absent; otherwise
					// the text is the primary element's.
					if (primary == null)
					{
						secondary = System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145194))));
						if (secondary != null)
						{
							text = XmlElementValueReader.GetValue(System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145194)))));
						}
					}
					else text = XmlElementValueReader.GetValue(primary);
					// Descendants are searched, not just direct children, so nested matches each
					// become a polygon; an item with no matches adds nothing.
					children = System.Linq.Enumerable.ToList<System.Xml.Linq.XElement>(XmlDescendantFinder.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145154))));
					System.Collections.Generic.List<System.Xml.Linq.XElement>.Enumerator childEnumerator = XElementListEnumeratorGetter.GetEnumerator(children);
					try
					{
						while (XElementEnumeratorMover.MoveNext(ref childEnumerator))
						{
							System.Xml.Linq.XElement child = XElementEnumeratorReader.GetCurrent(ref childEnumerator);
							// Each match's value goes through FormatMessage before parsing and
							// yields a new polygon object; the name of the item that owns it is
							// then copied onto it.
							polygon = KmlPolygonParser.ParsePolygon(SingletonHolder06815.FormatMessage(XmlElementValueReader.GetValue(child)));
							polygon.name = name;
							// The style is a slice of the item text only when the parsed colour is
							// non-null, otherwise empty; the next line may overwrite this value.
							KmlPolygonStyleSetter.SetValue(polygon, KmlPolygonColorReader.GetValue(polygon) != null ? SubstringExtractor.Slice(text, ResourceConstants.ReadInt32(100176), ResourceConstants.ReadInt32(100180)) : "");
							// When the check on the colour against the empty string passes, the
							// style becomes a second slice of the text; otherwise the style name
							// is taken from an element near the match.
							if (StringDifferenceChecker.Test(KmlPolygonColorReader.GetValue(polygon), "")) KmlPolygonStyleSetter.SetValue(polygon, SubstringExtractor.Slice(text, ResourceConstants.ReadInt32(100184), ResourceConstants.ReadInt32(100188))); else
							{
								try
								{
									// FirstOrDefault over the ancestors picks the closest matching
									// one, or null if there is none.
									System.Xml.Linq.XElement owner = System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlAncestorSelector.SelectElements(child, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145205))));
									System.Xml.Linq.XElement detail = System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlDescendantFinder.SelectElements(owner, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145194))));
									if (detail != null)
									{
										string detailText = XmlElementValueReader.GetValue(detail);
										KmlPolygonStyleNameSetter.SetValue(polygon, detailText);
									}
								}
								catch (System.NullReferenceException)
								{
									// If the lookup throws NullReferenceException, the style name
									// falls back to empty; if the detail element is simply
									// missing, the style name is left unset.
									KmlPolygonStyleNameSetter.SetValue(polygon, "");
								}
							}
							// The polygon is appended only after its name and style fields are
							// filled in.
							ShapePolygonListAppender.Add(polygons, polygon);
						}
					}
					finally
					{
						// The inner enumerator is disposed after each item, even when parsing a
						// polygon throws.
						childEnumerator.Dispose();
					}
				}
			}
			finally
			{
				itemEnumerator.Dispose();
			}
			// Polygons appear grouped by item, in the order the descendants were listed.
			return polygons;
		}
		/// <summary>
		/// Walks items of a different element name with the same per-item steps. The item text
		/// comes only from the first text child, and each coordinate string is cleaned before
		/// parsing. The style depends on that text, not on the parsed colour.
		/// </summary>
		public static System.Collections.Generic.List<CYLAVIO.Models.KML.kmlPolygon> ParseKmlPlacemarkPolygons(System.Collections.Generic.List<System.Xml.Linq.XElement> elements, System.Xml.Linq.XNamespace ns)
		{
			System.Collections.Generic.List<CYLAVIO.Models.KML.kmlPolygon> polygons = KmlPolygonListFactory.CreateList();
			System.Collections.Generic.List<System.Xml.Linq.XElement> children = null;
			string name = "";
			System.Collections.Generic.List<System.Xml.Linq.XElement> items = System.Linq.Enumerable.ToList<System.Xml.Linq.XElement>(System.Xml.Linq.Extensions.Descendants<System.Xml.Linq.XElement>(elements, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(106639))));
			System.Collections.Generic.List<System.Xml.Linq.XElement>.Enumerator itemEnumerator = XElementListEnumeratorGetter.GetEnumerator(items);
			try
			{
				while (XElementEnumeratorMover.MoveNext(ref itemEnumerator))
				{
					System.Xml.Linq.XElement item = XElementEnumeratorReader.GetCurrent(ref itemEnumerator);
					if (System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(26286)))) != null)
					{
						name = XmlElementValueReader.GetValue(System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(26286)))));
					} else name = "";
					System.Xml.Linq.XElement primary = System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145177))));
					string text = "";
					// Only the primary element is read here; there is no fallback to the secondary
					// element as in ParseKmlPolygons.
					if (primary != null) text = XmlElementValueReader.GetValue(System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlChildElementSelector.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145177)))));
					children = System.Linq.Enumerable.ToList<System.Xml.Linq.XElement>(XmlDescendantFinder.SelectElements(item, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145154))));
					System.Collections.Generic.List<System.Xml.Linq.XElement>.Enumerator childEnumerator = XElementListEnumeratorGetter.GetEnumerator(children);
					try
					{
						while (XElementEnumeratorMover.MoveNext(ref childEnumerator))
						{
							System.Xml.Linq.XElement child = XElementEnumeratorReader.GetCurrent(ref childEnumerator);
							// The regex is rebuilt from the string table on every descendant, not
							// once per call.
							System.Text.RegularExpressions.Regex pattern = RegexFactory.CreateRegex(StringTable.ReadInternedString(66568));
							// The order is FormatMessage, then the regex replacement, then a plain
							// substring replacement; both replacements use the same replacement
							// string.
							string coordinates = TextSubstringReplacer.Replace(RegexInstanceReplacer.Replace(pattern, SingletonHolder06815.FormatMessage(XmlElementValueReader.GetValue(child)), StringTable.ReadInternedString(27551)), StringTable.ReadInternedString(145224), StringTable.ReadInternedString(27551));
							CYLAVIO.Models.KML.kmlPolygon polygon = KmlPolygonParser.ParsePolygon(coordinates);
							polygon.name = name;
							// If the check on the item text against the empty string passes, the
							// style is a slice of that text; otherwise the style name comes from
							// the closest matching ancestor.
							if (StringDifferenceChecker.Test(text, "")) KmlPolygonStyleSetter.SetValue(polygon, SubstringExtractor.Slice(text, ResourceConstants.ReadInt32(100200), ResourceConstants.ReadInt32(100204))); else
							{
								// No handler surrounds this lookup, so any exception it throws
								// leaves the method, after the finally blocks dispose both
								// enumerators.
								System.Xml.Linq.XElement owner = System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlAncestorSelector.SelectElements(child, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145205))));
								System.Xml.Linq.XElement detail = System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XElement>(XmlDescendantFinder.SelectElements(owner, XmlQualifiedNameBuilder.GetName(ns, StringTable.ReadInternedString(145194))));
								if (detail != null)
								{
									string detailText = XmlElementValueReader.GetValue(detail);
									KmlPolygonStyleNameSetter.SetValue(polygon, detailText);
								}
							}
							// Every parsed polygon is added, whether or not a style or style name
							// was found for it.
							ShapePolygonListAppender.Add(polygons, polygon);
						}
					}
					finally
					{
						childEnumerator.Dispose();
					}
				}
			}
			finally
			{
				itemEnumerator.Dispose();
			}
			// Returns the collected polygons in item order, then descendant order within each
			// item.
			return polygons;
		}
	}
}
