/*
 * Synchronizes an RTE module configuration with the rest of an ECU model and derives names for RTE
 * intervention points. The public entry points wrap the RTE module in an RteWrapper and run
 * private update helpers inside a FeatureResultLayer. They export the module only when the update
 * succeeds, and report success, failure or error through that layer. UpdateRteConfigurationWrapper
 * drives the update in a fixed order: base-type mappings from a target XML file, SWC instances and
 * their sub-elements, BSW module instances and their connections, OS task activations, and finally
 * intervention services and points. Command-line switches and a plugin argument limit which of
 * these steps run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

using torneTec.Common.RTECodeGeneratorBase;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.BSWPluginBase;
using torneTec.SystemDesk.BSWPluginBase.DataTypeHelper;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
using torneTec.SystemDesk.Components.RteGenerationController.Exceptions;
using torneTec.SystemDesk.Components.RteGenerationController.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.ParseOverflow;
using torneTec.SystemDesk.Core.Special;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.AdminData;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.SpecialData;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AutosarTopLevelStructure;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswInterfaces;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswOverview;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ServiceNeeds;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.SwcBswMapping;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.TriggerDeclaration;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.FormulaLanguage;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Communication;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.NvBlockComponent;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper;
using torneTec.SystemDesk.DomainModel.SystemHelper.InstanceStructure;
using torneTec.SystemDesk.SystemAnalysis.InstanceStructure;

using RteInterventionHelper = torneTec.SystemDesk.BSWPluginBase.RteInterventionHelper;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    /// <summary>
    /// A stateless set of static operations: every method works only on its arguments and the model
    /// objects reachable from them, so calls from different entry points share no fields.
    /// </summary>
    internal static class RtePluginMethods
    {
        #region Public methods
        /// <summary>
        /// Triggers the creation of the RTE code by executing the wrapped rte
        /// pipeline.
        /// </summary>
        /// <param name="pluginSupport">
        /// [IN] Reference to the plugin pluginSupport object for accessing
        /// the modeled content.
        /// </param>
        /// <param name="workingDir">
        /// [IN] Working directory for RTE code generation.
        /// </param>
        public static void StartRTEGeneration(IBswPluginInput pluginSupport, string workingDir)
        {
            // The controller part comes from a static component property. The run needs both the
            // ECU and the module configuration, so when either is missing the method returns
            // without generating code or reporting anything.
            RteGenerationControllerPart part = RteGenerationControllerComponent.ControllerPart;
            if (pluginSupport.EcuConfigurationEntity != null && pluginSupport.ModuleConfigurationEntity != null)
            {
                // The plugin's interactive flag and the working directory are passed to the
                // controller part unchanged.
                part.Run(pluginSupport, workingDir, pluginSupport.EcuConfigurationEntity, pluginSupport.ModuleConfigurationEntity, pluginSupport.InteractiveMode);
            }
        }

        /// <summary>
        /// Triggers the creation/update of the RTE Interventions depending on the current configuration and on the user choice.
        /// </summary>
        /// <param name="bswPluginInput"></param>
        public static bool UpdateRteConfiguration(IBswPluginInput bswPluginInput)
        {
            // The layer collects the outcome. Every exit path returns the value of one Report
            // call, so the method's bool is what the layer yields for success, failure or error.
            using (FeatureResultLayer layer = FeatureResultLayer.Create())
            {
                try
                {
                    // Only the first root software composition of the system is used. If the
                    // system has none, FirstOrDefault gives null, and that null prototype is
                    // passed to both the wrapper and the update.
                    var rootSwCompositionPrototype = bswPluginInput.SystemEntity.RootSoftwareCompositions.FirstOrDefault();
                    // The value collection is reached through the ECU configuration entity here.
                    // If that entity is null, the resulting NullReferenceException is caught by
                    // the generic handler below and reported as a common error.
                    var rteConfigAccessWrapper = RteWrapper.CreateRteWrapper(bswPluginInput.ModuleConfigurationEntity, bswPluginInput.SystemEntity, bswPluginInput.EcuConfigurationEntity.EcucValueCollectionRef.Value, rootSwCompositionPrototype);
                    if (UpdateRteConfigurationWrapper(bswPluginInput.EcuConfigurationEntity.EcucValueCollectionRef.Value, bswPluginInput.ModuleConfigurationEntity, rootSwCompositionPrototype,
                                                      rteConfigAccessWrapper, bswPluginInput))
                    {
                        // Export runs only when the update returned true. A false result skips
                        // export and is reported as a plain failure without a message.
                        rteConfigAccessWrapper.ExportModule();
                    }
                    else
                    {
                        return layer.ReportFail();
                    }
                }
                catch (RtePluginException rte)
                {
                    // RtePluginException already carries a prepared message, such as the SWC
                    // mapping conflict tree built in GetRelevantSwComponents, and that message is
                    // reported as it is.
                    return layer.ReportError(rte.ErrorMessage, false);
                }
                catch (Exception ex)
                {
                    // Any other exception is reported through the common error message, built from
                    // its Message text only.
                    return layer.ReportError(RteGenerationControllerMessages.CommonErrorMessage(ex.Message), false);
                }

                return layer.ReportSuccess();
            }
        }

        /// <summary>
        /// Triggers the update of the RAM Allocations depending on the current configuration and the SWCB of the ASC.
        /// </summary>
        /// <param name="bswPluginInput"></param>
        public static bool UpdateNvRamAllocations(IBswPluginInput bswPluginInput)
        {
            using (FeatureResultLayer layer = FeatureResultLayer.Create())
            {
                try
                {
                    var rootSwCompositionPrototype = bswPluginInput.SystemEntity.RootSoftwareCompositions.FirstOrDefault();
                    var rteConfigAccessWrapper = RteWrapper.CreateRteWrapper(bswPluginInput.ModuleConfigurationEntity, bswPluginInput.SystemEntity, bswPluginInput.EcuConfigurationEntity.EcucValueCollectionRef.Value, rootSwCompositionPrototype);
                    // Runs only the NV RAM allocation pass instead of the full configuration
                    // update. Wrapper creation, export and result reporting follow the same
                    // pattern as UpdateRteConfiguration.
                    if (UpdateRamAllocations(bswPluginInput.ModuleConfigurationEntity, rootSwCompositionPrototype, rteConfigAccessWrapper))
                    {
                        rteConfigAccessWrapper.ExportModule();
                    }
                    else
                    {
                        return layer.ReportFail();
                    }
                }
                catch (RtePluginException rte)
                {
                    return layer.ReportError(rte.ErrorMessage, false);
                }
                catch (Exception ex)
                {
                    return layer.ReportError(RteGenerationControllerMessages.CommonErrorMessage(ex.Message), false);
                }

                return layer.ReportSuccess();
            }
        }

        /// <summary>
        /// Performs the full update in a fixed order: base-type mappings, SWC instances and their
        /// sub-elements, component type calibrations, BSW module instances, OS interaction, then
        /// intervention settings. It returns false only for a null wrapper or a failed SWC
        /// collection. Conflicting SWC mappings leave through an RtePluginException thrown by
        /// GetRelevantSwComponents rather than through a false return.
        /// </summary>
        private static bool UpdateRteConfigurationWrapper(IEcucValueCollection valueCollection, IEcucModuleConfigurationValues rteModuleConfiguration, IRootSwCompositionPrototype rootCompositionPrototype,
                                                          RteWrapper rteConfigAccessWrapper, IBswPluginInput pluginInput = null)
        {
            bool isRteValid = true;
            // Limits the run to event-to-task mappings, BSW connections and OS activations. Base
            // types, exclusive areas, inter-runnable variables, wait points, calibrations and
            // interventions are skipped.
            bool runnableTaskMappingOnly = false;
            // Limits the run to the intervention step at the end. If both this flag and
            // runnableTaskMappingOnly are set, none of the update steps run and the method still
            // returns true.
            bool interventionOnly = false;
            // Starts as true, so BSW implementations that no module configuration references are
            // left out unless the plugin argument below sets this flag to false.
            bool skipProcessingBswImplementations = true;

            // Without plugin input, as when called from UpdateTornetecRteConfiguration, everything
            // runs except the unreferenced BSW implementations.
            if (pluginInput != null)
            {
                if (!string.IsNullOrEmpty(pluginInput.CommandLine))
                {
                    // These are plain substring tests. A switch is found anywhere in the command
                    // line, including inside longer words, and the match is case-sensitive.
                    runnableTaskMappingOnly = pluginInput.CommandLine.Contains("RunnableTaskMappingOnly");
                    interventionOnly = pluginInput.CommandLine.Contains("InterventionOnly");
                    if (pluginInput.CommandLine.Contains("SkipProcessingBswImplementations"))
                    {
                        skipProcessingBswImplementations = true;
                    }
                }

                // The named argument is evaluated after the command line, so it decides the final
                // value. The name match is ordinal and case-sensitive.
                IBswPluginArgument skipProcessingBswImplementationArg = pluginInput.Arguments.FirstOrDefault(a => a.Name.Equals("SkipProcessingBswImplementations"));

                if (skipProcessingBswImplementationArg != null)
                {
                    // bool.TryParse writes false when the value is not a boolean. An argument with
                    // an empty or unparsable value therefore turns on processing of unreferenced
                    // BSW implementations.
                    bool.TryParse(skipProcessingBswImplementationArg.Value, out skipProcessingBswImplementations);
                }
            }

            // Checked after flag parsing but before any model object is touched, so a null wrapper
            // leaves everything unchanged.
            if (rteConfigAccessWrapper == null)
            {
                return false;
            }

            if (!interventionOnly && !runnableTaskMappingOnly)
            {
                // Rebuilds the RTE base-type mappings from the target configuration file. If the
                // root is not an ECU configuration, or the wrapped module is not an RTE, the
                // as-casts give null and the helper returns without changes. A missing file or
                // missing XML nodes throw RtePluginException, which stops every later step.
                UpdateBaseTypeMappingsInternal(valueCollection.RootAutosar as IEcuConfiguration, rteConfigAccessWrapper.WrappedModule as IRte);
            }

            if (!interventionOnly)
            {
                // The instance tree is built from the root composition prototype. The dictionary
                // filled next maps prototype SdIds to the relevant component instances.
                ComponentInstance rootCompositionInstance = new ComponentInstance(rootCompositionPrototype);
                isRteValid &= GetRelevantSwComponents(rootCompositionInstance, rteModuleConfiguration, out var swcs);

                if (!isRteValid)
                {
                    return false;
                }

                // The ids of the relevant SWCs are handed to the wrapper before any instance is
                // added or updated. How the wrapper handles instances outside this set is decided
                // there.
                rteConfigAccessWrapper.RemoveSwcInstances(swcs.Keys);

                foreach (ComponentInstance swcInstance in swcs.Values)
                {
                    // Reuses the existing instance container for the prototype or adds a new one.
                    // The instance reference is always rewritten with the prototype's current
                    // AUTOSAR path.
                    SwcInstanceWrapper swcInstanceWrapper = rteConfigAccessWrapper.GetSwcInstance(swcInstance.Prototype) ??
                                                  rteConfigAccessWrapper.AddSwcInstance(swcInstance.Prototype);
                    swcInstanceWrapper.SoftwareComponentInstanceRef = swcInstance.Prototype.AUTOSARPathName;

                    // Compositions, and SWCs without internal behaviour, only get their instance
                    // reference. Every behaviour-based update below needs both an atomic type and
                    // a behaviour.
                    if (swcInstance.AtomicType != null && swcInstance.SwcInternalBehavior != null)
                    {
                        if (swcInstance.SwcImplementation != null)
                        {
                            // Reads per-implementation option flags from the special data in the
                            // implementation's admin data.
                            UpdateTornetecRteInstanceOptions(swcInstance.SwcImplementation, swcInstanceWrapper);
                        }

                        if (!runnableTaskMappingOnly)
                        {
                            UpdateExclusiveAreas(swcInstance.SwcInternalBehavior, swcInstanceWrapper);
                            UpdateInterRunnableVariables(swcInstance.SwcInternalBehavior, swcInstanceWrapper);
                        }

                        // Event-to-task mappings are cleaned whenever this block runs. This is the
                        // main work of a runnableTaskMappingOnly run.
                        UpdateRunnableMappings(swcInstance.SwcInternalBehavior, swcInstanceWrapper);

                        if (!runnableTaskMappingOnly && rteConfigAccessWrapper.IsTornetecRteConfiguration)
                        {
                            // Wait points are synchronized only when the wrapper flag for this
                            // configuration kind is set, and never in mapping-only runs.
                            UpdateWaitPoint(swcInstance.SwcInternalBehavior, swcInstanceWrapper);
                        }
                    }
                }

                if (!runnableTaskMappingOnly)
                {
                    // Calibration entries are refreshed for the types of all relevant SWCs.
                    // AddComponentTypeSettings records each type path once, however many instances
                    // share that type.
                    UpdateComponentTypeCalibrations(swcs.Values.Select(swc => swc.Type), rteConfigAccessWrapper);
                }

                // get all referenced BSW module implementations names
                List<IBswImplementation> allBswImplementations = BswcHelper.GetBswImplementations(valueCollection);
                // Each module configuration that points to a module description becomes a BSW
                // module instance. Its implementation is removed from allBswImplementations, so
                // afterwards that list holds only implementations that no module configuration
                // references.
                foreach (IEcucModuleConfigurationValuesRefConditional bswModule in valueCollection.EcucValues)
                {
                    IEcucModuleConfigurationValues moduleConfigurationVariants = bswModule.EcucModuleConfigurationValuesRef.Value;

                    // Entries with no module configuration, or with no module description, are
                    // skipped silently.
                    if (moduleConfigurationVariants?.ModuleDescriptionRef.Value != null)
                    {
                        IBswImplementation bswImplementation = moduleConfigurationVariants.ModuleDescriptionRef.Value;
                        BswModuleWrapper bswModuleWrapper =
                            rteConfigAccessWrapper.GetBswModuleInstance(bswImplementation) ??
                            rteConfigAccessWrapper.AddBswModuleInstance(bswImplementation, moduleConfigurationVariants.ShortName.Value);

                        // An implementation reference already set on an existing instance is kept;
                        // only an empty or whitespace reference is filled with the current path.
                        // The module configuration reference is always overwritten.
                        if (string.IsNullOrWhiteSpace(bswModuleWrapper.ImplementationRef))
                        {
                            bswModuleWrapper.ImplementationRef = bswImplementation.AUTOSARPathName;
                        }

                        bswModuleWrapper.ModuleConfigurationRef = moduleConfigurationVariants.AUTOSARPathName;

                        if (allBswImplementations.Contains(bswImplementation))
                        {
                            allBswImplementations.Remove(bswImplementation);
                        }

                        // The mapping-only flag is passed on so that exclusive areas stay
                        // untouched in those runs.
                        UpdateBswModuleInstance(bswModuleWrapper, bswImplementation, runnableTaskMappingOnly);
                    }
                }

                // Unreferenced implementations get an instance created with a null module
                // configuration name and receive the same per-module updates. With the default
                // flag value this loop does not run.
                if (!skipProcessingBswImplementations)
                {
                    foreach (IBswImplementation bswImplementation in allBswImplementations)
                    {
                        BswModuleWrapper bswModuleWrapper = rteConfigAccessWrapper.GetBswModuleInstance(bswImplementation) ?? rteConfigAccessWrapper.AddBswModuleInstance(bswImplementation, null);
                        UpdateBswModuleInstance(bswModuleWrapper, bswImplementation, runnableTaskMappingOnly);
                    }
                }
            }

            if (!interventionOnly)
            {
                // OS task activations and the timeout counter are synchronized in every mode
                // except interventionOnly.
                UpdateOsInteraction(rteConfigAccessWrapper, valueCollection);
            }

            if (!runnableTaskMappingOnly)
            {
                // Intervention settings are updated last, after the SWC and BSW data are
                // refreshed, and in every mode except runnableTaskMappingOnly.
                UpdateRteIntervention(rteModuleConfiguration, rteConfigAccessWrapper, valueCollection);
            }

            // The value is true at this point, because every path that makes it false returns
            // earlier.
            return isRteValid;
        }

        /// <summary>
        /// A public update without plugin input, so no command-line switches apply and unreferenced
        /// BSW implementations are skipped. It returns the wrapped RTE module on success. It
        /// returns null when the update returns false or throws; those errors go to the layer and
        /// are not rethrown.
        /// </summary>
        public static IRte UpdateTornetecRteConfiguration(IEcucValueCollection valueCollection, IEcucModuleConfigurationValues rteModuleConfiguration, IRootSwCompositionPrototype rootCompositionPrototype,
                                                        IRte rteConfigWrapper = null)
        {
            // With an existing RTE object the wrapper wraps that object; otherwise it is built
            // from the ECU extract referenced by the value collection. Wrapper creation happens
            // outside the try block, so exceptions thrown here propagate to the caller.
            RteWrapper rteWrapper = rteConfigWrapper != null ? RteWrapper.CreateRteWrapper(rteModuleConfiguration, rteConfigWrapper) : RteWrapper.CreateRteWrapper(rteModuleConfiguration, valueCollection.EcuExtractRef.Value, valueCollection, rootCompositionPrototype);
            using (FeatureResultLayer layer = FeatureResultLayer.Create())
            {
                try
                {
                    if (UpdateRteConfigurationWrapper(valueCollection, rteModuleConfiguration, rootCompositionPrototype, rteWrapper))
                    {
                        layer.ReportSuccess();
                        // Success is reported just before returning. A false update result leaves
                        // the using block without any report and ends in the null return.
                        return rteWrapper.WrappedModule as IRte;
                    }
                }
                catch (RtePluginException rte)
                {
                    layer.ReportError(rte.ErrorMessage, false);
                }
                catch (Exception ex)
                {
                    layer.ReportError(RteGenerationControllerMessages.CommonErrorMessage(ex.Message), false);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets all SWCs which are relevant for the RTE configuration.
        /// </summary>
        /// <param name="rootCompositionInstance">Container for the instantiated SWCs in the root composition.</param>
        /// <param name="rteModuleConfiguration">RTE module configuration.</param>
        /// <param name="swcs">Dictionary holding all relevant SWCs.</param>
        /// <returns>True if all SWCs are valid, false otherwise.</returns>
        private static bool GetRelevantSwComponents(ComponentInstance rootCompositionInstance, IEcucModuleConfigurationValues rteModuleConfiguration, out Dictionary<Guid, ComponentInstance> swcs)
        {
            // Collects the relevant component instances of the root composition, keyed by
            // prototype SdId. Conflicts are gathered rather than reported one at a time, so all of
            // them appear in a single exception.
            bool isValid = true;
            swcs = new Dictionary<Guid, ComponentInstance>();
            List<RawMessage> errorMessages = new List<RawMessage>();
            foreach (ComponentInstance swcInstance in rootCompositionInstance.Components.Values)
            {
                // A component is relevant when it is not atomic (AtomicType null), or when it has
                // a behaviour and that behaviour has runnables, or the instance has ports, or the
                // behaviour has SWC/BSW mappings. Because && binds tighter than ||, an atomic SWC
                // without a behaviour is never relevant, while any instance with a null atomic
                // type always is.
                if (swcInstance.AtomicType == null || swcInstance.SwcInternalBehavior != null && (swcInstance.SwcInternalBehavior.Runnables != null && swcInstance.SwcInternalBehavior.Runnables.Any() || swcInstance.Ports.Count > 0 || swcInstance.SwcInternalBehavior.SwcBswMappings != null && swcInstance.SwcInternalBehavior.SwcBswMappings.Any()))
                {
                    if (swcInstance.Type != null)
                    {
                        // Excludes the component whose type owns the behaviour referenced by the
                        // RTE module description's SWC/BSW mapping. If any link in the
                        // null-conditional chain is missing, the left side is null, never equals
                        // the type's SdId, and the component is kept.
                        if (rteModuleConfiguration.ModuleDescriptionRef.Value?.SwcBswMappingRef.Value?.SwcBehaviorRef.Value?.Owner.SdId != swcInstance.Type.SdId)
                        {
                            // A second instance with an already used prototype SdId is not added.
                            // It is recorded as a conflict message that names both prototypes.
                            if (swcs.ContainsKey(swcInstance.Prototype.SdId))
                            {
                                isValid = false;
                                errorMessages.Add(RteGenerationControllerMessages.SwcMappingConflictErrorMessage(swcInstance.Prototype, swcs[swcInstance.Prototype.SdId].Prototype));
                            }
                            else
                            {
                                swcs.Add(swcInstance.Prototype.SdId, swcInstance);
                            }
                        }
                    }
                }
            }

            // Builds one parent message with a child for every conflict and throws it as
            // RtePluginException. As a result this method only ever returns true.
            if (!isValid)
            {
                RawMessage swcMappingConflictErrorMessage = RteGenerationControllerMessages.SwcAlreadyMappedErrorMessage();
                foreach (RawMessage message in errorMessages)
                {
                    swcMappingConflictErrorMessage.AddChild(message);
                }

                throw new RtePluginException(swcMappingConflictErrorMessage);
            }

            return isValid;
        }

        private static void UpdateTornetecRteInstanceOptions(ISwcImplementation implementation, SwcInstanceWrapper swcInstanceWrapper)
        {
            // Options are read only into the RTE-specific SWC instance container. Any other
            // container type leaves the instance unchanged.
            if (!(swcInstanceWrapper.Container is IRteSwComponentInstance))
            {
                return;
            }

            IRteSwComponentInstance swcInstance = (IRteSwComponentInstance) swcInstanceWrapper.Container;

            if (implementation.AdminData != null && implementation.AdminData.Value != null &&
                implementation.AdminData.Value.Sdgs != null)
            {
                foreach (ISdg sdg in implementation.AdminData.Value.Sdgs)
                {
                    // Only special-data groups whose GID is the tagged-string-value marker are
                    // searched. Each entry inside is matched by GID against the two option names.
                    if (sdg.Gid != null && string.Equals(sdg.Gid.Value, "edve:taggedStringValue", StringComparison.InvariantCulture) && sdg.SdgContents != null && sdg.SdgContents.Value != null && sdg.SdgContents.Value.Sd != null)
                    {
                        foreach (ISd sd in sdg.SdgContents.Value.Sd)
                        {
                            if (sd.Gid != null && string.Equals(sd.Gid.Value, "RTE_PTR2ARRAYBASETYPE_PASSING", StringComparison.CurrentCulture))
                            {
                                // The value is lowercased before comparison, so TRUE, True and
                                // true all set the option. A missing value, or one that is neither
                                // true nor false, leaves the option as it was. A later entry with
                                // the same GID overrides an earlier one.
                                if (sd.Value != null && sd.Value.Value != null && string.Equals(sd.Value.Value.ToLower(), "true", StringComparison.InvariantCulture))
                                {
                                    swcInstance.RteUsePtr2ArrayBaseType = true;
                                }
                                else if (sd.Value != null && sd.Value.Value != null && string.Equals(sd.Value.Value.ToLower(), "false", StringComparison.InvariantCulture))
                                {
                                    swcInstance.RteUsePtr2ArrayBaseType = false;
                                }
                            }

                            // The second option is parsed the same way. For example, the value
                            // "False" lowercases to false and clears the flag.
                            if (sd.Gid != null && string.Equals(sd.Gid.Value, "RTE_AR32_API", StringComparison.CurrentCulture))
                            {
                                if (sd.Value != null && sd.Value.Value != null && string.Equals(sd.Value.Value.ToLower(), "true", StringComparison.InvariantCulture))
                                {
                                    swcInstance.RteGenerateAR32API = true;
                                }
                                else if (sd.Value != null && sd.Value.Value != null && string.Equals(sd.Value.Value.ToLower(), "false", StringComparison.InvariantCulture))
                                {
                                    swcInstance.RteGenerateAR32API = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the per-module updates that depend on the implementation's internal behaviour.
        /// An implementation without a behaviour leaves the instance untouched. Event mappings and
        /// connections are refreshed in every mode, exclusive areas only outside mapping-only runs.
        /// </summary>
        private static void UpdateBswModuleInstance(BswModuleWrapper moduleWrapper, IBswImplementation implementation, bool runnableTaskMappingOnly)
        {
            IBswInternalBehavior internalBehavior = implementation.BehaviorRef.Value;
            if (internalBehavior != null)
            {
                if (!runnableTaskMappingOnly)
                {
                    UpdateExclusiveAreas(internalBehavior, moduleWrapper);
                }

                UpdateBswEventMappings(internalBehavior, moduleWrapper);
                UpdateBswConnections(internalBehavior, moduleWrapper);
            }
        }

        private static void UpdateBswConnections(IBswInternalBehavior internalBehavior, BswModuleWrapper bswModuleWrapper)
        {
            if (internalBehavior == null || bswModuleWrapper == null)
            {
                return;
            }

            // Connections are derived from the module description that owns the behaviour. A
            // behaviour owned by anything else ends the update here.
            if (!(internalBehavior.Owner is IBswModuleDescription bswModuleDesc))
            {
                return;
            }

            // All four connection kinds follow the same two steps. First the wrapper receives the
            // paths of all required entries for its removal handling; then each entry is created
            // or updated by short name and path. The path list is a lazy LINQ query that is
            // evaluated when the wrapper enumerates it.
            IEnumerable<string> clientServerConnectionNamesToBeRemoved =
                bswModuleDesc.RequiredClientServerEntrys.Select(
                    param => param.AUTOSARPathName);
            bswModuleWrapper.RemoveClientServerConnections(clientServerConnectionNamesToBeRemoved);
            foreach (IBswModuleClientServerEntry bswModuleClientServerEntry in bswModuleDesc.RequiredClientServerEntrys)
            {
                // Null entries are skipped when creating or updating connections.
                if (bswModuleClientServerEntry != null)
                {
                    bswModuleWrapper.CreateOrUpdateClientServerConnection(bswModuleClientServerEntry.ShortName.Value,
                        bswModuleClientServerEntry.AUTOSARPathName);
                }
            }

            // The same two steps for required mode declaration groups.
            IEnumerable<string> modeGroupConnectionNamesToBeRemoved =
                bswModuleDesc.RequiredModeGroups.Select(
                    param => param.AUTOSARPathName);
            bswModuleWrapper.RemoveModeGroupConnections(modeGroupConnectionNamesToBeRemoved);
            foreach (IModeDeclarationGroupPrototype modeGroup in bswModuleDesc.RequiredModeGroups)
            {
                if (modeGroup != null)
                {
                    bswModuleWrapper.CreateOrUpdateModeGroupConnection(modeGroup.ShortName.Value, modeGroup.AUTOSARPathName);
                }
            }

            // The same two steps for required triggers.
            IEnumerable<string> triggerConnectionNamesToBeRemoved =
                bswModuleDesc.RequiredTriggers.Select(
                    param => param.AUTOSARPathName);
            bswModuleWrapper.RemoveTriggerConnections(triggerConnectionNamesToBeRemoved);
            foreach (ITrigger trigger in bswModuleDesc.RequiredTriggers)
            {
                if (trigger != null)
                {
                    bswModuleWrapper.CreateOrUpdateTriggerConnection(trigger.ShortName.Value, trigger.AUTOSARPathName);
                }
            }

            // The same two steps for required sender-receiver data.
            IEnumerable<string> senderReceiverConnectionNamesToBeRemoved =
                bswModuleDesc.RequiredDatas.Select(
                    param => param.AUTOSARPathName);
            bswModuleWrapper.RemoveSenderReceiverConnections(senderReceiverConnectionNamesToBeRemoved);
            foreach (IVariableDataPrototype variableDataPrototype in bswModuleDesc.RequiredDatas)
            {
                if (variableDataPrototype != null)
                {
                    bswModuleWrapper.CreateOrUpdateSenderReceiverConnection(variableDataPrototype.ShortName.Value, variableDataPrototype.AUTOSARPathName);
                }
            }
        }

        /// <summary>
        /// Removes BSW event-to-task mappings that no longer point to a valid event of this
        /// behaviour. The loop runs backwards so that RemoveAt does not shift entries not yet
        /// visited. When the container is not a BSW module instance the start index is -1 and the
        /// loop does not run.
        /// </summary>
        private static void UpdateBswEventMappings(IBswInternalBehavior internalBehavior, BswModuleWrapper bswModuleWrapper)
        {
            IRteBswModuleInstance rteInstance = bswModuleWrapper.Container as IRteBswModuleInstance;
            for (int i = ((rteInstance != null) ? rteInstance.RteBswEventToTaskMapping.Count : 0) - 1; i >= 0; i--)
            {
                IModuleContainer currentEventToTaskMapping = null;
                string eventRef = string.Empty;
                if (rteInstance != null)
                {
                    currentEventToTaskMapping = rteInstance.RteBswEventToTaskMapping[i];
                    eventRef = rteInstance.RteBswEventToTaskMapping[i].RteBswEventRef;
                }

                IBswEvent bswEvent = null;
                if (currentEventToTaskMapping != null && !string.IsNullOrEmpty(eventRef))
                {
                    // References are resolved through the module manager of the mapping's root
                    // container. A target that is not a BSW event gives null.
                    bswEvent = ((ContainerBase) currentEventToTaskMapping).Root.GetModuleManager().GetRefTargetObject(eventRef) as IBswEvent;
                }

                // A mapping is dropped when its reference is empty or unresolved, when the event
                // starts nothing, or when either the event or the entity it starts belongs to
                // another behaviour. For example, an event owned by this behaviour that starts an
                // entity of another module fails the second id check and is removed.
                if (string.IsNullOrEmpty(eventRef) || bswEvent == null || bswEvent.StartsOnEventRef.Value == null || internalBehavior.SdId != bswEvent.Owner.SdId || internalBehavior.SdId != bswEvent.StartsOnEventRef.Value.Owner.SdId)
                {
                    if (rteInstance != null)
                    {
                        rteInstance.RteBswEventToTaskMapping.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Cleans the SWC instance's event-to-task mappings in two passes. The first drops invalid
        /// mappings and groups the rest by event; the second keeps at most one mapping per event.
        /// </summary>
        private static void UpdateRunnableMappings(ISwcInternalBehavior internalBehavior, SwcInstanceWrapper swcInstanceWrapper)
        {
            if (swcInstanceWrapper.Container is IRteSwComponentInstance)
            {
                Dictionary<IRTEEvent, List<IRteEventToTaskMapping>> eventsToTaskMappings = new Dictionary<IRTEEvent, List<IRteEventToTaskMapping>>();
                IRteSwComponentInstance swcInstance = (IRteSwComponentInstance) swcInstanceWrapper.Container;

                // Runs backwards so that RemoveAt does not shift entries not yet visited.
                for (int i = swcInstance.RteEventToTaskMapping.Count - 1; i >= 0; i--)
                {
                    IRteEventToTaskMapping currentEventToTaskMapping = swcInstance.RteEventToTaskMapping[i];

                    IRTEEvent rteEvent = ((ContainerBase) currentEventToTaskMapping).Root.GetModuleManager().GetRefTargetObject(currentEventToTaskMapping.RteEventRef) as IRTEEvent;

                    // A mapping is removed when its event reference is empty, does not resolve to
                    // an RTE event, or names no task.
                    if (string.IsNullOrEmpty(currentEventToTaskMapping.RteEventRef) || rteEvent == null || string.IsNullOrEmpty(currentEventToTaskMapping.RteMappedToTaskRef))
                    {
                        swcInstance.RteEventToTaskMapping.RemoveAt(i);
                        continue;
                    }

                    IRunnableEntity startOnEventRunnable = rteEvent.StartOnEventRef.Value;
                    // The event must start a runnable of this SWC's behaviour. Mappings whose
                    // event starts nothing, or starts another behaviour's runnable, are removed.
                    if (startOnEventRunnable == null || internalBehavior.SdId != startOnEventRunnable.Owner.SdId)
                    {
                        swcInstance.RteEventToTaskMapping.RemoveAt(i);
                        continue;
                    }

                    // Grouping uses the resolved event object, so different references that
                    // resolve to the same event end up in one list.
                    if (!eventsToTaskMappings.ContainsKey(rteEvent))
                    {
                        eventsToTaskMappings.Add(rteEvent, new List<IRteEventToTaskMapping>());
                    }

                    eventsToTaskMappings[rteEvent].Add(currentEventToTaskMapping);
                }

                // Remove illegal mapping (two runnables mapped to the same event)
                foreach (IRTEEvent rteEvent in eventsToTaskMappings.Keys)
                {
                    // For an event with several mappings, the first mapping in list order that has
                    // a task is kept and every later one is removed. The lists were filled in
                    // reverse container order. Example: mappings at indices 2, 5 and 7 for one
                    // event are listed as 7, 5, 2, so the one at index 7 survives.
                    if (eventsToTaskMappings[rteEvent].Count > 1)
                    {
                        var foundMapping = false;
                        foreach (IRteEventToTaskMapping currentMapping in eventsToTaskMappings[rteEvent])
                        {
                            if (foundMapping || string.IsNullOrEmpty(currentMapping.RteMappedToTaskRef))
                            {
                                // Removal is by object because the loop walks the grouped lists,
                                // not the container, so indices are not available here.
                                swcInstance.RteEventToTaskMapping.Remove(currentMapping);
                            }
                            else
                            {
                                foundMapping = true;
                            }
                        }
                    }
                }
            }
        }

        private static void UpdateWaitPoint(ISwcInternalBehavior internalBehavior, SwcInstanceWrapper swcInstance)
        {
            if (internalBehavior != null && swcInstance != null)
            {
                // Wait points are keyed as the runnable short name, an underscore and the wait
                // point short name; runnable Step with wait point WP gives Step_WP. Only wait
                // points with a trigger are collected, and the first one seen wins when two
                // produce the same key.
                Dictionary<string, IWaitPoint> waitPointNames = new Dictionary<string, IWaitPoint>();

                foreach (IRunnableEntity runnable in internalBehavior.Runnables)
                {
                    foreach (IWaitPoint waitPoint in runnable.WaitPoints)
                    {
                        string waitPointName = runnable.ShortName.Value + "_" + waitPoint.ShortName.Value;
                        if (waitPoint.TriggerRef.Value != null && !waitPointNames.ContainsKey(waitPointName))
                        {
                            waitPointNames.Add(waitPointName, waitPoint);
                        }
                    }
                }

                // The wrapper receives the set of current keys for its removal handling before
                // anything is added or updated.
                swcInstance.RemoveWaitPoints(waitPointNames.Keys);

                foreach (IWaitPoint waitPoint in waitPointNames.Values)
                {
                    if (waitPoint.TriggerRef.Value != null)
                    {
                        string trigger = string.Empty;
                        string waitPointName = ((IRunnableEntity) waitPoint.Owner).ShortName.Value + "_" + waitPoint.ShortName.Value;
                        IIdentifiable triggerObject = waitPoint.TriggerRef.Value;
                        if (triggerObject != null)
                        {
                            trigger = triggerObject.AUTOSARPathName;
                        }

                        // An existing entry is updated even when the trigger path is empty. A new
                        // entry is added only when a trigger path exists.
                        if (!swcInstance.ContainsWaitPoint(waitPointName))
                        {
                            if (!string.IsNullOrEmpty(trigger))
                            {
                                swcInstance.AddWaitPoint(waitPointName, waitPoint.AUTOSARPathName, trigger);
                            }
                        }
                        else
                        {
                            swcInstance.UpdateWaitPoint(waitPointName, waitPoint.AUTOSARPathName, trigger);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronizes exclusive area implementations by short name, then clears OS resource
        /// references that no longer resolve. A deleted OS resource therefore leaves an empty
        /// reference instead of a path to nothing.
        /// </summary>
        private static void UpdateExclusiveAreas(ISwcInternalBehavior internalBehavior, SwcInstanceWrapper swcInstance)
        {
            if (internalBehavior != null && swcInstance != null)
            {
                IEnumerable<string> exclusiveAreaNames = internalBehavior.ExclusiveAreas.Select(param => param.ShortName.Value);
                swcInstance.RemoveExclusiveAreaImplementations(exclusiveAreaNames);
                foreach (IExclusiveArea exclusiveArea in internalBehavior.ExclusiveAreas)
                {
                    swcInstance.CreateOrUpdateExclusiveAreaImplementation(exclusiveArea.ShortName.Value,
                                                                          exclusiveArea.AUTOSARPathName);
                }

                IEnumerable<IRteExclusiveAreaImplementation> exclusiveAreaImpl = swcInstance.GetExclusiveAreaImplementations();
                if (exclusiveAreaImpl != null)
                {
                    foreach (IRteExclusiveAreaImplementation currentExclusiveAreaImpl in exclusiveAreaImpl)
                    {
                        // A null reference is left as it is. Only a non-null reference whose
                        // target cannot be found is reset to an empty string.
                        if (currentExclusiveAreaImpl.RteExclusiveAreaOsResourceRef != null &&
                            ((ContainerBase) currentExclusiveAreaImpl).Root.GetModuleManager().GetRefTargetObject(currentExclusiveAreaImpl.RteExclusiveAreaOsResourceRef) == null)
                        {
                            currentExclusiveAreaImpl.RteExclusiveAreaOsResourceRef = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same synchronization and OS resource cleanup as the SWC overload, here to a
        /// BSW module instance and its exclusive area implementations.
        /// </summary>
        private static void UpdateExclusiveAreas(IBswInternalBehavior internalBehavior, BswModuleWrapper bswModule)
        {
            if (internalBehavior == null || bswModule == null)
            {
                return;
            }

            IEnumerable<string> exclusiveAreaNames = internalBehavior.ExclusiveAreas.Select(param => param.ShortName.Value);
            bswModule.RemoveExclusiveAreaImplementations(exclusiveAreaNames);
            foreach (IExclusiveArea exclusiveArea in internalBehavior.ExclusiveAreas)
            {
                bswModule.CreateOrUpdateExclusiveAreaImplementation(exclusiveArea.ShortName.Value,
                    exclusiveArea.AUTOSARPathName);
            }

            IEnumerable<IRteBswExclusiveAreaImpl> exclusiveAreaImpl = bswModule.GetExclusiveAreaImplementations();
            if (exclusiveAreaImpl != null)
            {
                foreach (IRteBswExclusiveAreaImpl currentExclusiveAreaImpl in exclusiveAreaImpl)
                {
                    if (currentExclusiveAreaImpl.RteBswExclusiveAreaOsResourceRef != null &&
                        ((ContainerBase) currentExclusiveAreaImpl).Root.GetModuleManager().GetRefTargetObject(currentExclusiveAreaImpl.RteBswExclusiveAreaOsResourceRef) == null)
                    {
                        currentExclusiveAreaImpl.RteBswExclusiveAreaOsResourceRef = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Implicit and explicit inter-runnable variables are merged and keyed by short name. An
        /// existing entry is updated with the current path; a missing one is added.
        /// </summary>
        private static void UpdateInterRunnableVariables(ISwcInternalBehavior internalBehavior, SwcInstanceWrapper swcInstanceWrapper)
        {
            if (internalBehavior != null && swcInstanceWrapper.Container is IRteSwComponentInstance)
            {
                IEnumerable<string> interRunnableVariableNames =
                    internalBehavior.ImplicitInterRunnableVariables.Concat(internalBehavior.ExplicitInterRunnableVariables).Select(param => param.ShortName.Value);
                swcInstanceWrapper.RemoveInterRunnableVariables(interRunnableVariableNames);
                foreach (IVariableDataPrototype interRunnableVariable in internalBehavior.ImplicitInterRunnableVariables.Concat(internalBehavior.ExplicitInterRunnableVariables))
                {
                    if (!swcInstanceWrapper.ContainsInterRunnableVariable(interRunnableVariable.ShortName.Value))
                    {
                        swcInstanceWrapper.AddInterRunnableVariable(interRunnableVariable.ShortName.Value, interRunnableVariable.AUTOSARPathName);
                    }
                    else
                    {
                        swcInstanceWrapper.UpdateInterRunnableVariable(interRunnableVariable.ShortName.Value, interRunnableVariable.AUTOSARPathName);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the full update, this visits every atomic component returned by
        /// GetAtomicComponents(false), not just the relevant SWCs. Every such component gets an
        /// instance entry. Relevant ones get their NV RAM allocations refreshed; the others get
        /// RemoveNvRamAllocations with an empty list.
        /// </summary>
        private static bool UpdateRamAllocations(IEcucModuleConfigurationValues rteModuleConfiguration, IRootSwCompositionPrototype rootCompositionPrototype, RteWrapper rteConfigAccessWrapper)
        {
            bool valid = true;
            if (rteConfigAccessWrapper == null)
            {
                return false;
            }

            ComponentInstance rootCompositionInstance = new ComponentInstance(rootCompositionPrototype);
            valid &= GetRelevantSwComponents(rootCompositionInstance, rteModuleConfiguration, out var swcs);

            if (!valid)
            {
                return false;
            }

            rteConfigAccessWrapper.RemoveSwcInstances(swcs.Keys);

            foreach (ComponentInstance atomicComponent in rootCompositionInstance.GetAtomicComponents(false))
            {
                SwcInstanceWrapper swcInstanceWrapper = rteConfigAccessWrapper.GetSwcInstance(atomicComponent.Prototype) ??
                                              rteConfigAccessWrapper.AddSwcInstance(atomicComponent.Prototype);
                swcInstanceWrapper.SoftwareComponentInstanceRef = atomicComponent.Prototype.AUTOSARPathName;

                // ContainsValue searches the dictionary values one by one to decide whether this
                // component was found relevant.
                if (swcs.ContainsValue(atomicComponent))
                {
                    UpdateRamAllocations(swcInstanceWrapper, atomicComponent);
                }
                else
                {
                    // Components outside the relevant set pass an empty name list to the removal
                    // call.
                    swcInstanceWrapper.RemoveNvRamAllocations(new List<string>());
                }
            }

            return valid;
        }

        private static void UpdateRamAllocations(SwcInstanceWrapper swcInstance, ComponentInstance componentInstance)
        {
            if (swcInstance == null)
            {
                return;
            }

            // For NV block component types, the paths of the NV block descriptors serve as
            // allocation names. Missing allocations are added with a null first argument, and
            // existing ones are left as they are.
            if (componentInstance.Type is INvBlockSwComponentType nvComponent)
            {
                // The query is lazy, so it is enumerated once by the removal call and again by the
                // loop.
                IEnumerable<string> nvBlockNames = nvComponent.NvBlockDescriptors.Select(sd => sd.AUTOSARPathName);
                swcInstance.RemoveNvRamAllocations(nvBlockNames);
                foreach (string nvBlockName in nvBlockNames)
                {
                    if (!swcInstance.ContainsNvRamAllocation(nvBlockName))
                    {
                        swcInstance.AddNvRamAllocation(null, nvBlockName, componentInstance);
                    }
                }
            }
            else if (componentInstance.SwcInternalBehavior != null)
            {
                // For other SWCs, the service dependencies with NV block needs are used, except
                // those whose NV RAM use case is calibration or measurement.
                IEnumerable<ISwcServiceDependency> serviceDependencies = componentInstance.SwcInternalBehavior.ServiceDependencys.Where(
                    sd => sd.ServiceNeeds.Value is INvBlockNeeds &&
                          sd.GetNvRamUseCase() != NvRamUseCaseEnum.Calibration &&
                          sd.GetNvRamUseCase() != NvRamUseCaseEnum.Measurement);
                swcInstance.RemoveNvRamAllocations(serviceDependencies.Select(sd => sd.AUTOSARPathName));
                foreach (ISwcServiceDependency serviceDependency in serviceDependencies)
                {
                    if (serviceDependency.GetNvRamUseCase() != NvRamUseCaseEnum.Calibration)
                    {
                        // Reuses the allocation stored under the dependency path, or adds one, so
                        // the symbol assignments below always have a target.
                        if (!swcInstance.TryGetNvRamAllocation(serviceDependency.AUTOSARPathName, out NvRamAllocationWrapper nvBlock))
                        {
                            nvBlock = swcInstance.AddNvRamAllocation(null, serviceDependency.AUTOSARPathName, componentInstance);
                        }

                        // The RAM block symbol is Rte_, the instance name, an underscore and the
                        // short name of the local variable assigned in role ramBlock. Instance
                        // Ctrl with variable Buf gives Rte_Ctrl_Buf. Without such an assignment
                        // the symbol is set to null. The role name must match exactly, including
                        // case.
                        IRoleBasedDataAssignment ramBlockAssignment = serviceDependency.AssignedDatas.FirstOrDefault(ad => "ramBlock".Equals(ad.Role.Value, StringComparison.InvariantCulture));
                        if (ramBlockAssignment != null && ramBlockAssignment.UsedDataElement.Value != null && ramBlockAssignment.UsedDataElement.Value.LocalVariableRef.Value != null)
                        {
                            nvBlock.RamBlockLocationSymbol = "Rte_" + componentInstance.Name + '_' + ramBlockAssignment.UsedDataElement.Value.LocalVariableRef.Value.ShortName.Value;
                        }
                        else
                        {
                            nvBlock.RamBlockLocationSymbol = null;
                        }

                        IRoleBasedDataAssignment defaultValueAssignment = serviceDependency.AssignedDatas.FirstOrDefault(ad => "defaultValue".Equals(ad.Role.Value, StringComparison.InvariantCulture));
                        if (defaultValueAssignment != null && defaultValueAssignment.UsedParameterElement.Value != null && defaultValueAssignment.UsedParameterElement.Value.LocalParameterRef.Value != null)
                        {
                            string romBlockParamSymbol = "Rte_";
                            // The ROM block symbol comes from the parameter assigned in role
                            // defaultValue. A shared parameter is prefixed with the component type
                            // name, any other with the instance name. Parameter Init gives
                            // Rte_CtrlType_Init when it is shared by type CtrlType, and
                            // Rte_Ctrl_Init when it belongs to instance Ctrl.
                            if (componentInstance.SwcInternalBehavior.SharedParameters.Contains(defaultValueAssignment.UsedParameterElement.Value.LocalParameterRef.Value))
                            {
                                romBlockParamSymbol += componentInstance.Type.ShortName.Value;
                            }
                            else
                            {
                                romBlockParamSymbol += componentInstance.Name;
                            }

                            romBlockParamSymbol = romBlockParamSymbol + '_' + defaultValueAssignment.UsedParameterElement.Value.LocalParameterRef.Value.ShortName.Value;
                            nvBlock.RomBlockLocationSymbol = romBlockParamSymbol;
                        }
                        else
                        {
                            nvBlock.RomBlockLocationSymbol = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the paths of all component types that need a calibration entry, adding missing
        /// entries along the way, then passes the full list to the wrapper's removal step.
        /// </summary>
        private static void UpdateComponentTypeCalibrations(IEnumerable<ISwComponentType> swcsTypes, RteWrapper rteWrapper)
        {
            List<string> requiredCtsList = new List<string>();

            // Add CTS for runnable calibrations
            AddComponentTypeSettings(rteWrapper, swcsTypes, requiredCtsList);

            rteWrapper.RemoveComponentTypeCalibrations(requiredCtsList);
        }

        /// <summary>
        /// Null types are skipped and existing entries are not modified. New entries are created
        /// with the third argument true. The Contains check keeps each path in the required list
        /// only once.
        /// </summary>
        private static void AddComponentTypeSettings(RteWrapper rteWrapper, IEnumerable<ISwComponentType> swcList, List<string> requiredCtsList)
        {
            foreach (ISwComponentType swc in swcList)
            {
                if (swc == null)
                {
                    continue;
                }

                var autosarPathName = swc.AUTOSARPathName;
                var shortName = swc.ShortName.Value;
                if (!rteWrapper.ExistsComponentTypeCalibration(autosarPathName))
                {
                    rteWrapper.AddComponentTypeCalibration(shortName, autosarPathName, true);
                }

                if (!requiredCtsList.Contains(autosarPathName))
                {
                    requiredCtsList.Add(autosarPathName);
                }
            }
        }

        private static void UpdateOsInteraction(RteWrapper rteWrapper, IEcucValueCollection ecuConfiguration)
        {
            if (!rteWrapper.IsTornetecRteConfiguration)
            {
                // not relevant for AUTOSAR RTEs
                return;
            }

            // Only the first module whose definition ref is Os is used. Without an OS module the
            // task list is empty.
            IEcucModuleConfigurationValues os = ecuConfiguration.GetModulesByDefinitionRef("Os").FirstOrDefault();
            IEnumerable<string> ecucOsTaskNames;
            if (os != null)
            {
                // Task paths come from all OsTask containers. The query is lazy and is enumerated
                // by RemoveOsActivations and again by the loop.
                ecucOsTaskNames = os.GetContainerByDefinitionRef("OsTask").Select(task => task.AUTOSARPathName);
            }
            else
            {
                ecucOsTaskNames = new List<string>();
            }

            if (os != null)
            {
                rteWrapper.UpdateOsInteractions(os);
            }

            // The wrapper receives the current task paths for its removal handling. Without an OS
            // module that list is empty.
            rteWrapper.RemoveOsActivations(ecucOsTaskNames);

            foreach (string osTask in ecucOsTaskNames)
            {
                // The activation name is the part of the path after the last '/';
                // /Ecu/Os/Task_10ms gives Task_10ms. A path without '/' gives the whole path,
                // because LastIndexOf returns -1 and Substring starts at 0.
                string name = osTask.Substring(osTask.LastIndexOf('/') + 1);
                IRteUsedOsActivation osActivation = rteWrapper.GetExistingOsActivation(osTask);
                // A missing activation is added, and an existing one is renamed only when its name
                // differs.
                if (osActivation == null)
                {
                    rteWrapper.AddOsActivation(name, osTask);
                }
                else if (osActivation.GetName() != name)
                {
                    osActivation.SetName(name);
                }
            }

            // update the Os tickduration from Os config
            try
            {
                // The timeout counter is looked up by the last segment of the stored reference
                // path. Any exception in this block is swallowed, so a broken counter setup never
                // stops the update.
                string counterName = rteWrapper.GetOsTimeoutCounterRefString();
                if (!string.IsNullOrEmpty(counterName))
                {
                    // example counter name = /AUTOSAR/EcuDefs/Os/OsCounter | counter name = "OsCounter", get the last part by cutting the string after last ('/')
                    string[] pathSegments = counterName.Split('/');
                    counterName = pathSegments[pathSegments.Length - 1];
                    if (os != null)
                    {
                        var osCounter = os.GetContainerByDefinitionRef("OsCounter").FirstOrDefault(c => c.ShortName.Value.Equals(counterName));
                        // A counter name not found in the OS module resets the stored counter
                        // reference. Without an OS module nothing changes.
                        if (osCounter == null)
                        {
                            rteWrapper.ResetOsTimeoutCounterRefString();
                        }
                        else
                        {
                            var parameter = osCounter.GetParametersByDefinitionRef("OsSecondsPerTick").FirstOrDefault() as IEcucNumericalParamValue;

                            if (parameter != null && parameter.Value.Value != null)
                            {
                                string secondsPerTickText = parameter.Value.Value.ReadableContent();

                                // The seconds-per-tick text is parsed with invariant culture and
                                // any number style. It is stored only when parsing succeeds and
                                // the overflow check does not flag the text; otherwise the old
                                // value stays. The text 0.001 gives 0.001 seconds per tick.
                                if (double.TryParse(secondsPerTickText, NumberStyles.Any, CultureInfo.InvariantCulture, out var secondsPerTick) && !secondsPerTick.IsOverflow(secondsPerTickText, ParseInput.Empty))
                                {
                                    rteWrapper.SetOsCounterSecondsPerTicks(secondsPerTick);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // can not get OsCounterTicduration from Os do nothing
            }
        }

        private static void UpdateRteIntervention(IEcucModuleConfigurationValues rteConfig, RteWrapper rteWrapper, IEcucValueCollection ecuConfiguration)
        {
            // Only RTE modules that expose intervention settings are processed; others are left as
            // they are.
            IRte_RteIntervention tornetecRte = rteWrapper.WrappedModule as IRte_RteIntervention;
            if (tornetecRte != null)
            {
                UpdateRteInterventionEnableSignals(tornetecRte);
                UpdateRteInterventionService(tornetecRte);

                IList<IRteInterventionPoint> testPoints = tornetecRte.RteIntervention.RteInterventionPoint;
                // The point list is passed by reference, but the callee only removes items from it
                // in place and never assigns the variable.
                UpdateTestPointConfiguration(rteConfig, ref testPoints);
            }
        }

        /// <summary>
        /// When interventions are disabled globally, each enable entry loses its data element
        /// reference. Separately, an entry whose input kind is data element loses its DAP signal
        /// reference, so it keeps at most the data element reference.
        /// </summary>
        internal static void UpdateRteInterventionEnableSignals(IRte_RteIntervention tornetecRte)
        {
            foreach (IRteInterventionServiceEnable interventionServiceEnable in tornetecRte.RteIntervention.RteInterventionServiceEnable)
            {
                if (!tornetecRte.RteIntervention.RteInterventionEnabled && !string.IsNullOrEmpty(interventionServiceEnable.DataElementRef))
                {
                    interventionServiceEnable.DataElementRef = null;
                }

                if (interventionServiceEnable.RteInterventionServiceEnableInput == EnumRteInterventionServiceEnableInput.DataElement && !string.IsNullOrEmpty(interventionServiceEnable.DapSignalRef))
                {
                    interventionServiceEnable.DapSignalRef = null;
                }
            }
        }

        /// <summary>
        /// When interventions are disabled, clears the service runnable reference and the data
        /// element references of the input and output service ports. Port lists that do not hold
        /// exactly one entry are left as they are.
        /// </summary>
        internal static void UpdateRteInterventionService(IRte_RteIntervention tornetecRte)
        {
            foreach (IRteInterventionService interventionService in tornetecRte.RteIntervention.RteInterventionService)
            {
                if (!tornetecRte.RteIntervention.RteInterventionEnabled)
                {
                    if (!string.IsNullOrEmpty(interventionService.RteInterventionServiceRunnableRef))
                    {
                        interventionService.RteInterventionServiceRunnableRef = null;
                    }

                    if (interventionService.RteInterventionServiceOutput != null && interventionService.RteInterventionServiceOutput.RteServicePort != null && interventionService.RteInterventionServiceOutput.RteServicePort.Count == 1 &&
                        !string.IsNullOrEmpty(interventionService.RteInterventionServiceOutput.RteServicePort[0].DataElementRef))
                    {
                        interventionService.RteInterventionServiceOutput.RteServicePort[0].DataElementRef = null;
                    }

                    if (interventionService.RteInterventionServiceInput != null && interventionService.RteInterventionServiceInput.RteServicePort != null && interventionService.RteInterventionServiceInput.RteServicePort.Count == 1 &&
                        !string.IsNullOrEmpty(interventionService.RteInterventionServiceInput.RteServicePort[0].DataElementRef))
                    {
                        interventionService.RteInterventionServiceInput.RteServicePort[0].DataElementRef = null;
                    }
                }
            }
        }

        /// <summary>
        /// Derives the generated API name of each intervention point and removes points whose name
        /// is invalid, empty or already used. It then renames the remaining points in two passes.
        /// An empty list returns at once.
        /// </summary>
        internal static void UpdateTestPointConfiguration(IEcucModuleConfigurationValues rteConfig, ref IList<IRteInterventionPoint> testPoints)
        {
            if (testPoints.Count == 0)
            {
                return;
            }

            var testPointNameMapping = new Dictionary<string, IRteInterventionPoint>();
            var invalidNameTestPointMapping = new Dictionary<string, List<IRteInterventionPoint>>();

            // The ECU's flat view prototype provides the instance tree used to look up port
            // instances and to resolve data accesses.
            var rootSwCompositionInstance = new ComponentInstance(((IEcuConfiguration) rteConfig.RootAutosar).GetEcuFlatViewPrototype());
            foreach (IRteInterventionPoint interventionPoint in testPoints)
            {
                string name = string.Empty;
                ElementCheckResult result = ElementCheckResult.Empty;

                IPortPrototype port = null;
                try
                {
                    bool compatibilityCheckRequired = false;
                    if (!string.IsNullOrEmpty(interventionPoint.DelegationPortDataElementRef))
                    {
                        // Resolves the delegation reference to an instance reference and takes the
                        // first port from its context, trying R, then P, then PR port prototypes.
                        InstanceRefHelper.ResolvedIref iref = InstanceRefHelper.Resolve(rteConfig, interventionPoint.DelegationPortDataElementRef);
                        if (iref.Context != null && iref.Context.ContainsKey("R-PORT-PROTOTYPE"))
                        {
                            port = iref.Context["R-PORT-PROTOTYPE"].FirstOrDefault() as IPortPrototype;
                        }
                        else if (iref.Context != null && iref.Context.ContainsKey("P-PORT-PROTOTYPE"))
                        {
                            port = iref.Context["P-PORT-PROTOTYPE"].FirstOrDefault() as IPortPrototype;
                        }
                        else if (iref.Context != null && iref.Context.ContainsKey("PR-PORT-PROTOTYPE"))
                        {
                            port = iref.Context["PR-PORT-PROTOTYPE"].FirstOrDefault() as IPortPrototype;
                        }

                        PortInstance portInstance;
                        if (port != null && rootSwCompositionInstance.Ports.TryGetValue(port, out portInstance))
                        {
                            // A point whose port, or any port connected inside it, has data
                            // mappings gets no name in this pass. It then falls into the invalid
                            // map under the key empty and is removed from the list.
                            if (portInstance.DataMappings.Count > 0 || portInstance.InsideConnectedPorts.Any(p => p.DataMappings.Count > 0))
                            {
                                compatibilityCheckRequired = true;
                            }
                        }
                    }

                    if (!compatibilityCheckRequired)
                    {
                        RteInterventionHelper.DataAccess dataAccess = new RteInterventionHelper.DataAccess(rteConfig, interventionPoint, rootSwCompositionInstance);
                        // Naming is skipped only when the data type is reported as unsupported.
                        // The name then stays empty and the point is dropped below.
                        if (dataAccess.HasSupportedDataType != false)
                        {
                            switch (dataAccess.AutosarDataType)
                            {
                                case RteInterventionHelper.AutosarDataTypeEnum.SenderReceiver:
                                    string apiInvalid, apiFeedback;
                                    name = GetTestPointName(interventionPoint, dataAccess, out apiInvalid, out apiFeedback);
                                    // For sender-receiver writes, the invalidate API name replaces
                                    // the plain name when an earlier point already holds the plain
                                    // name or this point's own name starts with Rte_Invalidate.
                                    // The feedback check then runs on the possibly replaced name.
                                    // Example: if Rte_Write_C_P_D_s is taken and the invalidate
                                    // API exists, this point becomes Rte_Invalidate_C_P_D_s.
                                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(apiInvalid) && (testPointNameMapping.ContainsKey(name) || interventionPoint.GetName().StartsWith("Rte_Invalidate")))
                                    {
                                        name = apiInvalid;
                                    }

                                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(apiFeedback) && (testPointNameMapping.ContainsKey(name) || interventionPoint.GetName().StartsWith("Rte_Feedback")))
                                    {
                                        name = apiFeedback;
                                    }

                                    break;

                                case RteInterventionHelper.AutosarDataTypeEnum.Irv:
                                    // Inter-runnable variable accesses use the IRV overload, which
                                    // may also change the point's kind.
                                    name = GetTestPointName(interventionPoint, dataAccess);
                                    break;

                                case RteInterventionHelper.AutosarDataTypeEnum.ClientServer:
                                    // Client-server accesses are named by
                                    // GetClientServerTestPointName.
                                    name = GetClientServerTestPointName(interventionPoint, dataAccess);
                                    break;
                            }
                        }

                        if (!string.IsNullOrEmpty(name))
                        {
                            // Names must match an identifier pattern: a letter followed by
                            // letters, digits or underscores. A failing name produces one warning
                            // per distinct name, and every point with that name is collected for
                            // removal.
                            result = ElementCheckResultHelper.StringConfirmsPattern(name, @"[a-zA-Z][a-zA-Z0-9_]*");

                            if (result.Exception != null)
                            {
                                if (!invalidNameTestPointMapping.ContainsKey(name))
                                {
                                    invalidNameTestPointMapping.Add(name, new List<IRteInterventionPoint>());
                                    RteGenerationControllerMessages.InvalidInterventionPointNameWarningMessage(name).Submit();
                                }

                                if (!invalidNameTestPointMapping[name].Contains(interventionPoint))
                                {
                                    invalidNameTestPointMapping[name].Add(interventionPoint);
                                }
                            }
                        }
                        else
                        {
                            result = ElementCheckResult.Empty;
                        }
                    }
                }
                catch
                {
                    // Any exception while naming a point emits a warning that names the point. The
                    // point keeps whatever name was set before the exception, usually empty, and
                    // goes through the check below.
                    RteGenerationControllerMessages.InvalidInterventionPointConfigurationWarningMessage(interventionPoint.GetName()).Submit();
                }

                // A point is kept only when its name is non-empty, matches the pattern and is not
                // used by an earlier point. Later points with a taken name go to the invalid map,
                // so the first point in list order keeps a shared name. Points without a name are
                // grouped under the key empty.
                if (!string.IsNullOrEmpty(name) && !testPointNameMapping.ContainsKey(name) && result.Exception == null)
                {
                    if (!testPointNameMapping.ContainsKey(name))
                    {
                        testPointNameMapping.Add(name, interventionPoint);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(name))
                    {
                        name = "empty";
                    }

                    if (!invalidNameTestPointMapping.ContainsKey(name))
                    {
                        invalidNameTestPointMapping.Add(name, new List<IRteInterventionPoint>());
                    }

                    if (!invalidNameTestPointMapping[name].Contains(interventionPoint))
                    {
                        invalidNameTestPointMapping[name].Add(interventionPoint);
                    }
                }
            }

            // Removal happens after the scan, so the enumeration of testPoints above is never
            // disturbed.
            foreach (List<IRteInterventionPoint> list in invalidNameTestPointMapping.Values)
            {
                foreach (IRteInterventionPoint point in list)
                {
                    testPoints.Remove(point);
                }
            }

            // Renaming without SetName needs ContainerBase's private name field, obtained by
            // reflection. If the field cannot be found, renaming is skipped and only the removals
            // above take effect.
            FieldInfo nameField = typeof(ContainerBase).GetField("name", BindingFlags.NonPublic | BindingFlags.Instance);
            if (nameField == null)
            {
                return;
            }

            // Checking if the host rte is created by coder
            bool rteCreatedByCoder = false;
            // Only the first accepted point is examined. Its container's grandparent must be an
            // intervention container that already has services, and the result then applies to
            // every point.
            if (testPointNameMapping.Count > 0)
            {
                KeyValuePair<string, IRteInterventionPoint> firstTestPoint = testPointNameMapping.ElementAt(0);
                IRteIntervention tornetecRteIntervention = ((firstTestPoint.Value as ContainerBase).Parent as IContainerSource).Parent as IRteIntervention;
                rteCreatedByCoder = tornetecRteIntervention != null && tornetecRteIntervention.RteInterventionService != null && tornetecRteIntervention.RteInterventionService.Count > 0;
            }

            // First pass: every point whose short name differs from its computed name gets a
            // temporary name, A followed by the 32 hex digits of a new GUID. The leading letter
            // makes it a valid identifier, and the pass ensures no two points share a name while
            // the final names are assigned.
            foreach (KeyValuePair<string, IRteInterventionPoint> currentMapping in testPointNameMapping)
            {
                // setting unique ASCI names to prevent illegal ASCI conflicts
                string shortName = currentMapping.Value.GetName();
                string name = currentMapping.Key;
                if (shortName != name)
                {
                    string guid = "A" + Guid.NewGuid().ToString().Replace("-", string.Empty);
                    // In a configuration with services the name is changed through SetName;
                    // otherwise the private field is written directly.
                    if (rteCreatedByCoder)
                    {
                        currentMapping.Value.SetName(guid);
                    }
                    else
                    {
                        nameField.SetValue(currentMapping.Value, guid);
                    }
                }
            }

            // Second pass: the computed API name becomes the long name, and the short name is the
            // shortened form computed by the helper. The comparison sees the temporary names from
            // the first pass, so every point renamed there is renamed again here.
            foreach (KeyValuePair<string, IRteInterventionPoint> currentMapping in testPointNameMapping)
            {
                // setting ASCI name (uniqueness in case of inter module intervention)
                string shortName = currentMapping.Value.GetName();
                string name = currentMapping.Key;
                if (shortName != name)
                {
                    RteInterventionHelper.RteInterventionHelper.SetLongName(currentMapping.Value, name);
                    string asciName = RteInterventionHelper.RteInterventionHelper.ComputeShortInterventionPointName(name);
                    if (rteCreatedByCoder)
                    {
                        currentMapping.Value.SetName(asciName);
                    }
                    else
                    {
                        nameField.SetValue(currentMapping.Value, asciName);
                    }
                }
            }
        }

        private static BaseTypeEnum GetDataType(IEcucModuleConfigurationValues rteConfig, IRteInterventionPoint testPoint)
        {
            // The DataAccess object is built before the kind check, so it is constructed even for
            // observe points.
            RteInterventionHelper.DataAccess dataAccess = new RteInterventionHelper.DataAccess(rteConfig, testPoint, null);
            // Observe points always count as boolean. Other points use the base type of the
            // resolved implementation data type, or Unknown when no data type helper or
            // implementation type exists.
            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
            {
                return BaseTypeEnum.Bool;
            }

            if (dataAccess.DataTypeHelper == null || dataAccess.DataTypeHelper.ImplementationDataType == null)
            {
                return BaseTypeEnum.Unknown;
            }

            return dataAccess.DataTypeHelper.ImplementationDataType.ResolveReference().GetBaseTypeEnum();
        }

        internal static bool CheckTestPointCompatibility(IEcucModuleConfigurationValues rteConfig, ref IList<IRteInterventionPoint> testPoints)
        {
            // Checks that every point has the kind of the reference point and, for non-observe
            // kinds, a data type compatible with the reference point's type. Incompatible points
            // are removed from the list. The result is true only if none were found; a null list
            // and any exception give false, and an empty list gives true.
            try
            {
                if (testPoints == null)
                {
                    return false;
                }

                if (testPoints.Count == 0)
                {
                    return true;
                }

                List<IRteInterventionPoint> invalidTestPoints = new List<IRteInterventionPoint>();
                IRteInterventionPoint referenceInterventionPoint = null;
                DataTypeHelper referenceDataTypeHelper = null;
                bool compatible = true;
                bool kindCompatible = true;
                for (int i = 0; i < testPoints.Count; i++)
                {
                    if (referenceInterventionPoint == null)
                    {
                        referenceInterventionPoint = testPoints[i];
                    }

                    // The reference is the first point, or the next point reached after a reset. A
                    // point of a different kind is removed and makes the result false.
                    if (referenceInterventionPoint.RteInterventionPointKind != testPoints[i].RteInterventionPointKind)
                    {
                        invalidTestPoints.Add(testPoints[i]);
                        kindCompatible = false;
                        continue;
                    }

                    // Observe points carry no data type, so the type comparison is skipped for
                    // them.
                    if (referenceInterventionPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                    {
                        continue;
                    }

                    // If the reference point has no data type helper, it is removed and the
                    // reference is cleared, so the next point becomes the new reference. With
                    // points A (no type), B and C, A is removed and C is compared with B. This
                    // case does not clear the compatible flag.
                    if (referenceDataTypeHelper == null)
                    {
                        RteInterventionHelper.DataAccess referenceDataAccess = new RteInterventionHelper.DataAccess(rteConfig, referenceInterventionPoint, null);
                        if (referenceDataAccess.DataTypeHelper == null)
                        {
                            invalidTestPoints.Add(testPoints[i]);
                            referenceInterventionPoint = null;
                            continue;
                        }

                        referenceDataTypeHelper = referenceDataAccess.DataTypeHelper;
                    }

                    RteInterventionHelper.DataAccess dataAccess = new RteInterventionHelper.DataAccess(rteConfig, testPoints[i], null);
                    if (dataAccess.DataTypeHelper == null)
                    {
                        invalidTestPoints.Add(testPoints[i]);
                        compatible = false;
                        continue;
                    }

                    DataTypeHelper currentDataTypeHelper = dataAccess.DataTypeHelper;
                    // Compatibility is checked from the reference type toward the current type,
                    // with a null argument and two false flags.
                    if (
                        !referenceDataTypeHelper.ImplementationDataType.CheckIsCompatible(
                            currentDataTypeHelper.ImplementationDataType, null, false, false))
                    {
                        invalidTestPoints.Add(testPoints[i]);
                        compatible = false;
                    }
                }

                foreach (IRteInterventionPoint point in invalidTestPoints)
                {
                    testPoints.Remove(point);
                }

                // Uses the non-short-circuit & on two values that are already computed, so the
                // result equals kindCompatible && compatible.
                return kindCompatible & compatible;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds Rte_Call_ (or Rte_Result_ for asynchronous results that have a result point),
        /// then the prototype, port and operation joined by underscores, then a suffix: _s for
        /// observe, or _&lt;argument&gt;_r for gain and _&lt;argument&gt;_w for offset when the
        /// operation has an argument. Prototype C, port P, operation Op and argument a give
        /// Rte_Call_C_P_Op_a_r for gain.
        /// </summary>
        private static string GetClientServerTestPointName(IRteInterventionPoint testPoint, RteInterventionHelper.DataAccess dataAccess)
        {
            string name = string.Empty;

            if (dataAccess == null || string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName))
            {
                // Returns null without a component prototype name, but an empty string when no
                // access type or kind case applies, for example gain without an operation
                // argument.
                return null;
            }

            if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.ClientServer)
            {
                string baseName = "Rte_Call_" + dataAccess.SwComponentPrototypeName + "_" + dataAccess.PortName + "_" + dataAccess.ClientServerOperationName;
                switch (testPoint.RteInterventionPointKind)
                {
                    case EnumRteInterventionPointKind.Observe:
                        // A base name that already ends in '_' gets only s appended, so the suffix
                        // never introduces a double underscore.
                        name = baseName.EndsWith("_") ? baseName + "s" : baseName + "_s";
                        break;

                    case EnumRteInterventionPointKind.Gain:
                        if (dataAccess.HasOperationArgument == false)
                        {
                            break;
                        }

                        name = baseName + "_" + dataAccess.OperationArgumentName + "_r";
                        break;

                    case EnumRteInterventionPointKind.Offset:
                        if (dataAccess.HasOperationArgument == false)
                        {
                            break;
                        }

                        name = baseName + "_" + dataAccess.OperationArgumentName + "_w";
                        break;
                }
            }

            if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.AsynchronousClientServerResult)
            {
                string baseName;
                if (dataAccess.HasAsyncServerCallResultPoint)
                {
                    baseName = "Rte_Result_" + dataAccess.SwComponentPrototypeName + "_" + dataAccess.PortName + "_" + dataAccess.ClientServerOperationName;
                }
                else
                {
                    baseName = "Rte_Call_" + dataAccess.SwComponentPrototypeName + "_" + dataAccess.PortName + "_" + dataAccess.ClientServerOperationName;
                }

                switch (testPoint.RteInterventionPointKind)
                {
                    case EnumRteInterventionPointKind.Observe:
                        name = baseName.EndsWith("_") ? baseName + "s" : baseName + "_s";
                        break;

                    case EnumRteInterventionPointKind.Gain:
                        if (dataAccess.HasOperationArgument == false)
                        {
                            break;
                        }

                        name = baseName + "_" + dataAccess.OperationArgumentName + "_r";
                        break;

                    case EnumRteInterventionPointKind.Offset:
                        if (dataAccess.HasOperationArgument == false)
                        {
                            break;
                        }

                        name = baseName + "_" + dataAccess.OperationArgumentName + "_w";
                        break;
                }
            }

            return name;
        }

        private static string GetTestPointName(IRteInterventionPoint testPoint, RteInterventionHelper.DataAccess dataAccess)
        {
            // Names inter-runnable variable accesses, and only gain and offset points qualify.
            // Read accesses force the kind to gain and write accesses force it to offset, changing
            // the point itself. The name is prefix, prototype, runnable and variable joined by
            // underscores, for example Rte_IrvRead_C_Run_V. Other access types return an empty
            // string.
            if (dataAccess == null || string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) || !(testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Gain || testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset))
            {
                return null;
            }

            string name = string.Empty;

            if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.InterExclusiveAreaRead || dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.IntraExclusiveAreaRead)
            {
                if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                {
                    testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Gain;
                }

                if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.InterExclusiveAreaRead)
                {
                    // name is still empty here, so each branch just sets the prefix.
                    name = "Rte_IrvRead_" + name;
                }
                else if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.IntraExclusiveAreaRead)
                {
                    name = "Rte_IrvIRead_" + name;
                }
            }
            else if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.InterExclusiveAreaWrite || dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.IntraExclusiveAreaWrite)
            {
                if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Gain)
                {
                    testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Offset;
                }

                if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.InterExclusiveAreaWrite)
                {
                    name = "Rte_IrvWrite_" + name;
                }
                else if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.IntraExclusiveAreaWrite)
                {
                    name = "Rte_IrvIWrite_" + name;
                }
            }

            if (!string.IsNullOrEmpty(name))
            {
                // The prefix alone marks a matched access; the runnable and local variable of the
                // data access complete the name.
                name = name + dataAccess.SwComponentPrototypeName + "_" + dataAccess.Runnable.ShortName.Value + "_" + dataAccess.LocalVariable.ShortName.Value;
            }

            return name;
        }

        private static string GetTestPointName(IRteInterventionPoint testPoint, RteInterventionHelper.DataAccess dataAccess, out string apiInvalid, out string apiFeedback)
        {
            string name = string.Empty;
            apiInvalid = string.Empty;
            apiFeedback = string.Empty;

            // Names sender-receiver accesses and may change the point's kind to match the access
            // direction. It returns null without a port or data type name. The type string, port
            // and data name joined by an underscore (for example P_D), is the tail of every name.
            if (dataAccess == null || string.IsNullOrEmpty(dataAccess.PortName) || string.IsNullOrEmpty(dataAccess.VariableDataTypeName))
            {
                return null;
            }

            try
            {
                // Offset is turned into gain before the switch, for every access type. Inside the
                // switch, an offset kind can only come from a case that converts gain to offset
                // itself.
                if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                {
                    testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Gain;
                }

                string typeString = dataAccess.PortName + "_" + dataAccess.VariableDataTypeName;

                switch (dataAccess.DataAccessType)
                {
                    // Available Indata/InMessage type modifiers
                    case RteInterventionHelper.DataAccessEnum.DataElementRead:
                    case RteInterventionHelper.DataAccessEnum.DataElementReadReceiver:
                    case RteInterventionHelper.DataAccessEnum.DataElementDataReadAccess:
                        // Explicit reads. Gain gives Rte_DRead_ for data read access and Rte_Read_
                        // otherwise; observe gives the Rte_Read_ form with _s, except for data
                        // read access. Queued event messages give Rte_Receive_..._s for observe
                        // only. Prototype C, port P and data D with gain give Rte_Read_C_P_D.
                        if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                        {
                            testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Gain;
                        }

                        if (dataAccess.IsDataElement)
                        {
                            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Gain)
                            {
                                // Data element
                                if (dataAccess.DataAccessType == RteInterventionHelper.DataAccessEnum.DataElementDataReadAccess)
                                {
                                    // An empty prototype name drops that part entirely, for
                                    // example Rte_DRead_P_D.
                                    name = "Rte_DRead_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") +
                                           typeString;
                                }
                                else
                                {
                                    name = "Rte_Read_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") +
                                           typeString;
                                }
                            }
                            else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                            {
                                if (dataAccess.DataAccessType != RteInterventionHelper.DataAccessEnum.DataElementDataReadAccess)
                                {
                                    name = "Rte_Read_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString + "_s";
                                }
                            }
                        }
                        else if (dataAccess.IsEventMessage && testPoint.RteInterventionPointKind != EnumRteInterventionPointKind.Gain)
                        {
                            // QUEUED
                            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                            {
                                name = "Rte_Receive_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString + "_s";
                            }
                        }

                        break;

                    case RteInterventionHelper.DataAccessEnum.DataReadAccess:
                        // Implicit reads. Gain gives Rte_IRead_ with optional prototype and
                        // runnable parts. Observe gives Rte_IStatus_ only when a required com spec
                        // has a positive alive timeout, has handle-never-received set, or the
                        // invalidation policy is not None.
                        if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                        {
                            testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Gain;
                        }

                        if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Gain)
                        {
                            name = "Rte_IRead_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + (string.IsNullOrEmpty(dataAccess.RunnableName) ? string.Empty : dataAccess.RunnableName + "_") + typeString;
                        }
                        else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                        {
                            // The data element's owner is cast to a sender-receiver interface to
                            // read the element's invalidation policy.
                            HandleInvalidEnum invalidationPolicy = (dataAccess.VariableDataType.Owner as ISenderReceiverInterface).GetInvalidationPolicy(dataAccess.VariableDataType);
                            if (dataAccess.HasRequiredComSpec)
                            {
                                if ((dataAccess.RequiredComSpec.AliveTimeout.Value.HasValue && dataAccess.RequiredComSpec.AliveTimeout.Value.Value > 0) || (dataAccess.RequiredComSpec.HandleNeverReceived.Value.HasValue && dataAccess.RequiredComSpec.HandleNeverReceived.Value.Value) || invalidationPolicy != HandleInvalidEnum.None)
                                {
                                    name = "Rte_IStatus_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + (string.IsNullOrEmpty(dataAccess.RunnableName) ? string.Empty : dataAccess.RunnableName + "_") + typeString;
                                }
                            }
                        }

                        break;

                    // Available Indata/InMessage type modifiers
                    case RteInterventionHelper.DataAccessEnum.DataElementWrite:
                        // Explicit writes turn gain into offset. Data elements give Rte_Write_ for
                        // offset and the _s form for observe. Queued event messages give Rte_Send_
                        // in the same two forms.
                        if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Gain)
                        {
                            testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Offset;
                        }

                        if (dataAccess.IsDataElement)
                        {
                            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                            {
                                name = "Rte_Write_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString;
                            }
                            else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                            {
                                name = "Rte_Write_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString + "_s";

                                HandleInvalidEnum invalidationPolicy = (dataAccess.VariableDataType.Owner as ISenderReceiverInterface).GetInvalidationPolicy(dataAccess.VariableDataType);

                                if (dataAccess.HasProvidedComSpec)
                                {
                                    // On observe points, the replace and keep-last invalidation
                                    // policies add an Rte_Invalidate_..._s alternative when a
                                    // provided com spec exists. A transmission acknowledgement
                                    // with a timeout adds an Rte_Feedback_..._s alternative.
                                    if (invalidationPolicy == HandleInvalidEnum.Replace || invalidationPolicy == HandleInvalidEnum.KeepLast)
                                    {
                                        apiInvalid = "Rte_Invalidate_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString + "_s";
                                    }
                                }

                                if (dataAccess.HasProvidedComSpec && dataAccess.ProvidedComSpec.TransmissionAcknowledge != null && dataAccess.ProvidedComSpec.TransmissionAcknowledge.Value != null && dataAccess.ProvidedComSpec.TransmissionAcknowledge.Value.Timeout != null)
                                {
                                    apiFeedback = "Rte_Feedback_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString + "_s";
                                }
                            }
                        }
                        else if (dataAccess.IsEventMessage)
                        {
                            // QUEUED
                            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                            {
                                name = "Rte_Send_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString;
                            }
                            else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                            {
                                name = "Rte_Send_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString + "_s";
                            }
                        }

                        break;

                    case RteInterventionHelper.DataAccessEnum.DataWriteAccess:
                        // Implicit writes are always offset, whatever kind was requested, and are
                        // always named Rte_IWrite_ with optional prototype and runnable parts.
                        testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Offset;
                        name = "Rte_IWrite_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + (string.IsNullOrEmpty(dataAccess.RunnableName) ? string.Empty : dataAccess.RunnableName + "_") + typeString;
                        break;

                    case RteInterventionHelper.DataAccessEnum.CrossDataReceivePointRead:
                        // Cross reads use the explicit Rte_Read_ forms when a data receive point
                        // is referenced, otherwise the implicit Rte_IRead_ and Rte_IStatus_ forms.
                        // The status condition here accepts any alive timeout that has a value,
                        // including zero.
                        if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                        {
                            testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Gain;
                        }

                        if (!string.IsNullOrEmpty(testPoint.DataReceivePointRef))
                        {
                            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Gain)
                            {
                                name = "Rte_Read_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString;
                            }
                            else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                            {
                                name = "Rte_Read_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString + "_s";
                            }
                        }
                        else
                        {
                            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Gain)
                            {
                                name = "Rte_IRead_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + (string.IsNullOrEmpty(dataAccess.RunnableName) ? string.Empty : dataAccess.RunnableName + "_") + typeString;
                            }
                            else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                            {
                                HandleInvalidEnum invalidationPolicy = (dataAccess.VariableDataType.Owner as ISenderReceiverInterface).GetInvalidationPolicy(dataAccess.VariableDataType);
                                if (dataAccess.HasRequiredComSpec)
                                {
                                    if (dataAccess.RequiredComSpec.AliveTimeout.Value.HasValue || (dataAccess.RequiredComSpec.HandleNeverReceived.Value.HasValue && dataAccess.RequiredComSpec.HandleNeverReceived.Value.Value) || invalidationPolicy != HandleInvalidEnum.None)
                                    {
                                        name = "Rte_IStatus_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + (string.IsNullOrEmpty(dataAccess.RunnableName) ? string.Empty : dataAccess.RunnableName + "_") + typeString;
                                    }
                                }
                            }
                        }

                        break;

                    case RteInterventionHelper.DataAccessEnum.CrossDataSendPointRead:
                        // Cross sends use the explicit Rte_Write_ forms when a data send point is
                        // referenced. Otherwise only offset gets a name, the implicit Rte_IWrite_
                        // form; observe stays empty.
                        if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Gain)
                        {
                            testPoint.RteInterventionPointKind = EnumRteInterventionPointKind.Offset;
                        }

                        if (!string.IsNullOrEmpty(testPoint.DataSendPointRef))
                        {
                            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                            {
                                name = "Rte_Write_" + dataAccess.SwComponentPrototypeName + "_" + typeString;
                            }
                            else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Observe)
                            {
                                name = "Rte_Write_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + typeString + "_s";
                            }
                        }
                        else
                        {
                            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.Offset)
                            {
                                name = "Rte_IWrite_" + (string.IsNullOrEmpty(dataAccess.SwComponentPrototypeName) ? string.Empty : dataAccess.SwComponentPrototypeName + "_") + (string.IsNullOrEmpty(dataAccess.RunnableName) ? string.Empty : dataAccess.RunnableName + "_") + typeString;
                            }
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception during naming is reported and yields an empty name. Kind changes
                // made before the exception stay on the point.
                RteGenerationControllerMessages.RteXcgErrorMessage(ex.Message).Submit();
                name = string.Empty;
            }

            return name;
        }

        /// <summary>
        /// <para>Updates the mapping of RTE base types to associated AUTOSAR base types in the module configuration.</para>
        /// </summary>
        /// <param name="ecuConfig">The ECU configuration of the ECU.</param>
        /// <param name="rteModule">The RTE module configuration to update.</param>
        private static void UpdateBaseTypeMappingsInternal(IEcuConfiguration ecuConfig, IRte rteModule)
        {
            // Null inputs return without changes.
            if ((ecuConfig == null) || (rteModule == null))
            {
                return;
            }

            // The ECU configuration's platform value names the target config file, and
            // working-directory macros in it are resolved. Without a platform, TargetConfig.xml
            // under the application root's TargetModules Unknown folder is used.
            string targetConfigPath = ecuConfig.Platform.Value;
            if (string.IsNullOrEmpty(targetConfigPath))
            {
                targetConfigPath = ServiceProvider.TryGetService<IEnvironmentManager>().ApplicationRoot + "\\TargetModules\\SrcFiles\\Unknown\\Unknown\\TargetConfig.xml";
            }
            else
            {
                targetConfigPath = RteWrapper.ResolveWorkingDirMacros(targetConfigPath, null, null, null);
            }

            // A missing file stops the whole configuration update with an RtePluginException.
            if (!File.Exists(targetConfigPath))
            {
                throw new RtePluginException(RteGenerationControllerMessages.TargetConfigErrorMessage(targetConfigPath));
            }

            // The module's mapping list is wrapped for the import and disposed at the end of the
            // using block. CreateOrGetContainer finds or creates mappings through this wrapper.
            using (SynchronizedContainerList<IRteBaseTypeMapping> baseTypeMappings = new SynchronizedContainerList<IRteBaseTypeMapping>(rteModule.RteBaseTypeMapping))
            {
                // import RTE data type settings from target config file
                ImportDataTypeSettings(targetConfigPath, baseTypeMappings, GetSwBaseTypes(ecuConfig));
            }
        }

        /// <summary>
        /// <para>Returns the AUTOSAR base types of the SystemDesk project and its ECU configuration.</para>
        /// </summary>
        /// <param name="ecuConfiguration">The ECU configuration to get the base types from.</param>
        /// <returns>The AUTOSAR base types of the SystemDesk project and its ECU configuration.</returns>
        private static IEnumerable<ISwBaseType> GetSwBaseTypes(IEcuConfiguration ecuConfiguration)
        {
            // Base types are collected from the project's AUTOSAR root and then from the ECU
            // configuration subtree, both with the argument 200. A type found in both appears
            // twice; the path Contains check during import keeps its reference from being added
            // twice.
            IAutosar autosar = ecuConfiguration.GetProject().RootAUTOSAR.Value;

            List<ISwBaseType> baseTypes = new List<ISwBaseType>();

            // global AUTOSAR base types / custom base types
            baseTypes.AddRange(autosar.GetTypeFromSubtree<ISwBaseType>(200));

            // ECU-specific base types
            baseTypes.AddRange(ecuConfiguration.GetTypeFromSubtree<ISwBaseType>(200));

            return baseTypes;
        }

        /// <summary>
        /// <para>Imports RTE data type settings from target config file to RTE module configuration.</para>
        /// </summary>
        /// <param name="filename">The target config file to import.</param>
        /// <param name="baseTypeMappings">The base type mappings of the RTE module receiving the settings.</param>
        /// <param name="baseTypes">The AUTOSAR base types to reference from the mappings.</param>
        private static void ImportDataTypeSettings(string filename, SynchronizedContainerList<IRteBaseTypeMapping> baseTypeMappings, IEnumerable<ISwBaseType> baseTypes)
        {
            // reference type for number format
            CultureInfo ci = new CultureInfo("en-US");

            // open file to parse
            XmlDocument xmlDoc = new XmlDocument();
            // The whole file is loaded into an XmlDocument, so malformed XML throws out of this
            // method.
            using (XmlReader reader = XmlReader.Create(filename))
            {
                // read content
                xmlDoc.Load(reader);
            }

            // get to TargetConfig node
            XmlNode targetConfigNode = FindChildNodeByAttribute(xmlDoc, "name", "TargetConfig");
            // The expected shape is a document child with name=TargetConfig, containing a child
            // with name=BaseTypes whose children each describe one base type through their name
            // attribute.
            if (targetConfigNode == null)
            {
                throw new RtePluginException(RteGenerationControllerMessages.MissingChildNodeErrorMessage(filename, xmlDoc.Name, "TargetConfig"));
            }

            // get to BaseTypes node
            targetConfigNode = FindChildNodeByAttribute(targetConfigNode, "name", "BaseTypes");
            if (targetConfigNode == null)
            {
                throw new RtePluginException(RteGenerationControllerMessages.MissingChildNodeErrorMessage(filename, "TargetConfig", "BaseTypes"));
            }

            // for each base type node
            foreach (XmlNode baseTypeNode in targetConfigNode.ChildNodes)
            {
                // Nodes without a name attribute, such as text or comment nodes, give an empty
                // string and are skipped.
                string typeName = GetAttributeValue(baseTypeNode, "name");
                if (!string.IsNullOrEmpty(typeName))
                {
                    IEnumerable<ISwBaseType> swBaseTypes = GetSwBaseType(typeName, baseTypes);

                    // Only the twelve type names known to GetSwBaseType produce mappings, and
                    // other names are skipped. A known name with no matching AUTOSAR base type
                    // still creates or keeps a mapping, just without new references.
                    if (swBaseTypes != null)
                    {
                        // create and initialize node in RTE module configuration
                        IRteBaseTypeMapping baseTypeMapping = baseTypeMappings.CreateOrGetContainer(typeName, m => typeName.Equals(m.RteTargetConfigTypeName, StringComparison.InvariantCulture));

                        baseTypeMapping.RteTargetConfigTypeName = typeName;

                        foreach (ISwBaseType swBaseType in swBaseTypes)
                        {
                            // References are only added, never removed, so paths of base types
                            // that no longer match remain in the mapping.
                            if (!baseTypeMapping.RteSwBaseTypeRef.Contains(swBaseType.AUTOSARPathName))
                            {
                                baseTypeMapping.RteSwBaseTypeRef.Add(swBaseType.AUTOSARPathName);
                            }
                        }

                        // for each property node
                        foreach (XmlNode propertyNode in baseTypeNode.ChildNodes)
                        {
                            // Property nodes are matched by their Name attribute, with a capital
                            // N, unlike the lowercase name on base-type nodes. Unknown property
                            // names are ignored.
                            switch (GetAttributeValue(propertyNode, "Name"))
                            {
                                case "Description":
                                    // An empty property element has no FirstChild and gives no
                                    // description.
                                    baseTypeMapping.Description = propertyNode.FirstChild?.Value;
                                    baseTypeMapping.RteBaseTypeDescription = propertyNode.FirstChild?.Value;
                                    break;

                                case "NumberOfBits":
                                    try
                                    {
                                        // NumberOfBits must parse as an unsigned 32-bit number.
                                        // Non-numeric or out-of-range text logs a warning and
                                        // falls back to 8; for example -1 overflows UInt32 and
                                        // gives 8.
                                        baseTypeMapping.RteBaseTypeNumberOfBits = Convert.ToUInt32(propertyNode.FirstChild.Value);
                                    }
                                    catch (FormatException)
                                    {
                                        RteGenerationControllerMessages.XmlDefaultValueWarningMessage(filename,
                                                                                                      propertyNode.FirstChild.Value).Submit();
                                        baseTypeMapping.RteBaseTypeNumberOfBits = 8;
                                    }
                                    catch (OverflowException)
                                    {
                                        RteGenerationControllerMessages.XmlDefaultValueWarningMessage(filename,
                                                                                                      propertyNode.FirstChild.Value).Submit();
                                        baseTypeMapping.RteBaseTypeNumberOfBits = 8;
                                    }

                                    break;

                                case "CodedType":
                                    baseTypeMapping.RteBaseTypeCodedType = propertyNode.FirstChild?.Value;
                                    break;

                                case "Min":
                                    try
                                    {
                                        // Min and Max are parsed with the en-US number format, so
                                        // the dot is the decimal separator. On bad text Min falls
                                        // back to double.MinValue and Max to double.MaxValue,
                                        // leaving that side of the range open.
                                        baseTypeMapping.RteBaseTypeMin = Convert.ToDouble(propertyNode.FirstChild.Value, ci.NumberFormat);
                                    }
                                    catch (FormatException)
                                    {
                                        RteGenerationControllerMessages.XmlDefaultValueWarningMessage(filename,
                                                                                                      propertyNode.FirstChild.Value).Submit();
                                        baseTypeMapping.RteBaseTypeMin = double.MinValue;
                                    }
                                    catch (OverflowException)
                                    {
                                        RteGenerationControllerMessages.XmlDefaultValueWarningMessage(filename,
                                                                                                      propertyNode.FirstChild.Value).Submit();
                                        baseTypeMapping.RteBaseTypeMin = double.MinValue;
                                    }

                                    break;

                                case "Max":
                                    try
                                    {
                                        baseTypeMapping.RteBaseTypeMax = Convert.ToDouble(propertyNode.FirstChild.Value, ci.NumberFormat);
                                    }
                                    catch (FormatException)
                                    {
                                        RteGenerationControllerMessages.XmlDefaultValueWarningMessage(filename,
                                                                                                      propertyNode.FirstChild.Value).Submit();
                                        baseTypeMapping.RteBaseTypeMax = double.MaxValue;
                                    }
                                    catch (OverflowException)
                                    {
                                        RteGenerationControllerMessages.XmlDefaultValueWarningMessage(filename,
                                                                                                      propertyNode.FirstChild.Value).Submit();
                                        baseTypeMapping.RteBaseTypeMax = double.MaxValue;
                                    }

                                    break;

                                case "Alignment":
                                    // Alignment words map to byte counts 1, 2, 4, 8 and 16; any
                                    // other text stores -1.
                                    switch (propertyNode.FirstChild.Value)
                                    {
                                        case "OneByte":
                                            baseTypeMapping.RteBaseTypeAlignment = 1;
                                            break;

                                        case "TwoBytes":
                                            baseTypeMapping.RteBaseTypeAlignment = 2;
                                            break;

                                        case "FourBytes":
                                            baseTypeMapping.RteBaseTypeAlignment = 4;
                                            break;

                                        case "EightBytes":
                                            baseTypeMapping.RteBaseTypeAlignment = 8;
                                            break;

                                        case "SixteenBytes":
                                            baseTypeMapping.RteBaseTypeAlignment = 16;
                                            break;

                                        default:
                                            baseTypeMapping.RteBaseTypeAlignment = -1;
                                            break;
                                    }

                                    break;

                                case "ByteOrder":
                                    // Only the four listed byte orders are accepted. Any other
                                    // value submits an error message and throws a plain Exception,
                                    // which ends the import and reaches the caller's generic error
                                    // handling.
                                    switch (propertyNode.FirstChild.Value)
                                    {
                                        case "MSB_FIRST":
                                            baseTypeMapping.RteBaseTypeByteOrder = EnumRteBaseTypeByteOrder.MSB_FIRST;
                                            break;

                                        case "MSB_LAST":
                                            baseTypeMapping.RteBaseTypeByteOrder = EnumRteBaseTypeByteOrder.MSB_LAST;
                                            break;

                                        case "MSW_FIRST_MSB_LAST":
                                            baseTypeMapping.RteBaseTypeByteOrder = EnumRteBaseTypeByteOrder.MSW_FIRST_MSB_LAST;
                                            break;

                                        case "MSW_LAST_MSB_FIRST":
                                            baseTypeMapping.RteBaseTypeByteOrder = EnumRteBaseTypeByteOrder.MSW_LAST_MSB_FIRST;
                                            break;

                                        default:
                                            RteGenerationControllerMessages.UnsupportedNodeValueErrorMessage(filename, propertyNode.FirstChild.Value).Submit();
                                            throw new Exception("Value for XML node not supported.");
                                    }

                                    break;

                                case "AtomicAccess":
                                    // AtomicAccess accepts only on and off, matched exactly, and
                                    // handles any other value the same way as ByteOrder.
                                    switch (propertyNode.FirstChild.Value)
                                    {
                                        case "on":
                                            baseTypeMapping.RteBaseTypeAtomicAccess = true;
                                            break;

                                        case "off":
                                            baseTypeMapping.RteBaseTypeAtomicAccess = false;
                                            break;

                                        default:
                                            RteGenerationControllerMessages.UnsupportedNodeValueErrorMessage(filename, propertyNode.FirstChild.Value).Submit();
                                            throw new Exception("Value for XML node not supported.");
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
        }

        private static IEnumerable<ISwBaseType> GetSwBaseType(string typeName, IEnumerable<ISwBaseType> baseTypes)
        {
            // Selects base types by encoding and bit size: 2C for signed, NONE for unsigned and
            // IEEE754 for floating point, while Bool and Void match on the encoding alone. UInt16
            // matches every base type with encoding NONE and size 16. The result is a lazy query
            // over the given list.
            switch (typeName)
            {
                // "Int8"
                case "Int8":
                    return baseTypes.Where(t => "2C".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 8));

                // "UInt8"
                case "UInt8":
                    return baseTypes.Where(t => "NONE".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 8));

                // "Int16"
                case "Int16":
                    return baseTypes.Where(t => "2C".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 16));

                // "UInt16"
                case "UInt16":
                    return baseTypes.Where(t => "NONE".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 16));

                // "Int32"
                case "Int32":
                    return baseTypes.Where(t => "2C".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 32));

                // "UInt32"
                case "UInt32":
                    return baseTypes.Where(t => "NONE".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 32));

                // "Int64"
                case "Int64":
                    return baseTypes.Where(t => "2C".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 64));

                // "UInt64"
                case "UInt64":
                    return baseTypes.Where(t => "NONE".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 64));

                // "Float32"
                case "Float32":
                    return baseTypes.Where(t => "IEEE754".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 32));

                // "Float64"
                case "Float64":
                    return baseTypes.Where(t => "IEEE754".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture) && (t.BaseTypeSize.Value == 64));

                // "Bool"
                case "Bool":
                    return baseTypes.Where(t => "BOOLEAN".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture));

                case "Void":
                    return baseTypes.Where(t => "VOID".Equals(t.BaseTypeEncoding.Value, StringComparison.InvariantCulture));
            }

            // Unknown type names return null, which the caller treats as skip.
            return null;
        }

        /// <summary>
        /// <para>Returns the child node of the given node with a given attribute name and value.</para>
        /// </summary>
        /// <param name="node">The node to search its child nodes in.</param>
        /// <param name="attributeName">The attribute name of the child node.</param>
        /// <param name="attributeValue">The attribute value of the child node.</param>
        /// <returns>The child node of the given node with a given attribute name and value.</returns>
        private static XmlNode FindChildNodeByAttribute(XmlNode node, string attributeName, string attributeValue)
        {
            // no children
            if (!node.HasChildNodes)
            {
                // Only direct children are searched, and the first match is returned. A node
                // without children, or without a matching child, gives null.
                return null;
            }

            // for each child node
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // compare attribute value with connection type
                if (GetAttributeValue(childNode, attributeName) == attributeValue)
                {
                    return childNode;
                }
            }

            return null;
        }

        private static string GetAttributeValue(XmlNode node, string attributeName)
        {
            // Returns an empty string instead of null when the node has no attributes or lacks the
            // named one, so callers can compare the result directly.
            if (node.Attributes != null)
            {
                XmlAttribute attribute = node.Attributes[attributeName];
                if (attribute != null)
                {
                    return attribute.Value;
                }
            }

            return string.Empty;
        }

        [Description("Usage: RunBswPlugin(\"Generate Rte Component\"")]
        public static IRte_RteIntervention GenerateRteComponent(Components.AutomationFacade.IEcuConfiguration automationEcuConfig, Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues automationModuleConfig, IRte_RteIntervention rteConfig)
        {
            // Delegates entirely to a new RteComponentGenerator, passing the value collection of
            // the facade ECU configuration, and returns whatever the generator yields.
            RteComponentGenerator generator = new RteComponentGenerator();
            return generator.CreateOrUpdateRteComponent(automationEcuConfig.EcucValueCollection, automationModuleConfig, rteConfig);
        }
        #endregion
    }
}
