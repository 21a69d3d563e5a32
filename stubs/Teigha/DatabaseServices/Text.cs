// Stand-in for the CAD host's API (Teigha.DatabaseServices): single-line text, multiline text
// (the rest of 001's MText), attribute definitions and references. The stand-in has no fonts:
// a text's box counts each character as wide as the text is high (times the width factor).
using System;
using System.Text.RegularExpressions;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }

    public enum AttachmentPoint
    {
        TopLeft = 1, MiddleLeft = 4, BottomCenter = 8, BaseLeft = 10, BaseCenter = 11, BaseRight = 12,
        BaseAlign = 13, BaseFit = 17, MiddleMid = 23
    }

    /// <summary>A line of text at Position (left end of the base line) or, when not left and
    /// base aligned, at AlignmentPoint.</summary>
    public class DBText : Entity
    {
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public string TextString { get; set; } = string.Empty;
        public double Height { get; set; } = 2.5;
        public double Rotation { get; set; }
        public double WidthFactor { get; set; } = 1.0;
        public double Oblique { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public bool IsDefaultAlignment => HorizontalMode == TextHorizontalMode.TextLeft && VerticalMode == TextVerticalMode.TextBase;

        private ObjectId textStyleId;
        public ObjectId TextStyleId
        {
            get
            {
                if (!textStyleId.IsNull) return textStyleId;
                var db = Database ?? HostApplicationServices.WorkingDatabase;
                return db == null ? ObjectId.Null : db.Textstyle;
            }
            set => textStyleId = value;
        }

        /// <summary>Both alignment modes in one value.</summary>
        public AttachmentPoint Justify
        {
            get
            {
                if (HorizontalMode == TextHorizontalMode.TextAlign) return AttachmentPoint.BaseAlign;
                if (HorizontalMode == TextHorizontalMode.TextFit) return AttachmentPoint.BaseFit;
                if (HorizontalMode == TextHorizontalMode.TextMid) return AttachmentPoint.MiddleMid;
                int h = (int)HorizontalMode;
                switch (VerticalMode)
                {
                    case TextVerticalMode.TextTop: return (AttachmentPoint)(1 + h);
                    case TextVerticalMode.TextVerticalMid: return (AttachmentPoint)(4 + h);
                    case TextVerticalMode.TextBottom: return (AttachmentPoint)(7 + h);
                    default: return (AttachmentPoint)(10 + h);
                }
            }
            set
            {
                int v = (int)value;
                if (v >= 1 && v <= 12)
                {
                    HorizontalMode = (TextHorizontalMode)((v - 1) % 3);
                    VerticalMode = v <= 3 ? TextVerticalMode.TextTop : v <= 6 ? TextVerticalMode.TextVerticalMid : v <= 9 ? TextVerticalMode.TextBottom : TextVerticalMode.TextBase;
                    return;
                }
                int k = (v - 13) / 4, row = (v - 13) % 4;
                HorizontalMode = k == 0 ? TextHorizontalMode.TextAlign : k == 1 ? TextHorizontalMode.TextFit : TextHorizontalMode.TextMid;
                VerticalMode = row == 0 ? TextVerticalMode.TextBase : row == 1 ? TextVerticalMode.TextBottom : row == 2 ? TextVerticalMode.TextVerticalMid : TextVerticalMode.TextTop;
            }
        }

        /// <summary>The text's width without fonts: its characters times height times width factor.</summary>
        internal double TextWidth => (TextString ?? string.Empty).Length * Height * WidthFactor;

        /// <summary>The offset of the left end of the base line from the alignment point, along
        /// and across the text.</summary>
        private void Offset(out double dx, out double dy)
        {
            double w = TextWidth;
            switch (HorizontalMode)
            {
                case TextHorizontalMode.TextCenter: case TextHorizontalMode.TextMid: dx = -w / 2; break;
                case TextHorizontalMode.TextRight: dx = -w; break;
                default: dx = 0; break;
            }
            switch (HorizontalMode == TextHorizontalMode.TextMid ? TextVerticalMode.TextVerticalMid : VerticalMode)
            {
                case TextVerticalMode.TextTop: dy = -Height; break;
                case TextVerticalMode.TextVerticalMid: dy = -Height / 2; break;
                default: dy = 0; break;
            }
        }

        private Vector3d Along => new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0);
        private Vector3d Across => new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0);

        /// <summary>Sets Position from AlignmentPoint for a text that is not left and base aligned.</summary>
        public void AdjustAlignment(Database alignmentDb)
        {
            if (IsDefaultAlignment) return;
            Offset(out double dx, out double dy);
            Position = AlignmentPoint + Along * dx + Across * dy;
        }

        public override Extents3d GeometricExtents
        {
            get
            {
                Point3d origin = Position;
                if (!IsDefaultAlignment) { Offset(out double dx, out double dy); origin = AlignmentPoint + Along * dx + Across * dy; }
                var ext = new Extents3d(origin, origin);
                ext.AddPoint(origin + Along * TextWidth);
                ext.AddPoint(origin + Across * Height);
                ext.AddPoint(origin + Along * TextWidth + Across * Height);
                return ext;
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            var x = Along.TransformBy(transform);
            var y = Across.TransformBy(transform);
            Position = Position.TransformBy(transform);
            AlignmentPoint = AlignmentPoint.TransformBy(transform);
            Rotation = Math.Atan2(x.Y, x.X);
            Height *= y.Length;
            WidthFactor *= x.Length / y.Length;
        }
    }

    public class AttributeDefinition : DBText
    {
        public string Tag { get; set; } = string.Empty;
        public string Prompt { get; set; } = string.Empty;
        public bool Invisible { get; set; }
        public bool Constant { get; set; }
    }

    public class AttributeReference : DBText
    {
        public string Tag { get; set; } = string.Empty;
        public bool Invisible { get; set; }
        public bool IsConstant { get; set; }

        /// <summary>Takes the definition's tag, text, style and look, placed by the block
        /// reference's transform.</summary>
        public void SetAttributeFromBlock(AttributeDefinition attributeDefinition, Matrix3d blockTransform)
        {
            var d = attributeDefinition;
            Tag = d.Tag; TextString = d.TextString; Invisible = d.Invisible; IsConstant = d.Constant;
            Position = d.Position; AlignmentPoint = d.AlignmentPoint; Height = d.Height; Rotation = d.Rotation;
            WidthFactor = d.WidthFactor; Oblique = d.Oblique; HorizontalMode = d.HorizontalMode; VerticalMode = d.VerticalMode;
            TextStyleId = d.TextStyleId; Normal = d.Normal;
            SetPropertiesFrom(d);
            TransformBy(blockTransform);
        }
    }

    /// <summary>Multiline text: Contents may hold formatting codes, Text is without them.</summary>
    public partial class MText
    {
        public MText() { }

        public string Contents { get; set; } = string.Empty;
        public Point3d Location { get; set; }
        public double TextHeight { get; set; } = 2.5;
        public double Width { get; set; }
        public double Rotation { get; set; }
        public double LineSpacingFactor { get; set; } = 1.0;
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public ObjectId TextStyleId { get; set; }

        public Vector3d Direction
        {
            get => new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0);
            set => Rotation = Math.Atan2(value.Y, value.X);
        }

        /// <summary>Contents with the formatting codes taken out and paragraph breaks as new lines.</summary>
        public string Text
        {
            get
            {
                var s = (Contents ?? string.Empty).Replace("\\P", "\n");
                s = Regex.Replace(s, @"\\[A-Za-z][^;\\{}]*;", "");
                s = Regex.Replace(s, @"\\[LlOoKk]", "");
                return s.Replace("{", "").Replace("}", "").Replace("\\\\", "\\");
            }
        }

        private string[] Lines => Text.Split('\n');

        /// <summary>The text's width without fonts: the longest line's characters times the height,
        /// or the set width when wider.</summary>
        public double ActualWidth { get { double w = 0; foreach (var l in Lines) w = Math.Max(w, l.Length * TextHeight); return w; } }
        public double ActualHeight => TextHeight * (1 + (Lines.Length - 1) * 1.6667 * LineSpacingFactor);
        /// <summary>The height of the text's lines; set, the height of its characters.</summary>
        public double Height { get => ActualHeight; set => TextHeight = value; }

        public override Extents3d GeometricExtents
        {
            get
            {
                double w = Math.Max(Width, ActualWidth), h = ActualHeight;
                int a = (int)Attachment;
                double dx = a % 3 == 2 ? -w / 2 : a % 3 == 0 ? -w : 0;
                double dy = a <= 3 ? -h : a <= 6 ? -h / 2 : 0;
                var x = Direction; var y = new Vector3d(-x.Y, x.X, 0);
                var o = Location + x * dx + y * dy;
                var ext = new Extents3d(o, o);
                ext.AddPoint(o + x * w); ext.AddPoint(o + y * h); ext.AddPoint(o + x * w + y * h);
                return ext;
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            var x = Direction.TransformBy(transform);
            Location = Location.TransformBy(transform);
            Rotation = Math.Atan2(x.Y, x.X);
            TextHeight *= x.Length; Width *= x.Length;
        }

        /// <summary>Breaks the text into one DBText per line.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            var lines = Lines;
            var x = Direction; var y = new Vector3d(-x.Y, x.X, 0);
            for (int i = 0; i < lines.Length; i++)
            {
                var t = new DBText { TextString = lines[i], Height = TextHeight, Rotation = Rotation, TextStyleId = TextStyleId, Normal = Normal };
                int a = (int)Attachment;
                double w = Math.Max(Width, ActualWidth), h = ActualHeight;
                var corner = Location + x * (a % 3 == 2 ? -w / 2 : a % 3 == 0 ? -w : 0) + y * (a <= 3 ? 0 : a <= 6 ? h / 2 : h);
                t.Position = corner - y * (TextHeight + i * TextHeight * 1.6667 * LineSpacingFactor);
                t.SetPropertiesFrom(this);
                entitySet.Add(t);
            }
        }
    }
}
