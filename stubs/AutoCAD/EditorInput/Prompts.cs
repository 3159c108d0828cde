// Stand-in for the AutoCAD .NET API: the prompt options and results of Autodesk.AutoCAD.EditorInput.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { Other = 0, OK = 5100, Keyword = -5005, Modeless = 5027, None = 5000, Error = -5001, Cancel = -5002 }

    [Flags]
    public enum UserInputControls
    {
        Accept = 0, NullResponseAccepted = 1, NoZeroResponseAccepted = 2, NoNegativeResponseAccepted = 4, DoNotEchoCancelForCtrlC = 8,
        DoNotUpdateLastPoint = 16, NoDwgLimitsChecking = 32, AcceptMouseUpAsPoint = 64, GovernedByOrthoMode = 128, Accept3dCoordinates = 256,
        AcceptOtherInputString = 512, NoZDirectionOrtho = 1024, UseBasePointElevation = 2048
    }

    public partial class Keyword
    {
        internal Keyword(string global, string local, string display) { GlobalName = global; LocalName = local; DisplayName = display; }
        public string GlobalName { get; }
        public string LocalName { get; }
        public string DisplayName { get; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
    }

    public partial class KeywordCollection : IEnumerable
    {
        private readonly List<Keyword> _items = new List<Keyword>();
        public void Add(string globalName) => Add(globalName, globalName, globalName, true, true);
        public void Add(string globalName, string localName) => Add(globalName, localName, localName, true, true);
        public void Add(string globalName, string localName, string displayName) => Add(globalName, localName, displayName, true, true);
        public void Add(string globalName, string localName, string displayName, bool visible, bool enabled) =>
            _items.Add(new Keyword(globalName, localName, displayName) { Visible = visible, Enabled = enabled });
        public void Clear() => _items.Clear();
        public int Count => _items.Count;
        public Keyword this[int index] => _items[index];
        public string Default { get; set; } = "";
        public string GetDisplayString(bool showNoDefault) =>
            "[" + string.Join("/", _items.Where(k => k.Visible).Select(k => k.DisplayName)) + "]" + (showNoDefault || Default == "" ? "" : " <" + Default + ">");
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
        /// <summary>The keyword an input names: its global name (with a leading '_'), local or display name, or a unique start of one.</summary>
        internal Keyword Match(string input)
        {
            input = input.Trim();
            if (input == "") return null;
            var enabled = _items.Where(k => k.Enabled).ToList();
            Keyword k1 = enabled.FirstOrDefault(k => input.StartsWith("_") && string.Equals(k.GlobalName, input.Substring(1), StringComparison.OrdinalIgnoreCase))
                      ?? enabled.FirstOrDefault(k => new[] { k.LocalName, k.GlobalName, k.DisplayName }.Any(n => string.Equals(n, input, StringComparison.OrdinalIgnoreCase)));
            if (k1 != null) return k1;
            var starts = enabled.Where(k => k.LocalName.StartsWith(input.TrimStart('_'), StringComparison.OrdinalIgnoreCase)).ToList();
            return starts.Count == 1 ? starts[0] : null;
        }
    }

    public abstract partial class PromptOptions
    {
        protected PromptOptions(string message) { Message = message; }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; }
        public bool IsReadOnly => false;
        /// <summary>The prompt as the command line shows it.</summary>
        internal virtual string Text(string defaultText)
        {
            string m = Message ?? "";
            if (AppendKeywordsToMessage && Keywords.Count > 0) m += " " + Keywords.GetDisplayString(true);
            if (!string.IsNullOrEmpty(defaultText)) m += " <" + defaultText + ">";
            return m + ": ";
        }
    }

    public partial class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message) { }
        public bool AllowSpaces { get; set; }
        public string DefaultValue { get; set; } = "";
        public bool UseDefaultValue { get; set; }
    }

    public partial class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        internal override string Text(string d) => base.Text(Keywords.Default);
    }

    public abstract partial class PromptNumericalOptions : PromptOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public bool AllowZero { get; set; } = true;
        public bool AllowNegative { get; set; } = true;
        public bool UseDefaultValue { get; set; }
        public UserInputControls UserInputControls
        {
            get => (AllowNone ? UserInputControls.NullResponseAccepted : 0) | (AllowZero ? 0 : UserInputControls.NoZeroResponseAccepted) | (AllowNegative ? 0 : UserInputControls.NoNegativeResponseAccepted);
            set { AllowNone = value.HasFlag(UserInputControls.NullResponseAccepted); AllowZero = !value.HasFlag(UserInputControls.NoZeroResponseAccepted); AllowNegative = !value.HasFlag(UserInputControls.NoNegativeResponseAccepted); }
        }
    }

    public partial class PromptIntegerOptions : PromptNumericalOptions
    {
        public PromptIntegerOptions(string message) : base(message) { }
        private int _default;
        public int DefaultValue { get => _default; set { _default = value; UseDefaultValue = true; } }
        public int LowerLimit { get; set; } = int.MinValue;
        public int UpperLimit { get; set; } = int.MaxValue;
    }

    public partial class PromptDoubleOptions : PromptNumericalOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        private double _default;
        public double DefaultValue { get => _default; set { _default = value; UseDefaultValue = true; } }
    }

    public partial class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public bool UseDashedLine { get; set; }
    }

    public partial class PromptEntityOptions : PromptOptions
    {
        private readonly List<KeyValuePair<Type, bool>> _allowed = new List<KeyValuePair<Type, bool>>();
        public PromptEntityOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public bool AllowObjectOnLockedLayer { get; set; }
        internal string RejectMessage { get; private set; } = "";
        public void SetRejectMessage(string message) => RejectMessage = message;
        public void AddAllowedClass(Type type, bool exactMatch) => _allowed.Add(new KeyValuePair<Type, bool>(type, exactMatch));
        /// <summary>Whether an entity of this type may be picked (with no allowed classes, any).</summary>
        internal bool Allows(Type t) => _allowed.Count == 0 || _allowed.Any(a => a.Value ? t == a.Key : a.Key.IsAssignableFrom(t));
    }

    public partial class PromptNestedEntityOptions : PromptOptions
    {
        public PromptNestedEntityOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
    }

    public partial class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult) { Status = status; StringResult = stringResult ?? ""; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
        public override string ToString() => "(" + Status + "," + StringResult + ")";
    }

    public partial class PromptIntegerResult : PromptResult
    {
        internal PromptIntegerResult(PromptStatus status, int value, string keyword) : base(status, keyword) { Value = value; }
        public int Value { get; }
    }

    public partial class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, double value, string keyword) : base(status, keyword) { Value = value; }
        public double Value { get; }
    }

    public partial class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value, string keyword) : base(status, keyword) { Value = value; }
        public Point3d Value { get; }
    }

    public partial class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, ObjectId id, Point3d picked, string keyword) : base(status, keyword) { ObjectId = id; PickedPoint = picked; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public partial class PromptNestedEntityResult : PromptEntityResult
    {
        private readonly ObjectId[] _containers;
        internal PromptNestedEntityResult(PromptStatus status, ObjectId id, Point3d picked, string keyword, ObjectId[] containers, Matrix3d transform)
            : base(status, id, picked, keyword) { _containers = containers; Transform = transform; }
        public Matrix3d Transform { get; }
        public ObjectId[] GetContainers() => (ObjectId[])_containers.Clone();
    }
}
