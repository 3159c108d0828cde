using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace frmsExtensions.acColorHandling.TrueColorUI
{
    /// <summary>
    /// TrueColor-Auswahl: die Farbe als Text "#AARRGGBB" oder "#RRGGBB" in txtAll, darüber die Vorschau.
    /// Eine gültige Eingabe setzt SelectedColor.
    /// </summary>
    public class TrueColorPicker : UserControl
    {
        public TextBox txtAll = new TextBox();
        private Rectangle _Preview = new Rectangle();
        private Color _SelectedColor;

        public Color SelectedColor
        {
            get { return _SelectedColor; }
            set
            {
                _SelectedColor = value;
                _Preview.Fill = new SolidColorBrush(value);
                txtAll.Text = value.ToString();
            }
        }

        public TrueColorPicker(Color _InitialColor)
        {
            _Preview.Height = 200;
            _Preview.Margin = new System.Windows.Thickness(6);
            txtAll.Margin = new System.Windows.Thickness(6);
            StackPanel _panel = new StackPanel();
            _panel.Children.Add(_Preview);
            _panel.Children.Add(txtAll);
            Content = _panel;
            SelectedColor = _InitialColor;
            txtAll.TextChanged += new TextChangedEventHandler(txtAll_TextChanged);
        }

        void txtAll_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _SelectedColor = (Color)ColorConverter.ConvertFromString(txtAll.Text);
                _Preview.Fill = new SolidColorBrush(_SelectedColor);
            }
            catch (FormatException)
            {
            }
        }
    }
}
