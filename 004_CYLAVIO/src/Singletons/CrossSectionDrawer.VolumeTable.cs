/*
 * Draws a table of values from a list of SectionVolume items into the active drawing. It builds
 * all geometry in local table coordinates, with x growing right from the origin and y going
 * negative as rows go down, and collects the entities in one list. It then puts them on a single
 * layer, inserts them in one batch at insertPoint with a scale tied to the table width, and groups
 * the new objects under a time-stamped name. Layout numbers, colours, justifications and rounding
 * digits come from ResourceConstants rather than literals, so the drawn result follows whatever
 * those reads return.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace Singletons
{
    internal partial class CrossSectionDrawer {
        /// <summary>
        /// Nothing here is added to the database directly; every entity waits in ents until
        /// EntityBatchInserter.Insert runs at the end, so each step before that only shapes the
        /// list. A null volumes list throws at the first Count access; an empty one still yields
        /// frame, dividers and header text, but no value rows.
        /// </summary>
        public static void DrawTable(List<SectionVolume> volumes, Point3d insertPoint, double scale){
            // These layout reads feed every coordinate below: column widths scaled by widthFactor
            // set x, and rowHeight times titleRows gives the depth of the title band.
            double titleRows=ResourceConstants.ReadDouble(135528);
            int lineColour=ResourceConstants.ReadInt32(135536);
            double widthFactor=ResourceConstants.ReadDouble(135540);
            double col1Width=ResourceConstants.ReadDouble(135548);
            double rowHeight=ResourceConstants.ReadDouble(135556);
            int col2Width=ResourceConstants.ReadInt32(135572);
            int col3Width=ResourceConstants.ReadInt32(135576);
            // Text positions are passed through the current UCS matrix before insertion. Polylines
            // go through the same matrix when they are put on the table layer.
            var transform=Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;

            var ents=new List<Entity>();
            // Total width is the three column widths summed, then scaled, e.g. widths 10, 20, 10
            // with factor 1.5 give wid 60; the right edge of the frame and every horizontal
            // divider end at this x.
            double wid=(col1Width+col2Width+col3Width)*widthFactor;
            // Height is one rowHeight per volume plus an extra row count read from resources, so
            // the frame bottom at -hgt moves down as the list grows.
            double hgt=(volumes.Count+ResourceConstants.ReadInt32(135580))*rowHeight;
            // The outer frame runs to (wid, ...) and (..., -hgt), so it spans the full width and
            // height; the remaining coordinates and bulge/width arguments come from resources.
            Polyline pline=new Polyline();
            pline.AddVertexAt(ResourceConstants.ReadInt32(135584),new Point2d(ResourceConstants.ReadDouble(135588),ResourceConstants.ReadDouble(135596)),ResourceConstants.ReadDouble(135604),ResourceConstants.ReadDouble(135612),ResourceConstants.ReadDouble(135620));
            pline.AddVertexAt(ResourceConstants.ReadInt32(135628),new Point2d(wid,ResourceConstants.ReadDouble(135632)),ResourceConstants.ReadDouble(135640),ResourceConstants.ReadDouble(135648),ResourceConstants.ReadDouble(135656));
            pline.AddVertexAt(ResourceConstants.ReadInt32(135664),new Point2d(wid,-hgt),ResourceConstants.ReadDouble(135668),ResourceConstants.ReadDouble(135676),ResourceConstants.ReadDouble(135684));
            pline.AddVertexAt(ResourceConstants.ReadInt32(135692),new Point2d(ResourceConstants.ReadDouble(135696),-hgt),ResourceConstants.ReadDouble(135704),ResourceConstants.ReadDouble(135712),ResourceConstants.ReadDouble(135720));
            // Closing depends on the resource value being non-zero; the polyline has four
            // vertices, so closing adds the fourth side of the frame.
            pline.Closed=ResourceConstants.ReadInt32(135728)!=0;
            pline.ColorIndex=ResourceConstants.ReadInt32(135732);
            ents.Add(pline);
            Polyline pline1=new Polyline();
            // The vertical dividers start at the bottom of the title band (-rowHeight*titleRows),
            // not at the top, so the title band stays one undivided cell.
            pline1.AddVertexAt(ResourceConstants.ReadInt32(135736),new Point2d(col1Width*widthFactor,-rowHeight*titleRows),ResourceConstants.ReadDouble(135740),ResourceConstants.ReadDouble(135748),ResourceConstants.ReadDouble(135756));
            pline1.AddVertexAt(ResourceConstants.ReadInt32(135764),new Point2d(col1Width*widthFactor,-hgt),ResourceConstants.ReadDouble(135768),ResourceConstants.ReadDouble(135776),ResourceConstants.ReadDouble(135784));
            pline1.ColorIndex=lineColour;
            ents.Add(pline1);
            Polyline pline2=new Polyline();
            // The second divider sits at the end of the second column,
            // (col1Width+col2Width)*widthFactor, using the same scaling as wid.
            pline2.AddVertexAt(ResourceConstants.ReadInt32(135792),new Point2d((col1Width+col2Width)*widthFactor,-rowHeight*titleRows),ResourceConstants.ReadDouble(135796),ResourceConstants.ReadDouble(135804),ResourceConstants.ReadDouble(135812));
            pline2.AddVertexAt(ResourceConstants.ReadInt32(135820),new Point2d((col1Width+col2Width)*widthFactor,-hgt),ResourceConstants.ReadDouble(135824),ResourceConstants.ReadDouble(135832),ResourceConstants.ReadDouble(135840));
            pline2.ColorIndex=lineColour;
            ents.Add(pline2);
            Polyline pline3=new Polyline();
            // This horizontal line marks the bottom of the title band and runs out to the right
            // edge wid.
            pline3.AddVertexAt(ResourceConstants.ReadInt32(135848),new Point2d(ResourceConstants.ReadDouble(135852),-rowHeight*titleRows),ResourceConstants.ReadDouble(135860),ResourceConstants.ReadDouble(135868),ResourceConstants.ReadDouble(135876));
            pline3.AddVertexAt(ResourceConstants.ReadInt32(135884),new Point2d(wid,-rowHeight*titleRows),ResourceConstants.ReadDouble(135888),ResourceConstants.ReadDouble(135896),ResourceConstants.ReadDouble(135904));
            pline3.ColorIndex=lineColour;
            ents.Add(pline3);
            Polyline pline5=new Polyline();
            // One rowHeight below the title band: this line closes off the row holding the column
            // captions drawn further down.
            pline5.AddVertexAt(ResourceConstants.ReadInt32(135912),new Point2d(ResourceConstants.ReadDouble(135916),-rowHeight*titleRows-rowHeight),ResourceConstants.ReadDouble(135924),ResourceConstants.ReadDouble(135932),ResourceConstants.ReadDouble(135940));
            pline5.AddVertexAt(ResourceConstants.ReadInt32(135948),new Point2d(wid,-rowHeight*titleRows-rowHeight),ResourceConstants.ReadDouble(135952),ResourceConstants.ReadDouble(135960),ResourceConstants.ReadDouble(135968));
            pline5.ColorIndex=lineColour;
            ents.Add(pline5);
            // Row separators step down one rowHeight per r below the caption row; the start and
            // step of r come from resources, so the number of lines drawn depends on those reads
            // as well as volumes.Count.
            for(int r=ResourceConstants.ReadInt32(135976);r<volumes.Count;r+=ResourceConstants.ReadInt32(136044)){
                Polyline pline4=new Polyline();
                pline4.AddVertexAt(ResourceConstants.ReadInt32(135980),new Point2d(ResourceConstants.ReadDouble(135984),-rowHeight*titleRows-rowHeight-rowHeight*r),ResourceConstants.ReadDouble(135992),ResourceConstants.ReadDouble(136000),ResourceConstants.ReadDouble(136008));
                pline4.AddVertexAt(ResourceConstants.ReadInt32(136016),new Point2d(wid,-rowHeight*titleRows-rowHeight-rowHeight*r),ResourceConstants.ReadDouble(136020),ResourceConstants.ReadDouble(136028),ResourceConstants.ReadDouble(136036));
                pline4.ColorIndex=lineColour;
                ents.Add(pline4);
            }

            // All text shares the XSEC_TS_LineCountId text style; colour, justification and height
            // come from resources per label.
            var DescBlock=new DBText();
            DescBlock.TextStyleId=CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
            DescBlock.ColorIndex=ResourceConstants.ReadInt32(136048);
            DescBlock.Justify=(AttachmentPoint)ResourceConstants.ReadInt32(136052);
            // The title text is placed at wid and the title band depth each divided by a resource
            // value, and only the text position goes through the UCS matrix here, not the text
            // entity.
            DescBlock.Position=((new Point3d(wid/ResourceConstants.ReadDouble(136056),-rowHeight*titleRows/ResourceConstants.ReadDouble(136064),ResourceConstants.ReadDouble(136072))).TransformBy(transform));
            DescBlock.TextString="Lines";
            DescBlock.Height=ResourceConstants.ReadDouble(136080);
            ents.Add(DescBlock);

            var DescBlock2=new DBText();
            DescBlock2.TextStyleId=CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
            DescBlock2.ColorIndex=ResourceConstants.ReadInt32(136088);
            DescBlock2.Justify=(AttachmentPoint)ResourceConstants.ReadInt32(136092);
            // The column captions share one y (title band bottom minus a fraction of a row) and
            // differ only in x: each takes its column start plus a fraction of that column width.
            DescBlock2.Position=((new Point3d(col1Width*widthFactor/ResourceConstants.ReadDouble(136096),-rowHeight*titleRows-rowHeight/ResourceConstants.ReadDouble(136104),ResourceConstants.ReadDouble(136112))).TransformBy(transform));
            DescBlock2.TextString="Fill";
            DescBlock2.Height=ResourceConstants.ReadDouble(136120);
            ents.Add(DescBlock2);

            var DescBlock3=new DBText();
            DescBlock3.TextStyleId=CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
            DescBlock3.ColorIndex=ResourceConstants.ReadInt32(136128);
            DescBlock3.Justify=(AttachmentPoint)ResourceConstants.ReadInt32(136132);
            DescBlock3.Position=((new Point3d(col1Width*widthFactor+col2Width*widthFactor/ResourceConstants.ReadDouble(136136),-rowHeight*titleRows-rowHeight/ResourceConstants.ReadDouble(136144),ResourceConstants.ReadDouble(136152))).TransformBy(transform));
            DescBlock3.TextString="Color";
            DescBlock3.Height=ResourceConstants.ReadDouble(136160);
            ents.Add(DescBlock3);

            var DescBlock4=new DBText();
            DescBlock4.TextStyleId=CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
            DescBlock4.ColorIndex=ResourceConstants.ReadInt32(136168);
            DescBlock4.Justify=(AttachmentPoint)ResourceConstants.ReadInt32(136172);
            DescBlock4.Position=((new Point3d(col1Width*widthFactor+col2Width*widthFactor+col3Width*widthFactor/ResourceConstants.ReadDouble(136176),-rowHeight*titleRows-rowHeight/ResourceConstants.ReadDouble(136184),ResourceConstants.ReadDouble(136192))).TransformBy(transform));
            DescBlock4.TextString="LineType";
            DescBlock4.Height=ResourceConstants.ReadDouble(136200);
            ents.Add(DescBlock4);

            // Each pass writes the three values for volumes[dc] on one row; the row's y uses dc
            // plus a resource offset, so row dc lands below the caption row.
            for(int dc=ResourceConstants.ReadInt32(136208);dc<volumes.Count;dc+=ResourceConstants.ReadInt32(136408)){
                var LblMatchingLineCount1=new DBText();
                LblMatchingLineCount1.TextStyleId=CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
                LblMatchingLineCount1.ColorIndex=ResourceConstants.ReadInt32(136264);
                LblMatchingLineCount1.Justify=(AttachmentPoint)ResourceConstants.ReadInt32(136268);
                // The x positions here repeat the caption x formulas, which keeps each value under
                // its caption.
                LblMatchingLineCount1.Position=((new Point3d(col1Width*widthFactor/ResourceConstants.ReadDouble(136272),-rowHeight*titleRows-rowHeight*(dc+ResourceConstants.ReadInt32(136280))-rowHeight/ResourceConstants.ReadDouble(136284),ResourceConstants.ReadDouble(136292))).TransformBy(transform));
                // Math.Round with a digit count rounds to that many decimals before ToString; a
                // digit count outside 0 to 15 makes Math.Round throw.
                LblMatchingLineCount1.TextString=Math.Round(CellValueGetter.GetValue(volumes[dc]),ResourceConstants.ReadInt32(136300)).ToString();
                LblMatchingLineCount1.Height=ResourceConstants.ReadDouble(136304);
                ents.Add(LblMatchingLineCount1);

                var LblMatchingLineCount2=new DBText();
                LblMatchingLineCount2.TextStyleId=CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
                LblMatchingLineCount2.ColorIndex=ResourceConstants.ReadInt32(136312);
                LblMatchingLineCount2.Justify=(AttachmentPoint)ResourceConstants.ReadInt32(136316);
                LblMatchingLineCount2.Position=((new Point3d(col1Width*widthFactor+col2Width*widthFactor/ResourceConstants.ReadDouble(136320),-rowHeight*titleRows-rowHeight*(dc+ResourceConstants.ReadInt32(136328))-rowHeight/ResourceConstants.ReadDouble(136332),ResourceConstants.ReadDouble(136340))).TransformBy(transform));
                // The second column shows the SectionVolumeAreaReader value, the third the
                // SectionVolumeValueReader value, each rounded the same way.
                LblMatchingLineCount2.TextString=Math.Round(SectionVolumeAreaReader.GetValue(volumes[dc]),ResourceConstants.ReadInt32(136348)).ToString();
                LblMatchingLineCount2.Height=ResourceConstants.ReadDouble(136352);
                ents.Add(LblMatchingLineCount2);

                var LblMatchingLineCount3=new DBText();
                LblMatchingLineCount3.TextStyleId=CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId;
                LblMatchingLineCount3.ColorIndex=ResourceConstants.ReadInt32(136360);
                LblMatchingLineCount3.Justify=(AttachmentPoint)ResourceConstants.ReadInt32(136364);
                LblMatchingLineCount3.Position=((new Point3d(col1Width*widthFactor+col2Width*widthFactor+col3Width*widthFactor/ResourceConstants.ReadDouble(136368),-rowHeight*titleRows-rowHeight*(dc+ResourceConstants.ReadInt32(136376))-rowHeight/ResourceConstants.ReadDouble(136380),ResourceConstants.ReadDouble(136388))).TransformBy(transform));
                LblMatchingLineCount3.TextString=Math.Round(SectionVolumeValueReader.GetValue(volumes[dc]),ResourceConstants.ReadInt32(136396)).ToString();
                LblMatchingLineCount3.Height=ResourceConstants.ReadDouble(136400);
                ents.Add(LblMatchingLineCount3);
            }
            // Only polylines are transformed here because text positions were already passed
            // through the UCS matrix; transforming DBText again would apply the matrix twice.
            foreach (var ent in ents) {
                ent.Layer=CYLAVIO.Settings.Layers.LYR_LineTableData;
                if(ent is Polyline){ ent.TransformBy(transform); }
            }
            // The table was built wid units wide, so dividing turns the caller's scale into a
            // factor relative to that width, e.g. scale 30 with wid 60 gives 0.5, and 60 times 0.5
            // is 30 again.
            scale=scale/wid;
            Document doc=Application.DocumentManager.MdiActiveDocument;
            // The returned ids of the inserted objects are the only link to them after this call,
            // and they are passed straight to the group creation below.
            ObjectIdCollection results = EntityBatchInserter.Insert(doc, ents, insertPoint, scale);
            string groupPrefix="CYLAVIO_LtLT";
            DateTime now=DateTime.Now;
            // The group name is the fixed prefix followed by a number read from the current time
            // through DateTimeMillisecondReader.
            int stamp=DateTimeMillisecondReader.GetMillisecond(ref now);
            ObjectIdGroupCreator.CreateGroup(results, groupPrefix+stamp.ToString());
        }
    }
}
