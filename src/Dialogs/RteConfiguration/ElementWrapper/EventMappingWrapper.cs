/*
 * Presents either an RTE event-to-task mapping or an RTE wait point as one editable grid row,
 * depending on which constructor builds it. Every constructor first fills a lookup from each
 * possible OS event path to its short name, plus an extra empty entry. The OS event column shows
 * short names; setting one maps it back to its full path and writes that path into whichever
 * wrapped element exists. The event, component, runnable and wait-point columns show short names
 * derived from paths. Each path setter raises notices for both the path and its short name, so
 * bound columns stay in step.
 */
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper
{
    /// <summary>
    /// Viewmodel Wrapper for <see cref="IRteEventToTaskMapping"/> and <see cref="IRteWaitPoint"/>.
    /// </summary>
    public class EventMappingWrapper : ElementWrapperBase<IRteEventToTaskMapping>
    {
        private IRteWaitPoint rteWaitPoint;
        private string rteEventPath;
        private string softwareComponentPath;
        private string runnablePath;
        /// <summary>
        /// Maps each OS event path to its short name. Keys must be unique, so Add throws if the
        /// possible events repeat a path or include an empty string, because the empty key is
        /// already taken by the "none" entry.
        /// </summary>
        private readonly Dictionary<string, string> osEventsDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Constructor for <see cref="EventMappingWrapper"/>
        /// </summary>
        public EventMappingWrapper()
        {
            // Added before the real events so the choices include an empty entry; choosing it
            // stores string.Empty as the event reference.
            this.osEventsDictionary.Add(string.Empty, string.Empty);

            var possibleOsEvents = RteConfigurationViewModel.GetPossibleOsEvents();
            foreach (var osEvent in possibleOsEvents)
            {
                this.osEventsDictionary.Add(osEvent, RteConfigurationViewModel.GetShortNameFromArPath(osEvent));
            }
        }

        /// <summary>
        /// Constructor for rteEventToTaskMapping wrapper view model
        /// </summary>
        /// <param name="runnableEntityMapping">The IRteEventToTaskMapping</param>
        public EventMappingWrapper(IRteEventToTaskMapping runnableEntityMapping) : this()
        {
            if (runnableEntityMapping != null)
            {
                // Only Element is set here, so later reads of OsEventPath return the mapping's own
                // reference.
                this.Element = runnableEntityMapping;
                this.RteEventPath = runnableEntityMapping.RteEventRef;
            }
        }

        /// <summary>
        /// Constructor for WaitPoint wrapper view model
        /// </summary>
        /// <param name="rteWaitPoint">The IRteWaitPoint</param>
        public EventMappingWrapper(IRteWaitPoint rteWaitPoint) : this()
        {
            if (rteWaitPoint != null)
            {
                this.RteEventPath = rteWaitPoint.RteEventRef;
                // Assigned through the property so the wait-point name and path columns are told
                // to refresh.
                this.RteWaitPoint = rteWaitPoint;
                var waitPointRefPath = rteWaitPoint.RteWaitPointRef;
                // The reference is resolved through the module manager of the element's root. If
                // the target is missing or is not an IWaitPoint, RunnablePath stays null.
                var rootElement = ((ContainerBase)rteWaitPoint).Root;
                var moduleManager = rootElement.GetModuleManager();
                var referencedWaitPoint = moduleManager.GetRefTargetObject(waitPointRefPath) as IWaitPoint;
                if (referencedWaitPoint != null)
                {
                    // The owning runnable's ShortName is stored rather than a path, as the
                    // RunnablePath summary requires.
                    this.RunnablePath = ((IRunnableEntity)referencedWaitPoint.Owner).ShortName.Value;
                }
            }
        }

        public IRteWaitPoint RteWaitPoint
        {
            get => this.rteWaitPoint;
            set
            {
                this.rteWaitPoint = value;
                this.OnPropertyChanged(nameof(RteWaitPoint));
                this.OnPropertyChanged(nameof(WaitPoint));
                this.OnPropertyChanged(nameof(WaitPointPath));
            }
        }

        public string RteEvent => RteConfigurationViewModel.GetShortNameFromArPath(this.RteEventPath);

        public string RteEventPath
        {
            get => this.rteEventPath;
            private set
            {
                this.rteEventPath = value;
                this.OnPropertyChanged(nameof(RteEventPath));
                this.OnPropertyChanged(nameof(RteEvent));
            }
        }

        public string SoftwareComponent => RteConfigurationViewModel.GetShortNameFromArPath(this.SoftwareComponentPath);

        public string SoftwareComponentPath
        {
            get => this.softwareComponentPath;
            set
            {
                this.softwareComponentPath = value;
                this.OnPropertyChanged(nameof(SoftwareComponentPath));
                this.OnPropertyChanged(nameof(SoftwareComponent));
            }
        }

        public string Runnable => RteConfigurationViewModel.GetShortNameFromArPath(this.RunnablePath);

        /// <summary>
        /// Requires the ShortName of the runnable
        /// </summary>
        public string RunnablePath
        {
            get => this.runnablePath;
            private set
            {
                this.runnablePath = value;
                this.OnPropertyChanged(nameof(RunnablePath));
                this.OnPropertyChanged(nameof(Runnable));
            }
        }

        /// <summary>
        /// Returns the shortname of the wait point
        /// </summary>
        public string WaitPoint => RteConfigurationViewModel.GetShortNameFromArPath(this.WaitPointPath);

        /// <summary>
        /// Returns the arpath of the Wait Point
        /// </summary>
        public string WaitPointPath
        {
            get
            {
                // Gives an empty string rather than null when no wait point is wrapped.
                if (this.RteWaitPoint != null)
                {
                    return this.RteWaitPoint.RteWaitPointRef;
                }

                return string.Empty;
            }
        }

        public string OsEvent
        {
            get => RteConfigurationViewModel.GetShortNameFromArPath(this.OsEventPath);
            set
            {
                // Reverse lookup from the chosen short name to its full path: picking "EvA" when
                // the lookup holds "/Os/EvA" → "EvA" writes "/Os/EvA". If two paths share a short
                // name, each is written in turn and the last one enumerated stays. A null or
                // unknown name writes nothing, yet both notices below still fire.
                foreach (var osEvent in
                         this.osEventsDictionary.Where(keyValuePair => keyValuePair.Value.Equals(value)))
                {
                    // Every wrapped element that is present receives the path, so a wrapper
                    // holding both keeps them in step.
                    if (this.Element != null)
                    {
                        this.Element.RteUsedOsEventRef = osEvent.Key;
                    }

                    if (this.RteWaitPoint != null)
                    {
                        this.RteWaitPoint.RteOsEventRef = osEvent.Key;
                    }
                }

                this.OnPropertyChanged(nameof(OsEvent));
                this.OnPropertyChanged(nameof(OsEventPath));
            }
        }

        public string OsEventPath
        {
            get
            {
                // The mapping takes precedence when both are wrapped. Null means neither is
                // present, unlike the empty string that WaitPointPath returns.
                if (this.Element != null)
                {
                    return this.Element.RteUsedOsEventRef;
                }
                if (this.RteWaitPoint != null)
                {
                    return this.RteWaitPoint.RteOsEventRef;
                }

                return null;
            }
        }

        /// <summary>
        /// These short names, including the empty entry, are the drop-down choices.
        /// </summary>
        public IEnumerable<string> OsEvents => this.osEventsDictionary.Values;
    }
}
