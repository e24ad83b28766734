// Stand-in for the host tool's GUI foundation (not part of the plug-in): filtered selection tree and the custom selection dialog.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.ViewModels;
using torneTec.SystemDesk.GuiFoundation.ViewModels.Dialogs;

namespace torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl
{
    public enum SelectionMode { Single, Multi }
}

namespace torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.ViewModels
{
    public interface ITreeElementViewModel : INotifyPropertyChanged
    {
        string DisplayName { get; }
        bool IsSelected { get; set; }
        IEnumerable<ITreeElementViewModel> Children { get; }
    }

    public class ReferrableTreeElementViewModel : ITreeElementViewModel
    {
        private readonly FilteredTreeViewModel tree;
        private bool isSelected;

        public ReferrableTreeElementViewModel(FilteredTreeViewModel tree, IReferrable element) { this.tree = tree; Element = element; }

        public event PropertyChangedEventHandler PropertyChanged;

        public IReferrable Element { get; }
        public string DisplayName => Element.AUTOSARPathName?.Substring(Element.AUTOSARPathName.LastIndexOf('/') + 1);
        public List<ReferrableTreeElementViewModel> ChildElements { get; } = new();
        public IEnumerable<ITreeElementViewModel> Children => ChildElements;

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                if (tree.SelectionMode == SelectionMode.Single)
                {
                    if (value) foreach (var other in tree.AllElements.Where(e => e != this)) other.IsSelected = false;
                }
                else if (tree.AllowCascadingNodeSelection)
                {
                    foreach (var child in ChildElements) child.IsSelected = value;
                }
            }
        }
    }

    public class FilteredTreeViewModel
    {
        private readonly List<ReferrableTreeElementViewModel> all = new();

        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
        public bool AllowCascadingNodeSelection { get; set; } = true;
        public List<ITreeElementViewModel> Elements { get; } = new();
        internal IEnumerable<ReferrableTreeElementViewModel> AllElements => all;
        public IEnumerable<IReferrable> SelectedElements => all.Where(e => e.IsSelected).Select(e => e.Element);

        // Elements nest under the element whose AUTOSAR path is their parent path; the others are roots.
        public void CreateTreeByOwner(List<IBaseElement> elements)
        {
            all.Clear();
            Elements.Clear();
            all.AddRange(elements.OfType<IReferrable>().Select(e => new ReferrableTreeElementViewModel(this, e)));
            var byPath = all.Where(e => e.Element.AUTOSARPathName != null).GroupBy(e => e.Element.AUTOSARPathName).ToDictionary(g => g.Key, g => g.First());
            foreach (var node in all)
            {
                string path = node.Element.AUTOSARPathName;
                int cut = path?.LastIndexOf('/') ?? -1;
                if (cut > 0 && byPath.TryGetValue(path.Substring(0, cut), out var parent)) parent.ChildElements.Add(node);
                else Elements.Add(node);
            }
        }
    }
}

namespace torneTec.SystemDesk.DomainDialogs.EntityFoundation.Dialogs.SelectionDialog
{
    public abstract class CustomSelectionViewModel : BaseViewModel
    {
        public FilteredTreeViewModel FilteredTreeViewModel { get; } = new();
        public bool ShowPropertyView { get; set; } = true;
        public override string DialogTitle => "Select Elements";

        protected internal abstract void CreateTree(IBaseElement owner);

        public override FrameworkElement CreateView()
        {
            var check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(ITreeElementViewModel.IsSelected)));
            check.SetBinding(ContentControl.ContentProperty, new Binding(nameof(ITreeElementViewModel.DisplayName)) { Mode = BindingMode.OneWay });
            var template = new HierarchicalDataTemplate { ItemsSource = new Binding(nameof(ITreeElementViewModel.Children)), VisualTree = check };
            return new TreeView { ItemsSource = FilteredTreeViewModel.Elements, ItemTemplate = template };
        }
    }
}
