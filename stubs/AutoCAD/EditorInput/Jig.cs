// Stand-in for the AutoCAD .NET API: jigs (EntityJig, DrawJig) — Editor.Drag samples once per typed answer, then updates the entity.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum SamplerStatus { OK = 0, NoChange = 1, Cancel = 2 }

    public abstract partial class Jig
    {
        protected abstract SamplerStatus Sampler(JigPrompts prompts);
        internal SamplerStatus Sample(JigPrompts p) => Sampler(p);
        internal abstract bool DoUpdate();
    }

    public abstract partial class EntityJig : Jig
    {
        protected EntityJig(Entity entity) { Entity = entity; }
        public Entity Entity { get; }
        protected abstract bool Update();
        internal override bool DoUpdate() => Update();
    }

    public abstract partial class DrawJig : Jig
    {
        internal override bool DoUpdate() => WorldDraw(new GraphicsInterface.WorldDraw());
    }

    public abstract partial class JigPromptOptions
    {
        protected JigPromptOptions() { }
        public string Message { get; set; } = "";
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public UserInputControls UserInputControls { get; set; }
        public bool AppendKeywordsToMessage { get; set; }
        internal string Text() => Message.TrimStart('\n') + (Keywords.Count > 0 ? " " + Keywords.GetDisplayString(false) : "") + (Message.TrimEnd().EndsWith(":") ? " " : ": ");
    }

    public abstract partial class JigPromptGeometryOptions : JigPromptOptions
    {
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
    }

    public partial class JigPromptPointOptions : JigPromptGeometryOptions
    {
        public JigPromptPointOptions() { }
        public JigPromptPointOptions(string message) { Message = message; }
    }

    public partial class JigPromptAngleOptions : JigPromptGeometryOptions
    {
        public JigPromptAngleOptions() { }
        public JigPromptAngleOptions(string message) { Message = message; }
        public double DefaultValue { get; set; }
    }

    public partial class JigPromptDistanceOptions : JigPromptGeometryOptions
    {
        public JigPromptDistanceOptions() { }
        public JigPromptDistanceOptions(string message) { Message = message; }
        public double DefaultValue { get; set; }
    }

    /// <summary>Reads the jig's answers: points as x,y[,z], angles in degrees (or a point, measured from the base point), distances as numbers or points.</summary>
    public abstract partial class JigPrompts
    {
        internal PromptStatus LastStatus = PromptStatus.OK;
        internal string LastKeyword = "";
        private string Read(JigPromptOptions o, out Keyword k)
        {
            string s = AcadStub.CommandLine.Answer(o.Text());
            k = null;
            if (s == null || s.Trim().Equals("ESC", StringComparison.OrdinalIgnoreCase)) { LastStatus = PromptStatus.Cancel; return null; }
            s = s.Trim();
            k = o.Keywords.Match(s);
            LastStatus = k != null ? PromptStatus.Keyword : s == "" ? PromptStatus.None : PromptStatus.OK;
            LastKeyword = k?.GlobalName ?? "";
            return s;
        }
        public PromptPointResult AcquirePoint(string message) => AcquirePoint(new JigPromptPointOptions(message));
        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            while (true)
            {
                string s = Read(options, out Keyword k);
                if (LastStatus != PromptStatus.OK) return new PromptPointResult(LastStatus, options.BasePoint, LastKeyword);
                if (Editor.TryPoint(s, out Point3d p)) return new PromptPointResult(PromptStatus.OK, p, "");
                Console.WriteLine("Invalid point.");
            }
        }
        public PromptDoubleResult AcquireAngle(JigPromptAngleOptions options) => Number(options, options.DefaultValue, true);
        public PromptDoubleResult AcquireDistance(JigPromptDistanceOptions options) => Number(options, options.DefaultValue, false);
        private PromptDoubleResult Number(JigPromptGeometryOptions o, double defaultValue, bool angle)
        {
            while (true)
            {
                string s = Read(o, out Keyword k);
                if (LastStatus == PromptStatus.None) { LastStatus = PromptStatus.OK; return new PromptDoubleResult(PromptStatus.OK, defaultValue, ""); }
                if (LastStatus != PromptStatus.OK) return new PromptDoubleResult(LastStatus, defaultValue, LastKeyword);
                if (Editor.TryPoint(s, out Point3d p))
                {
                    Vector3d v = p - o.BasePoint;
                    return new PromptDoubleResult(PromptStatus.OK, angle ? new Vector2d(v.X, v.Y).Angle : v.Length, "");
                }
                if (double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d))
                    return new PromptDoubleResult(PromptStatus.OK, angle ? d * Math.PI / 180 : d, "");
                Console.WriteLine("Requires numeric value.");
            }
        }
    }

    internal sealed partial class TypedJigPrompts : JigPrompts { }

    public sealed partial class Editor
    {
        /// <summary>One sample of the jig from the next answer; the entity is updated unless cancelled.</summary>
        public PromptResult Drag(Jig jig)
        {
            var prompts = new TypedJigPrompts();
            SamplerStatus s = jig.Sample(prompts);
            if (s != SamplerStatus.Cancel && prompts.LastStatus == PromptStatus.OK) jig.DoUpdate();
            return new PromptResult(s == SamplerStatus.Cancel ? PromptStatus.Cancel : prompts.LastStatus, prompts.LastKeyword);
        }
    }
}
