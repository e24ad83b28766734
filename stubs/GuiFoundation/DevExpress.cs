// Stand-in for the grid control library (not part of the plug-in): grid, table view, cell editors and property grid on WPF's own controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Editors;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/propertygrid", "DevExpress.Xpf.PropertyGrid")]

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs() : base(BaseEdit.EditValueChangedEvent) { }
        protected override void InvokeEventHandler(Delegate handler, object target) => ((EditValueChangedEventHandler)handler)(target, this);
    }

    public abstract class BaseEdit : ContentControl
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));
        public static readonly RoutedEvent EditValueChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(EditValueChanged), RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(BaseEdit));

        // The editor whose value the user is changing right now (what TableView.PostEditor posts).
        internal static BaseEdit UserEditing { get; private set; }

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public event EditValueChangedEventHandler EditValueChanged { add => AddHandler(EditValueChangedEvent, value); remove => RemoveHandler(EditValueChangedEvent, value); }
        internal virtual IEnumerable<DependencyProperty> ValueProperties => new[] { EditValueProperty };

        protected virtual void OnEditValueChanged(object oldValue, object newValue) => RaiseEvent(new EditValueChangedEventArgs());

        protected void SetEditValueByUser(object value)
        {
            UserEditing = this;
            try { EditValue = value; }
            finally { UserEditing = null; }
        }

        internal void PostValue()
        {
            foreach (var property in ValueProperties) BindingOperations.GetBindingExpressionBase(this, property)?.UpdateSource();
        }
    }

    public class ComboBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ComboBoxEdit),
            new PropertyMetadata(null, (d, e) => ((ComboBoxEdit)d).OnItemsSourceChanged((IEnumerable)e.NewValue)));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(ComboBoxEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ComboBoxEdit)d).OnTextChanged((string)e.NewValue)));

        private readonly ComboBox box = new();
        private bool syncing;

        public ComboBoxEdit()
        {
            Content = box;
            box.SelectionChanged += (s, e) => { if (!syncing) SetEditValueByUser(box.SelectedItem); };
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsTextEditable { get => box.IsEditable; set => box.IsEditable = value; }
        internal override IEnumerable<DependencyProperty> ValueProperties => new[] { EditValueProperty, TextProperty };

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            Sync(() => { box.SelectedItem = newValue; Text = newValue?.ToString(); });
            base.OnEditValueChanged(oldValue, newValue);
        }

        private void OnItemsSourceChanged(IEnumerable items) => Sync(() => { box.ItemsSource = items; box.SelectedItem = EditValue; });

        // A text set from outside selects the item shown with that text (enum values bound as text, for example).
        private void OnTextChanged(string text)
        {
            if (!syncing) EditValue = box.Items.Cast<object>().FirstOrDefault(item => item?.ToString() == text) ?? text;
        }

        private void Sync(Action action)
        {
            bool was = syncing;
            syncing = true;
            try { action(); }
            finally { syncing = was; }
        }
    }

    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox box = new() { VerticalAlignment = VerticalAlignment.Center };

        public CheckEdit()
        {
            Content = box;
            box.Click += (s, e) => SetEditValueByUser(box.IsChecked == true);
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            box.IsChecked = newValue as bool? ?? false;
            base.OnEditValueChanged(oldValue, newValue);
        }
    }
}

namespace DevExpress.Xpf.Grid
{
    public class RowData
    {
        public RowData(object row) => Row = row;
        public object Row { get; }
    }

    // The data context of a cell template: the row is reached as RowData.Row.
    public class EditGridCellData
    {
        public EditGridCellData(object row) => RowData = new RowData(row);
        public RowData RowData { get; }
    }

    public class GridControl : DataGrid
    {
        private TableView view;

        public GridControl()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            // The DataGrid is read-only, so it never enters its own edit mode, and cells edit only
            // through the elements GridColumn generates; DevExpress grids allow editing by
            // default.
            IsReadOnly = true;
        }

        public TableView View
        {
            get => view;
            set { view = value; if (value != null) value.Grid = this; }
        }
    }

    public class GridColumn : DataGridTemplateColumn
    {
        public string FieldName { get; set; }
        public bool ReadOnly { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null) return new ContentPresenter { Content = new EditGridCellData(dataItem), ContentTemplate = CellTemplate };
            FrameworkElement element = ReadOnly ? new TextBlock() : new TextBox();
            element.SetBinding(ReadOnly ? TextBlock.TextProperty : TextBox.TextProperty, new Binding(FieldName) { Mode = ReadOnly ? BindingMode.OneWay : BindingMode.TwoWay });
            return element;
        }
    }

    public class TableView : FrameworkElement
    {
        internal GridControl Grid { get; set; }

        // Writes the value the user is entering in an editor of this grid to its row.
        public void PostEditor()
        {
            var editor = BaseEdit.UserEditing;
            // UserEditing is set only during a SetEditValueByUser call, so this posts only from a
            // handler running inside a user edit; the DevExpress TableView.PostEditor posts the
            // active editor whenever it is called.
            if (editor != null && Grid != null && Grid.IsAncestorOf(editor)) editor.PostValue();
        }
    }
}

namespace DevExpress.Xpf.PropertyGrid
{
    // Lists the public properties of the selected object: check box, enum choice, list text or text box, two-way where settable.
    public class PropertyGridControl : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(nameof(SelectedObject), typeof(object), typeof(PropertyGridControl),
            new PropertyMetadata(null, (d, e) => ((PropertyGridControl)d).Build(e.NewValue)));

        public object SelectedObject { get => GetValue(SelectedObjectProperty); set => SetValue(SelectedObjectProperty, value); }

        private void Build(object target)
        {
            var grid = new System.Windows.Controls.Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            var properties = target?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0) ?? Enumerable.Empty<PropertyInfo>();
            foreach (var property in properties)
            {
                bool writable = property.SetMethod?.IsPublic == true;
                var binding = new Binding(property.Name) { Source = target, Mode = writable ? BindingMode.TwoWay : BindingMode.OneWay };
                FrameworkElement editor;
                if (property.PropertyType == typeof(bool))
                {
                    editor = new CheckBox { IsEnabled = writable };
                    editor.SetBinding(ToggleButton.IsCheckedProperty, binding);
                }
                else if (property.PropertyType.IsEnum)
                {
                    editor = new ComboBox { ItemsSource = Enum.GetValues(property.PropertyType), IsEnabled = writable };
                    editor.SetBinding(Selector.SelectedItemProperty, binding);
                }
                else if (property.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(property.PropertyType))
                {
                    editor = new TextBlock { Text = string.Join(", ", ((IEnumerable)property.GetValue(target) ?? new object[0]).Cast<object>()) };
                }
                else
                {
                    editor = new TextBox { IsReadOnly = !writable };
                    editor.SetBinding(TextBox.TextProperty, binding);
                }

                var label = new TextBlock { Text = property.Name, Margin = new Thickness(2, 2, 8, 2) };
                editor.Margin = new Thickness(2);
                System.Windows.Controls.Grid.SetRow(label, grid.RowDefinitions.Count);
                System.Windows.Controls.Grid.SetRow(editor, grid.RowDefinitions.Count);
                System.Windows.Controls.Grid.SetColumn(editor, 1);
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.Children.Add(label);
                grid.Children.Add(editor);
            }

            Content = new ScrollViewer { Content = grid, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }
    }
}
