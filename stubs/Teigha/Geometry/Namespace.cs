// Stand-in for the CAD host API (Teigha.Geometry).
namespace Teigha.Geometry { }
