// Stand-in for AutoCAD itself: creates the application, a document and its drawing, the HKCU product key, NETLOADs the
// plug-in (calls its IExtensionApplication.Initialize), then runs the command line read from stdin:
//   <command name> [answer] runs the plug-in's [CommandMethod] (global name, any case, with or without leading "_" / ".")
//                           or a built-in command (QSAVE, SAVEAS <file>, OPEN <file>, CLOSE, AUDIT, REGEN, SETVAR, PASTECLIP, OPTIONS, QUIT;
//                           RIBBON lists the ribbon's tabs, panels and buttons, RIBBON <button text> presses that button);
//                           the lines after it answer its prompts (an empty line is Enter, ESC cancels)
//   (name args ...) ...     calls [LispFunction]s (or the functions Lisp.cs plays) in order and prints the last result
// Strings sent with Document.SendStringToExecute run after the current command. At the end of input Terminate runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using AcadStub;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AcDeleteInvisibleObjects.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AcImageInsertAsOLE.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DTInsertAttribute.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ElroLor.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SYDEFEN.Tests")]

namespace AcadHost
{
    internal static partial class Program
    {
        private static readonly Dictionary<string, MethodInfo> Commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, MethodInfo> LispFunctions = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Action<Document>> BuiltIns = new Dictionary<string, Action<Document>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<KeyValuePair<Type, Document>, object> Instances = new Dictionary<KeyValuePair<Type, Document>, object>();
        private static bool _quit;
        /// <summary>Whether the command line typed now has an argument after the command name.</summary>
        internal static bool ArgumentTyped;
        /// <summary>The image on the clipboard (Mono's clipboard carries text only).</summary>
        internal static System.Drawing.Image ClipboardImage;

        [STAThread]
        private static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            if (args.Length < 1 || !File.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: AcadHost.exe <plugin.dll> [drawing]");
                return 2;
            }
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            if (args.Length > 1)
            {
                try { CoreApp.DocumentManager.Open(args[1]); }
                catch (System.Exception ex) { Console.Error.WriteLine("Cannot open " + args[1] + ": " + ex.Message); return 1; }
            }
            else CoreApp.DocumentManager.Add("acad.dwt");

            IExtensionApplication app = NetLoad(Path.GetFullPath(args[0]));
            while (!_quit)
            {
                CoreApp.RaiseIdle();
                Console.Write("Command: ");
                string line = CommandLine.ReadLine();
                if (line == null) { Console.WriteLine(); break; }
                Console.WriteLine(line);
                line = line.Trim();
                if (line == "") continue;
                if (line.StartsWith("(")) { Console.WriteLine(Lisp.Print(Lisp.Eval(line))); CommandLine.CommandEnded(); continue; }
                int space = line.IndexOf(' ');
                ArgumentTyped = space > 0;
                if (space > 0) CommandLine.Push(new[] { line.Substring(space + 1).Trim() });
                RunCommand(space > 0 ? line.Substring(0, space) : line);
            }
            try { app?.Terminate(); }
            catch (System.Exception ex) { Console.WriteLine("Terminate: " + Describe(ex)); }
            return 0;
        }

        /// <summary>Loads the plug-in, registers its commands and LISP functions (besides the built-in ones) and runs Initialize.</summary>
        internal static IExtensionApplication NetLoad(string path)
        {
            BuiltInCommands();
            Console.WriteLine("Command: NETLOAD " + path);
            // Assemblies named by type name (e.g. the reader of binary resources) are found next to the plug-in.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string file = Path.Combine(Path.GetDirectoryName(path), new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            Assembly asm = Assembly.LoadFrom(path);
            Type[] types;
            try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
            Type[] commandClasses = asm.GetCustomAttributes(typeof(CommandClassAttribute), false).Cast<CommandClassAttribute>().Select(a => a.Type).ToArray();
            foreach (Type t in commandClasses.Length > 0 ? commandClasses : types)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (CommandMethodAttribute c in m.GetCustomAttributes(typeof(CommandMethodAttribute), false)) Commands[c.GlobalName.TrimStart('_', '.')] = m;
                    foreach (LispFunctionAttribute l in m.GetCustomAttributes(typeof(LispFunctionAttribute), false)) LispFunctions[l.GlobalName] = m;
                }
            Type appType = asm.GetCustomAttributes(typeof(ExtensionApplicationAttribute), false).Cast<ExtensionApplicationAttribute>().Select(a => a.Type).FirstOrDefault()
                           ?? types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract)
                                   .OrderBy(t => typeof(IExtensionApplication).IsAssignableFrom(t.BaseType)).FirstOrDefault();
            if (appType == null) return null;
            IExtensionApplication app = null;
            try
            {
                app = (IExtensionApplication)Activator.CreateInstance(appType, true);
                app.Initialize();
            }
            catch (System.Exception ex) { Console.WriteLine("Cannot load assembly. Error details: " + Describe(ex)); }
            CommandLine.CommandEnded();
            return app;
        }

        internal static void RunCommand(string input)
        {
            string name = input.TrimStart('_', '.');
            Document doc = CoreApp.DocumentManager.MdiActiveDocument;
            if (Commands.TryGetValue(name, out MethodInfo m))
            {
                string global = ((CommandMethodAttribute)m.GetCustomAttributes(typeof(CommandMethodAttribute), false).First(a => string.Equals(((CommandMethodAttribute)a).GlobalName.TrimStart('_', '.'), name, StringComparison.OrdinalIgnoreCase))).GlobalName;
                CommandLine.CurrentCommand = global;
                try
                {
                    object target = null;
                    if (!m.IsStatic)
                    {
                        var key = new KeyValuePair<Type, Document>(m.DeclaringType, doc);
                        if (!Instances.TryGetValue(key, out target)) Instances[key] = target = Activator.CreateInstance(m.DeclaringType, true);
                    }
                    m.Invoke(target, null);
                }
                catch (System.Exception ex) { Console.WriteLine(); Console.WriteLine("Exception in command " + global + ": " + Describe(ex)); }
                CommandLine.CommandEnded();
                return;
            }
            if (BuiltIns.TryGetValue(name, out Action<Document> builtIn))
            {
                CommandLine.CurrentCommand = name.ToUpperInvariant();
                try { builtIn(doc); }
                catch (System.Exception ex) { Console.WriteLine(name.ToUpperInvariant() + ": " + Describe(ex)); }
                CommandLine.CommandEnded();
                return;
            }
            Console.WriteLine("Unknown command \"" + name.ToUpperInvariant() + "\".  Press F1 for help.");
        }

        /// <summary>Calls a plug-in LISP function with its arguments as a ResultBuffer (null without arguments).</summary>
        internal static bool TryLispFunction(string name, List<TypedValue> args, out object result)
        {
            result = null;
            if (!LispFunctions.TryGetValue(name, out MethodInfo m)) return false;
            object target = m.IsStatic ? null : Activator.CreateInstance(m.DeclaringType, true);
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { args.Count == 0 ? null : new ResultBuffer(args.ToArray()) }); }
            catch (TargetInvocationException ex) { throw new LispError(Describe(ex)); }
            return true;
        }

        internal static string Describe(System.Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            string where = ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            return ex.GetType().FullName + ": " + ex.Message + (where == "" ? "" : " (" + where + ")");
        }

        private static string Ask(string prompt) => CommandLine.Answer(prompt)?.Trim();

        private static void BuiltInCommands()
        {
            BuiltIns["QSAVE"] = doc => { doc.Database.SaveAs(doc.Name, DwgVersion.Current); Console.WriteLine("Saved " + doc.Name); };
            BuiltIns["SAVE"] = BuiltIns["SAVEAS"] = doc =>
            {
                string file = Ask("File name <" + doc.Name + ">: ");
                if (file == null) return;
                doc.Database.SaveAs(file != "" ? file : doc.Name, DwgVersion.Current);
                Console.WriteLine("Saved " + doc.Name);
            };
            BuiltIns["OPEN"] = doc => { string file = Ask("File to open: "); if (!string.IsNullOrEmpty(file)) CoreApp.DocumentManager.Open(file); };
            BuiltIns["CLOSE"] = doc => doc.CloseAndDiscard();
            BuiltIns["QUIT"] = BuiltIns["EXIT"] = doc => _quit = true;
            BuiltIns["REGEN"] = doc => Console.WriteLine("Regenerating model.");
            BuiltIns["SETVAR"] = doc =>
            {
                string name = Ask("Enter variable name: ");
                if (string.IsNullOrEmpty(name)) return;
                string value = Ask("Enter new value for " + name.ToUpperInvariant() + " <" + CoreApp.GetSystemVariable(name) + ">: ");
                if (!string.IsNullOrEmpty(value)) CoreApp.SetSystemVariable(name, value);
            };
            BuiltIns["PASTECLIP"] = doc =>
            {
                // The clipboard's image as an OLE object: its lower-left corner at the point, its size in millimetres by its resolution.
                PromptPointResult at = doc.Editor.GetPoint("\nSpecify insertion point");
                if (at.Status != PromptStatus.OK || ClipboardImage == null) return;
                var png = new MemoryStream();
                ClipboardImage.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                // A resolution of 0 (Mono's for a JPEG without density units) is taken as 96 dpi, as Windows does.
                float dpiX = ClipboardImage.HorizontalResolution > 0 ? ClipboardImage.HorizontalResolution : 96, dpiY = ClipboardImage.VerticalResolution > 0 ? ClipboardImage.VerticalResolution : 96;
                var size = new Vector3d(ClipboardImage.Width * 25.4 / dpiX, ClipboardImage.Height * 25.4 / dpiY, 0);
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    ((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(new Ole2Frame(png.ToArray(), at.Value, at.Value + size));
                    tr.Commit();
                }
            };
            BuiltIns["RIBBON"] = doc =>
            {
                // A click on a button calls its command handler's Execute with the button.
                string text = ArgumentTyped ? Ask("Button to press: ") : null;
                foreach (Autodesk.Windows.RibbonTab tab in Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs)
                {
                    if (text == null) Console.WriteLine("Tab " + tab.Title);
                    foreach (Autodesk.Windows.RibbonPanel panel in tab.Panels)
                    {
                        if (text == null) Console.WriteLine("  Panel " + panel.Source.Title);
                        foreach (Autodesk.Windows.RibbonButton button in RibbonButtons(panel.Source.Items))
                        {
                            if (text == null) Console.WriteLine("    Button " + (button.Text ?? button.Name) + ": \"" + button.CommandParameter + "\"");
                            else if (string.Equals(button.Text ?? button.Name, text, StringComparison.OrdinalIgnoreCase))
                            {
                                if (button.CommandHandler.CanExecute(button)) button.CommandHandler.Execute(button);
                                return;
                            }
                        }
                    }
                }
                if (text != null) Console.WriteLine("No ribbon button \"" + text + "\".");
            };
            BuiltIns["AUDIT"] = doc =>
            {
                string fix = Ask("Fix any errors detected? [Yes/No] <N>: ") ?? "";
                Console.WriteLine(Audit(doc.Database, fix.TrimStart('_').StartsWith("Y", StringComparison.OrdinalIgnoreCase)));
            };
            BuiltIns["OPTIONS"] = doc => Options();
        }

        /// <summary>The Options dialog with the tabs the plug-ins add on DisplayingOptionDialog: OK runs each tab's OnOK, Cancel
        /// (or closing) its OnCancel, then the dialog closes; Apply runs each tab's OnApply and the dialog stays. The plug-ins keep
        /// their controls for the next opening, so the controls are taken out before the dialog is disposed.</summary>
        private static void Options()
        {
            Dictionary<string, TabbedDialogExtension> tabs = Autodesk.AutoCAD.ApplicationServices.Application.RaiseDisplayingOptionDialog();
            var form = new System.Windows.Forms.Form { Text = "Options", Width = 640, Height = 480, StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen };
            var pages = new System.Windows.Forms.TabControl { Dock = System.Windows.Forms.DockStyle.Fill };
            foreach (KeyValuePair<string, TabbedDialogExtension> tab in tabs)
            {
                var page = new System.Windows.Forms.TabPage(tab.Key);
                tab.Value.Control.Dock = System.Windows.Forms.DockStyle.Fill;
                page.Controls.Add(tab.Value.Control);
                pages.TabPages.Add(page);
            }
            var buttons = new System.Windows.Forms.FlowLayoutPanel { Dock = System.Windows.Forms.DockStyle.Bottom, Height = 36, FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft };
            var apply = new System.Windows.Forms.Button { Text = "Apply" };
            apply.Click += (s, e) => { foreach (TabbedDialogExtension tab in tabs.Values) tab.OnApply(); };
            var cancel = new System.Windows.Forms.Button { Text = "Cancel", DialogResult = System.Windows.Forms.DialogResult.Cancel };
            var ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = System.Windows.Forms.DialogResult.OK };
            buttons.Controls.AddRange(new System.Windows.Forms.Control[] { apply, cancel, ok });
            form.Controls.AddRange(new System.Windows.Forms.Control[] { pages, buttons });
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            bool accepted = form.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            foreach (TabbedDialogExtension tab in tabs.Values) (accepted ? tab.OnOK : tab.OnCancel)();
            foreach (System.Windows.Forms.TabPage page in pages.TabPages) page.Controls.Clear();
            form.Dispose();
        }

        private static IEnumerable<Autodesk.Windows.RibbonButton> RibbonButtons(IEnumerable<Autodesk.Windows.RibbonItem> items) =>
            items.SelectMany(i => i is Autodesk.Windows.RibbonRowPanel row ? RibbonButtons(row.Items) : i is Autodesk.Windows.RibbonButton b ? new[] { b } : new Autodesk.Windows.RibbonButton[0]);

        /// <summary>Checks that each entity's layer exists and each block reference names a block; fixes by falling back to layer 0 / erasing.</summary>
        private static string Audit(Database db, bool fix)
        {
            int found = 0;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId btrId in bt)
                    foreach (ObjectId id in (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead))
                    {
                        Entity e = (Entity)tr.GetObject(id, OpenMode.ForRead, false, true);
                        bool badLayer = !layers.Has(e.Layer), badBlock = e is BlockReference br && !(br.BlockTableRecord.IsValid && !br.BlockTableRecord.IsErased);
                        if (!badLayer && !badBlock) continue;
                        found++;
                        if (!fix) continue;
                        e.UpgradeOpen();
                        if (badBlock) e.Erase(); else e.Layer = "0";
                    }
                tr.Commit();
            }
            return "Total errors found " + found + " fixed " + (fix ? found : 0);
        }
    }
}
