/*
 * Code-behind for a dialog view derived from BaseView; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows;
using torneTec.SystemDesk.GuiFoundation.Controls.Dialogs;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration
{
    public partial class RteConfigurationView : BaseView
    {
        public RteConfigurationView()
        {
            InitializeComponent();
        }
    }
}
