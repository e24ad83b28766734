/*
 * Code-behind for the generation mode grid, which loads its layout and commits edits as they
 * happen.
 */
using DevExpress.Xpf.Editors;
using torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper;
using System.Windows.Controls;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.GridControls
{
    /// <summary>
    /// Grid Control for the GenerationMode Page.
    /// </summary>
    public partial class GenerationModeGridControl : UserControl
    {
        public GenerationModeGridControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each value change is posted at once, so the generation mode setter runs without the user
        /// having to leave the cell.
        /// </summary>
        private void BaseEdit_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.TableView.PostEditor();
        }
    }
}
