namespace CYLAVIO.Models
{
    /// <summary>Text style to create in a drawing: name, font file, bold, italic, width factor.</summary>
    public class TextStyleData
    {
        public string Name { get; set; }
        public string FontFile { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public double widthFactor { get; set; } = 1.0;

        public string name { get => Name; set => Name = value; }
        public string typeFace { get => FontFile; set => FontFile = value; }
        public bool bold { get => IsBold; set => IsBold = value; }
        public bool italic { get => IsItalic; set => IsItalic = value; }
    }
}
