// Stands in for PropertyTools.Wpf: a dialog that shows a property grid of its DataContext and an OK button.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PropertyTools.Wpf
{
    public class PropertyDialog : Window
    {
        public PropertyDialog()
        {
            PropertyGrid grid = new PropertyGrid();
            grid.SetBinding(PropertyGrid.SelectedObjectProperty, new Binding());

            Button ok = new Button { Content = "_OK", MinWidth = 60, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => DialogResult = true;

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(grid);

            Content = panel;
            Width = 400;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
