/*
 * Provides two independent static helpers that share no state. LoadLookupTable reads an embedded
 * text resource line by line and fills a four-column string DataTable from the quoted values on
 * each line. ParseProjection hands a WKT string to WKTReader, then walks the parsed node tree by
 * fixed names and positions to fill a Projection. While doing so it picks one of three authority
 * cases and one of two layouts for the projection parameters. Any exception during parsing makes
 * ParseProjection return null instead of a partly filled object.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using System.IO;
using System.Data;
using System.Reflection;
using CYLAVIO.Models;

namespace Singletons{
    internal partial class BlockExporter{
        public BlockExporter(){}
        /// <summary>
        /// Returns a table with the columns ID, ParentID, Name and Code, all strings; when the
        /// resource is absent the table still has its columns but no rows.
        /// </summary>
        public static DataTable LoadLookupTable(){
            DataTable table=new DataTable();
            table.Columns.Add(new DataColumn("ID",typeof(System.String)));
            table.Columns.Add(new DataColumn("ParentID",typeof(System.String)));
            table.Columns.Add(new DataColumn("Name",typeof(System.String)));
            table.Columns.Add(new DataColumn("Code",typeof(System.String)));
            Assembly assembly=Assembly.GetExecutingAssembly();
            Stream resourceStream=null;
            // The resource is looked up by its full manifest name, so renaming the file, its
            // folder or the default namespace makes this return null and leaves the table empty.
            resourceStream=assembly.GetManifestResourceStream("CYLAVIO.Resources.FileResources.DataTableFiles.Admin.xml");
            // The using disposes the reader, which also closes the resource stream.
            if(resourceStream!=null)
            using(StreamReader sr=new StreamReader(resourceStream))
            {
                string sLine=sr.ReadToEnd();
                string sLine2=sLine;
                // Character 10 is the line feed, so each element is one line of the resource; a
                // carriage return from Windows line endings stays on the line but ends up in a
                // piece that is never read.
                string[] r1=sLine2.Split(new char[]{(char)10});
                foreach(string r1item in r1)
                {
                    string r21item=r1item;
                    // Splitting on character 34, the double quote, puts every quoted value at an
                    // odd index. For a line a x="1" y="0" z="C" w="Root" the pieces are a x=, 1,
                    // y=, 0, z=, C, w=, Root and an empty tail, so indexes 1, 3, 5 and 7 give 1,
                    // 0, C and Root. Every line must yield at least eight pieces; a shorter one
                    // makes the indexing below throw, and this method does not catch it.
                    var r2=r21item.Split(new char[]{(char)34});
                    var r4item=table.NewRow();
                    r4item["ID"]=r2[1];
                    r4item["ParentID"]=r2[3];
                    // The third quoted value goes to Code and the fourth to Name, the reverse of
                    // the column order declared above.
                    r4item["Code"]=r2[5];
                    r4item["Name"]=r2[7];
                    table.Rows.Add(r4item);
                }
            }
            return table;
        }
        /// <summary>
        /// Fills a Projection from the first top-level node of the parsed WKT, reading AUTHORITY,
        /// PROJCS, GEOGCS, UNIT and the other children by fixed name and attribute position.
        /// </summary>
        public static Projection ParseProjection(string wkt){
            // The catch at the end takes every exception, so a missing node, an attribute index
            // out of range or a failed number conversion all end in the same null result.
            try{
                Projection prj=new Projection();
                WKTReader wktReader=new WKTReader();
                wktReader.Readwkt(wkt);
                // Holds the value later stored as AuthorityCode; it stays empty unless the
                // nested-authority branch runs.
                string EPSG="";
                bool EPSG_Extensions_Exists=false;
                // Three cases set EPSG and EPSG_Name: an EPSG authority on the root node, an EPSG
                // authority inside PROJCS, or neither, which falls back to 4326 with the name
                // taken from PROJCS. Only the second case sets EPSG_Extensions_Exists. The
                // comparison is exact and case-sensitive.
                if(wktReader.Nodes[0].Children["AUTHORITY"].InnerText.ToString()=="EPSG")
                {
                    prj.EPSG=wktReader.Nodes[0].Children["AUTHORITY"].Attributes[1].ToString();
                    prj.EPSG_Name=wktReader.Nodes[0].Attributes[0].ToString();
                }
                else if(wktReader.Nodes[0].Children["PROJCS"].Children["AUTHORITY"].InnerText.ToString()=="EPSG")
                {
                    prj.EPSG=wktReader.Nodes[0].Children["PROJCS"].Children["AUTHORITY"].Attributes[1].ToString();
                    prj.EPSG_Name=wktReader.Nodes[0].Children["PROJCS"].Attributes[0].ToString();
                    // This flag switches the parameter reading below to the root-level PROJECTION
                    // and PARAMETER nodes and enables the GEOGCS EXTENSION check.
                    EPSG_Extensions_Exists=true;
                }
                else
                {
                    prj.EPSG="4326";
                    prj.EPSG_Name=wktReader.Nodes[0].Children["PROJCS"].Attributes[0].ToString();
                }
                // Spheroid attributes are read by position: index 1 as the spheroid value, 2 as
                // the major axis and 3 as the minor axis; index 0 is read later as the datum
                // spheroid name.
                prj.PROJ_SPHEROID=wktReader.Nodes[0].Children["GEOGCS"].Children["DATUM"].Children["SPHEROID"].Attributes[1].ToString();
                prj.PROJ_SPHEROID_MAJOR_AXIS=wktReader.Nodes[0].Children["GEOGCS"].Children["DATUM"].Children["SPHEROID"].Attributes[2].ToString();
                prj.PROJ_SPHEROID_MINOR_AXIS=wktReader.Nodes[0].Children["GEOGCS"].Children["DATUM"].Children["SPHEROID"].Attributes[3].ToString();
                prj.PROJ_UNIT=wktReader.Nodes[0].Children["UNIT"].Attributes[1].ToString();
                prj.PROJ_UNIT_VALUE=wktReader.Nodes[0].Children["UNIT"].Attributes[2].ToString();
                prj.PROJ_PRIME_MERIDIAN_OFFSET=wktReader.Nodes[0].Children["GEOGCS"].Children["PRIMEM"].Attributes[1].ToString();
                // Adds the inner text of every direct child of the root node in order, so
                // Geotransform gains one entry per child.
                foreach(WKTNode n in wktReader.Nodes[0].Children)
                prj.Geotransform.Add(n.InnerText.ToString());
                prj.PROJ_GEOGCS=wktReader.Nodes[0].Children["GEOGCS"].Attributes[0].ToString();
                prj.PROJ_GEOGCS_AXIS.Add(wktReader.Nodes[0].Children["GEOGCS"].Children["AXIS"].Attributes[0].ToString());
                prj.PROJ_GEOGCS_AXIS.Add(wktReader.Nodes[0].Children["GEOGCS"].Children["AXIS"].Attributes[1].ToString());
                prj.PROJ_DATUM=wktReader.Nodes[0].Children["GEOGCS"].Children["DATUM"].Attributes[0].ToString();
                prj.PROJ_DATUM_SPHEROID=wktReader.Nodes[0].Children["GEOGCS"].Children["DATUM"].Children["SPHEROID"].Attributes[0].ToString();
                if(EPSG_Extensions_Exists)
                {
                    // The GEOGCS extension is recorded only when it has more than two attributes
                    // and the first is exactly EPSG; attributes 0 and 2 are then added and
                    // attribute 1 is skipped.
                    if(wktReader.Nodes[0].Children["GEOGCS"].Children["EXTENSION"].Attributes.Count>2&&wktReader.Nodes[0].Children["GEOGCS"].Children["EXTENSION"].Attributes[0].ToString()=="EPSG")
                    {
                        prj.PROJ_EXTENSION.Add(wktReader.Nodes[0].Children["GEOGCS"].Children["EXTENSION"].Attributes[0].ToString());
                        prj.PROJ_EXTENSION.Add(wktReader.Nodes[0].Children["GEOGCS"].Children["EXTENSION"].Attributes[2].ToString());
                    }
                    prj.PROJ_PROJECTION=wktReader.Nodes[0].Children["PROJECTION"].Attributes[0].ToString();
                    prj.PROJ_PROJECTION_PARAMETERS_Exists=true;
                    // In this branch the first parameter entry is PROJECTION attribute 2, followed
                    // by attributes 0 and 1 of PARAMETER children 0 through 6, giving 15 entries;
                    // fewer than seven children throws and yields null.
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJECTION"].Attributes[2].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[0].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[0].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[1].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[1].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[2].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[2].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[3].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[3].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[4].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[4].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[5].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[5].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[6].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PARAMETER"].Children[6].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_EXTENSION.Add(wktReader.Nodes[0].Children["PROJECTION"].Children["EXTENSION"].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_EXTENSION.Add(wktReader.Nodes[0].Children["PROJECTION"].Children["EXTENSION"].Attributes[1].ToString());
                    // Only this branch fills the local EPSG, taking attribute 1 of the root node
                    // for AuthorityCode.
                    EPSG=wktReader.Nodes[0].Attributes[1].ToString();
                }
                else
                {
                    // Here every read goes through PROJCS, and the first parameter entry is
                    // PROJECTION attribute 1 rather than 2; the list again ends with 15 entries
                    // from seven PARAMETER children.
                    prj.PROJ_PROJECTION=wktReader.Nodes[0].Children["PROJCS"].Children["PROJECTION"].Attributes[0].ToString();
                    prj.PROJ_PROJECTION_PARAMETERS_Exists=true;
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PROJECTION"].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[0].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[0].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[1].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[1].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[2].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[2].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[3].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[3].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[4].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[4].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[5].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[5].Attributes[1].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[6].Attributes[0].ToString());
                    prj.PROJ_PROJECTION_PARAMETERS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["PARAMETER"].Children[6].Attributes[1].ToString());
                }
                // These reads run in every case, so a WKT whose PROJCS lacks UNIT, AXIS or
                // AUTHORITY makes the whole parse return null, even when the root carried an EPSG
                // authority.
                prj.PROJ_PROJCS_UNIT=wktReader.Nodes[0].Children["PROJCS"].Children["UNIT"].Attributes[1].ToString();
                prj.PROJ_PROJCS_UNIT_VALUE=wktReader.Nodes[0].Children["PROJCS"].Children["UNIT"].Attributes[2].ToString();
                prj.PROJ_PROJCS_AXIS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["AXIS"].Attributes[0].ToString());
                prj.PROJ_PROJCS_AXIS.Add(wktReader.Nodes[0].Children["PROJCS"].Children["AXIS"].Attributes[1].ToString());
                // Authority always comes from PROJCS authority attribute 1, whichever case set
                // prj.EPSG, so the two can differ when the root authority was used.
                prj.Authority=wktReader.Nodes[0].Children["PROJCS"].Children["AUTHORITY"].Attributes[1].ToString();
                prj.AuthorityCode=EPSG;
                string Extension="";
                // When PROJCS has an EXTENSION node with children, each child's inner text is
                // joined with an underscore after it; otherwise Extension is the literal None.
                WKTNode wktNodes= wktReader.Nodes[0].Children["PROJCS"].Children["EXTENSION"]!=null?wktReader.Nodes[0].Children["PROJCS"].Children["EXTENSION"]:null;
                if(wktNodes!=null&&wktNodes.Children.Count>0)
                {
                    ArrayList al=new ArrayList(wktNodes.Children);
                    foreach(var v in al)
                    Extension+=((WKTNode)v).InnerText.ToString()+"_";
                }
                else Extension="None";
                // Splitting on character 95, the underscore, undoes the join. With seven children
                // holding 1 through 7 the string is 1_2_3_4_5_6_7_, which splits into those seven
                // values plus an empty last piece; an inner text that itself contains an
                // underscore shifts every later value.
                string[] s1=Extension.Split(new char[]{(char)95});
                // Each of the first seven pieces must parse as a double under the current culture,
                // or the method returns null. The "None" value set when there are no EXTENSION
                // children is not parsed.
                if(wktNodes!=null&&wktNodes.Children.Count>0)
                {
                // Fewer than seven pieces throws on indexing, which the catch also turns into
                // null.
                double d1=Convert.ToDouble(s1[0]);
                double d2=Convert.ToDouble(s1[1]);
                double d3=Convert.ToDouble(s1[2]);
                double d4=Convert.ToDouble(s1[3]);
                double d5=Convert.ToDouble(s1[4]);
                double d6=Convert.ToDouble(s1[5]);
                double d7=Convert.ToDouble(s1[6]);
                }
                // The joined string is stored as built, trailing underscore included, or None when
                // there were no extension children.
                prj.PROJCS_EXTENSION.Add(Extension);
                return prj;
            }catch(Exception){return null;}
        }
    }
}
