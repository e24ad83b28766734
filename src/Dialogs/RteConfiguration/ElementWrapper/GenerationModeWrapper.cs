/*
 * Adapts an RTE software component instance for one grid row, showing its name and reading and
 * writing its generation mode directly on the wrapped element.
 */
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper
{
    /// <summary>
    /// Viewmodel Wrapper for <see cref="IRteSwComponentInstance"/>.
    /// </summary>
    public class GenerationModeWrapper : ElementWrapperBase<IRteSwComponentInstance>
    {
        /// <summary>
        /// The name comes from the element itself through GetName, not from a stored path.
        /// </summary>
        public string SoftwareComponent => this.Element.GetName();

        public EnumRteSwGenerationMode GenerationMode
        {
            get => this.Element.RteSwGenerationMode;
            set
            {
                this.Element.RteSwGenerationMode = value;
                this.OnPropertyChanged(nameof(GenerationMode));
            }
        }

        /// <summary>
        /// Offers the mode names as strings, ordered by underlying value and rebuilt on each read.
        /// </summary>
        public IEnumerable<string> GenerationModes =>
            Enum.GetNames(typeof(EnumRteSwGenerationMode)).ToList();
    }
}
