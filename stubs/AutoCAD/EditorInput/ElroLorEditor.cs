// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): Editor.GetCurrentView and the
// default point of a jig prompt.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed partial class Editor
    {
        /// <summary>The view of the drawing: its height is the drawing's view size.</summary>
        public ViewTableRecord GetCurrentView() => new ViewTableRecord() { Height = Document.Database.GetHeader("ViewSize", 100.0) };
    }

    public partial class PromptKeywordOptions
    {
        /// <summary>"Text [Ja/Nein]" with the global names "Yes No": the bracket gives the local names.</summary>
        public PromptKeywordOptions(string messageAndKeywords, string globalKeywords)
            : this(messageAndKeywords.Split('[')[0].TrimEnd())
        {
            string[] globals = globalKeywords.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] locals = messageAndKeywords.Contains("[") ? messageAndKeywords.Split('[', ']')[1].Split('/') : globals;
            for (int i = 0; i < globals.Length; i++) Keywords.Add(globals[i], i < locals.Length ? locals[i] : globals[i]);
        }
    }

    public partial class JigPromptPointOptions
    {
        public Point3d DefaultValue { get; set; }
    }
}
