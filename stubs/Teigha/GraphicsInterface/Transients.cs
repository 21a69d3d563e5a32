// Stand-in for the CAD host's API (Teigha.GraphicsInterface): drawables and transient graphics (the
// temporary on-screen shapes that jigs and previews show). The stand-in host has no screen, so the
// transient manager keeps the shown drawables in a list.
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.GraphicsInterface
{
    /// <summary>Anything the host can draw.</summary>
    public abstract class Drawable : RXObject
    {
        protected Drawable() { }
        protected Drawable(System.IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    }

    public enum TransientDrawingMode
    {
        DirectTopmost = 0,
        DirectShortTerm = 1,
        Highlight = 2,
        Main = 3
    }

    public class TransientManager
    {
        private sealed class Shown
        {
            public Drawable Drawable;
            public TransientDrawingMode Mode;
            public int SubDrawingMode;
        }

        private readonly List<Shown> shown = new List<Shown>();

        public static TransientManager CurrentTransientManager { get; } = new TransientManager();
        public static TransientManager CurTransientManager => CurrentTransientManager;

        /// <summary>Shows the drawable; false when it is already shown.</summary>
        public bool AddTransient(Drawable drawable, TransientDrawingMode mode, int subDrawingMode, IntegerCollection viewportNumbers)
        {
            if (drawable == null || shown.Exists(s => s.Drawable == drawable)) return false;
            shown.Add(new Shown { Drawable = drawable, Mode = mode, SubDrawingMode = subDrawingMode });
            return true;
        }

        /// <summary>Takes the drawable off the screen; false when it was not shown.</summary>
        public bool EraseTransient(Drawable drawable, IntegerCollection viewportNumbers) => shown.RemoveAll(s => s.Drawable == drawable) > 0;

        /// <summary>Takes off every drawable shown in the mode and sub-mode; false when there was none.</summary>
        public bool EraseTransients(TransientDrawingMode mode, int subDrawingMode, IntegerCollection viewportNumbers) =>
            shown.RemoveAll(s => s.Mode == mode && s.SubDrawingMode == subDrawingMode) > 0;
    }

    public struct FontDescriptor
    {
        public FontDescriptor(string typeFace, bool bold, bool italic, int characterSet, int pitchAndFamily)
        {
            TypeFace = typeFace;
            Bold = bold;
            Italic = italic;
            CharacterSet = characterSet;
            PitchAndFamily = pitchAndFamily;
        }

        public string TypeFace { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public int CharacterSet { get; }
        public int PitchAndFamily { get; }
    }

    /// <summary>A 32-bit BGRA image over a pixel buffer the caller holds: its size and where its
    /// pixels are.</summary>
    public sealed class ImageBGRA32 : System.IDisposable
    {
        private ImageBGRA32(uint width, uint height, System.IntPtr pixels) { Width = width; Height = height; Pixels = pixels; }
        public uint Width { get; }
        public uint Height { get; }
        public System.IntPtr Pixels { get; private set; }
        public static ImageBGRA32 CreateImage(uint width, uint height, System.IntPtr pixels) => new ImageBGRA32(width, height, pixels);
        public void Dispose() { Pixels = System.IntPtr.Zero; }
    }
}

