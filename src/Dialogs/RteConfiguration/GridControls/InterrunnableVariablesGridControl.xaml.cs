/*
 * Code-behind for the inter-runnable variables grid; it loads the layout and posts each edit
 * straight to its row.
 */
using DevExpress.Xpf.Editors;
using torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper;
using System.Windows.Controls;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.GridControls
{
    /// <summary>
    /// Interaction logic for InterrunnableVariablesGridControl.xaml
    /// </summary>
    public partial class InterrunnableVariablesGridControl : UserControl
    {
        public InterrunnableVariablesGridControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PostEditor pushes the edited value into the bound wrapper immediately, instead of when
        /// the user leaves the cell.
        /// </summary>
        private void BaseEdit_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            TableView.PostEditor();
        }
    }
}
