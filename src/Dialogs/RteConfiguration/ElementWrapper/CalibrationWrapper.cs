/*
 * Adapts a calibration element for one grid row. The calibration-support flag is read and written
 * directly on the wrapped element, while the software component path is held only in the wrapper
 * and shown by its short name.
 */
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper
{
    /// <summary>
    /// Viewmodel Wrapper for <see cref="IRteComponentTypeCalibration"/>.
    /// </summary>
    public class CalibrationWrapper : ElementWrapperBase<IRteComponentTypeCalibration>
    {
        private string softwareComponentPath;

        public string SoftwareComponent => RteConfigurationViewModel.GetShortNameFromArPath(this.SoftwareComponentPath);

        public string SoftwareComponentPath
        {
            get => this.softwareComponentPath;
            set
            {
                // Notices go out for both the path and the short name derived from it, so a column
                // bound to either one refreshes.
                this.softwareComponentPath = value;
                this.OnPropertyChanged(nameof(SoftwareComponent));
                this.OnPropertyChanged(nameof(SoftwareComponentPath));
            }
        }

        public bool CalibrationSupport
        {
            // No local copy is kept, so Element must be set before this is read or written.
            get => this.Element.RteCalibrationSupportEnabled;
            set
            {
                this.Element.RteCalibrationSupportEnabled = value;
                this.OnPropertyChanged(nameof(CalibrationSupport));
            }
        }


    }
}
