/*
 * Parses a bracketed text expression, read from a file or given as a string, into a WKTNodes
 * collection of top-level nodes, then answers lookups by tag, parent and attribute name. Read or
 * Readwkt first normalizes the spacing around brackets and quotes. Each top-level bracket body is
 * cut out with ParseID, which finds the matching close bracket, and added as a node. Finished then
 * fills aDoc with space-separated index paths such as "0 2 1 " that reach every node through
 * Children. The GetNodesbyName, GetAttribValuebyName and GetAttribName overloads walk those paths,
 * so they find nothing until Finished has run after a read.
 */
using System;
using System.Collections;
using System.Linq;
using Microsoft.VisualBasic;

namespace CYLAVIO.Models
{
    public class WKTReader : Object
    {
        /// <summary>
        /// Index paths, one string per node, each a run of indices followed by a space, e.g. "0 2 "
        /// for child 2 of top-level node 0; filled only by Finished and read by every lookup
        /// method.
        /// </summary>
        private ArrayList aDoc;
        /// <summary>
        /// Top-level nodes from the last Read or Readwkt; each call replaces it rather than adding
        /// to it.
        /// </summary>
        private WKTNodes aNodes;
        public WKTReader() : base()
        {

        }

        /// <summary>
        /// Null until Read or Readwkt has run.
        /// </summary>
        public WKTNodes Nodes
        {
            get { return aNodes; }
        }

        public void Read(string filename)
        {
            // A null filename fails in Trim with a NullReferenceException, and a blank one raises
            // ApplicationException; both happen before the try, so they reach the caller.
            if ((filename).Trim().Length == 0) throw new System.ApplicationException("No filename specified");

            // New collections on each call, so an earlier parse is dropped even when this one
            // fails.
            aDoc = new ArrayList();
            aNodes = new WKTNodes();

            // Read the file into a string	
            try
            {
                // Any exception from here on, including file read errors, is swallowed by the
                // empty catch; the caller sees no error and keeps whatever nodes were added before
                // it.
                string s = System.Convert.ToString(System.IO.File.ReadAllText(filename));
                // Normalizes brackets: "A [x]" becomes "A[x]", then "A[ x]", then "A[ x ]", so a
                // name sits right before its "[" and the body has a space on each side.
                s = s.Replace(" [", "[").Replace("[", "[ ").Replace("]", " ]");

                // Each quote followed by a space becomes quote-comma, so a value such as "x" ]
                // turns into "x",].
                s = s.Replace("\" ", "\",");
                int id = -1;
                while (s != "")
                {
                    // Each pass takes one top-level node; when no "[" remains the method returns
                    // at once, so Finished does not run on that path and aDoc stays empty.
                    int ii = s.IndexOf("[");
                    if (ii == -1) return;
                    string tt;
                    tt = s.Substring(0, ii).Trim();
                    // When the text before "[" holds a quote-comma pair, tt is cut to start at
                    // that comma.
                    if (tt.Contains("\","))
                        tt = tt.Substring(tt.IndexOf("\",") + 1);
                    // ss is the body between this "[" and its matching "]", padding spaces
                    // included; ParseID returns null if tt is not found, and ss.Length then throws
                    // into the catch.
                    string ss = ParseID(tt, s);
                    string ss1 = null;
                    // Skips the "[" and the body, so s resumes at the matching "]".
                    s = s.Substring(ii + (1 + ss.Length)).Trim();
                    // ss1 is the body up to the first quote-comma after its first "[", trimmed; if
                    // none follows, IndexOf gives -1, Substring throws and the catch ends parsing.
                    if (ss.Contains("["))
                    {
                        ii = ss.IndexOf("[");
                        ii = ss.IndexOf("\",", ii);
                        ss1 = ss.Substring(0, ii).Trim();
                    }
                    else
                    {
                        // A body with no nested brackets is used whole.
                        ss1 = ss;
                    }
                    id += 1;
                    aNodes.AddNode("", tt, ss, ss1, "");

                }
                // Reached only when s becomes empty.
                Finished();
            }
            catch
            {
            }

        }

        /// <summary>
        /// Same parse as Read but on the given string; there is no blank check, and a null
        /// expression throws inside the try and is swallowed, leaving empty collections.
        /// </summary>
        public void Readwkt(string wktExpression)
        {
            aDoc = new ArrayList();
            aNodes = new WKTNodes();

            try
            {
                string s = wktExpression;
                s = s.Replace(" [", "[").Replace("[", "[ ").Replace("]", " ]");

                s = s.Replace("\" ", "\",");
                int id = -1;
                while (s != "")
                {
                    int ii = s.IndexOf("[");
                    if (ii == -1)
                    {
                        return;
                    }
                    string tt;
                    tt = s.Substring(0, ii).Trim();
                    if (tt.Contains("\","))
                        tt = tt.Substring(tt.IndexOf("\",") + 1);
                    string ss = ParseID(tt, s);
                    string ss1 = null;
                    s = s.Substring(ii + (1 + ss.Length)).Trim();
                    if (ss.Contains("["))
                    {
                        ii = ss.IndexOf("[");
                        ii = ss.IndexOf("\",", ii);
                        ss1 = ss.Substring(0, ii).Trim();
                    }
                    else
                    {
                        ss1 = ss;
                    }
                    id += 1;
                    aNodes.AddNode("", tt, ss, ss1, "");

                }
                Finished();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds aDoc breadth-first. It seeds one path per top-level node, e.g. "0 " and "1 ",
        /// then for each listed path walks aNodes and Children to its node and appends a path for
        /// each child, so "0 " with two children adds "0 0 " and "0 1 ". Passes repeat until one
        /// adds nothing, and the list is then printed to the console.
        /// </summary>
        private void Finished()
        {
            bool again = true;
            aDoc.Reverse();
            int j, k;
            for (int i = 0; i < aNodes.Count; i++)
            {
                aDoc.Add(i.ToString() + " ");
            }

            j = 0;
            k = 0;
            while ((again))
            {
                // continue while changes made
                again = false;

                // Count is read on every step, so paths appended during a pass are visited in that
                // same pass; j moves the next pass's start forward by the number of paths added.
                for (int i = j; i < aDoc.Count; i++)
                {
                    // skip nodes already examined
                    j += k;
                    k = 0;

                    string test = aDoc[i].ToString();
                    // Dropping the trailing space makes Split yield only indices: "0 2 1 " gives
                    // 0, 2, 1, i.e. aNodes[0].Children[2].Children[1].
                    test = test.Substring(0, test.Length - 1);
                    // remove the trailing separator
                    string[] arr = test.Split(' ');
                    WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                    for (int kk = 1; kk < arr.Length; kk++)
                        n = n.Children[int.Parse(arr[kk].Trim())];

                    if (n != null) // if a valid object created
                    {
                        for (int para = 0; para < n.Children.Count; para++)
                        {
                            // examine all the child nodes of the current node
                            string tt = aDoc[i].ToString() + para.ToString() + " ";

                            // Contains keeps a path from being listed twice when a node is
                            // examined again in a later pass.
                            if (!aDoc.Contains(tt))
                            {
                                again = true;
                                // if not listed yet, add the path of the child node
                                aDoc.Add(tt);
                                k += 1;
                            }
                        }

                    }
                }

            }

            for (int i = 0; i < aDoc.Count; i++)
                Console.WriteLine(aDoc[i].ToString());

        }

        /// <summary>
        /// Returns the text after s and the character following it (the "[") up to the matching
        /// "]". j is widened one "]" at a time until the count of "[" before j equals the count of
        /// "]" already passed. For " A[ 1 ],B[ 2 ] ]x", the first "]" has one "[" before it, so j
        /// widens twice; at the third "]" both counts are two, giving " A[ 1 ],B[ 2 ] ". Returns
        /// null if s is absent from s2.
        /// </summary>
        private string ParseID(string s, string s2)
        {
            int i = s2.IndexOf(s); // Look for similar strings
            if (i < 0)
            {
                return null;
            }
            else
            {
                i = i + s.Length + 1; // Find start
                string stemp = s2.Substring(i);
                int j = stemp.IndexOf("]"); // find end
                int i1 = 0;
                // i2 starts at -1 so the loop runs at least once; i1 counts the "]" already
                // skipped.
                int i2 = -1;
                while ((i1 != i2))
                {
                    i2 = 0;
                    int g = -1;
                    do
                    {
                        g = stemp.IndexOf("[", g + 1); // Look for nested strings
                        // & evaluates both sides; only "[" found before j are counted.
                        if (g > -1 & g < j) i2 = i2 + 1;
                    } while (g > -1 & g < j);
                    if (i2 != i1)
                    {
                        j = stemp.IndexOf("]", j + 1);
                        i1 = i1 + 1;
                        i2 = -1;
                    }
                }
                return stemp.Substring(0, j);
            }

        }

        /// <summary>
        /// Collects every node whose parent, tag and attribute names all match, ignoring case.
        /// Split keeps an empty last item from the trailing space, so the walk to Length - 1
        /// follows every index: "0 2 " gives aNodes[0].Children[2].
        /// </summary>
        public WKTNodes GetNodesbyName(string ParentName, string TagName, string AttribName)
        {
            WKTNodes nodeList = new WKTNodes();

            foreach (string ix in aDoc)
            {
                string test = ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 1; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (Strings.UCase(n.ParentName) == Strings.UCase(ParentName) & Strings.UCase(n.TagName) == Strings.UCase(TagName) & Strings.UCase(n.AttributeName) == Strings.UCase(AttribName))
                {
                    nodeList.AddNode(n);
                }

            }
            return nodeList;

        }

        /// <summary>
        /// Like the three-name overload without the parent test, but the walk stops at Length - 2,
        /// one index short: both "0 " and "0 2 " test aNodes[0], and a matching node is added once
        /// for each such path.
        /// </summary>
        public WKTNodes GetNodesbyName(string TagName, string AttribName)
        {
            WKTNodes nodeList = new WKTNodes();

            foreach (string ix in aDoc)
            {
                string test = ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 2; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (Strings.UCase(n.TagName) == Strings.UCase(TagName) & Strings.UCase(n.AttributeName) == Strings.UCase(AttribName))
                {
                    nodeList.AddNode(n);
                }

            }
            return nodeList;

        }

        /// <summary>
        /// Tag-only match, using the same Length - 2 walk as the overload above.
        /// </summary>
        public WKTNodes GetNodesbyName(string TagName)
        {
            WKTNodes nodeList = new WKTNodes();

            foreach (string ix in aDoc)
            {
                string test = ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 2; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (Strings.UCase(n.TagName) == Strings.UCase(TagName))
                {
                    nodeList.AddNode(n);
                }

            }
            return nodeList;

        }

        /// <summary>
        /// Returns Attributes[AttribNumber], cast to string, of the first node in aDoc order whose
        /// parent, tag and attribute names match, ignoring case. Nodes with a null or empty
        /// AttributeName are skipped, and null comes back when nothing matches or aDoc is empty.
        /// </summary>
        public string GetAttribValuebyName(string ParentName, string TagName, string AttribName, int AttribNumber)
        {
            string att = null;

            foreach (string Ix in aDoc)
            {
                string test = Ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 1; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (!string.IsNullOrEmpty(n.AttributeName))
                {
                    if (Strings.UCase(n.ParentName) == Strings.UCase(ParentName) & Strings.UCase(n.TagName) == Strings.UCase(TagName) & Strings.UCase(n.AttributeName) == Strings.UCase(AttribName))
                    {
                        att = (string)n.Attributes[AttribNumber];
                        break;
                    }
                }
            }
            return att;

        }

        /// <summary>
        /// Same search as above without the parent test.
        /// </summary>
        public string GetAttribValuebyName(string TagName, string AttribName, int AttribNumber)
        {
            string att = null;

            foreach (string Ix in aDoc)
            {
                string test = Ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 1; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (!string.IsNullOrEmpty(n.AttributeName))
                {
                    if (Strings.UCase(n.TagName) == Strings.UCase(TagName) & Strings.UCase(n.AttributeName) == Strings.UCase(AttribName))
                    {
                        att = (string)n.Attributes[AttribNumber];
                        break;
                    }
                }
            }
            return att;

        }
        /// <summary>
        /// Parent, tag and attribute match that returns the first value, Attributes[0], of the
        /// first matching node.
        /// </summary>
        public string GetAttribValuebyName(string ParentName, string TagName, string AttribName)
        {
            string att = null;

            foreach (string Ix in aDoc)
            {
                string test = Ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 1; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (!string.IsNullOrEmpty(n.AttributeName))
                {
                    if (Strings.UCase(n.ParentName) == Strings.UCase(ParentName) & Strings.UCase(n.TagName) == Strings.UCase(TagName) & Strings.UCase(n.AttributeName) == Strings.UCase(AttribName))
                    {
                        att = (string)n.Attributes[0];
                        break;
                    }
                }
            }
            return att;

        }

        /// <summary>
        /// Tag and attribute match that returns Attributes[0] of the first matching node.
        /// </summary>
        public string GetAttribValuebyName(string TagName, string AttribName)
        {
            string att = null;

            foreach (string Ix in aDoc)
            {
                string test = Ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 1; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (!string.IsNullOrEmpty(n.AttributeName))
                {
                    if (Strings.UCase(n.TagName) == Strings.UCase(TagName) & Strings.UCase(n.AttributeName) == Strings.UCase(AttribName))
                    {
                        att = (string)n.Attributes[0];
                        break;
                    }
                }
            }
            return att;
        }
        /// <summary>
        /// Returns the AttributeName of the first node in aDoc order whose parent and tag names
        /// match, ignoring case. Unlike the value lookups it does not skip nodes without an
        /// attribute name, so a match can still return null or empty; null also comes back when
        /// nothing matches.
        /// </summary>
        public string GetAttribName(string ParentName, string TagName)
        {
            string att = null;

            foreach (string Ix in aDoc)
            {
                string test = Ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 1; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (Strings.UCase(n.ParentName) == Strings.UCase(ParentName) & Strings.UCase(n.TagName) == Strings.UCase(TagName))
                {
                    att = n.AttributeName;
                    break;
                }
            }
            return att;

        }
        /// <summary>
        /// Tag-only form of GetAttribName, with the same first-match rule.
        /// </summary>
        public string GetAttribName(string TagName)
        {
            string att = null;
            foreach (string Ix in aDoc)
            {
                string test = Ix;
                char[] sp = { ' ' };
                string[] arr = test.Split(sp);
                WKTNode n = aNodes[int.Parse(arr[0].Trim())];
                for (int ii = 1; ii < arr.Length - 1; ii++)
                    n = n.Children[int.Parse(arr[ii].Trim())];

                if (Strings.UCase(n.TagName) == Strings.UCase(TagName))
                {
                    att = n.AttributeName;
                    break;
                }
            }
            return att;
        }
    }
}
