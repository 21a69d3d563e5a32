using Teigha.Geometry;

namespace Singletons
{
    /// <summary>A text of the drawing as the export lists it: its string and its position.</summary>
    internal class TextObject
    {
        public TextObject(string text, Point3d position)
        {
            Text = text;
            Position = position;
        }

        public string Text { get; }
        public Point3d Position { get; }
    }
}
