// Stand-in for the CAD host's API (LanlaZa.EditorInput): the options a prompt is given and the
// results it hands back.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace LanlaZa.EditorInput
{
    public enum PromptStatus { None, OK, Cancel, Error, Keyword }

    /// <summary>How a jig's prompt takes its answer. NullResponseAccepted lets Enter through; the
    /// others steer the cursor, which the stand-in host has none of.</summary>
    [Flags]
    public enum UserInputControls
    {
        Accept3dCoordinates = 1 << 0,
        GovernedByOrthoMode = 1 << 1,
        GovernedByUCSDetect = 1 << 2,
        NullResponseAccepted = 1 << 3,
        NoNegativeResponseAccepted = 1 << 4,
        NoZeroResponseAccepted = 1 << 5,
        DoNotUpdateCurrentValue = 1 << 6
    }

    public sealed class KeywordCollection
    {
        private readonly List<string> keywords = new List<string>();

        internal IEnumerable<string> Names => keywords;

        /// <summary>The keyword an empty answer (Enter) gives.</summary>
        public string Default { get; set; }

        public void Add(string globalName) => keywords.Add(globalName);
        public void Clear() => keywords.Clear();

        /// <summary>The keyword the answer names, ignoring case: in full, else by the start of just
        /// one keyword; null when it names none.</summary>
        internal string Match(string answer)
        {
            string same = keywords.FirstOrDefault(k => string.Equals(k, answer, StringComparison.OrdinalIgnoreCase));
            var started = keywords.Where(k => k.StartsWith(answer, StringComparison.OrdinalIgnoreCase)).ToList();
            return same ?? (started.Count == 1 ? started[0] : null);
        }
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message) { Message = message; }

        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();

        /// <summary>The message, with the keywords given as their global names separated by spaces.</summary>
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            Keywords.Clear();
            foreach (string k in (globalKeywords ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                Keywords.Add(k);
        }
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }

        public bool AllowNone { get; set; }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
    }

    public class PromptCornerOptions : PromptPointOptions
    {
        public PromptCornerOptions(string message, Point3d basePoint) : base(message)
        {
            BasePoint = basePoint;
            UseBasePoint = true;
        }
    }

    public class PromptEntityOptions : PromptOptions
    {
        private readonly List<Tuple<Type, bool>> allowed = new List<Tuple<Type, bool>>();

        public PromptEntityOptions(string message) : base(message) { }

        public bool AllowNone { get; set; }
        public bool AllowObjectOnLockedLayer { get; set; }
        internal string RejectMessage { get; private set; }

        public void SetRejectMessage(string message) => RejectMessage = message;

        /// <summary>Only entities of the allowed classes can be picked once a class is added: the
        /// class itself, or with exactMatch false also the classes derived from it.</summary>
        public void AddAllowedClass(Type type, bool exactMatch) => allowed.Add(Tuple.Create(type, exactMatch));

        internal bool Allows(Type type) => allowed.Count == 0 || allowed.Any(a => a.Item1 == type || (!a.Item2 && a.Item1.IsAssignableFrom(type)));
    }

    public abstract class PromptNumericalOptions : PromptOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }

        public bool AllowNone { get; set; }
        public bool AllowZero { get; set; } = true;
        public bool AllowNegative { get; set; } = true;
        public bool AllowArbitraryInput { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public class PromptIntegerOptions : PromptNumericalOptions
    {
        private int defaultValue;

        public PromptIntegerOptions(string message) : base(message) { }

        /// <summary>Setting it makes Enter give it.</summary>
        public int DefaultValue { get => defaultValue; set { defaultValue = value; UseDefaultValue = true; } }
        public int LowerLimit { get; set; } = int.MinValue;
        public int UpperLimit { get; set; } = int.MaxValue;
    }

    public class PromptDoubleOptions : PromptNumericalOptions
    {
        private double defaultValue;

        public PromptDoubleOptions(string message) : base(message) { }

        /// <summary>Setting it makes Enter give it.</summary>
        public double DefaultValue { get => defaultValue; set { defaultValue = value; UseDefaultValue = true; } }

        public void SetDefaultValue(double value) => DefaultValue = value;
    }

    public class PromptAngleOptions : PromptDoubleOptions
    {
        public PromptAngleOptions(string message) : base(message) { }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
    }

    public class PromptStringOptions : PromptOptions
    {
        private string defaultValue;

        public PromptStringOptions(string message) : base(message) { }

        public bool AllowSpaces { get; set; }
        /// <summary>Setting it makes Enter give it.</summary>
        public string DefaultValue { get => defaultValue; set { defaultValue = value; UseDefaultValue = true; } }
        public bool UseDefaultValue { get; set; }
    }

    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }

        public bool AllowNone { get; set; }
        public bool AllowArbitraryInput { get; set; }
    }

    public class PromptSelectionOptions : PromptOptions
    {
        public PromptSelectionOptions() : base(string.Empty) { }

        public string MessageForAdding { get => Message; set => Message = value; }
        public bool AllowDuplicates { get; set; }
        public bool RejectObjectsOnLockedLayers { get; set; }
        public bool RejectObjectsFromNonCurrentSpace { get; set; }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult)
        {
            Status = status;
            StringResult = stringResult;
        }

        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, string stringResult, Point3d value) : base(status, stringResult) { Value = value; }
        public Point3d Value { get; }
    }

    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, string stringResult, double value) : base(status, stringResult) { Value = value; }
        public double Value { get; }
    }

    public class PromptIntegerResult : PromptResult
    {
        internal PromptIntegerResult(PromptStatus status, string stringResult, int value) : base(status, stringResult) { Value = value; }
        public int Value { get; }
    }

    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, string stringResult, ObjectId objectId, Point3d pickedPoint) : base(status, stringResult)
        {
            ObjectId = objectId;
            PickedPoint = pickedPoint;
        }

        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public class PromptSelectionResult : PromptResult
    {
        internal PromptSelectionResult(PromptStatus status, string stringResult, SelectionSet value) : base(status, stringResult) { Value = value; }
        public SelectionSet Value { get; }
    }
}
