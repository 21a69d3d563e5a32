using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using OSGeo.GDAL;
using OSGeo.OGR;
using OSGeo.OSR;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using CYLAVIO;
using Application = LanlaZa.ApplicationServices.Application;
using System.Windows.Forms;
using System.Data.SqlTypes;
using System.Windows.Media;
using CYLAVIO.Settings;
using CYLAVIO.Models.Carto;
namespace Singletons
{
    internal partial class SymbolPlacer
    {
        // Méthode pour récupérer les lignes de cartographie
        public static List<lineEntry> GetLineEntries()
        {
            // Liste pour stocker les entrées de type LineEntry
            List<lineEntry> listemethod = new List<lineEntry>();

            /// setup
            var ts = new TypedValue[1];
            // The subclass filter limits the selection to line entities across the whole drawing,
            // not only the current view.
            ts[0] = new TypedValue((int)DxfCode.Subclass, "AcDbLine");
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            var fltr = new SelectionFilter(ts);

            // Sélection des objets dans l'espace courant
            var psr = ed.SelectAll(fltr);
            // When nothing matches the filter, or selection fails, an empty list is returned and
            // no transaction is opened.
            if (psr.Status != PromptStatus.OK) return listemethod; // Si aucune sélection, on retourne la liste vide

            //  liste temporaire pour accueillir les résultats brut de la selection
            var Objs = new List<Entity>();
            var entitiesTriees = new List<Entity>();


            // Démarrage d'une transaction pour accéder aux objets
            using (var trans = db.TransactionManager.StartTransaction())

            {
                // Parcours des objets sélectionnés
                foreach (SelectedObject acEntSSObj in psr.Value)
                {
                    Entity Ent;
                    {
                        Ent = trans.GetObject(acEntSSObj.ObjectId, OpenMode.ForRead) as Entity;
                        // Traitement des objets de type Line
                        Objs.Add(Ent);

                    };
                }

                // Trier les entités par couleur (ou autre critère pertinent) pour réunir les lignes en couple
                entitiesTriees = Objs.GroupBy(e => new
                {
                    Couleur = e.Color.ColorIndex,
                    Styleligne = e.Linetype,
                    LayerName = e.Layer,
                    LinetypeScale = e.LinetypeScale
                })
                 .Select(group => group.First())
                 .ToList();

                LayerTable acLyrTbl2;
                acLyrTbl2 = trans.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
                foreach (Entity Ent in entitiesTriees)
                {
                    // Couleur effective : celle du calque lorsque l'entité est DuCalque
                    int colorIndex;
                    // ColorIndex 256 is ByLayer, so the real colour comes from the layer record;
                    // without this every ByLayer line would report 256 instead of a drawable
                    // index.
                    if (Ent.ColorIndex == 256)
                    {
                        LayerTableRecord layerRecord = (LayerTableRecord)trans.GetObject(acLyrTbl2[Ent.Layer], OpenMode.ForRead);
                        colorIndex = layerRecord.Color.ColorIndex;
                    }
                    else colorIndex = Ent.ColorIndex;

                    // Texte de légende : nom du calque, ou xdata de légende si présente
                    string legend = Ent.Layer;
                    ResultBuffer xdata = Ent.GetXDataForApplication(XdataApps.xdata_CARTO_LEGEND);
                    if (xdata != null)
                    {
                        TypedValue[] values = xdata.AsArray();
                        // Index 1 is read because index 0 of an xdata buffer holds the registered
                        // application name; the legend text is expected as the first value after
                        // it.
                        legend = values[1].Value.ToString();
                    }

                    // The constructor receives the raw entity colour, while colorIndex carries the
                    // resolved value; LineTypeName and linetypeId are overwritten just below.
                    lineEntry item = new lineEntry(legend, Ent.Linetype.ToString(), Ent.Color, Ent.LinetypeScale, colorIndex, false);
                    item.LineWeight = Ent.LineWeight;
                    // A "ByLayer" linetype on the entity is looked up again and, if still
                    // "ByLayer", replaced by the linetype of the entity's layer, so the legend
                    // shows the layer's style.
                    if (Ent.Linetype == "ByLayer")
                    {
                        LinetypeTable acad_lntt = (LinetypeTable)trans.GetObject(db.LinetypeTableId, OpenMode.ForWrite);
                        LinetypeTableRecord acLineType_item = (LinetypeTableRecord)trans.GetObject(acad_lntt[Ent.Linetype], OpenMode.ForWrite);
                        item.LineTypeName = acLineType_item.Name;


                        // The name read back from the table matches the key used to find it, so
                        // this branch runs whenever the outer one does.
                        if (item.LineTypeName == "ByLayer")
                        {
                            LayerTableRecord acLyrTblRec22;
                            acLyrTblRec22 = (LayerTableRecord)trans.GetObject(acLyrTbl2[Ent.Layer], OpenMode.ForWrite);
                            LinetypeTableRecord acLinetypeLayer1 = (LinetypeTableRecord)trans.GetObject(acLyrTblRec22.LinetypeObjectId, OpenMode.ForWrite);
                            item.LineTypeName = acLinetypeLayer1.Name;
                            item.linetypeId = acLinetypeLayer1.ObjectId;
                        }
                    }
                    else
                    {
                        // Other names, including Continuous and ByBlock, are copied as they are
                        // with the entity's own linetype id.
                        item.LineTypeName = Ent.Linetype;
                        item.linetypeId = Ent.LinetypeId;
                    }



                    listemethod.Add(item);
                }

                // Committing keeps the tables opened for write unchanged, since nothing is
                // modified in this transaction.
                trans.Commit();
            }



            // Retourne la liste des objets de type LineEntry
            return listemethod;

        }


        // Méthode pour récupérer les entités de type Hatch dans l'espace courant

        public static List<HatchEntry> GetHatchEntries()
        {
            // Liste des entrées de type HatchEntry à retourner
            List<HatchEntry> listemethod = new List<HatchEntry>();

            // Récupération des valeurs typées nécessaires pour le filtre
            var ts = new TypedValue[1];
            // Same filter as for lines, limited to hatch entities.
            ts[0] = new TypedValue((int)DxfCode.Subclass, "AcDbHatch");
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            var fltr = new SelectionFilter(ts);

            // Sélection des objets dans l'espace courant
            var psr = ed.SelectAll(fltr); /// select all hatches satisfying filter

            List<Hatch> TempObjs = new List<Hatch>();

            // The hatch list follows the same empty-result rule as the line list.
            if (psr.Status != PromptStatus.OK) return listemethod; // Si aucune sélection, on retourne la liste vide


            var Objs = new List<Hatch>();

            // Démarrage d'une transaction pour accéder aux objets
            using (var trans = db.TransactionManager.StartTransaction())
            {
                var IDs = psr.Value.GetObjectIds();

                foreach (var ID in IDs)
                {
                    Hatch test = trans.GetObject(ID, OpenMode.ForRead) as Hatch;
                    TempObjs.Add(test);
                }

                // Only the first hatch of each group of colour, layer, angle, pattern and scale is
                // kept, so two hatches differing in any of these give two legend entries.
                Objs = TempObjs.GroupBy(e => new
                {
                    Couleur = e.Color.ColorIndex,
                    Localisation = e.Layer,
                    Angle = e.PatternAngle,
                    Motif = e.PatternName,
                    Echelle = e.PatternScale,

                })
.Select(group => group.First())
.ToList();

                // Parcours des objets sélectionnés
                foreach (Hatch item in Objs)
                {
                    // Pattern type is passed through but plays no part in grouping, so hatches
                    // differing only in type share one entry.
                    HatchEntry item2 = new HatchEntry(item.Layer, item.PatternName, item.Color, item.PatternAngle, item.PatternScale, item.PatternType);

                    listemethod.Add(item2);


                }

            }
            // Retourne la liste des entrées de type HatchEntry
            return listemethod;
        }

    }
}
