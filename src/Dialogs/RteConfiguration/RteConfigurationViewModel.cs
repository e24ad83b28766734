/*
 * A dialog view model for editing an RTE module's configuration: its name and description (the
 * name is validated), tabs of wrapper collections built from the module's software component types
 * and instances, a data type package selection, and a help context chosen per tab. The static
 * ShowDialog entry point stores the project manager, builds the model, shows it through the dialog
 * manager, and then either applies or cancels the module's pending changes. The OS and NvM
 * wrappers live in static properties so that static helpers can list reference targets from those
 * modules. Each tab collection is built on its first read and discarded in BeforeClosingDialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.BSWPluginBase;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
using torneTec.SystemDesk.DomainDialogs.EcuConfiguration.RteConfiguration;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration.ElementWrapper;
using torneTec.SystemDesk.GuiFoundation.Helper;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;
using torneTec.SystemDesk.GuiFoundation.ViewModels.Dialogs;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration
{
    /// <summary>
    /// Holds no copy of the configuration; every edit is written straight to the IRte element, and
    /// ShowDialog decides afterwards whether those edits are applied or cancelled.
    /// </summary>
    public class RteConfigurationViewModel : BaseViewModel<RteConfigurationView>
    {

        private int generalTabContextId;
        /// <summary>
        /// When true, the next read of RteGeneration returns null once and clears this flag;
        /// UpdateRteGenerationForPropertyGrid relies on this.
        /// </summary>
        private bool rteGenerationDoUpdateFlag;

        private System.Windows.Controls.TabItem selectedTabItem;

        private IRte element;

        private RelayCommand newRteDataTypePackageCommand;

        private RelayCommand showDescriptionCommand;

        /// <summary>
        /// This and the other collection fields stay null until their property is first read, and
        /// are set back to null on close so that a later read rebuilds them.
        /// </summary>
        private ObservableCollection<CalibrationWrapper> calibrations;

        private ObservableCollection<ExclusiveAreasWrapper> exclusiveAreas;
        private ObservableCollection<InterrunnableVariableWrapper> interrunnableVariables;

        private ObservableCollection<NvMMappingWrapper> nvmMappings;

        private ObservableCollection<EventMappingWrapper> eventMappings;

        private ObservableCollection<GenerationModeWrapper> generationModes;

        /// <summary>
        /// Overwrites the static OsWrapper and NvmWrapper, so the most recently constructed
        /// instance decides what the static helpers query. Both module numbers are set to nonzero
        /// values, which makes CanHitHelpButton take its tab-based lookup.
        /// </summary>
        public RteConfigurationViewModel(IRte rteWrapper, IOs osWrapper, IBswPluginInput advancedPluginSupport, INvM nvmWrapper)
        {
            this.element = rteWrapper;
            OsWrapper = osWrapper;
            NvmWrapper = nvmWrapper;
            MainModuleNumber = 101;
            SubModuleNumber = 1010;
            GeneralContextId = 200;
        }

        public static IOs OsWrapper { get; private set; }

        public static INvM NvmWrapper { get; private set; }

        /// <summary>
        /// Assigned by ShowDialog before the view model is constructed; nothing in this class reads
        /// it.
        /// </summary>
        public static IProjectManager ProjectManager { get; private set; }

        public IRte Element
        {
            get => element;
            set
            {
                element = value;
                OnPropertyChanged(nameof(Element));
            }
        }

        public override string DialogTitle => "RTE Configuration";

        /// <summary>
        /// The setter first clears any earlier error and then validates the value as an AUTOSAR
        /// identifier. A valid value becomes the element's name; an invalid one leaves the name
        /// unchanged and records the error message instead. Change is notified in both cases, so
        /// the view re-reads the name that is actually stored.
        /// </summary>
        public string ShortName
        {
            get => Element.GetName();
            set
            {
                ElementCheckResult checkResult = ElementCheckResultHelper.IsStringAutosarIdentifier(value);

                DeleteError(nameof(ShortName));

                if (checkResult)
                {
                    Element.SetName(value);
                }
                else
                {
                    AddError(nameof(ShortName), checkResult.MessageText, torneTec.SystemDesk.Core.Severity.Error);
                }

                OnPropertyChanged(nameof(ShortName));
            }
        }

        public string SdDescription
        {
            get => Element.Description;
            set
            {
                Element.Description = value;
                OnPropertyChanged(nameof(SdDescription));
            }
        }

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand ShowDescriptionCommand => showDescriptionCommand ?? (showDescriptionCommand = new RelayCommand(ShowDescription));

        /// <summary>
        /// Returning null for exactly one read lets the property grid drop and rebind the same
        /// generation object; at all other times this is the element's RteGeneration.
        /// </summary>
        public IRteGeneration RteGeneration
        {
            get
            {
                if (!rteGenerationDoUpdateFlag)
                {
                    return Element.RteGeneration;
                }

                rteGenerationDoUpdateFlag = false;
                return null;
            }
        }

        /// <summary>
        /// Builds one wrapper per component type that has calibrations, using only that type's
        /// first calibration; types without calibrations are skipped. For example, types with 2, 0
        /// and 1 calibrations give two wrappers.
        /// </summary>
        public ObservableCollection<CalibrationWrapper> Calibrations
        {
            get
            {
                if (calibrations == null)
                {
                    List<CalibrationWrapper> calibrationWrappers = new List<CalibrationWrapper>();
                    foreach (IRteSwComponentType swComponentType in Element.RteSwComponentType)
                    {
                        string softwareComponentPath = swComponentType.RteComponentTypeRef;
                        if (swComponentType.RteComponentTypeCalibration.Any())
                        {
                            calibrationWrappers.Add(new CalibrationWrapper { SoftwareComponentPath = softwareComponentPath, Element = swComponentType.RteComponentTypeCalibration.First() });
                        }
                    }

                    calibrations = new ObservableCollection<CalibrationWrapper>(calibrationWrappers);
                }

                return calibrations;
            }
        }

        /// <summary>
        /// Flattens the exclusive area implementations of all software component instances, in
        /// instance order, into one wrapper each.
        /// </summary>
        public ObservableCollection<ExclusiveAreasWrapper> ExclusiveAreas
        {
            get
            {
                if (exclusiveAreas == null)
                {
                    List<ExclusiveAreasWrapper> exclusiveAreaWrappers = new List<IRteExclusiveAreaImplementation>(
                            Element.RteSwComponentInstance.SelectMany(swComponentInstance => swComponentInstance.RteExclusiveAreaImplementation))
                        .Select(exclusiveAreaImplementation => new ExclusiveAreasWrapper
                        {
                            Element = exclusiveAreaImplementation,
                        })
                        .ToList();
                    exclusiveAreas = new ObservableCollection<ExclusiveAreasWrapper>(exclusiveAreaWrappers);
                }

                return exclusiveAreas;
            }
        }

        /// <summary>
        /// Same flattening as ExclusiveAreas, applied to the inter-runnable variables of every
        /// instance.
        /// </summary>
        public ObservableCollection<InterrunnableVariableWrapper> InterrunnableVariables
        {
            get
            {
                if (interrunnableVariables == null)
                {
                    List<InterrunnableVariableWrapper> interrunnableVariableWrappers = new List<IRteInterrunableVariable>(
                            Element.RteSwComponentInstance.SelectMany(swComponentInstance => swComponentInstance.RteInterrunableVariable))
                        .Select(interrunnableVariable => new InterrunnableVariableWrapper
                        {
                            Element = interrunnableVariable,
                        })
                        .ToList();

                    interrunnableVariables = new ObservableCollection<InterrunnableVariableWrapper>(interrunnableVariableWrappers);
                }

                return interrunnableVariables;
            }
        }

        /// <summary>
        /// One wrapper per NvRAM allocation. The component path is resolved inside the lambda, so
        /// GetSoftwareComponentPath runs once for each allocation, not once for each instance.
        /// </summary>
        public ObservableCollection<NvMMappingWrapper> NvmMappings
        {
            get
            {
                if (nvmMappings == null)
                {
                    List<NvMMappingWrapper> nvmMappingWrappers = new List<NvMMappingWrapper>();

                    foreach (IRteSwComponentInstance swComponentInstance in Element.RteSwComponentInstance)
                    {
                        nvmMappingWrappers.AddRange(swComponentInstance.RteNvRamAllocation.Select(nvRamAllocation =>
                            new NvMMappingWrapper(nvRamAllocation) { SoftwareComponentPath = GetSoftwareComponentPath(swComponentInstance) }));
                    }

                    nvmMappings = new ObservableCollection<NvMMappingWrapper>(nvmMappingWrappers);
                }

                return nvmMappings;
            }
        }

        /// <summary>
        /// For each instance, every wait point is added, followed by those event-to-task mappings
        /// whose task is periodic.
        /// </summary>
        public ObservableCollection<EventMappingWrapper> EventMappings
        {
            get
            {
                if (eventMappings == null)
                {
                    List<EventMappingWrapper> eventMappingWrappers = new List<EventMappingWrapper>();

                    foreach (IRteSwComponentInstance swComponentInstance in Element.RteSwComponentInstance)
                    {
                        foreach (IRteWaitPoint waitPoint in swComponentInstance.RteWaitPoint)
                        {
                            eventMappingWrappers.Add(new EventMappingWrapper(waitPoint)
                            {
                                SoftwareComponentPath = GetSoftwareComponentPath(swComponentInstance),
                            });
                        }

                        // Only the element's first OS interaction is consulted; when there is
                        // none, an instance contributes only its wait points.
                        IRteOsInteraction osInteraction = Element.RteOsInteraction.FirstOrDefault();
                        if (osInteraction != null)
                        {
                            foreach (IRteEventToTaskMapping runnableEntityMapping in swComponentInstance.RteEventToTaskMapping)
                            {
                                // The task reference must match exactly (ordinal, case-sensitive
                                // comparison). When several activations match, the first one
                                // decides, and a mapping with no matching activation is left out.
                                IRteUsedOsActivation usedActivation = osInteraction.RteUsedOsActivation.FirstOrDefault(
                                    usedOsActivation => usedOsActivation.RteActivationOsTaskRef.Equals(runnableEntityMapping.RteMappedToTaskRef, StringComparison.InvariantCulture));
                                if (usedActivation != null && usedActivation.RteExpectedTaskType == EnumRteExpectedTaskType.RTE_TASK_PERIODIC)
                                {
                                    eventMappingWrappers.Add(new EventMappingWrapper(runnableEntityMapping)
                                    {
                                        SoftwareComponentPath = GetSoftwareComponentPath(swComponentInstance),
                                    });
                                }
                            }
                        }
                    }

                    eventMappings = new ObservableCollection<EventMappingWrapper>(eventMappingWrappers);
                }

                return eventMappings;
            }
        }

        /// <summary>
        /// One wrapper per software component instance, built lazily in the same way as the other
        /// collections.
        /// </summary>
        public ObservableCollection<GenerationModeWrapper> GenerationModes =>
            generationModes ?? (generationModes = new ObservableCollection<GenerationModeWrapper>(Element.RteSwComponentInstance.Select(swComponentInstance => new GenerationModeWrapper
            {
                Element = swComponentInstance
            })));

        //for some reason calling this dependent property in propertyChanged for selectedTabItem does not work. So we need the SelectedTabItem to help gui to 
        //update tha bind dependent properties "Context_Id" and "Is_Enabled" of HelpProvider control
        public System.Windows.Controls.TabItem SelectedTabItem
        {
            get => selectedTabItem;
            set
            {
                selectedTabItem = value;
                OnPropertyChanged(nameof(SelectedTabItem));
            }
        }

        /// <summary>
        /// Used by CanHitHelpButton as the help context of the tab named "General" when that tab
        /// has no numeric Tag.
        /// </summary>
        protected int GeneralContextId
        {
            get => generalTabContextId;
            set
            {
                generalTabContextId = value;
                OnPropertyChanged(nameof(GeneralContextId));
            }
        }

        /// <summary>
        /// The NvM mapping tab is usable only when ShowDialog was given an NvM wrapper.
        /// </summary>
        public bool IsNvmMappingTabPageEnabled => NvmWrapper != null;

        public ICommand NewRteDataTypePackageCommand => newRteDataTypePackageCommand ?? (newRteDataTypePackageCommand = new RelayCommand(NewRteDataTypePackage));

        /// <summary>
        /// Returns the module on OK and null when the dialog is cancelled or closed, since a null
        /// dialog result does not equal true. rteWrapper must be a Module, or the cast that applies
        /// or cancels its pending changes throws.
        /// </summary>
        internal static IRte ShowDialog(IRte rteWrapper, IOs osWrapper, IBswPluginInput advancedPluginSupport, IProjectManager projectManager, INvM nvmWrapper = null)
        {
            ProjectManager = projectManager;

            RteConfigurationViewModel viewModel = new RteConfigurationViewModel(rteWrapper, osWrapper, advancedPluginSupport, nvmWrapper);
            bool? result = DialogManagerComponentAccess.DialogManager.ShowDialog(viewModel);
            if (result == true)
            {
                ((Module)rteWrapper).Apply();
            }
            else
            {
                ((Module)rteWrapper).Cancel();
                return null;
            }

            return rteWrapper;
        }

        /// <summary>
        /// Returns the text after the last slash, so "/A/B/C" gives "C", input without a slash
        /// comes back unchanged, and a trailing slash gives an empty string.
        /// </summary>
        public static string GetShortNameFromArPath(string arPath)
        {
            if (arPath == null)
            {
                return null;
            }

            return arPath.Contains('/') ? arPath.Substring(arPath.LastIndexOf('/') + 1) : arPath;
        }

        /// <summary>
        /// Asks the OS module's module manager for objects the OS wrapper can reference under the
        /// OsResource definition. Unlike GetPossibleNvBlocks, this needs OsWrapper to be set.
        /// </summary>
        internal static List<string> GetPossibleOsResources()
        {
            return ((Module)OsWrapper).GetModuleManager().GetRefTargetObjects(OsWrapper, "/AUTOSAR/EcucDefs/Os/OsResource");
        }

        /// <summary>
        /// Same lookup as GetPossibleOsResources, for the OsEvent definition.
        /// </summary>
        internal static List<string> GetPossibleOsEvents()
        {
            return ((Module)OsWrapper).GetModuleManager().GetRefTargetObjects(OsWrapper, "/AUTOSAR/EcucDefs/Os/OsEvent");
        }

        /// <summary>
        /// Yields an empty list rather than failing when no NvM wrapper was supplied.
        /// </summary>
        internal static List<string> GetPossibleNvBlocks()
        {
            return NvmWrapper != null
                ? ((Module)NvmWrapper).GetModuleManager().GetRefTargetObjects(NvmWrapper, "/AUTOSAR/EcucDefs/NvM/NvMBlockDescriptor")
                : new List<string>();
        }

        /// <summary>
        /// Clears and drops every cached collection so that a reopened dialog rebuilds them from
        /// the element, then lets the base class finish closing.
        /// </summary>
        public override void BeforeClosingDialog()
        {
            calibrations?.Clear();
            calibrations = null;

            exclusiveAreas?.Clear();
            exclusiveAreas = null;

            interrunnableVariables?.Clear();
            interrunnableVariables = null;

            nvmMappings?.Clear();
            nvmMappings = null;

            eventMappings?.Clear();
            eventMappings = null;

            generationModes?.Clear();
            generationModes = null;

            base.BeforeClosingDialog();
        }

        /// <summary>
        /// With no tab selected, help is disabled. Otherwise a Tag that parses as an integer wins:
        /// a Tag of "305" sets ContextId to 305. Failing that, the tab named "General" uses the
        /// general context id, and any other tab disables help. If either module number is zero,
        /// the tab lookup is skipped and the base check runs with the current ContextId.
        /// </summary>
        protected override bool CanHitHelpButton()
        {
            if (SelectedTabItem == null)
            {
                return false;
            }

            int tabContextId;
            if (MainModuleNumber != 0 && SubModuleNumber != 0)
            {
                if (SelectedTabItem.Tag != null && int.TryParse(SelectedTabItem.Tag.ToString(), out tabContextId))
                {
                    ContextId = tabContextId;
                }
                else if (GeneralContextId != 0 && SelectedTabItem.Name == "General")
                {
                    ContextId = generalTabContextId;
                }
                else
                {
                    return false;
                }
            }

            return base.CanHitHelpButton();
        }

        /// <summary>
        /// Edits the description in a child dialog owned by this one. The text is written back
        /// through SdDescription, which raises the change notification, and only when that dialog
        /// returns true.
        /// </summary>
        private void ShowDescription(object parameter)
        {
            DescriptionViewModel descriptionViewModel = new DescriptionViewModel(SdDescription);

            bool result = DialogManagerComponentAccess.DialogManager.ShowDialog(descriptionViewModel, this) == true;
            if (result)
            {
                SdDescription = descriptionViewModel.SdDescription;
            }
        }

        /// <summary>
        /// A null instance reference is returned as is. Otherwise the reference is resolved against
        /// the element and the target's AUTOSAR path is used.
        /// </summary>
        private string GetSoftwareComponentPath(IRteSwComponentInstance swComponentInstance)
        {
            string softwareComponentPath = swComponentInstance.RteSoftwareComponentInstanceRef;
            if (swComponentInstance.RteSoftwareComponentInstanceRef != null)
            {
                softwareComponentPath = InstanceRefHelper.Resolve(Element, swComponentInstance.RteSoftwareComponentInstanceRef).Target.AUTOSARPathName;
            }

            return softwareComponentPath;
        }

        /// <summary>
        /// Opens the package selection dialog, seeded with the currently listed package paths.
        /// Confirming replaces the whole list with the paths of the selected elements that are
        /// IARPackage; any other selected elements are ignored.
        /// </summary>
        private void NewRteDataTypePackage(object parameter)
        {
            RteDataTypePackageSelectionViewModel viewModel = new RteDataTypePackageSelectionViewModel(Element.RteGeneration.RteDataTypePackage.OfType<string>().ToList());
            var customSelectionDialogConfig = new SelectionDialogConfiguration<IARPackage>();
            var result = DialogManagerComponentAccess.DialogManager.ShowSelectionDialog(viewModel, customSelectionDialogConfig);

            if (result)
            {
                // Removing from the end keeps each remaining index valid while the list shrinks.
                for (int i = Element.RteGeneration.RteDataTypePackage.Count - 1; i >= 0; i--)
                {
                    Element.RteGeneration.RteDataTypePackage.RemoveAt(i);
                }

                foreach (var package in result.GetSelectedElements().OfType<IARPackage>())
                {
                    Element.RteGeneration.RteDataTypePackage.Add(package.AUTOSARPathName);
                }
            }

            // The property grid is refreshed even when the selection was cancelled.
            UpdateRteGenerationForPropertyGrid();
        }

        /// <summary>
        /// The flag has to be set before the first notification: a binding that re-reads the
        /// property on each notification sees null first, which resets the flag, and then the real
        /// object, forcing a rebind to the same instance.
        /// </summary>
        private void UpdateRteGenerationForPropertyGrid()
        {
            rteGenerationDoUpdateFlag = true;
            OnPropertyChanged(() => RteGeneration);
            OnPropertyChanged(() => RteGeneration);
        }

    }
}
