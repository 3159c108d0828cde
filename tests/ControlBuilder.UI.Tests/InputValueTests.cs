using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using ControlBuilder.UI;
using Xunit;

public class Pipe
{
    [AttOrder(0), ControlConfig("Name", CSamplesKey.SimpleText, false, 1, 1)]
    public string Name { get; set; }
    [AttOrder(1), ControlConfig("Durchmesser", CSamplesKey.SimpleText, false, 1, 2)]
    public decimal Diameter { get; set; }
}

public class Bend
{
    [AttOrder(0), ControlConfig("Name", CSamplesKey.SimpleText, false, 1, 1)]
    public string Name { get; set; }
    [AttOrder(1), Dependency("Name"), ControlConfig("Winkel", CSamplesKey.SimpleText, false, 1, 2)]
    public int Angle { get; set; }
}

public class Survey
{
    [AttOrder(0), ControlConfig("Datum", CSamplesKey.SimpleText, false, 1, 1)]
    public DateTime Date { get; set; }
    [AttOrder(1), ControlConfig("Rohre", CSamplesKey.SimpleListView, false, 1, 2)]
    public List<Pipe> Pipes { get; set; }
}

public class InputValueTests
{
    [Fact]
    public void EachPropertyGetsOneInput()
    {
        Assert.Equal(new[] { "Name", "Angle" }, ClBuilder.getOrderedPrperties(typeof(Bend)).ConvertAll(p => p.Name));
    }

    [Fact]
    public void DecimalInputKeepsItsFraction()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        try
        {
            var pipe = new Pipe { Name = "Rohr" };
            var inputs = new Panel();
            inputs.Controls.Add(new TextBox { Name = "Diameter", Text = "12,5" });
            ClBuilder.updateSimpleDataFromInputs(inputs, typeof(Pipe).GetProperty("Diameter"), pipe);
            Assert.Equal(12.5m, pipe.Diameter);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void DateInputIsStoredAsDate()
    {
        var survey = new Survey();
        var inputs = new Panel();
        inputs.Controls.Add(new TextBox { Name = "Date", Text = new DateTime(2024, 3, 5).ToString() });
        ClBuilder.updateSimpleDataFromInputs(inputs, typeof(Survey).GetProperty("Date"), survey);
        Assert.Equal(new DateTime(2024, 3, 5), survey.Date);
    }

    [Fact]
    public void CheckedListItemsAreStoredInTheTypedList()
    {
        var pipe = new Pipe { Name = "Rohr" };
        var survey = new Survey();
        var inputs = new Panel();
        var list = new ListView { Name = "Pipes", CheckBoxes = true };
        list.Items.Add(new ListViewItem("Rohr") { Tag = pipe, Checked = true });
        list.Items.Add(new ListViewItem("Bogen") { Tag = new Pipe { Name = "Bogen" } });
        inputs.Controls.Add(list);
        ClBuilder.updateSimpleDataFromInputs(inputs, typeof(Survey).GetProperty("Pipes"), survey);
        Assert.Equal(new[] { pipe }, survey.Pipes);
    }
}
