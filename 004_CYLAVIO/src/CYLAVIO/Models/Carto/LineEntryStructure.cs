/*
 * Two plain value structs: one holds a symbol's scale, rotation and name, and the other holds four
 * edge distances for top, bottom, left and right.
 */
namespace CYLAVIO.Models.Carto {
    public struct SymbolProp {
        public double scale;
        public double rotation;
        public string name;

        public SymbolProp(double sc, double rot, string name) {
            this.scale = sc;
            this.rotation = rot;
            this.name = name;
        }
    }
  
    public struct TBLR {
        public double top;
        public double bottom;
        public double left;
        public double right;

        /// <summary>
        /// Arguments run top, bottom, left, right, the order of the type's name, not clockwise
        /// order.
        /// </summary>
        public TBLR(double t, double b, double l, double r) {
            top = t;
            bottom = b;
            left = l;
            right = r;
        }
    }
}
