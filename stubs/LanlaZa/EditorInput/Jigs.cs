// Stand-in for the CAD host's API (LanlaZa.EditorInput): jigs, which the host drags while the user
// gives a point, and the cursor events.
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace LanlaZa.EditorInput
{
    public enum SamplerStatus { OK, NoChange, Cancel }

    public abstract class Jig
    {
        protected internal abstract SamplerStatus Sampler(JigPrompts prompts);

        /// <summary>What the host does with the sampled answer before the drag ends.</summary>
        internal abstract void Finish();
    }

    public abstract class EntityJig : Jig
    {
        protected EntityJig(Entity entity) { Entity = entity; }

        protected Entity Entity { get; }

        protected abstract bool Update();

        internal override void Finish() => Update();

        /// <summary>The entity the jig drags.</summary>
        public Entity GetEntity() => Entity;
    }

    public class JigPromptPointOptions : PromptOptions
    {
        public JigPromptPointOptions() : base(string.Empty) { }
        public JigPromptPointOptions(string message) : base(message) { }

        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public UserInputControls UserInputControls { get; set; }
    }

    /// <summary>The prompts a jig's sampler makes; each reads one answer like the editor's prompts.</summary>
    public sealed class JigPrompts
    {
        private readonly Editor editor;

        internal JigPrompts(Editor editor) { this.editor = editor; }

        internal PromptResult Last { get; private set; }

        /// <summary>Enter gives None when NullResponseAccepted is set, else an error.</summary>
        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            var o = new PromptPointOptions(options.Message) { AllowNone = true };
            foreach (string k in options.Keywords.Names) o.Keywords.Add(k);
            o.Keywords.Default = options.Keywords.Default;
            PromptPointResult r = editor.GetPoint(o);
            if (r.Status == PromptStatus.None && (options.UserInputControls & UserInputControls.NullResponseAccepted) == 0)
                r = new PromptPointResult(PromptStatus.Error, null, r.Value);
            Last = r;
            return r;
        }
    }

    public delegate void PointMonitorEventHandler(object sender, PointMonitorEventArgs e);

    public class PointMonitorEventArgs : EventArgs
    {
        public InputPointContext Context { get; }

        public void AppendToolTipText(string value) { }
    }

    public sealed class InputPointContext
    {
        public Point3d RawPoint { get; }

        /// <summary>The entities under the cursor (the stand-in host has no cursor: those its input names).</summary>
        internal FullSubentityPath[] Picked { get; set; } = new FullSubentityPath[0];
        public FullSubentityPath[] GetPickedEntities() => Picked;
    }
}
