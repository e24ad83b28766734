/*
 * Code-behind for the calibration grid view; it only loads the control's XAML layout and has no
 * handlers of its own.
 */
using System.Windows.Controls;
using torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.GridControls
{
    /// <summary>
    /// Interaction logic for CalibrationGridControl.xaml
    /// </summary>
    public partial class CalibrationGridControl : UserControl
    {
        public CalibrationGridControl()
        {
            InitializeComponent();
        }
    }
}
