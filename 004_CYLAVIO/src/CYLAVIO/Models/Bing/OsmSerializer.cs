/*
 * Loads an XML file into an OsmData object graph with XmlSerializer and copies its nodes, ways and
 * relations into a new OsmDataSet. The static constructor fills two lookup tables from StringTable
 * entries once, before the type is first used. SerializeOsmData opens the file and deserializes
 * it. It then registers every node by Id and adds ways, relations and finally tagged nodes as
 * entities. Each call works only on locals and returns a fresh data set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Singletons;

namespace CYLAVIO.Models.Bing
{
    public class OsmSerializer
    {
        /// <summary>
        /// Maps a key to a group of strings. Many entries map a key to a one-element array holding
        /// that same entry, while others list several different entries, some of which are also
        /// keys here.
        /// </summary>
        private static readonly Dictionary<string, string[]> _highwayColors;
        /// <summary>
        /// A two-level lookup: an outer key, then an inner key, gives an array of strings. Its
        /// three outer keys are read from the same entries as three _highwayColors keys. Each inner
        /// key is read from an entry listed in that key's _highwayColors array.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string[]>> _wayColors;

        /// <summary>
        /// Dictionary.Add and collection initializers throw on a duplicate key. If two keys here
        /// resolved to the same string, the type initializer would fail, and every later use of
        /// OsmSerializer would throw TypeInitializationException.
        /// </summary>
        static OsmSerializer()
        {
            var highwayColors = new Dictionary<string, string[]>();
            // This key maps to four strings. The first three are read from the same entries as the
            // inner keys of the matching _wayColors group; the fourth has no inner key there.
            highwayColors.Add(StringTable.ReadInternedString(1147), new string[] { StringTable.ReadInternedString(995), StringTable.ReadInternedString(1082), StringTable.ReadInternedString(168586), StringTable.ReadInternedString(168601) });
            highwayColors.Add(StringTable.ReadInternedString(1743), new string[] { StringTable.ReadInternedString(978), StringTable.ReadInternedString(168634) });
            highwayColors.Add(StringTable.ReadInternedString(1067), new string[] { StringTable.ReadInternedString(1067) });
            highwayColors.Add(StringTable.ReadInternedString(1129), new string[] { StringTable.ReadInternedString(1129) });
            highwayColors.Add(StringTable.ReadInternedString(1010), new string[] { StringTable.ReadInternedString(1010), StringTable.ReadInternedString(48773), StringTable.ReadInternedString(1129) });
            highwayColors.Add(StringTable.ReadInternedString(1114), new string[] { StringTable.ReadInternedString(1114) });
            highwayColors.Add(StringTable.ReadInternedString(1021), new string[] { StringTable.ReadInternedString(1021) });
            highwayColors.Add(StringTable.ReadInternedString(1802), new string[] { StringTable.ReadInternedString(1802) });
            highwayColors.Add(StringTable.ReadInternedString(1036), new string[] { StringTable.ReadInternedString(1036) });
            highwayColors.Add(StringTable.ReadInternedString(168661), new string[] { StringTable.ReadInternedString(168690), StringTable.ReadInternedString(168701), StringTable.ReadInternedString(168716), StringTable.ReadInternedString(168733) });
            highwayColors.Add(StringTable.ReadInternedString(168752), new string[] { StringTable.ReadInternedString(1097), StringTable.ReadInternedString(168773) });
            highwayColors.Add(StringTable.ReadInternedString(168784), new string[] { StringTable.ReadInternedString(168784) });
            highwayColors.Add(StringTable.ReadInternedString(168801), new string[] { StringTable.ReadInternedString(168801) });
            highwayColors.Add(StringTable.ReadInternedString(168818), new string[] { StringTable.ReadInternedString(168818) });
            highwayColors.Add(StringTable.ReadInternedString(168839), new string[] { StringTable.ReadInternedString(168852), StringTable.ReadInternedString(1114) });
            // These three entries each start their array with the same entry, which is also a
            // self-mapped key above and the outer key of the last _wayColors group.
            highwayColors.Add(StringTable.ReadInternedString(1781), new string[] { StringTable.ReadInternedString(1021), StringTable.ReadInternedString(1781) });
            highwayColors.Add(StringTable.ReadInternedString(1762), new string[] { StringTable.ReadInternedString(1021), StringTable.ReadInternedString(168863), StringTable.ReadInternedString(168876) });
            highwayColors.Add(StringTable.ReadInternedString(168897), new string[] { StringTable.ReadInternedString(1021), StringTable.ReadInternedString(168916) });

            _highwayColors = highwayColors;

            // The collection initializer calls Add for every pair, so the duplicate-key rule
            // applies at both levels of nesting.
            _wayColors = new Dictionary<string, Dictionary<string, string[]>>
            {
                {
                    StringTable.ReadInternedString(1147),
                    new Dictionary<string, string[]>
                    {
                        {
                            StringTable.ReadInternedString(995),
                            new string[]
                            {
                                StringTable.ReadInternedString(168933), StringTable.ReadInternedString(168950), StringTable.ReadInternedString(168961),
                                StringTable.ReadInternedString(168976), StringTable.ReadInternedString(168995), StringTable.ReadInternedString(169012),
                                StringTable.ReadInternedString(169035), StringTable.ReadInternedString(169050), StringTable.ReadInternedString(169071),
                                StringTable.ReadInternedString(169086)
                            }
                        },
                        {
                            StringTable.ReadInternedString(1082),
                            new string[]
                            {
                                StringTable.ReadInternedString(169103), StringTable.ReadInternedString(169112), StringTable.ReadInternedString(169125),
                                StringTable.ReadInternedString(169134), StringTable.ReadInternedString(169149)
                            }
                        },
                        {
                            StringTable.ReadInternedString(168586),
                            new string[]
                            {
                                StringTable.ReadInternedString(169158), StringTable.ReadInternedString(169171), StringTable.ReadInternedString(169186),
                                StringTable.ReadInternedString(169197), StringTable.ReadInternedString(169214)
                            }
                        }
                    }
                },
                {
                    StringTable.ReadInternedString(1010),
                    new Dictionary<string, string[]>
                    {
                        {
                            StringTable.ReadInternedString(1129),
                            new string[]
                            {
                                StringTable.ReadInternedString(1010), StringTable.ReadInternedString(169229), StringTable.ReadInternedString(169244)
                            }
                        },
                        {
                            StringTable.ReadInternedString(48773),
                            new string[]
                            {
                                StringTable.ReadInternedString(169257), StringTable.ReadInternedString(169268), StringTable.ReadInternedString(169281),
                                StringTable.ReadInternedString(169292), StringTable.ReadInternedString(169299)
                            }
                        }
                    }
                },
                {
                    StringTable.ReadInternedString(1021),
                    new Dictionary<string, string[]>
                    {
                        {
                            StringTable.ReadInternedString(1021),
                            new string[]
                            {
                                StringTable.ReadInternedString(169308), StringTable.ReadInternedString(169329), StringTable.ReadInternedString(169338),
                                StringTable.ReadInternedString(169347), StringTable.ReadInternedString(168863), StringTable.ReadInternedString(168876),
                                StringTable.ReadInternedString(169364), StringTable.ReadInternedString(169379), StringTable.ReadInternedString(169392),
                                StringTable.ReadInternedString(169417)
                            }
                        }
                    }
                },
            };
        }

        /// <summary>
        /// Deserializes the file at osmFilePath and copies its contents into a new OsmDataSet. A
        /// missing file or malformed XML surfaces as the exception from StreamReader or
        /// XmlSerializer.Deserialize, which wraps parse errors in InvalidOperationException, so no
        /// partial set is returned.
        /// </summary>
        public OsmDataSet SerializeOsmData(string osmFilePath)
        {
            // The serializer is built on every call. The XML layout it accepts is defined by
            // OsmData and its member types.
            XmlSerializer serializer = new XmlSerializer(typeof(OsmData));
            OsmData osmData;
            // The using block closes the file as soon as deserialization ends; everything after
            // this works on the in-memory objects.
            using (var reader = new System.IO.StreamReader(osmFilePath))
            {
                osmData = (OsmData)serializer.Deserialize(reader);
            }
            var osmDataSet = new OsmDataSet();

            #region Node

            // Each collection is null-checked because a document with no elements of that kind can
            // leave the member null, and iterating it would throw NullReferenceException.
            if (osmData.Nodes != null)
            {
                foreach (var item in osmData.Nodes)
                {
                    // Every node is registered here by Id, tagged or not. Tagged nodes are added a
                    // second time as entities further down.
                    osmDataSet.Nodes.Add(item.Id, item);
                }
            }

            #endregion

            #region Way

            if (osmData.Ways != null)
            {
                foreach (var item in osmData.Ways)
                {
                    // Each way becomes a "Way" entity with the node ids from each reference's Ref,
                    // in document order. A way with no reference list passes null rather than an
                    // empty list.
                    osmDataSet.AddEntity(item.Tag, item.Id, "Way", item.NodeReferences?.Select(q => q.Ref).ToList() ?? null);
                }
            }

            #endregion

            #region Relation

            if (osmData.Relations != null)
            {
                foreach (var item in osmData.Relations)
                {
                    // Relations pass only their tags and id. Their members are not read, so the
                    // node list is null.
                    osmDataSet.AddEntity(item.Tag, item.Id, "Relation", null);
                }
            }

            #endregion

            #region Isolated Node

            if (osmData.Nodes != null)
            {
                // The null check comes first so that && short-circuits before Count is read. For
                // example, of three nodes with tag counts 0, null and 2, only the last becomes an
                // "IsolatedNode" entity, while all three stay in Nodes.
                foreach (var item in osmData.Nodes.Where(q => q.Tag != null && q.Tag.Count > 0))
                    osmDataSet.AddEntity(item.Tag, item.Id, "IsolatedNode", null);
            }

            #endregion

            // The returned set holds every node by Id, plus entities added in this order: ways,
            // relations, then tagged nodes.
            return osmDataSet;
        }
    }
}
