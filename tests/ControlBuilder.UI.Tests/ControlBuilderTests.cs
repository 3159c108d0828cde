using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControlBuilder.UI;
using csExtensions;
using csExtensions.Security;
using Xunit;
using static Dialogs;

public class Part
{
    [AttOrder(0), ControlConfig("Name", CSamplesKey.NotEmptySimpleText, false, 1, 1)]
    public string Name { get; set; }
    [AttOrder(1), ControlConfig("Anzahl", CSamplesKey.PositiveNumberSimpleText, false, 1, 2)]
    public int Count { get; set; }
    public int[] Sizes = { 1, 2 };
    public Part Child;
}

public class ControlBuilderTests
{
    [Fact]
    public void DialogShowsFieldsValidatesAndWritesBack()
    {
        var part = new Part { Name = "Rohr", Count = 3 };
        string shown = null, error = null;
        var dlg = new SampleDialogForm("Teil", part);
        Answer(f =>
        {
            shown = Find<TextBox>(f, "Name").Text + "/" + Find<TextBox>(f, "Count").Text;
            Find<TextBox>(f, "Count").Text = "-2";
            var ep = (ErrorProvider)typeof(SampleDialogForm).GetField("_errorProviderObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
            error = ep.GetError(Find<TextBox>(f, "Count"));
            Find<TextBox>(f, "Count").Text = "7";
            Find<TextBox>(f, "Name").Text = "Bogen";
            Click(f, "OK");
        });
        dlg.ShowDialog();
        Assert.Equal("Rohr/3", shown);
        Assert.Equal("Bitte geben Sie eine Positive Zahl ein!", error);
        Assert.Equal("Bogen", part.Name);
        Assert.Equal(7, part.Count);
    }

    [Fact]
    public void OpenFileFormReturnsThePickedFileOrNullOnCancel()
    {
        string file = System.IO.Path.GetTempFileName();
        var form = new OpenFileForm("Datei wählen");
        Answer(f =>
        {
            Answer(fd =>
            {
                All(fd).OfType<ComboBox>().First(c => c.Text == "openFileDialog1").Text = file;
                Click(fd, "Open");
                Click(f, "OK");
            });
            Click(f, "Datei wählen");
        });
        form.ShowDialog();
        Assert.Equal(file, form.getValue());
        var cancelled = new OpenFileForm("Datei wählen");
        Answer(f => Click(f, "Abbrechen"));
        cancelled.ShowDialog();
        Assert.Null(cancelled.getValue());
    }

    [Fact]
    public void ListViewSortsNumbersAsNumbersAndTogglesOrder()
    {
        var lv = new ListView();
        lv.CreateControl(); // the list on screen
        lv.Items.AddRange(new[] { "10", "9", "100" }.Select(s => new ListViewItem(s)).ToArray());
        var sorter = new ListViewColumnSorter(true);
        lv.ListViewItemSorter = sorter;
        sorter.sortListView(lv, 0);
        Assert.Equal(new[] { "9", "10", "100" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text));
        sorter.sortListView(lv, 0);
        Assert.Equal(new[] { "100", "10", "9" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text));
    }

    [Fact]
    public void CopyDeepGivesIndependentCopies()
    {
        var p = new Part { Name = "a", Child = new Part { Name = "b" } };
        var c = ObjectCloner.copyDeep(p);
        c.Sizes[0] = 9; c.Child.Name = "x";
        Assert.Equal(new[] { 1, 2 }, p.Sizes);
        Assert.Equal("b", p.Child.Name);
        Assert.Equal("a", c.Name);
    }

    [Fact]
    public void StringAndSecurityHelpers()
    {
        Assert.True("-12,5".dtIsDouble(','));
        Assert.False("1,2,3".dtIsDouble(','));
        Assert.Equal("a Rohr b", "a Pipe b".dtReplaceWholeWords("Pipe", "Rohr"));
        Assert.True("24.12.2013".dtToDate('.', out DateTime d) && d == new DateTime(2013, 12, 24));
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", md5.ToMD5("abc", true));
        Assert.Equal("geheim", "geheim".dtSHA1Encrypt().dtSHA1Decrypt());
        Assert.Equal("geheim", RijndaelCrypt.Decrypt(RijndaelCrypt.Encrypt("geheim", "pw"), "pw"));
        Assert.True("Ab12!x".ValidatePassword());
        Assert.False("abcdef".ValidatePassword());
    }

    [Fact]
    public void ClassTypeKnowsABasisClass()
    {
        Assert.True(new ClassType("BasisClass").isBasisClass());
        Assert.False(new ClassType("Class").isBasisClass());
    }
}
