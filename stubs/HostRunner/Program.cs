// Stands in for the CAD host's own program: it opens one empty drawing, loads the plug-in named on
// the command line, calls its IExtensionApplication.Initialize, then reads standard input a line at
// a time. A line naming a command runs it (a [CommandMethod] of the plug-in, or one of the host's
// own: LINE, PLINE, CIRCLE, POINT, TEXT, LIST, PASTECLIP); the lines after it answer the command's
// prompts.
// With --list it prints the plug-in's commands instead.
// Usage: mono HostRunner.exe [--list] <plug-in.dll> < script.txt
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace HostRunner
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            bool list = args.Contains("--list");
            string path = args.FirstOrDefault(a => a != "--list");
            if (path == null)
            {
                Console.Error.WriteLine("Usage: HostRunner.exe [--list] <plug-in.dll> < script.txt");
                return 2;
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            Assembly plugin = Assembly.LoadFrom(path);
            Type[] types = LoadableTypes(plugin);
            var commands = Commands(types);
            if (list)
            {
                foreach (var c in commands.OrderBy(c => c.Key, StringComparer.OrdinalIgnoreCase))
                    Console.WriteLine(c.Key + "\t" + c.Value.DeclaringType.FullName + "\t" + c.Value.Name);
                return 0;
            }
            Application.DocumentManager.Add(null);
            foreach (Type t in types.Where(t => t.IsClass && !t.IsAbstract && Implements(t, typeof(IExtensionApplication))))
                Guard(t.FullName + ".Initialize", () => ((IExtensionApplication)Activator.CreateInstance(t)).Initialize());
            string line;
            while ((line = Editor.ReadLine()) != null)
            {
                string name = line.Trim().TrimStart('_', '.');
                if (name.Length == 0) continue;
                Console.WriteLine("Command: " + name);
                if (commands.TryGetValue(name, out MethodInfo method))
                    Guard(name, () => method.Invoke(method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType), null));
                else if (HostCommands.All.TryGetValue(name, out Action command))
                    Guard(name, command);
                else
                    Console.WriteLine("Unknown command \"" + name + "\".");
            }
            return 0;
        }

        /// <summary>Runs the action; an exception is printed with its type and message.</summary>
        private static void Guard(string what, Action action)
        {
            try { action(); }
            catch (System.Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine(what + ": " + e.GetType().FullName + ": " + e.Message);
            }
        }

        /// <summary>Read from the type's interface list: under Mono a type whose field types don't
        /// load can't be cast to or tested against.</summary>
        private static bool Implements(Type t, Type face)
        {
            try { return t.GetInterfaces().Contains(face); }
            catch (System.Exception) { return false; }
        }

        /// <summary>The plug-in's types that load (under Mono, those with a WPF base or field
        /// type may not).</summary>
        private static Type[] LoadableTypes(Assembly plugin)
        {
            try { return plugin.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        /// <summary>Each [CommandMethod] of the plug-in by its global name and, as the host files it
        /// too, its local name.</summary>
        private static Dictionary<string, MethodInfo> Commands(Type[] types)
        {
            var commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (Type t in types)
            {
                MethodInfo[] methods;
                try { methods = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly); }
                catch (System.Exception) { continue; }
                foreach (MethodInfo m in methods)
                {
                    IEnumerable<CommandMethodAttribute> attributes;
                    try { attributes = m.GetCustomAttributes<CommandMethodAttribute>(false); }
                    catch (System.Exception) { continue; }
                    foreach (CommandMethodAttribute a in attributes)
                {
                    commands[a.GlobalName] = m;
                    if (!string.IsNullOrEmpty(a.LocalizedNameId)) commands[a.LocalizedNameId] = m;
                }
                }
            }
            return commands;
        }
    }

    /// <summary>The host's own drawing commands, enough to give a plug-in's command its input and
    /// to see what it drew.</summary>
    internal static class HostCommands
    {
        internal static readonly Dictionary<string, Action> All = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase)
        {
            ["LINE"] = Line,
            ["PLINE"] = Pline,
            ["CIRCLE"] = Circle,
            ["POINT"] = Point,
            ["TEXT"] = Text,
            ["LIST"] = List,
            ["PASTECLIP"] = PasteClip
        };

        private static Document Doc => Application.DocumentManager.MdiActiveDocument;

        private static void Append(params Entity[] entities)
        {
            Database db = Doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                foreach (Entity e in entities)
                {
                    e.SetDatabaseDefaults(db);
                    space.AppendEntity(e);
                    tr.AddNewlyCreatedDBObject(e, true);
                }
                tr.Commit();
            }
        }

        /// <summary>A line from each point to the next, until Enter.</summary>
        private static void Line()
        {
            PromptPointResult first = Doc.Editor.GetPoint("\nSpecify first point: ");
            if (first.Status != PromptStatus.OK) return;
            Point3d from = first.Value;
            while (true)
            {
                PromptPointResult next = Doc.Editor.GetPoint(new PromptPointOptions("\nSpecify next point: ") { BasePoint = from, UseBasePoint = true, AllowNone = true });
                if (next.Status != PromptStatus.OK) return;
                Append(new Line(from, next.Value));
                from = next.Value;
            }
        }

        /// <summary>One vertex a line, as x,y with an optional bulge after a space (the bulge of the
        /// segment that starts there); "C" closes the polyline, Enter ends it.</summary>
        private static void Pline()
        {
            var pline = new Polyline();
            while (true)
            {
                PromptResult r = Doc.Editor.GetString(new PromptStringOptions("\nSpecify vertex [bulge] or [Close]: ") { AllowSpaces = true });
                if (r.Status == PromptStatus.Cancel) return;
                if (r.Status != PromptStatus.OK) break;
                string[] parts = r.StringResult.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 1 && parts[0].Equals("C", StringComparison.OrdinalIgnoreCase)) { pline.Closed = true; break; }
                double bulge = 0;
                if (!Editor.TryPoint(parts[0], out Point3d p) || (parts.Length > 1 && !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out bulge)))
                {
                    Console.WriteLine("Invalid vertex.");
                    continue;
                }
                pline.AddVertexAt(pline.NumberOfVertices, new Point2d(p.X, p.Y), bulge, 0, 0);
            }
            if (pline.NumberOfVertices > 1) Append(pline);
        }

        private static void Circle()
        {
            PromptPointResult centre = Doc.Editor.GetPoint("\nSpecify center point: ");
            if (centre.Status != PromptStatus.OK) return;
            PromptDoubleResult radius = Doc.Editor.GetDouble(new PromptDoubleOptions("\nSpecify radius: ") { AllowZero = false, AllowNegative = false });
            if (radius.Status != PromptStatus.OK) return;
            Append(new Circle(centre.Value, Vector3d.ZAxis, radius.Value));
        }

        private static void Point()
        {
            PromptPointResult p = Doc.Editor.GetPoint("\nSpecify a point: ");
            if (p.Status == PromptStatus.OK) Append(new DBPoint(p.Value));
        }

        private static void Text()
        {
            PromptPointResult p = Doc.Editor.GetPoint("\nSpecify start point of text: ");
            if (p.Status != PromptStatus.OK) return;
            PromptDoubleResult h = Doc.Editor.GetDouble(new PromptDoubleOptions("\nSpecify height: ") { DefaultValue = Doc.Database.Textsize, AllowZero = false, AllowNegative = false });
            if (h.Status != PromptStatus.OK) return;
            PromptResult s = Doc.Editor.GetString(new PromptStringOptions("\nEnter text: ") { AllowSpaces = true });
            if (s.Status != PromptStatus.OK) return;
            Append(new DBText { Position = p.Value, Height = h.Value, TextString = s.StringResult });
        }

        /// <summary>The clipboard's image pasted as an OLE frame, its corner at the point given, one
        /// drawing unit a pixel.</summary>
        private static void PasteClip()
        {
            PromptPointResult p = Doc.Editor.GetPoint("\nSpecify insertion point: ");
            if (p.Status != PromptStatus.OK) return;
            System.Drawing.Image image = System.Windows.Forms.Clipboard.GetImage() ?? MonoClipboardImage();
            if (image == null)
            {
                Console.WriteLine("The clipboard holds no image.");
                return;
            }
            Append(new Ole2Frame { Orientation = new CoordinateSystem3d(p.Value, new Vector3d(image.Width, 0, 0), new Vector3d(0, image.Height, 0)) });
        }

        /// <summary>Mono's X11 clipboard keeps an image it is given but hands it back to no one, not
        /// even to its own process: it is read where Mono keeps it (null elsewhere).</summary>
        private static System.Drawing.Image MonoClipboardImage()
        {
            object clipboard = typeof(System.Windows.Forms.Clipboard).Assembly.GetType("System.Windows.Forms.XplatUIX11")?.GetField("Clipboard", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null);
            return clipboard?.GetType().GetField("image_source", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(clipboard) as System.Drawing.Image;
        }

        private static string P(Point3d p) => string.Format(CultureInfo.InvariantCulture, "({0:0.####},{1:0.####},{2:0.####})", p.X, p.Y, p.Z);
        private static string N(double d) => d.ToString("0.####", CultureInfo.InvariantCulture);

        /// <summary>Every entity of the drawing: handle, type, layer and main geometry.</summary>
        private static void List()
        {
            Database db = Doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (string spaceName in new[] { BlockTableRecord.ModelSpace, BlockTableRecord.PaperSpace })
                    foreach (ObjectId id in (BlockTableRecord)tr.GetObject(bt[spaceName], OpenMode.ForRead))
                    {
                        var e = (Entity)tr.GetObject(id, OpenMode.ForRead);
                        Console.WriteLine(e.Handle + "\t" + RXObject.GetClass(e.GetType()).DxfName + "\t" + e.Layer + "\t" + Geometry(e));
                    }
            }
        }

        private static string Geometry(Entity e)
        {
            switch (e)
            {
                case Line l: return "from " + P(l.StartPoint) + " to " + P(l.EndPoint) + " length " + N(l.Length);
                case Polyline p:
                    var vertices = Enumerable.Range(0, p.NumberOfVertices).Select(i => P(p.GetPoint3dAt(i)) + (p.GetBulgeAt(i) != 0 ? " bulge " + N(p.GetBulgeAt(i)) : ""));
                    return (p.Closed ? "closed " : "") + "vertices " + string.Join(" ", vertices) + " length " + N(p.Length) + (p.Closed ? " area " + N(p.Area) : "");
                case Circle c: return "center " + P(c.Center) + " radius " + N(c.Radius);
                case Arc a: return "center " + P(a.Center) + " radius " + N(a.Radius) + " start angle " + N(a.StartAngle) + " end angle " + N(a.EndAngle);
                case DBPoint pt: return "at " + P(pt.Position);
                case DBText t: return "at " + P(t.Position) + " height " + N(t.Height) + " text \"" + t.TextString + "\"";
                default: return e.Bounds is Extents3d x ? "extents " + P(x.MinPoint) + " " + P(x.MaxPoint) : "";
            }
        }
    }
}
