// Stand-in for the CAD host's API (Teigha.Runtime): the host's run-time classes. A class stands for a
// managed wrapper type; one class object is kept per type, so classes compare by reference.
using System;
using System.Collections.Generic;

namespace Teigha.Runtime
{
    public abstract class RXObject : DisposableWrapper
    {
        protected RXObject() { }
        protected RXObject(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public static RXClass GetClass(Type type) => RXClass.GetClass(type);
    }

    public class RXClass : RXObject
    {
        private static readonly Dictionary<Type, RXClass> classes = new Dictionary<Type, RXClass>();

        private RXClass(Type type) { Type = type; }

        public Type Type { get; }
        /// <summary>The host's class name: the type's own, but for 3D faces (the TIN triangles), which the host names
        /// GTC_TRABENTITY.</summary>
        public string Name => Type == typeof(Teigha.DatabaseServices.Face) ? "GTC_TRABENTITY" : Type.Name;
        /// <summary>The DXF name the host gives the type: the upper-cased class name, but for the types whose
        /// DXF names differ.</summary>
        public string DxfName => dxfNames.TryGetValue(Type.Name, out string n) ? n : Type.Name.ToUpperInvariant();

        private static readonly Dictionary<string, string> dxfNames = new Dictionary<string, string>
        {
            ["Polyline"] = "LWPOLYLINE", ["Polyline2d"] = "POLYLINE", ["Polyline3d"] = "POLYLINE", ["PolyFaceMesh"] = "POLYLINE",
            ["Face"] = "3DFACE", ["DBText"] = "TEXT", ["DBPoint"] = "POINT", ["BlockReference"] = "INSERT",
            ["AttributeReference"] = "ATTRIB", ["AttributeDefinition"] = "ATTDEF", ["MLeader"] = "MULTILEADER",
            ["RasterImage"] = "IMAGE", ["DBDictionary"] = "DICTIONARY", ["Table"] = "ACAD_TABLE",
            ["AlignedDimension"] = "DIMENSION", ["ArcDimension"] = "ARC_DIMENSION",
        };

        public static RXClass GetClass(Type type)
        {
            lock (classes)
            {
                if (!classes.TryGetValue(type, out RXClass c)) classes[type] = c = new RXClass(type);
                return c;
            }
        }

        public bool IsDerivedFrom(RXClass other) => other != null && other.Type.IsAssignableFrom(Type);
    }
}
