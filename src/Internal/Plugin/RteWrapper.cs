using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Messages;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.ImportExport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswOverview;
using torneTec.SystemDesk.Components.RteGenerationController.Exceptions;
using torneTec.SystemDesk.Components.RteGenerationController.Messages;
using torneTec.CmnEcuConfigBaseServices.Messages;
using MinimalRte = torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Minimal.IRte;
using AutosarRte = torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar.IRte;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation;
using Module = torneTec.CmnEcuConfigBaseServices.Module;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    /// <summary>
    /// A wrapper for an RTE module instance that can contain either Tornetec or AUTOSAR specific RTE wrappers.
    /// </summary>
    public class RteWrapper
    {
        /// <summary>
        /// The corresponding module for the wrappedModule RTE wrapper.
        /// </summary>
        private readonly IEcucModuleConfigurationValues module;

        /// <summary>
        /// This RTE wrapper can be a Tornetec wrapper or an AUTOSAR-Shared-View wrapper.
        /// </summary>
        private readonly IModule wrappedModule;

        /// <summary>
        /// This is a Dictionary (Swc-ID, SwcWrapper) for all SWC instances of
        /// the RTE configuration.
        /// </summary>
        /// <remarks>
        /// Because multiple wrappings of the same container within two different
        /// wrapper interfaces (e.g. IRteSwComponentInstance and IMminimalContainer)
        /// yields to different wrapper instances for the same container we must manage
        /// our own wrapper list to ensure one wrapper instance for each container instance.
        /// </remarks>
        private readonly Dictionary<Guid, SwcInstanceWrapper> swcInstances;

        /// <summary>
        /// This is a Dictionary (BSW implementation ID, BswModuleWrapper) for all BSW module instances of
        /// the RTE configuration.
        /// </summary>
        /// <remarks>
        /// Because multiple wrappings of the same container within two different
        /// wrapper interfaces (e.g. IRteBswModuleInstance and IMminimalBswModuleInstance)
        /// yields to different wrapper instances for the same container we must manage
        /// our own wrapper list to ensure one wrapper instance for each container instance.
        /// </remarks>
        private readonly Dictionary<Guid, BswModuleWrapper> bswModules;

        /// <summary>
        /// Gets the wrapped RTE module.
        /// </summary>
        public IModule WrappedModule => wrappedModule;

        /// <summary>
        /// Initializes a new instance of the <see cref="RteWrapper"/> class.
        /// </summary>
        /// <param name="module">The corresponding module for the wrappedModule RTE wrapper.</param>
        /// <param name="moduleWrapper">The RTE module instance wrapper.</param>
        private RteWrapper(IEcucModuleConfigurationValues module, IModule moduleWrapper)
        {
            this.module = module;
            this.wrappedModule = moduleWrapper;
            this.swcInstances = new Dictionary<Guid, SwcInstanceWrapper>();
            this.bswModules = new Dictionary<Guid, BswModuleWrapper>();
        }

        /// <summary>
        /// Creates an RTE wrapper for an RTE module instance.
        /// </summary>
        /// <param name="module">The corresponding module for the wrappedModule RTE wrapper.</param>
        /// <param name="moduleWrapper">The RTE module instance wrapper.</param>
        /// <returns>The RTE wrapper instance.</returns>
        public static RteWrapper CreateRteWrapper(IEcucModuleConfigurationValues module, IRte moduleWrapper)
        {
            // This overload only indexes the existing instances. Unresolved and duplicate entries
            // are not removed, and a duplicate prototype or implementation makes Dictionary.Add
            // throw.
            RteWrapper rteWrapper = new RteWrapper(module, moduleWrapper);
            foreach (IRteSwComponentInstance swComponentInstance in moduleWrapper.RteSwComponentInstance)
            {
                ISwComponentPrototype swCompProto = GetSwcTarget(((CmnEcuConfigBaseServices.Module)moduleWrapper).GetModuleManager(), swComponentInstance);
                if (swCompProto != null)
                {
                    rteWrapper.swcInstances.Add(swCompProto.SdId, new SwcInstanceWrapper(swComponentInstance));
                }
            }

            foreach (IRteBswModuleInstance bswModuleInstance in moduleWrapper.RteBswModuleInstance)
            {
                IBswImplementation bswImplementation = GetBswImplTarget(((CmnEcuConfigBaseServices.Module)moduleWrapper).GetModuleManager(), bswModuleInstance);
                if (bswImplementation != null)
                {
                    rteWrapper.bswModules.Add(bswImplementation.SdId, new BswModuleWrapper(bswModuleInstance));
                }
            }

            return rteWrapper;
        }

        /// <summary>
        /// Resolves macros in working dir, if path is not absolute.
        /// </summary>
        /// <param name="path">path to resolve.</param>
        /// <param name="system">system entity (optional).</param>
        /// <param name="ecuConfiguration">ecuConfiguration entity (optional).</param>
        /// <param name="module">module entity (optional).</param>
        /// <returns>resolved path.</returns>
        public static string ResolveWorkingDirMacros(string path, ISystem system = null, IEcucValueCollection ecuConfiguration = null, IEcucModuleConfigurationValues module = null)
        {
            IProject prj = null;
            if (system != null)
            {
                prj = system.GetProject();
            }
            else if (ecuConfiguration != null)
            {
                prj = ecuConfiguration.GetProject();
            }
            else if (module != null)
            {
                prj = module.GetProject();
            }


            // Selects the project from the first non-null entity, in the order system, ECU
            // configuration, module. Each name that is not provided is passed as an empty string,
            // and the last two macro arguments are always empty.
            return Core.ServiceProvider.TryGetService<Core.WorkingDirectory.IWorkingDirectoryManager>().ResolveWorkingDirectory(
                path,
                prj != null ? System.IO.Path.GetDirectoryName(prj.File.Value) : string.Empty,
                prj != null ? prj.Name.Value : string.Empty,
                system != null ? system.ShortName.Value : string.Empty,
                ecuConfiguration != null ? ecuConfiguration.ShortName.Value : string.Empty,
                module != null ? module.ShortName.Value : string.Empty,
                string.Empty,
                string.Empty);
        }

        /// <summary>
        /// Creates an RTE wrapper for an RTE module instance.
        /// </summary>
        /// <param name="module">The corresponding module for the wrappedModule RTE wrapper.</param>
        /// <param name="system">The belonging System model file.</param>
        /// <param name="ecuConfiguration">The belonging Ecu Configuration model file.</param>
        /// <param name="rootCompositionPrototype">The root composition prototype of the ststem</param>
        /// <returns>The RTE wrapper instance.</returns>
        public static RteWrapper CreateRteWrapper(IEcucModuleConfigurationValues module, ISystem system, IEcucValueCollection ecuConfiguration, IRootSwCompositionPrototype rootCompositionPrototype)
        {
            RteWrapper rteWrapper;
            // An exact DefinitionReference match selects the IRte wrapper. Every other definition
            // first tries the AUTOSAR wrapper and falls back to the minimal one.
            if (EcucModuleConfigurationValuesExtension.DefinitionReference(module).Equals("/torneTec/Rte"))
            {
                IRte moduleWrapper = Libraries.EcuConfigurationServices.Util.WrapperCreator.
                                                    CreateWrapper<IRte>(module);

                if (moduleWrapper == null)
                {
                    throw new RtePluginException(CreateWrapperFailMessage());
                }

                var moduleManager = ((CmnEcuConfigBaseServices.Module)moduleWrapper).GetModuleManager();

                // The SWC pass runs before the BSW pass. Each pass also prunes container entries
                // that do not resolve or are duplicates, so the model is changed while the wrapper
                // is being created.
                rteWrapper = new RteWrapper(module, moduleWrapper);
                UpdateSwcInstance(moduleManager, rteWrapper, rootCompositionPrototype);
                UpdateBswInstance(ecuConfiguration, moduleManager, rteWrapper, rootCompositionPrototype);
            }
            else
            {
                // if the AUTOSAR-Shared-view plugin is not installed this replaces any container except the
                // the Tornetec RTE container with the a container created of a plugin independent
                // model module container (which provides the required features for this plugin).
                CreateWrapperConfig config = new CreateWrapperConfig();
                IModule moduleWrapper = Libraries.EcuConfigurationServices.Util.WrapperCreator.CreateWrapper<AutosarRte>(module, config);

                if (moduleWrapper == null)
                {
                    // The minimal wrapper is only tried when the AUTOSAR definition is missing.
                    // Any other failure reason leaves the wrapper null and leads to the exception
                    // below.
                    if (config.FailureReason == CreateWrapperConfigFailureReason.ModuleDefinitionNotFound)
                    {
                        moduleWrapper = Libraries.EcuConfigurationServices.Util.WrapperCreator.CreateWrapper<MinimalRte>(module);
                    }
                }

                if (moduleWrapper == null)
                {
                    throw new RtePluginException(CreateWrapperFailMessage());
                }

                ModuleManager moduleManager = ((CmnEcuConfigBaseServices.Module)moduleWrapper).GetModuleManager();

                rteWrapper = new RteWrapper(module, moduleWrapper);
                UpdateSwcInstance(moduleManager, rteWrapper, rootCompositionPrototype);
                UpdateBswInstance(ecuConfiguration, moduleManager, rteWrapper, rootCompositionPrototype);
            }

            return rteWrapper;
        }

        /// <summary>
        /// Wraps any collected messages as children of the generic wrapper-creation error. Without
        /// messages, only the error itself is returned.
        /// </summary>
        private static Core.RawMessage CreateWrapperFailMessage(List<IMessage> messages = null)
        {
            Core.RawMessage message = RteGenerationControllerMessages.CreateWrapperFailedErrorMessage();
            if (messages != null)
            {
                foreach (IMessage m in messages)
                {
                    message.AddChild(m.ToRawMessage());
                }
            }

            return message;
        }

        /// <summary>
        /// This returns whether the used plugin is the Tornetec plugin, or the AUTOSAR-Shared-View plugin.
        /// </summary>
        public bool IsTornetecRteConfiguration => this.wrappedModule is IRte;

        /// <summary>
        ///  Export the module.
        /// </summary>
        public void ExportModule()
        {
            // On failure, each import/export message of the wrapped module is submitted
            // individually. On success, nothing is reported.
            if (EntityExport.Export(this.module, this.wrappedModule, ExportUnresolvedModuleInternalRefBehavior.AlwaysRemove) != EnumImportExportResult.Success)
            {
                foreach (IMessage message in ((Module)this.wrappedModule).ImportExportResult.Messages)
                {
                    message.ToRawMessage().Submit();
                }
            }
        }

        /// <summary>
        /// Updates the BSW instances for the given ECU instances
        /// </summary>
        /// <param name="ecuConfiguration">The Ecu Configuration of the BSW instance.</param>
        /// <param name="moduleManager">The ModuleManager of the AUTOSAR-shared-View plugin.</param>
        /// <param name="rteWrapper">The RteWrapper of the Rte instance.</param>
        /// <param name="rootCompositionPrototype">The root composition prototype of the SWC.</param>
        private static void UpdateBswInstance(IEcucValueCollection ecuConfiguration, ModuleManager moduleManager, RteWrapper rteWrapper, IRootSwCompositionPrototype rootCompositionPrototype)
        {
            if (rteWrapper.wrappedModule is IRte tornetecRte)
            {
                // Iterates backwards so RemoveAt(i) never shifts an entry that has not yet been
                // visited. Because of this order, the last instance in the list that points at a
                // given implementation is the one kept, and any earlier duplicates are removed.
                for (int i = tornetecRte.RteBswModuleInstance.Count - 1; i >= 0; i--)
                {
                    IRteBswModuleInstance bswModuleInstance = tornetecRte.RteBswModuleInstance[i];

                    // Check RteImplRef
                    IBswImplementation bswImplementation = GetBswImplTarget(moduleManager, bswModuleInstance);

                    // Fallback for the IRte variant only. When neither reference resolves, the
                    // configuration reference is rebound by matching its last path segment against
                    // the short names of the ECU configuration's modules. The first match wins.
                    if (bswImplementation == null && !string.IsNullOrEmpty(bswModuleInstance.RteBswModuleConfigurationRef))
                    {
                        string moduleName = bswModuleInstance.RteBswModuleConfigurationRef.Split('/').Last();

                        foreach (IEcucModuleConfigurationValuesRefConditional moduleConfigValuesRef in ecuConfiguration.EcucValues)
                        {
                            if (moduleConfigValuesRef.EcucModuleConfigurationValuesRef != null && moduleConfigValuesRef.EcucModuleConfigurationValuesRef.Value != null && moduleConfigValuesRef.EcucModuleConfigurationValuesRef.Value.ShortName.Value.Equals(moduleName, StringComparison.InvariantCulture))
                            {
                                bswModuleInstance.RteBswModuleConfigurationRef = moduleConfigValuesRef.EcucModuleConfigurationValuesRef.Value.AUTOSARPathName;
                                // Registering the new path makes the retry of GetBswImplTarget
                                // below resolve through the configuration reference.
                                moduleManager.AddInstanceRefTargetObject(bswModuleInstance.RteBswModuleConfigurationRef, moduleConfigValuesRef.EcucModuleConfigurationValuesRef.Value);
                                bswImplementation = GetBswImplTarget(moduleManager, bswModuleInstance);
                                break;
                            }
                        }
                    }

                    // If no BSW implementation is found or BSW implementation has already an instance we can delete this instance
                    // else add it to the list
                    if (bswImplementation != null && !rteWrapper.bswModules.ContainsKey(bswImplementation.SdId))
                    {
                        rteWrapper.bswModules.Add(bswImplementation.SdId, new BswModuleWrapper(bswModuleInstance));
                    }
                    else
                    {
                        // Remove instance
                        tornetecRte.RteBswModuleInstance.RemoveAt(i);
                    }
                }
            }
            else if (rteWrapper.wrappedModule is AutosarRte autosarRte)
            {
                // Iterates backwards for the same reason as the IRte branch. There is no
                // name-based rebinding here; an unresolved instance is simply removed.
                for (int i = autosarRte.RteBswModuleInstance.Count - 1; i >= 0; i--)
                {
                    Autosar.IRteBswModuleInstance bswModuleInstance = autosarRte.RteBswModuleInstance[i];

                    // Check RteImplRef
                    IBswImplementation bswImplementation = GetBswImplTarget(moduleManager, bswModuleInstance);

                    // If no BSW implementation is found or BSW implementation has already an instance we can delete this instance
                    // else add it to the list
                    if (bswImplementation != null && !rteWrapper.bswModules.ContainsKey(bswImplementation.SdId))
                    {
                        rteWrapper.bswModules.Add(bswImplementation.SdId, new BswModuleWrapper(bswModuleInstance));
                    }
                    else
                    {
                        // Remove instance
                        autosarRte.RteBswModuleInstance.RemoveAt(i);
                    }
                }
            }
            else if (rteWrapper.wrappedModule is MinimalRte minimalRte)
            {
                for (int i = minimalRte.RteBswModuleInstance.Count - 1; i >= 0; i--)
                {
                    Minimal.IRteBswModuleInstance bswModuleInstance = minimalRte.RteBswModuleInstance[i];

                    // Check RteImplRef
                    IBswImplementation bswImplementation = GetBswImplTarget(moduleManager, bswModuleInstance);

                    // If no BSW implementation is found or BSW implementation has already an instance we can delete this instance
                    // else add it to the list
                    if (bswImplementation != null && !rteWrapper.bswModules.ContainsKey(bswImplementation.SdId))
                    {
                        rteWrapper.bswModules.Add(bswImplementation.SdId, new BswModuleWrapper(bswModuleInstance));
                    }
                    else
                    {
                        // Remove instance
                        minimalRte.RteBswModuleInstance.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a BSW module instance wrapper for the specified <see cref="IBswImplementation"/>.
        /// </summary>
        /// <param name="bswImplementation">The BSW implementation.</param>
        /// <returns>The <see cref="BswModuleWrapper"/> for the <paramref name="bswImplementation"/>
        /// or <see langword="null"/>, if no module instance exists.</returns>
        public BswModuleWrapper GetBswModuleInstance(IBswImplementation bswImplementation)
        {
            if (this.bswModules.TryGetValue(bswImplementation.SdId, out BswModuleWrapper bswModuleWrapper))
            {
                return bswModuleWrapper;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds a BSW module instance for the specified <see cref="IBswImplementation"/>.
        /// </summary>
        /// <param name="bswImplementation">The BSW implementation.</param>
        /// <param name="name">The instance name (optional).</param>
        /// <returns>The created <see cref="BswModuleWrapper"/>.</returns>
        public BswModuleWrapper AddBswModuleInstance(IBswImplementation bswImplementation, string name = null)
        {
            // The default name comes from the owning module description when a behavior reference
            // exists, otherwise from the implementation's short name. It is always prefixed with
            // "Mi", for example "MiCom".
            if (string.IsNullOrEmpty(name))
            {
                // Default instance naming with prefix "Mi"
                name = bswImplementation.ShortName.Value;
                if (bswImplementation.BehaviorRef.Value != null)
                {
                    name = ((IBswModuleDescription)bswImplementation.BehaviorRef.Value.Owner).ShortName.Value;
                }
            }

            BswModuleWrapper bswModuleWrapper = BswModuleWrapper.CreateBswModuleWrapper(this.wrappedModule, "Mi" + name);
            bswModuleWrapper.ImplementationRef = bswImplementation.AUTOSARPathName;
            // Dictionary.Add throws if an instance for this implementation is already tracked, so
            // check GetBswModuleInstance first.
            this.bswModules.Add(bswImplementation.SdId, bswModuleWrapper);

            return bswModuleWrapper;
        }

        /// <summary>
        /// Gets the BSW implementation for an RTE BSW module instance.
        /// </summary>
        /// <param name="moduleManager">The model module manager.</param>
        /// <param name="moduleInstance">The BSW module instance.</param>
        /// <returns>The <see cref="IBswImplementation"/> referenced by the <paramref name="moduleInstance"/>,
        /// or <see langword="null" />, if no reference exists.</returns>
        private static IBswImplementation GetBswImplTarget(ModuleManager moduleManager, IRteBswModuleInstance moduleInstance)
        {
            // The implementation reference takes precedence. The module configuration reference is
            // only used when the first one does not resolve to an IBswImplementation, and then the
            // configured module's description reference stands in for it.
            if (moduleManager.GetRefTargetObject(moduleInstance.RteBswImplementationRef) is IBswImplementation targetByImpl)
            {
                return targetByImpl;
            }

            // ...else check RteConfigRef
            else if (moduleManager.GetRefTargetObject(moduleInstance.RteBswModuleConfigurationRef) is IEcucModuleConfigurationValues ecucModule)
            {
                return ecucModule.ModuleDescriptionRef.Value;
            }


            return null;
        }

        /// <summary>
        /// Gets the BSW implementation for an RTE BSW module instance of an AUTOSAR-Shared-View wrapper.
        /// </summary>
        /// <param name="moduleManager">The model module manager.</param>
        /// <param name="moduleInstance">The BSW module instance.</param>
        /// <returns>The <see cref="IBswImplementation"/> referenced by the <paramref name="moduleInstance"/>,
        /// or <see langword="null" />, if no reference exists.</returns>
        private static IBswImplementation GetBswImplTarget(ModuleManager moduleManager, Autosar.IRteBswModuleInstance moduleInstance)
        {
            // The same lookup order as the IRte overload: implementation reference first, then the
            // module configuration reference.
            if (moduleManager.GetRefTargetObject(moduleInstance.RteBswImplementationRef) is IBswImplementation targetByImpl)
            {
                return targetByImpl;
            }

            // ...else check RteConfigRef
            else if (moduleManager.GetRefTargetObject(moduleInstance.RteBswModuleConfigurationRef) is IEcucModuleConfigurationValues ecucModule)
            {
                return ecucModule.ModuleDescriptionRef.Value;
            }


            return null;
        }

        /// <summary>
        /// Gets the BSW implementation for an RTE BSW module instance of a minimal wrapper.
        /// </summary>
        /// <param name="moduleManager">The model module manager.</param>
        /// <param name="moduleInstance">The BSW module instance.</param>
        /// <returns>The <see cref="IBswImplementation"/> referenced by the <paramref name="moduleInstance"/>,
        /// or <see langword="null" />, if no reference exists.</returns>
        private static IBswImplementation GetBswImplTarget(ModuleManager moduleManager, Minimal.IRteBswModuleInstance moduleInstance)
        {
            // The same lookup order as the IRte overload: implementation reference first, then the
            // module configuration reference.
            if (moduleManager.GetRefTargetObject(moduleInstance.RteBswImplementationRef) is IBswImplementation targetByImpl)
            {
                return targetByImpl;
            }

            // ...else check RteConfigRef
            else if (moduleManager.GetRefTargetObject(moduleInstance.RteBswModuleConfigurationRef) is IEcucModuleConfigurationValues ecucModule)
            {
                return ecucModule.ModuleDescriptionRef.Value;
            }


            return null;
        }

        /// <summary>
        /// Removes the BSW instances which are not part of the specified list of implementations.
        /// </summary>
        /// <param name="requiredImplGuids">A collection of <see cref="IBswImplementation"/> identifier.</param>
        public void RemoveModuleInstances(IEnumerable<Guid> requiredImplGuids)
        {
            ModuleManager moduleManager = ((Module)this.WrappedModule).GetModuleManager();

            if (this.WrappedModule is IRte tornetecRte)
            {
                RemoveContainer<IRteBswModuleInstance>(
                    tornetecRte.RteBswModuleInstance,
                    param => GetBswImplTarget(moduleManager, param) is not IBswImplementation targetByImpl ||
                             !requiredImplGuids.Contains(targetByImpl.SdId));
            }
            else if (this.WrappedModule is MinimalRte minimalRte)
            {
                RemoveContainer<Minimal.IRteBswModuleInstance>(
                    minimalRte.RteBswModuleInstance,
                    param => GetBswImplTarget(moduleManager, param) is not IBswImplementation targetByImpl ||
                             !requiredImplGuids.Contains(targetByImpl.SdId));
            }
            else
            {
                RemoveContainer<Autosar.IRteBswModuleInstance>(
                    ((AutosarRte)this.WrappedModule).RteBswModuleInstance,
                    param => GetBswImplTarget(moduleManager, param) is not IBswImplementation targetByImpl ||
                             !requiredImplGuids.Contains(targetByImpl.SdId));
            }

            // Remove also in own list
            foreach (Guid implId in this.bswModules.Keys.ToList())
            {
                if (!requiredImplGuids.Contains(implId))
                {
                    this.bswModules.Remove(implId);
                }
            }
        }

        /// <summary>
        /// Returns the OsCounterRef value from the first OS Interaction container item without proxies.
        /// If no OS Interaction container is existing null will be returned.
        /// </summary>
        /// <returns>RteOsCounterRef value from the first OsInteraction container item or null.</returns>
        public string GetOsTimeoutCounterRefString()
        {
            if (this.WrappedModule is IRte tornetecRte)
            {
                if (tornetecRte.RteOsInteraction.Any())
                {
                    return tornetecRte.RteOsInteraction.First().RteOsCounterRef;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the OsCounterRef value in the first OS Interaction container to null. 
        /// The previous value will be returned but the OS module isn't touched.
        /// </summary>
        /// <returns>OsCounterRef value from the first OS Interaction container or null.</returns>
        public string ResetOsTimeoutCounterRefString()
        {
            if (this.WrappedModule is IRte tornetecRte)
            {
                if (tornetecRte.RteOsInteraction.Any())
                {
                    string value = tornetecRte.RteOsInteraction.First().RteOsCounterRef;
                    // Both reads use First(), so only the first OS interaction container is read
                    // and cleared.
                    tornetecRte.RteOsInteraction.First().RteOsCounterRef = null;
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the OsCounterSecondsPerTicks value in the first OS Interaction container to the given value.
        /// </summary>
        /// <param name="secondsPerTicks">OsCounterSecondsPerTicks value</param>
        public void SetOsCounterSecondsPerTicks(double? secondsPerTicks)
        {
            if (this.WrappedModule is IRte tornetecRte)
            {
                if (tornetecRte.RteOsInteraction.Any())
                {
                    tornetecRte.RteOsInteraction.First().RteOsCounterSecondsPerTicks = secondsPerTicks;
                }
            }
        }

        /// <summary>
        /// Gets a software component instance wrapper for the specified <see cref="ISwComponentPrototype"/>.
        /// </summary>
        /// <param name="swc">The SWC prototype.</param>
        /// <returns>The <see cref="SwcInstanceWrapper"/> for the <paramref name="swc"/>.</returns>
        public SwcInstanceWrapper GetSwcInstance(ISwComponentPrototype swc)
        {
            if (this.swcInstances.TryGetValue(swc.SdId, out SwcInstanceWrapper swcInstanceWrapper))
            {
                return swcInstanceWrapper;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Updates the SWC instances for a given RTE
        /// </summary>
        /// <param name="moduleManager">The ModuleManager of the AUTOSAR-shared-View plugin.</param>
        /// <param name="rteWrapper">The RteWrapper of the Rte instance.</param>
        /// <param name="rootCompositionPrototype">The root composition prototype of the SWC.</param>
        private static void UpdateSwcInstance(ModuleManager moduleManager, RteWrapper rteWrapper, IRootSwCompositionPrototype rootCompositionPrototype)
        {
            if (rteWrapper.wrappedModule is IRte tornetecRte)
            {
                string compositionPath = rootCompositionPrototype.SoftwareCompositionTref.Value.AUTOSARPathName;
                // ToDictionary throws if two components of the composition share a short name, so
                // short names must be unique within the root composition.
                IDictionary<string, ISwComponentPrototype> swcPrototypes = rootCompositionPrototype.SoftwareCompositionTref.Value.Components.ToDictionary(v => v.ShortName.Value.ToString(), v => v);

                // Iterates backwards so RemoveAt(i) only shifts already visited entries. When two
                // instances reference the same prototype, the one later in the list is kept and
                // the earlier one is removed.
                for (int i = tornetecRte.RteSwComponentInstance.Count - 1; i >= 0; i--)
                {
                    IRteSwComponentInstance swComponentInstance = tornetecRte.RteSwComponentInstance[i];

                    ISwComponentPrototype target = null;
                    // A reference outside the current root composition's path cannot be resolved
                    // directly. It is rebound instead by matching its last path segment against
                    // the short names of the composition's components. A reference inside that
                    // path, or a null reference, goes through GetSwcTarget.
                    if (swComponentInstance.RteSoftwareComponentInstanceRef != null && !swComponentInstance.RteSoftwareComponentInstanceRef.StartsWith(compositionPath))
                    {
                        // Try to match by name
                        string targetName = swComponentInstance.RteSoftwareComponentInstanceRef.Split('/').Last();
                        if (swcPrototypes.ContainsKey(targetName))
                        {
                            target = swcPrototypes[targetName];

                            // Manually correct or add refencence if target is still unknown to RTE
                            swComponentInstance.RteSoftwareComponentInstanceRef = target.AUTOSARPathName;
                            // Registers the rewritten path with the module manager so that later
                            // GetRefTargetObject calls, such as those in RemoveSwcInstances,
                            // resolve the new reference.
                            moduleManager.AddInstanceRefTargetObject(target.AUTOSARPathName, target);
                        }
                    }
                    else
                    {
                        target = GetSwcTarget(moduleManager, swComponentInstance);
                    }

                    // If no SWC prototype is found or SWC prototype has already an instance we can delete this instance
                    // else add it to the list
                    if (target != null && !rteWrapper.swcInstances.ContainsKey(target.SdId))
                    {
                        rteWrapper.swcInstances.Add(target.SdId, new SwcInstanceWrapper(swComponentInstance));
                    }
                    else
                    {
                        // Remove instance
                        tornetecRte.RteSwComponentInstance.RemoveAt(i);
                    }
                }
            }
            else if (rteWrapper.wrappedModule is AutosarRte autosarRte)
            {
                // As in the IRte branch, an instance whose prototype already has one is removed.
                for (int i = autosarRte.RteSwComponentInstance.Count - 1; i >= 0; i--)
                {
                    Autosar.IRteSwComponentInstance swComponentInstance = autosarRte.RteSwComponentInstance[i];

                    ISwComponentPrototype target = GetSwcTarget(moduleManager, swComponentInstance);

                    if (target != null && !rteWrapper.swcInstances.ContainsKey(target.SdId))
                    {
                        rteWrapper.swcInstances.Add(target.SdId, new SwcInstanceWrapper(swComponentInstance));
                    }
                    else
                    {
                        autosarRte.RteSwComponentInstance.RemoveAt(i);
                    }
                }
            }
            else if (rteWrapper.wrappedModule is MinimalRte minimalRte)
            {
                // As in the IRte branch, an instance whose prototype already has one is removed.
                for (int i = minimalRte.RteSwComponentInstance.Count - 1; i >= 0; i--)
                {
                    Minimal.IRteSwComponentInstance swComponentInstance = minimalRte.RteSwComponentInstance[i];

                    ISwComponentPrototype target = GetSwcTarget(moduleManager, swComponentInstance);

                    if (target != null && !rteWrapper.swcInstances.ContainsKey(target.SdId))
                    {
                        rteWrapper.swcInstances.Add(target.SdId, new SwcInstanceWrapper(swComponentInstance));
                    }
                    else
                    {
                        minimalRte.RteSwComponentInstance.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new Swc instance
        /// </summary>
        /// <param name="swc">The Swc prototype for the new instance</param>
        /// <returns>Returns the new SwcIntanceWrapper</returns>
        public SwcInstanceWrapper AddSwcInstance(ISwComponentPrototype swc)
        {
            IModuleContainer swInstance = null;

            if (this.WrappedModule is IRte tornetecRte)
            {
                // The new instance is named after the prototype's short name and references its
                // path. The wrapper returns null when the module matches none of the three
                // variants.
                IRteSwComponentInstance swComponentInstance = tornetecRte.RteSwComponentInstance.AddNew(swc.ShortName.Value);
                swComponentInstance.RteSoftwareComponentInstanceRef = swc.AUTOSARPathName;

                swInstance = swComponentInstance;
            }
            else if (this.WrappedModule is AutosarRte autosarRte)
            {
                Autosar.IRteSwComponentInstance swComponentInstance = autosarRte.RteSwComponentInstance.AddNew(swc.ShortName.Value);
                swComponentInstance.RteSoftwareComponentInstanceRef = swc.AUTOSARPathName;

                swInstance = swComponentInstance;
            }
            else if (this.WrappedModule is MinimalRte minimalRte)
            {
                Minimal.IRteSwComponentInstance swComponentInstance = minimalRte.RteSwComponentInstance.AddNew(swc.ShortName.Value);
                swComponentInstance.RteSoftwareComponentInstanceRef = swc.AUTOSARPathName;

                swInstance = swComponentInstance;
            }

            if (swInstance == null)
            {
                return null;
            }

            SwcInstanceWrapper swcInstanceWrapper = new SwcInstanceWrapper(swInstance);
            // Dictionary.Add throws if this prototype already has a tracked instance.
            this.swcInstances.Add(swc.SdId, swcInstanceWrapper);
            return swcInstanceWrapper;
        }

        /// <summary>
        /// Removes the Swc instances which are not part of the specified list of Swc.
        /// </summary>
        /// <param name="requiredSwcGuids">A collection of <see cref="ISwComponentPrototype"/> identifier.</param>
        public void RemoveSwcInstances(IEnumerable<Guid> requiredSwcGuids)
        {
            ModuleManager moduleManager = ((Module)this.WrappedModule).GetModuleManager();

            if (this.WrappedModule is IRte tornetecRte)
            {
                RemoveContainer<IRteSwComponentInstance>(
                   tornetecRte.RteSwComponentInstance,
                   param => GetSwcTarget(moduleManager, param) is not ISwComponentPrototype swc ||
                            !requiredSwcGuids.Contains(swc.SdId));
            }
            else if (this.WrappedModule is AutosarRte autosarRte)
            {
                RemoveContainer<Autosar.IRteSwComponentInstance>(
                    autosarRte.RteSwComponentInstance,
                    param => GetSwcTarget(moduleManager, param) is not ISwComponentPrototype swc ||
                             !requiredSwcGuids.Contains(swc.SdId));
            }
            else if (this.WrappedModule is MinimalRte minimalRte)
            {
                RemoveContainer<Minimal.IRteSwComponentInstance>(
                    minimalRte.RteSwComponentInstance,
                    param => GetSwcTarget(moduleManager, param) is not ISwComponentPrototype swc ||
                             !requiredSwcGuids.Contains(swc.SdId));
            }

            // Remove also in own list
            foreach (Guid swcId in this.swcInstances.Keys.ToList())
            {
                if (!requiredSwcGuids.Contains(swcId))
                {
                    this.swcInstances.Remove(swcId);
                }
            }
        }

        /// <summary>
        /// Gets the SWC prototype from an RTE SWC instance.
        /// </summary>
        /// <param name="moduleManager">The model module manager.</param>
        /// <param name="swcInstance">The software component instance.</param>
        /// <returns>The <see cref="ISwComponentPrototype"/> referenced by the <paramref name="swcInstance"/>.</returns>
        private static ISwComponentPrototype GetSwcTarget(ModuleManager moduleManager, IRteSwComponentInstance swcInstance)
        {
            return moduleManager.GetRefTargetObject(swcInstance.RteSoftwareComponentInstanceRef) as ISwComponentPrototype;
        }

        /// <summary>
        /// Gets the SWC prototype from an RTE SWC instance (AUTOSAR-Shared-View).
        /// </summary>
        /// <param name="moduleManager">The model module manager.</param>
        /// <param name="swcInstance">The software component instance.</param>
        /// <returns>The <see cref="ISwComponentPrototype"/> referenced by the <paramref name="swcInstance"/>.</returns>
        private static ISwComponentPrototype GetSwcTarget(ModuleManager moduleManager, Autosar.IRteSwComponentInstance swcInstance)
        {
            return moduleManager.GetRefTargetObject(swcInstance.RteSoftwareComponentInstanceRef) as ISwComponentPrototype;
        }

        /// <summary>
        /// Gets the SWC prototype from an RTE SWC instance.
        /// </summary>
        /// <param name="moduleManager">The model module manager.</param>
        /// <param name="swcInstance">The software component instance.</param>
        /// <returns>The <see cref="ISwComponentPrototype"/> referenced by the <paramref name="swcInstance"/>.</returns>
        private static ISwComponentPrototype GetSwcTarget(ModuleManager moduleManager, Minimal.IRteSwComponentInstance swcInstance)
        {
            return moduleManager.GetRefTargetObject(swcInstance.RteSoftwareComponentInstanceRef) as ISwComponentPrototype;
        }

        /// <summary>
        /// Indicates whether a software component type calibrations exists already.
        /// </summary>
        /// <param name="componentTypeRef">A reference to the software component type.</param>
        /// <returns><see langword="true"/>, if the software component type has already calibrations.</returns>
        public bool ExistsComponentTypeCalibration(string componentTypeRef)
        {
            if (this.WrappedModule is IRte tornetecRte)
            {
                // Only entries that already hold a calibration container count. A component type
                // entry without one returns false.
                return tornetecRte.RteSwComponentType.Any(
                    ct => ct.RteComponentTypeRef == componentTypeRef &&
                          ct.RteComponentTypeCalibration.Any());
            }
            else if (this.WrappedModule is AutosarRte autosarRte)
            {
                return autosarRte.RteSwComponentType.Any(
                    ct => ct.RteComponentTypeRef == componentTypeRef &&
                          ct.RteComponentTypeCalibration.Any());
            }
            else if (this.WrappedModule is MinimalRte minimalRte)
            {
                return minimalRte.RteSwComponentType.Any(
                    ct => ct.RteComponentTypeRef == componentTypeRef &&
                          ct.RteComponentTypeCalibration.Any());
            }

            return false;
        }

        /// <summary>
        /// Adds a software component type calibrations instance.
        /// </summary>
        /// <param name="name">The name of the calibration (prefix "Ct" is added by plugin).</param>
        /// <param name="componentTypeRef">A reference to the software component type.</param>
        /// <param name="calibrationEnabled">Defines whether the calibration support is enabled or not.</param>
        public void AddComponentTypeCalibration(string name, string componentTypeRef, bool calibrationEnabled)
        {
            if (this.WrappedModule is IRte tornetecRte)
            {
                // An existing component type entry is reused, so only the calibration is added. A
                // new entry gets the "Ct" prefix and each calibration gets the "Ctc" prefix, for
                // example "CtFoo" and "CtcFoo".
                IRteSwComponentType swComponentType = tornetecRte.RteSwComponentType
                    .FirstOrDefault(ct => ct.RteComponentTypeRef == componentTypeRef);
                if (swComponentType == null)
                {
                    // Wrapped SWC type not in list. SWC type is not yet defined in the  
                    // active system. => add a new instance.
                    swComponentType = tornetecRte.RteSwComponentType.AddNew("Ct" + name);
                    swComponentType.RteComponentTypeRef = componentTypeRef;
                }

                // Before setting caliration state
                var calibration = swComponentType.RteComponentTypeCalibration.AddNew("Ctc" + name);
                calibration.RteCalibrationSupportEnabled = calibrationEnabled;
            }
            else if (this.WrappedModule is AutosarRte autosarRte)
            {
                Autosar.IRteSwComponentType swComponentType = autosarRte.RteSwComponentType
                    .FirstOrDefault(ct => ct.RteComponentTypeRef == componentTypeRef);
                if (swComponentType == null)
                {
                    // Wrapped SWC type not in list. SWC type is not yet defined in the  
                    // active system. => add a new instance.
                    swComponentType = autosarRte.RteSwComponentType.AddNew("Ct" + name);
                    swComponentType.RteComponentTypeRef = componentTypeRef;
                }

                // Before setting caliration state
                var calibration = swComponentType.RteComponentTypeCalibration.AddNew("Ctc" + name);
                calibration.RteCalibrationSupportEnabled = calibrationEnabled;
            }
            else if (this.WrappedModule is MinimalRte minimalRte)
            {
                Minimal.IRteSwComponentType swComponentType = minimalRte.RteSwComponentType
                    .FirstOrDefault(ct => ct.RteComponentTypeRef == componentTypeRef);
                if (swComponentType == null)
                {
                    // Wrapped SWC type not in list. SWC type is not yet defined in the  
                    // active system. => add a new instance.
                    swComponentType = minimalRte.RteSwComponentType.AddNew("Ct" + name);
                    swComponentType.RteComponentTypeRef = componentTypeRef;
                }

                // Before setting caliration state
                var calibration = swComponentType.RteComponentTypeCalibration.AddNew("Ctc" + name);
                calibration.RteCalibrationSupportEnabled = calibrationEnabled;
            }
        }

        /// <summary>
        /// Removes the software component type calibrations for SWC types
        /// which are not part of the specified list.
        /// </summary>
        /// <param name="requiredSwcTypeReferences">A collection of software component type references.</param>
        public void RemoveComponentTypeCalibrations(IEnumerable<string> requiredSwcTypeReferences)
        {
            if (this.WrappedModule is IRte tornetecRte)
            {
                RemoveContainer<IRteSwComponentType>(
                    tornetecRte.RteSwComponentType,
                    param => !requiredSwcTypeReferences.Contains(param.RteComponentTypeRef));
            }
            else if (this.WrappedModule is AutosarRte autosarRte)
            {
                RemoveContainer<Autosar.IRteSwComponentType>(
                    autosarRte.RteSwComponentType,
                    param => !requiredSwcTypeReferences.Contains(param.RteComponentTypeRef));
            }
            else if (this.WrappedModule is MinimalRte minimalRte)
            {
                RemoveContainer<Minimal.IRteSwComponentType>(
                    minimalRte.RteSwComponentType,
                    param => !requiredSwcTypeReferences.Contains(param.RteComponentTypeRef));
            }
        }

        /// <summary>
        /// Updated OS interactions
        /// </summary>
        /// <param name="osConfiguration">OS Ecu configuration values</param>
        public void UpdateOsInteractions(IEcucModuleConfigurationValues osConfiguration)
        {
            // Plugin interface
            if (this.WrappedModule is IRte tornetecRte)
            {
                // Only one OsInteraction container allowed
                if (tornetecRte.RteOsInteraction.Count < 1)
                {
                    tornetecRte.RteOsInteraction.AddNew("RteOsInteraction");
                }
                if (tornetecRte.RteOsInteraction.Count > 1)
                {
                    for (int i = tornetecRte.RteOsInteraction.Count - 1; i > 0; i--)
                    {
                        tornetecRte.RteOsInteraction.RemoveAt(i);
                    }
                }

                // Calculate new task to alarm/ schedule table mapping
                var taskToAlarmMapping = GetTaskToAlarmMapping(osConfiguration);
                var taskToScheduleTableMapping = GetTaskToScheduleTableMapping(osConfiguration);
                var moduleManager = ((Module)WrappedModule).GetModuleManager();
                foreach (IRteUsedOsActivation osActivation in tornetecRte.RteOsInteraction.First().RteUsedOsActivation)
                {
                    if (osActivation.RteActivationOsTaskRef != null)
                    {
                        // Get and set Alarm, this also removes obsolete values
                        if (moduleManager.GetRefTargetObject(osActivation.RteActivationOsAlarmRef) == null)
                        {
                            osActivation.RteActivationOsAlarmRef = null;
                        }
                        if (taskToAlarmMapping.TryGetValue(osActivation.RteActivationOsTaskRef, out List<IEcucContainerValue> alarms))
                        {
                            // Sort out autogenerated - if any
                            var alarm = alarms.FirstOrDefault(a => !a.ShortName.Value.StartsWith("Rte", StringComparison.InvariantCulture));
                            // Take generated if no other is there
                            if (alarm == null)
                            {
                                alarm = alarms.FirstOrDefault();
                            }
                            if (alarm != null)
                            {
                                osActivation.RteActivationOsAlarmRef = alarm.AUTOSARPathName;
                            }
                        }

                        // Get and set Schedule table, this also removes obsolete values
                        if (moduleManager.GetRefTargetObject(osActivation.RteActivationOsSchTblRef) == null)
                        {
                            osActivation.RteActivationOsSchTblRef = null;
                        }
                        if (taskToScheduleTableMapping.TryGetValue(osActivation.RteActivationOsTaskRef, out List<IEcucContainerValue> scheduleTables))
                        {
                            // Sort out autogenerated - if any
                            var table = scheduleTables.FirstOrDefault(a => !a.ShortName.Value.StartsWith("Rte", StringComparison.InvariantCulture));
                            // Take generated if no other is there
                            if (table == null)
                            {
                                table = scheduleTables.FirstOrDefault();
                            }
                            if (table != null)
                            {
                                osActivation.RteActivationOsSchTblRef = table.AUTOSARPathName;
                            }
                        }
                    }
                    
                }
            }
            // AutosarSharedView plugin is not derived so the dependency must be resolved via reflection
            else if (this.WrappedModule is MinimalRte || this.WrappedModule is AutosarRte)
            {
                // Plugin interface
                object plugin = this.WrappedModule;
                // The minimal and AUTOSAR wrappers are accessed through reflection. Only the
                // container count is normalised here; activations are not updated for these
                // variants.
                PropertyInfo osContainerProperty = plugin.GetType().GetProperty("RteOsInteraction");
                if (osContainerProperty != null)
                {
                    IContainerHome osContainerHome = osContainerProperty.GetValue(plugin) as IContainerHome;

                    // Only one OsInteraction container allowed
                    if (osContainerHome.Containers.Length == 0)
                    {
                        osContainerHome.GetType().InvokeMember("AddNew", BindingFlags.InvokeMethod, null, osContainerHome, new object[] { "RteOsInteraction" });
                    }
                    if (osContainerHome.Containers.Length > 1)
                    {
                        for (int i = osContainerHome.Containers.Length - 1; i > 0; i--)
                        {
                            osContainerHome.GetType().InvokeMember("RemoveAt", BindingFlags.InvokeMethod, null, osContainerHome, new object[] { i });
                        }
                    }
                }
            }
        }

        private static Dictionary<string, List<IEcucContainerValue>> GetTaskToAlarmMapping(IEcucModuleConfigurationValues osConfiguration)
        {
            Dictionary<string, List<IEcucContainerValue>> result = new Dictionary<string, List<IEcucContainerValue>>();
            // Each alarm is mapped to the task referenced by its action. When the action has an
            // activate-task container, its set-event container is not consulted. Alarms without an
            // action, or without a resolvable task, are skipped.
            foreach (IEcucContainerValue alarm in osConfiguration.GetContainerByDefinitionRef("OsAlarm"))
            {
                IEcucContainerValue action = alarm.GetSubContainerByDefinitionRef("OsAlarmAction").FirstOrDefault();
                if (action != null)
                {
                    IEcucReferenceValue taskRef = null;
                    IEcucContainerValue activateTask = action.GetSubContainerByDefinitionRef("OsAlarmActivateTask").FirstOrDefault();
                    if (activateTask != null)
                    {
                        taskRef = activateTask.GetReferencesByDefinitionRef("OsAlarmActivateTaskRef").FirstOrDefault() as IEcucReferenceValue;
                    }
                    else
                    {
                        IEcucContainerValue setEvent = action.GetSubContainerByDefinitionRef("OsAlarmSetEvent").FirstOrDefault();
                        if (setEvent != null)
                        {
                            taskRef = setEvent.GetReferencesByDefinitionRef("OsAlarmSetEventTaskRef").FirstOrDefault() as IEcucReferenceValue;
                        }
                    }

                    IEcucContainerValue task = taskRef?.ValueRef.Value as IEcucContainerValue;
                    if (task != null)
                    {
                        if (!result.TryGetValue(task.AUTOSARPathName, out List<IEcucContainerValue> alarms))
                        {
                            alarms = new List<IEcucContainerValue>();
                            result.Add(task.AUTOSARPathName, alarms);
                        }
                        // Keys are task paths, and alarms are appended in the order they are
                        // enumerated from the configuration. That order decides which alarm
                        // UpdateOsInteractions picks.
                        alarms.Add(alarm);

                    }
                }
            }

            return result;
        }

        private static Dictionary<string, List<IEcucContainerValue>> GetTaskToScheduleTableMapping(IEcucModuleConfigurationValues osConfiguration)
        {
            Dictionary<string, List<IEcucContainerValue>> result = new Dictionary<string, List<IEcucContainerValue>>();
            foreach (IEcucContainerValue scheduleTable in osConfiguration.GetContainerByDefinitionRef("OsScheduleTable"))
            {
                foreach (IEcucContainerValue expiryPoint in scheduleTable.GetSubContainerByDefinitionRef("OsScheduleTableExpiryPoint"))
                {
                    foreach (IEcucContainerValue taskActivation in expiryPoint.GetSubContainerByDefinitionRef("OsScheduleTableTaskActivation"))
                    {
                        IEcucReferenceValue taskRef = taskActivation.GetReferencesByDefinitionRef("OsScheduleTableActivateTaskRef").FirstOrDefault() as IEcucReferenceValue;

                        IEcucContainerValue task = taskRef?.ValueRef.Value as IEcucContainerValue;
                        if (task != null)
                        {
                            if (!result.TryGetValue(task.AUTOSARPathName, out List<IEcucContainerValue> scheduleTables))
                            {
                                scheduleTables = new List<IEcucContainerValue>();
                                result.Add(task.AUTOSARPathName, scheduleTables);
                            }
                            // A schedule table is appended once per matching task activation or
                            // event setting, so the same table can appear several times under one
                            // task.
                            scheduleTables.Add(scheduleTable);
                        }
                    }

                    foreach (IEcucContainerValue eventSetting in expiryPoint.GetSubContainerByDefinitionRef("OsScheduleTableEventSetting"))
                    {
                        IEcucReferenceValue taskRef = eventSetting.GetReferencesByDefinitionRef("OsScheduleTableSetEventTaskRef").FirstOrDefault() as IEcucReferenceValue;

                        IEcucContainerValue task = taskRef?.ValueRef.Value as IEcucContainerValue;
                        if (task != null)
                        {
                            if (!result.TryGetValue(task.AUTOSARPathName, out List<IEcucContainerValue> scheduleTables))
                            {
                                scheduleTables = new List<IEcucContainerValue>();
                                result.Add(task.AUTOSARPathName, scheduleTables);
                            }
                            scheduleTables.Add(scheduleTable);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets an existing OS activation instance.
        /// </summary>
        /// <param name="osTaskRef">The OS task, used in an OS activation.</param>
        /// <returns>An existing <see cref="IRteUsedOsActivation"/> or <see langword="null"/>.</returns>
        public IRteUsedOsActivation GetExistingOsActivation(string osTaskRef)
        {
            if (this.WrappedModule is IRte rte)
            {
                // Only the first OS interaction is searched. Null is returned when there is none
                // or when the wrapper is not the IRte variant.
                return rte.RteOsInteraction
                    .FirstOrDefault()?.RteUsedOsActivation
                    .FirstOrDefault(p => p.RteActivationOsTaskRef == osTaskRef);
            }

            return null;
        }

        /// <summary>
        /// Adds a OS activation.
        /// </summary>
        /// <param name="name">The name of the OS activation.</param>
        /// <param name="osTaskRef">A reference to the OS task, used in an OS activation.</param>
        public void AddOsActivation(string name, string osTaskRef)
        {
            // Does nothing unless the wrapper is the IRte variant and an OsInteraction container
            // already exists. UpdateOsInteractions creates that container.
            if (this.WrappedModule is IRte tornetecRte && tornetecRte.RteOsInteraction.Any())
            {
                tornetecRte.RteOsInteraction.First().RteUsedOsActivation
                    .AddNew(name).RteActivationOsTaskRef = osTaskRef;
            }
        }

        /// <summary>
        /// Removes the OS activations for OS tasks which are not part of the specified list.
        /// </summary>
        /// <param name="requiredOsTaskReferences">A collection of OS task references.</param>
        public void RemoveOsActivations(IEnumerable<string> requiredOsTaskReferences)
        {
            if (this.WrappedModule is IRte tornetecRte && tornetecRte.RteOsInteraction.Any())
            {
                // Removes only activation entries from the RTE configuration. The OS configuration
                // itself is left untouched.
                RemoveContainer<IRteUsedOsActivation>(
                    tornetecRte.RteOsInteraction.First().RteUsedOsActivation,
                    param => !requiredOsTaskReferences.Contains(param.RteActivationOsTaskRef));

                // This is no OS module instance which should be deleted in the
                // model => the OS module is independent of the RTE module!
            }
        }

        /// <summary>
        /// Removes obsolete entities from a list.
        /// </summary>
        /// <typeparam name="TWrapper">A model module entity.</typeparam>
        /// <param name="wrapperList">The model module container.</param>
        /// <param name="predicate">A function which is used to check if an entity could be removed from the list:
        /// <c>func(item)==false</c> -> <c>item</c> is still contained in the list,
        /// <c>func(item)==true</c> -> <c>item</c> should be removed from the list.</param>
        public static void RemoveContainer<TWrapper>(IContainers<TWrapper> wrapperList, Func<TWrapper, bool> predicate)
            where TWrapper : class, IModuleContainer
        {
            // Removes in place without a reverse loop: the index only advances when the item at i
            // is kept, because RemoveAt(i) shifts the next item into slot i. Example: list [A,B,C]
            // where A and B match gives RemoveAt(0), RemoveAt(0), then i becomes 1 and the loop
            // ends with [C].
            int i = 0;
            while (i < wrapperList.Count)
            {
                if (predicate(wrapperList[i]))
                {
                    wrapperList.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Removes obsolete entities from a list.
        /// </summary>
        /// <typeparam name="TWrapper">A model module entity.</typeparam>
        /// <param name="wrapperList">The model module container.</param>
        /// <param name="entityNameList">The names of all entities which are not obsolete.</param>
        public static void RemoveContainerByName<TWrapper>(IContainers<TWrapper> wrapperList, IEnumerable<string> entityNameList)
            where TWrapper : class, IModuleContainer
        {
            // An entity is kept only when its GetName() appears in entityNameList. An empty name
            // list removes every entity.
            RemoveContainer(wrapperList, param => !entityNameList.Contains(param.GetName()));

        }

    }


}
