/*
 * Parses a text definition into a tree of WKTNode objects, and separately holds a set of
 * projection parameters. WKTNodes.AddNode builds one node from the texts it is given and appends
 * it. It then cuts the next nested segment off the remaining text again and again, using
 * getInnerText to find where each segment ends. Each segment goes to the new node's own child
 * collection, so the tree grows by recursion. Each collection keeps a counter that gives every
 * node it parses a Namespace string built from its parent's. ProjInfo is a separate holder of five
 * projection values kept as strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Singletons;

namespace CYLAVIO.Models
{
    /// <summary>
    /// Reads WKT definitions into a tree of nodes
    /// </summary>
    public class WKTNodes : CollectionBase
    {
        /// <summary>
        /// Grows by 4 on each call to the parsing AddNode of this collection, so the first node
        /// gets 4 and the second 8. It numbers nodes only within this one collection, since each
        /// child collection starts at zero.
        /// </summary>
        private int iWKT;
        private string sWKT = "";

        public WKTNodes()
        {
        }

        /// <summary>
        /// Parameters map onto the new node: AttributeValue becomes TagName with the marker string
        /// removed, and AttributeRetained becomes ParentName and is also the text still to be
        /// parsed into children. WKT is the parent's Namespace.
        /// </summary>
        internal void AddNode(string AttributeName, string AttributeValue, string AttributeRetained, string strInnerText, string WKT)
        {
            string[] strArray;
            WKTNode WKTNode = null;
            WKTNode = new WKTNode();
            WKTNodes WKTNodes = new WKTNodes();
            sWKT = WKT;
            iWKT += 4;
            WKTNode.AttributeName = AttributeName;
            WKTNode.TagName = AttributeValue?.Replace(StringTable.ReadInternedString(31558), "");
            WKTNode.ParentName = AttributeRetained;
            WKTNode.Children = WKTNodes;
            // Namespace is the parent's Namespace, a separator string and this collection's
            // counter, so a second node added under parent namespace P gets P, the separator and
            // 8.
            WKTNode.Namespace = WKT + StringTable.ReadInternedString(28315) + iWKT.ToString();
            if (strInnerText is not null)
            {
                var TempText = strInnerText;
                var TempDelimiter = new[] { '\r' };
                // Splitting on carriage return alone leaves the line feed of each \r\n at the
                // start of the next piece; the Trim calls below remove it.
                strArray = TempText.Split(TempDelimiter);
                if (strArray[0].StartsWith(StringTable.ReadInternedString(31558)))
                    WKTNode.InnerText = strArray[0].Replace(StringTable.ReadInternedString(31558), "");
                else
                    WKTNode.Attributes.Add(strArray[0].Trim());
                int ArraySize = strArray.Length;
                // Only pieces 1, 4, 7 and so on become attributes: with seven pieces, indexes 1
                // and 4 are taken and the others are skipped.
                for (int pointCount = 1; pointCount < ArraySize; pointCount += 3)
                    WKTNode.Attributes.Add(strArray[pointCount].Replace(StringTable.ReadInternedString(31558), "").Trim());
            }

            // The node is appended before its children are parsed, so List[List.Count - 1] below
            // is this node.
            List.Add(WKTNode);

            // Each pass removes one child segment from the front of AttributeRetained, and the
            // loop ends when the rest is null or trims to empty.
            while (AttributeRetained is not null)
            {
                int EndTagIndex = AttributeRetained.IndexOf(StringTable.ReadInternedString(162784), StringComparison.Ordinal);
                string innerText = null;
                string strValue = null;
                string strName = null;
                // A token found at position 0, or not found at all, leaves the whole remainder as
                // the last child's text and stops the loop.
                if (EndTagIndex > 0)
                {
                    innerText = AttributeRetained.Substring(0, EndTagIndex).Trim();
                    // When several items come before the token, only the part after the last
                    // separator is kept as the child's tag text.
                    if (innerText.Contains(StringTable.ReadInternedString(29358)))
                        innerText = innerText.Substring(innerText.LastIndexOf(StringTable.ReadInternedString(29358), StringComparison.Ordinal) + 1).Trim();

                    strValue = getInnerText(innerText, AttributeRetained);
                    // Skips the tag text, the two characters of a line break and the child's body,
                    // leaving the siblings that follow.
                    AttributeRetained = AttributeRetained.Substring(EndTagIndex + "\r\n".Length + strValue.Length).Trim();
                    if (AttributeRetained.StartsWith(StringTable.ReadInternedString(29358)))
                        AttributeRetained = AttributeRetained.Substring(1);
                    AttributeRetained = AttributeRetained.Trim();
                    // A body that itself holds the token has nested content. In that case the
                    // child's name is the part before the separator that precedes that token, and
                    // the full body is passed down to be parsed again. Otherwise the body is only
                    // the child's name and nothing is left to nest.
                    if (strValue.Contains(StringTable.ReadInternedString(162784)))
                    {
                        EndTagIndex = strValue.IndexOf(StringTable.ReadInternedString(162784), StringComparison.Ordinal);
                        EndTagIndex = strValue.LastIndexOf(StringTable.ReadInternedString(29358), EndTagIndex, StringComparison.Ordinal);
                        strName = strValue.Substring(0, EndTagIndex).Trim();
                    }
                    else
                    {
                        strName = strValue;
                        strValue = null;
                    }
                }
                else
                {
                    strName = AttributeRetained;
                    AttributeRetained = null;
                }

                if (AttributeRetained == "")
                    AttributeRetained = null;
                WKTNode = (WKTNode)List[List.Count - 1];
                WKTNode.hasChildren = true;
                // The child's AttributeName is this node's InnerText, and its text to parse is the
                // nested body.
                WKTNode.Children.AddNode(WKTNode.InnerText, innerText, strValue, strName, WKTNode.Namespace);
            }
        }

        /// <summary>
        /// Appends an existing node as it is, with no parsing and no change to the counter.
        /// </summary>
        internal void AddNode(WKTNode KMLNode)
        {
            List.Add(KMLNode);
        }

        /// <summary>
        /// Returns the body that follows AttributeValue inside NodeValue, up to a closing token, or
        /// null when AttributeValue is null or not found. The search starts two characters after
        /// the match, past a line break.
        /// </summary>
        private string getInnerText(string AttributeValue, string NodeValue)
        {
            if (AttributeValue is null)
            {
                return null;
            }
            else
            {
                int Pos = NodeValue.IndexOf(AttributeValue, StringComparison.Ordinal);
                if (Pos < 0)
                {
                    return null;
                }
                else
                {
                    Pos += AttributeValue.Length + "\r\n".Length;
                    string InnerText = NodeValue.Substring(Pos);
                    int TagCount = InnerText.IndexOf(StringTable.ReadInternedString(127666), StringComparison.Ordinal);
                    int TagEndCount = 0;
                    int EndTagCount = 0;
                    // If no opening token sits between position 1 and the first closing token, the
                    // cut moves on to the second closing token and the loop ends, because
                    // TagEndCount becomes 1 while EndTagCount is 0. If one or more openers lie
                    // there, the loop ends at once and the cut stays at the first closing token.
                    while (TagEndCount == EndTagCount)
                    {
                        EndTagCount = 0;
                        int TagNew = 0;
                        do
                        {
                            TagNew = InnerText.IndexOf(StringTable.ReadInternedString(162784), TagNew + 1, StringComparison.Ordinal);
                            if (TagNew > 0 & TagNew < TagCount)
                                EndTagCount += 1;
                        }
                        while (TagNew > 0 & TagNew < TagCount);

                        if (TagEndCount == EndTagCount)
                        {
                            TagCount = InnerText.IndexOf(StringTable.ReadInternedString(127666), TagCount + 1, StringComparison.Ordinal);
                            TagEndCount += 1;
                            EndTagCount = 0;
                        }
                    }

                    return InnerText.Substring(0, TagCount);
                }
            }
        }

        public WKTNode this[int Index] => (WKTNode)List[Index];

        /// <summary>
        /// Linear search that returns the first node whose InnerText equals Name in lower case, or
        /// null. InnerText is compared as stored, so a mixed-case InnerText never matches, and a
        /// null Name throws.
        /// </summary>
        public WKTNode this[string Name]
        {
            get
            {
                var NodeIndex = -1;
                for (int pointCount = 0, loopTo = List.Count - 1; pointCount <= loopTo; pointCount += 1)
                {
                    var WKTNode = (WKTNode)List[pointCount];
                    if (WKTNode.InnerText == Name.ToLower())
                    {
                        NodeIndex = pointCount;
                        break;
                    }
                }

                return NodeIndex > -1 ? (WKTNode)List[NodeIndex] : null;
            }
        }
    }

    /// <summary>
    /// One node of the parsed tree; WKTNodes.AddNode sets its values and gives each node it creates
    /// its own Children collection.
    /// </summary>
    public class WKTNode
    {
        private string strInnerText;
        private bool blhasChildren;
        private string strAttributeName;
        private string strTagName;
        private string strParentName;
        private string strWKT;
        private WKTNodes objChildren;
        /// <summary>
        /// Starts empty for every node, so AddNode can add attributes without a null check.
        /// </summary>
        private ArrayList arrAttributes = new ArrayList();

        public WKTNode()
        {
        }

        public string AttributeName
        {
            get => strAttributeName;
            set => strAttributeName = value;
        }

        public string TagName
        {
            get => strTagName;
            set => strTagName = value;
        }

        public string ParentName
        {
            get => strParentName;
            set => strParentName = value;
        }

        /// <summary>
        /// Internal only; AddNode uses it to build each child's Namespace from its parent's.
        /// </summary>
        internal string Namespace
        {
            get => strWKT;
            set => strWKT = value;
        }

        public string InnerText
        {
            get => strInnerText;
            set => strInnerText = value;
        }

        public bool hasChildren
        {
            get => blhasChildren;
            set => blhasChildren = value;
        }

        public ArrayList Attributes
        {
            get => arrAttributes;
            set => arrAttributes = value;
        }

        public WKTNodes Children
        {
            get => objChildren;
            set => objChildren = value;
        }
    }

    /// <summary>
    /// Holds five projection settings as strings, with no parsing or checking of their values.
    /// </summary>
    public class ProjInfo
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable views; the public properties
        /// below still show the same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string strLatitudeOfOrigin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string strFalseEasting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string strFalseNorthing;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string strlongitudeOfOrigin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string strScalefactor;

        /// <summary>
        /// Assigns through the properties; the parameterless constructor leaves all five null.
        /// </summary>
        public ProjInfo(string LatitudeOfOrigin, string FalseEasting, string FalseNorthing, string longitudeOfOrigin, string ScaleFactor)
        {
            this.LatitudeOfOrigin = LatitudeOfOrigin;
            this.FalseEasting = FalseEasting;
            this.FalseNorthing = FalseNorthing;
            this.longitudeOfOrigin = longitudeOfOrigin;
            this.ScaleFactor = ScaleFactor;
        }

        public ProjInfo()
        {
        }

        public string LatitudeOfOrigin
        {
            get => strLatitudeOfOrigin;
            set => strLatitudeOfOrigin = value;
        }

        public string FalseEasting
        {
            get => strFalseEasting;
            set => strFalseEasting = value;
        }

        public string FalseNorthing
        {
            get => strFalseNorthing;
            set => strFalseNorthing = value;
        }

        public string longitudeOfOrigin
        {
            get => strlongitudeOfOrigin;
            set => strlongitudeOfOrigin = value;
        }

        public string ScaleFactor
        {
            get => strScalefactor;
            set => strScalefactor = value;
        }
    }
}
