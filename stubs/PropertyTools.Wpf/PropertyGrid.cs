// Stands in for PropertyTools.Wpf: the property grid. It shows each public readable property of the selected object
// in a text box bound to it, grouped under its category.
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace PropertyTools.Wpf
{
    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGrid),
                new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).UpdateControls()));

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        /// <summary>
        /// Builds a labelled text box for each property of SelectedObject, under a header for each new category.
        /// A text box is read-only where the property has no setter, and hands its text on when it loses the focus or on Enter.
        /// </summary>
        private void UpdateControls()
        {
            StackPanel panel = new StackPanel();
            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            if (SelectedObject == null)
                return;

            var categories = SelectedObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .GroupBy(p => (p.GetCustomAttribute<CategoryAttribute>() ?? CategoryAttribute.Default).Category);

            foreach (var category in categories)
            {
                panel.Children.Add(new TextBlock { Text = category.Key, FontWeight = FontWeights.Bold, Margin = new Thickness(4, 8, 4, 2) });
                foreach (PropertyInfo property in category)
                {
                    DisplayNameAttribute displayName = property.GetCustomAttribute<DisplayNameAttribute>();
                    bool readOnly = property.GetSetMethod() == null;
                    TextBox box = new TextBox { IsReadOnly = readOnly, Margin = new Thickness(4, 0, 4, 2) };
                    box.SetBinding(TextBox.TextProperty, new Binding(property.Name)
                    {
                        Source = SelectedObject,
                        Mode = readOnly ? BindingMode.OneWay : BindingMode.TwoWay
                    });
                    box.KeyDown += (s, e) =>
                    {
                        if (e.Key == Key.Enter)
                            box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    };

                    DockPanel row = new DockPanel();
                    Label label = new Label { Content = displayName != null ? displayName.DisplayName : property.Name, Width = 140 };
                    DockPanel.SetDock(label, Dock.Left);
                    row.Children.Add(label);
                    row.Children.Add(box);
                    panel.Children.Add(row);
                }
            }
        }
    }
}
