using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

// Answers the next window the code opens, as a user would, once it is on screen.
static class Dialogs
{
    public static void Answer(Action<Form> user)
    {
        var before = Application.OpenForms.Cast<Form>().ToList();
        var t = new Timer { Interval = 300 };
        t.Tick += (s, e) =>
        {
            Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !before.Contains(x));
            if (f == null) return;
            t.Stop();
            user(f);
        };
        t.Start();
    }
    public static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
    public static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();
    public static void Click(Form f, string text) => All(f).OfType<Button>().First(b => b.Text == text).PerformClick();
}
