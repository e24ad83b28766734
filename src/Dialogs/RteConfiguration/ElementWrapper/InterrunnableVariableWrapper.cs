/*
 * Adapts an RTE inter-runnable variable for one grid row. The variable reference is shown
 * read-only by its short name, while the protection mechanism and the can-be-omitted flag pass
 * straight through to the element. The constructor builds a lookup from each possible OS resource
 * path to its short name, with an extra empty entry. This lets the resource column offer short
 * names and store full paths.
 */
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper
{
    /// <summary>
    /// Viewmodel Wrapper for <see cref="IRteInterrunableVariable"/>.
    /// </summary>
    public class InterrunnableVariableWrapper : ElementWrapperBase<IRteInterrunableVariable>
    {
        /// <summary>
        /// Maps full path to short name. The empty key is reserved, so a repeated or empty path
        /// among the possible resources makes Add throw.
        /// </summary>
        private readonly Dictionary<string, string> resourcesDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Constructor of <see cref="InterrunnableVariableWrapper"/>
        /// </summary>
        public InterrunnableVariableWrapper()
        {
            this.resourcesDictionary.Add(string.Empty, string.Empty);

            var possibleOsResources = RteConfigurationViewModel.GetPossibleOsResources();
            foreach (var osResource in possibleOsResources)
            {
                this.resourcesDictionary.Add(osResource, RteConfigurationViewModel.GetShortNameFromArPath(osResource));
            }
        }

        public string InterrunnableVariable => RteConfigurationViewModel.GetShortNameFromArPath(this.InterrunnableVariablePath);

        /// <summary>
        /// Read straight from the element on every access; Element must be set first.
        /// </summary>
        public string InterrunnableVariablePath => this.Element.InterRunnableVariableRef;

        public EnumIrvImplMechanism ProtectionType
        {
            get => this.Element.IrvImplMechanism;
            set
            {
                this.Element.IrvImplMechanism = value;
                this.OnPropertyChanged(nameof(ProtectionType));
            }
        }

        public IEnumerable<EnumIrvImplMechanism> ProtectionTypes
        {
            get
            {
                // A new list of every enum value, ordered by underlying value, is built each time
                // this is read.
                return Enum.GetValues(typeof(EnumIrvImplMechanism)).Cast<EnumIrvImplMechanism>().ToList();
            }
        }

        public bool CanBeOmitted
        {
            get => this.Element.RteCanBeOmitted;
            set
            {
                this.Element.RteCanBeOmitted = value;
                this.OnPropertyChanged(nameof(CanBeOmitted));
            }
        }

        public string Resource
        {
            get
            {
                // When no reference is set, the result is null.
                if (this.Element.RteIrvOsResourceRef != null)
                {
                    return RteConfigurationViewModel.GetShortNameFromArPath(this.Element.RteIrvOsResourceRef);
                }

                return null;
            }
            set
            {
                // Maps the chosen short name back to its path: "ResB" for "/Os/ResB" stores
                // "/Os/ResB". Shared names leave the last enumerated path. An unmatched name
                // changes nothing but still raises both notices.
                foreach (var keyValuePair in
                         this.resourcesDictionary.Where(keyValuePair => keyValuePair.Value.Equals(value)))
                {
                    this.Element.RteIrvOsResourceRef = keyValuePair.Key;
                }

                this.OnPropertyChanged(nameof(Resource));
                this.OnPropertyChanged(nameof(ResourcePath));
            }
        }

        public string ResourcePath => this.Element.RteIrvOsResourceRef;

        public IEnumerable<string> Resources => this.resourcesDictionary.Values;
    }
}
