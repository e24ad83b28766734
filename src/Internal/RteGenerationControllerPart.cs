/*
 * Drives RTE code generation for an ECU configuration and also exposes plugin entry points, most
 * of which forward to RtePluginMethods and wrap the outcome in PluginResults. The main path runs
 * from the public Run to the private Run, then GenerateCode, then GenerateCodeInternal. The first
 * checks the value collection. The second prepares the output directory and probes it for writing.
 * The third switches the process working directory for the duration of generation. The last runs
 * BSW plugins, builds the RTE view, calls the code generator, prunes stale output and writes two
 * description files. The generationProgress field exists only during GenerateCodeInternal and is
 * fed by progress callbacks from the code generator. Errors become messages that are displayed in
 * interactive runs or reported to the FeatureResultLayer otherwise.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.Common.Entities;
    using torneTec.SystemDesk.Components.AutomationFacade;
    using torneTec.SystemDesk.Components.AutomationFacade.Internal;
    using torneTec.SystemDesk.Components.BswPluginManager;
    using torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration;
    using torneTec.SystemDesk.Components.RteGenerationController.ExportedTypes.Options;
    using torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin;
    using torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo;
    using torneTec.SystemDesk.Components.RteGenerationController.Messages;
    using torneTec.SystemDesk.Components.RteGenerationController.Properties;
    using torneTec.SystemDesk.Components.RteView.ExportedTypes;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Core.Logging;
    using torneTec.SystemDesk.Core.MessageHelper;
    using torneTec.SystemDesk.Core.Special;
    using torneTec.SystemDesk.DomainDialogs.EcuConfiguration.RteConfiguration;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
    using torneTec.SystemDesk.DomainModel.EcuConfigurationHelper;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.ImportExport;
    using torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis;
    using torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis.EcuSystem;
    using torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis.McSupport;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Messages;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;
    using torneTec.Common.RTECodeGeneratorBase.Internal.CodeViewToCCode;
    using Exceptions;
    using ComponentFoundation;
    using IEcuConfiguration = torneTec.SystemDesk.DomainModel.EntityFoundation.Core.IEcuConfiguration;

    /// <summary>
    /// A part implements its services and offers these services via facets.
    /// See the ComponentFoundation documentation for details.
    /// </summary>
    public class RteGenerationControllerPart :
        ComponentPartBase<RteGenerationControllerComponent>,
        IRteGenerationController
    {
        /// <summary>
        /// The Rte generation progress.
        /// </summary>
        private RteGenerationProgress generationProgress;

        /// <summary>
        /// Updates the torneTec rte with the new configuration.
        /// </summary>
        /// <param name="valueCollection">The <see cref="IEcucValueCollection"/>.</param>
        /// <param name="rteModuleConfiguration">The <see cref="IEcucModuleConfigurationValues"/>.</param>
        /// <param name="rootCompositionPrototype">The root software composition.</param>
        /// <param name="rteConfigWrapper">The <see cref="IRte" /> wrapper.</param>
        /// <returns>
        /// The updated configuration.
        /// </returns>
        public torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces.IRte UpdateTornetecRteConfiguration(IEcucValueCollection valueCollection, IEcucModuleConfigurationValues rteModuleConfiguration, IRootSwCompositionPrototype rootCompositionPrototype, IRte rteConfigWrapper)
        {
            // Pure delegation; GenerateCodeInternal calls
            // RtePluginMethods.UpdateTornetecRteConfiguration directly rather than through this
            // method.
            return RtePluginMethods.UpdateTornetecRteConfiguration(valueCollection, rteModuleConfiguration, rootCompositionPrototype, rteConfigWrapper);
        }

        /// <summary>
        /// Generates the Rte.
        /// </summary>
        /// <param name="valueCollection">The value collection.</param>
        /// <param name="rteModuleConfiguration">The rte configuration.</param>
        /// <param name="rteConfigWrapper">The rte configuration wrapper.</param>
        /// <returns>
        /// An <see cref="IRte_RteIntervention"/>.
        /// </returns>
        public IRte_RteIntervention GenerateRteComponent(IEcucValueCollection valueCollection, IEcucModuleConfigurationValues rteModuleConfiguration, IRte_RteIntervention rteConfigWrapper)
        {
            // Maps the domain-model module to its automation-facade counterpart; when the lookup
            // yields anything other than the facade's IEcucModuleConfigurationValues, including
            // null, no generation happens and null is returned.
            if (AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(rteModuleConfiguration) is torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.ECUCDescriptionTemplate.IEcucModuleConfigurationValues configurationValues)
            {
                // RootAutosar is cast explicitly to the facade IEcuConfiguration, so a non-null
                // root of any other type throws InvalidCastException here instead of producing a
                // null result.
                return RtePluginMethods.GenerateRteComponent(
                    (torneTec.SystemDesk.Components.AutomationFacade.IEcuConfiguration)configurationValues.RootAutosar,
                    configurationValues,
                    rteConfigWrapper);
            }

            return null;
        }

        /// <summary>
        /// Updates the test point configuration.
        /// </summary>
        /// <param name="rteConfig">The rte configuration.</param>
        /// <param name="testPoints">The test points.</param>
        public void UpdateTestPointConfiguration(IEcucModuleConfigurationValues rteConfig, ref IList<IRteInterventionPoint> testPoints)
        {
            // testPoints is passed by reference, so RtePluginMethods may replace the caller's list
            // itself, not only change its items.
            RtePluginMethods.UpdateTestPointConfiguration(rteConfig, ref testPoints);
        }

        /// <summary>
        /// Checks the test point compatibility.
        /// </summary>
        /// <param name="rteConfig">The rte configuration.</param>
        /// <param name="testPoints">The test points.</param>
        /// <returns>
        /// True if the configuration is ok, otherwise false.
        /// </returns>
        public bool CheckTestPointCompatibility(IEcucModuleConfigurationValues rteConfig, ref IList<IRteInterventionPoint> testPoints)
        {
            // The list is passed by reference here as well, so the caller's testPoints may have
            // been replaced even when the result is false.
            return RtePluginMethods.CheckTestPointCompatibility(rteConfig, ref testPoints);
        }

        /// <summary>
        /// Shows the Rte configuration dialog.
        /// </summary>
        /// <param name="bswPluginInput">The bsw plugin input.</param>
        /// <returns>The produced plugin results.</returns>
        public IPluginResults ShowRteConfigurationDialog(IBswPluginInput bswPluginInput)
        {
            // The Rte and Os modules are fetched without a guard, so any exception from GetModule
            // for them leaves this method; only NvM below is treated as optional.
            IRte rte = bswPluginInput.GetModule<IRte>();
            IOs os = bswPluginInput.GetModule<IOs>();

            torneTec.SystemDesk.DomainDialogs.EcuConfiguration.RteConfiguration.INvM nvM;
            try
            {
                // A CannotSatisfyModuleInterfaceException means the NvM module cannot be supplied;
                // the dialog then receives null and runs without it.
                nvM = bswPluginInput.GetModule<torneTec.SystemDesk.DomainDialogs.EcuConfiguration.RteConfiguration.INvM>();
            }
            catch (CannotSatisfyModuleInterfaceException)
            {
                nvM = null;
            }

            // The dialog returns the Rte wrapper to hand back, and that returned instance, not the
            // one fetched above, is what the results carry.
            rte = RteConfigurationViewModel.ShowDialog(rte, os, bswPluginInput, ProjectManagerComponentAccess.ProjectManager, nvM);

            var pluginResults = new PluginResults();
            pluginResults.Modules = new IRte[] { rte };
            return pluginResults;
        }

        /// <summary>
        /// Updates the NVRAM allocations.
        /// </summary>
        /// <param name="bswPluginInput">The bsw plugin input.</param>
        /// <returns>The produced plugin results.</returns>
        public IPluginResults UpdateNvRamAllocations(IBswPluginInput bswPluginInput)
        {
            // The results carry no modules, so nothing is handed back for writing; whatever
            // changes happen are made inside RtePluginMethods.
            RtePluginMethods.UpdateNvRamAllocations(bswPluginInput);
            return new PluginResults();
        }

        /// <summary>
        /// Updates the Rte configuration with default values.
        /// </summary>
        /// <param name="bswPluginInput">The bsw plugin input.</param>
        /// <returns>The produced plugin results.</returns>
        public IPluginResults UpdateRteConfiguration(IBswPluginInput bswPluginInput)
        {
            // As with UpdateNvRamAllocations, only an empty PluginResults is returned.
            RtePluginMethods.UpdateRteConfiguration(bswPluginInput);
            return new PluginResults();
        }

        /// <summary>
        /// Generates the Rte component.
        /// </summary>
        /// <param name="bswPluginInput">The bsw plugin input.</param>
        /// <returns>The produced plugin results.</returns>
        public IPluginResults GenerateRteComponent(IBswPluginInput bswPluginInput)
        {
            // This overload needs the input to be an ICustomBswPluginInput because it reads the
            // ECU and module configuration from it; any other input type throws
            // InvalidCastException on this cast.
            var bswCmdInput = (torneTec.SystemDesk.Components.BswAutomationBase.PluginInterface.ICustomBswPluginInput)bswPluginInput;
            var ecuConfiguration = bswCmdInput.EcuConfiguration;
            var rteModuleConfiguration = bswCmdInput.ModuleConfiguration;
            // The current intervention wrapper is passed into generation, and the wrapper it
            // returns replaces it in the results.
            var rteConfigWrapper = bswPluginInput.GetModule<IRte_RteIntervention>();

            rteConfigWrapper = RtePluginMethods.GenerateRteComponent(
                                    ecuConfiguration,
                                    rteModuleConfiguration,
                                    rteConfigWrapper);

            var pluginResults = new PluginResults();
            pluginResults.Modules = new IRte_RteIntervention[] { rteConfigWrapper };
            return pluginResults;
        }

        /// <summary>
        /// Starts the Rte generation.
        /// </summary>
        /// <param name="bswPluginInput">The bsw plugin input.</param>
        /// <returns>
        /// The produced plugin results.
        /// </returns>
        public IPluginResults StartRTEGeneration(IBswPluginInput bswPluginInput)
        {
            // Generation writes into the input's working directory, which is also the base of the
            // artifact path below.
            RtePluginMethods.StartRTEGeneration(bswPluginInput, bswPluginInput.WorkingDirectory);

            // Only the platform description is reported as a generated artifact, as the working
            // directory joined with Rte_PlatformDescription.xml; for a working directory Out the
            // entry is Out\Rte_PlatformDescription.xml.
            return new PluginResults
            {
                GeneratedArtifactFiles = new string[] { Path.Combine(bswPluginInput.WorkingDirectory, PlatformDescriptionFilename) }
            };
        }

        /// <summary>
        /// The filename of platform description file, which is generated by the Rte plugin.
        /// </summary>
        private const string PlatformDescriptionFilename = "Rte_PlatformDescription.xml";

        /// <summary>
        /// The filename of Rte contract header description file, which is generated by the Rte plugin.
        /// </summary>
        private const string ContractHeaderDescriptionFilename = "Rte_ContractHeaderDescription.xml";

        /// <summary>
        /// Executes the Rte generation.
        /// </summary>
        /// <param name="pluginSupport">The plugin support.</param>
        /// <param name="workingDir">The working directory.</param>
        /// <param name="ecuConfigurationContext">The ECU configuration.</param>
        /// <param name="rteModuleConfiguration">The rte configuration module.</param>
        /// <param name="runsInteractive">If interactive, set to <c>true</c>.</param>
        /// <returns>
        /// The message context.
        /// </returns>
        public SubmittedMessageAdapter Run(IBswPluginInput pluginSupport, string workingDir, IEcuConfiguration ecuConfigurationContext, IEcucModuleConfigurationValues rteModuleConfiguration, bool runsInteractive)
        {
            // Without a value collection there is nothing to generate, so null is returned before
            // any start message is submitted; callers must handle a null result.
            IEcucValueCollection valueCollection = ecuConfigurationContext.EcucValueCollectionRef.Value;
            if (valueCollection == null)
            {
                return null;
            }

            // The start message is submitted before the private overload runs any checks, and this
            // adapter is what that overload returns on every return path, including cancellation
            // and errors.
            SubmittedMessageAdapter messageInfoStarted = RteGenerationControllerMessages.RteGenerationStartedInfoMessage(valueCollection.RootAutosar).Submit();

            return this.Run(pluginSupport, workingDir, ecuConfigurationContext, rteModuleConfiguration, runsInteractive, messageInfoStarted);
        }

        /// <summary>
        /// Executes the Rte generation.
        /// </summary>
        /// <param name="pluginSupport">The plugin support.</param>
        /// <param name="workingDir">The working directory.</param>
        /// <param name="ecuConfigurationContext">The ECU configuration.</param>
        /// <param name="rteModuleConfiguration">The rte configuration module.</param>
        /// <param name="runsInteractive">If interactive, set to <c>true</c>.</param>
        /// <param name="messageContext">The message context.</param>
        /// <returns>The message context.</returns>
        private SubmittedMessageAdapter Run(IBswPluginInput pluginSupport, string workingDir, IEcuConfiguration ecuConfigurationContext, IEcucModuleConfigurationValues rteModuleConfiguration, bool runsInteractive, SubmittedMessageAdapter messageContext)
        {
            // The performance monitor and the feature result span the whole run and are disposed
            // on every return path, including the early ones.
            using (LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("RTE-Generierung"))
            {
                using (FeatureResultLayer featureResult = FeatureResultLayer.Create())
                {
                    // Read again from the context; the public overload has already returned when
                    // it is null, so it is used here without a check.
                    IEcucValueCollection valueCollection = ecuConfigurationContext.EcucValueCollectionRef.Value;

                    string outputDirectory = workingDir;

                    // A missing output directory is created only with consent in interactive mode,
                    // where the question defaults to No, but silently in batch mode.
                    if (!Directory.Exists(outputDirectory))
                    {
                        if (runsInteractive)
                        {
                            var result = RteGenerationControllerMessages.CreateDirectoryQuestionMessage(outputDirectory)
                                                                        .Submit()
                                                                        .SetDefaultButton(DialogResultCode.No)
                                                                        .Display()
                                                                        .DialogResult;

                            // Any answer other than Yes cancels the run with an info message and
                            // no directory is created.
                            if (DialogResultCode.Yes == result)
                            {
                                try
                                {
                                    Directory.CreateDirectory(outputDirectory);
                                }
                                catch (Exception)
                                {
                                    // Interactive failures are shown as a top-most dialog, whereas
                                    // the batch branch below routes the same message to the
                                    // feature result.
                                    RteGenerationControllerMessages.CreatingDirectoryFailedErrorMessage(outputDirectory, valueCollection)
                                                                   .Submit().TopMost().Display();
                                    return messageContext;
                                }
                            }
                            else
                            {
                                RteGenerationControllerMessages.RteGenerationCanceledInfoMessage().Submit();
                                return messageContext;
                            }
                        }
                        else
                        {
                            try
                            {
                                Directory.CreateDirectory(outputDirectory);
                            }
                            catch (Exception)
                            {
                                featureResult.ReportError(RteGenerationControllerMessages.CreatingDirectoryFailedErrorMessage(outputDirectory, valueCollection), false);
                                return messageContext;
                            }
                        }
                    }

                    // Write permission is probed by creating and closing an empty Rte_dummy.h;
                    // failure stops the run before any generation starts, and the probe file is
                    // removed right after.
                    string dummyFilename = Path.Combine(outputDirectory, "Rte_dummy.h");
                    try
                    {
                        File.Create(dummyFilename).Close();
                    }
                    catch (Exception)
                    {
                        if (runsInteractive)
                        {
                            RteGenerationControllerMessages.NoWritePermissionsErrorMessage(outputDirectory, valueCollection)
                                                           .Submit().TopMost().Display();
                        }
                        else
                        {
                            featureResult.ReportError(RteGenerationControllerMessages.NoWritePermissionsErrorMessage(outputDirectory, valueCollection), false);
                        }

                        return messageContext;
                    }

                    if (File.Exists(dummyFilename))
                    {
                        File.Delete(dummyFilename);
                    }

                    // GenerateCode returns false both when generation fails and when it throws;
                    // its errors are already reported by the time it returns.
                    bool generationSuccess = this.GenerateCode(pluginSupport, valueCollection, rteModuleConfiguration, outputDirectory, runsInteractive, featureResult);

                    var rootContext = messageContext;

                    // Walks up to the topmost message context so that AnyError covers errors
                    // submitted anywhere in the tree, not only those under the start message.
                    while (rootContext.Parent != null)
                    {
                        rootContext = rootContext.Parent;
                    }

                    // Success needs both a true result and no errors in the root context; only
                    // then is ReportSuccess called, so a run with errors leaves the feature result
                    // without a success report.
                    if (generationSuccess && !rootContext.AnyError)
                    {
                        RteGenerationControllerMessages.RteGenerationInfoMessage(Resources.RteGenerationFinished).Submit();
                        featureResult.ReportSuccess();
                    }
                    else
                    {
                        RteGenerationControllerMessages.RteGenerationInfoMessage(Resources.RteGenerationFinishedWithErrors).Submit();
                    }

                    return messageContext;
                }
            }
        }

        /// <summary>
        /// Generates the code.
        /// </summary>
        /// <param name="pluginSupport">The plugin support.</param>
        /// <param name="valueCollection">The value collection.</param>
        /// <param name="rteModuleConfiguration">The rte configuration module.</param>
        /// <param name="outputDirectory">The export directory.</param>
        /// <param name="runsInteractive">If interactive, set to <c>true</c>.</param>
        /// <param name="featureResult">The feature result.</param>
        /// <returns>The generation success.</returns>
        private bool GenerateCode(IBswPluginInput pluginSupport, IEcucValueCollection valueCollection, IEcucModuleConfigurationValues rteModuleConfiguration, string outputDirectory, bool runsInteractive, FeatureResultLayer featureResult)
        {
            // Stays false unless GenerateCodeInternal returns normally.
            bool generationSuccess = false;

            // The process-wide current directory is switched to the output directory during
            // generation and restored in finally, so any relative path resolved meanwhile points
            // into the output directory.
            string currentWorkingDirectory = Directory.GetCurrentDirectory();

            Directory.SetCurrentDirectory(outputDirectory);
            try
            {
                generationSuccess = this.GenerateCodeInternal(pluginSupport, valueCollection, rteModuleConfiguration, runsInteractive, outputDirectory, featureResult);
            }
            catch (RtePluginException rtePluginException)
            {
                // These handlers catch what escapes GenerateCodeInternal, which already turns most
                // errors into messages; an RtePluginException carries its own prepared message,
                // anything else is wrapped in a common error message.
                featureResult.ReportError(rtePluginException.ErrorMessage, false);
            }
            catch (Exception ex)
            {
                featureResult.ReportError(RteGenerationControllerMessages.CommonErrorMessage(ex.Message), false);
            }
            finally
            {
                Directory.SetCurrentDirectory(currentWorkingDirectory);
            }

            return generationSuccess;
        }

        /// <summary>
        /// Builds all info needed to launch a hyperlink in the SystemDesk messages window.
        /// </summary>
        /// <param name="linkType">The URL type which tells the SystemDesk message window what kind of link to create.</param>
        /// <param name="linkObject">An entity which can be navigated to by the created link.</param>
        /// <returns>A string representation of the URL needed to create a hyperlink in the SystemDesk messages window.</returns>
        private static string EncodeParameterLinkInfo(string linkType, object linkObject)
        {
            // Only IEntityId objects can produce entity or bsw links; for those link types any
            // other object yields an empty string.
            IEntityId entityId = linkObject as IEntityId;

            string linkString = string.Empty;

            // Link types are compared case-sensitively, so Entity or URL match nothing and give an
            // empty string; for entity the result has the form <entity><guid>SdId</guid></entity>.
            if (entityId != null && string.Equals(linkType, "entity", StringComparison.InvariantCulture))
            {
                linkString = "<entity><guid>" + entityId.SdId.ToString() + "</guid></entity>";
            }
            else if (entityId != null && string.Equals(linkType, "bsw", StringComparison.InvariantCulture))
            {
                linkString = "<bsw><guid>" + entityId.SdId.ToString() + "</guid></bsw>";
            }
            else if (string.Equals(linkType, "url", StringComparison.InvariantCulture))
            {
                // The url branch needs no entity: the object's string form is inserted as is, and
                // a null object gives <url></url>.
                linkString = "<url>" + linkObject + "</url>";
            }

            // Used as a callback by CodeViewToCCodeController, so the generator decides which link
            // types and objects are passed in.
            return linkString;
        }

        /// <summary>
        /// Generates the code internal.
        /// </summary>
        /// <param name="pluginSupport">The plugin support.</param>
        /// <param name="valueCollection">The value collection.</param>
        /// <param name="rteModuleConfiguration">The rte configuration module.</param>
        /// <param name="runsInteractive">true if called interactive</param>
        /// <param name="outputDirectory">The export directory.</param>
        /// <param name="featureResult">The feature result.</param>
        /// <returns>The generation success.</returns>
        private bool GenerateCodeInternal(IBswPluginInput pluginSupport, IEcucValueCollection valueCollection, IEcucModuleConfigurationValues rteModuleConfiguration, bool runsInteractive, string outputDirectory, FeatureResultLayer featureResult)
        {
            // The wait cursor is set before anything else and reset in the finally block, so it is
            // cleared on success and on failure.
            Mouse.OverrideCursor = Cursors.Wait;
            Mouse.UpdateCursor();

            // A fresh progress object per run; OnProcessBarUpdate relies on it being non-null
            // until it is cleared after Finish.
            this.generationProgress = new RteGenerationProgress(pluginSupport);
            RawMessage rawMessage = null;
            try
            {
                // Only when the root is an IEcuConfiguration: if RTE simulation logging changed
                // since the last flat map update the ECU system is rebuilt, otherwise only the
                // flat map entries are refreshed.
                if (valueCollection.RootAutosar is IEcuConfiguration ecuConfiguration)
                {
                    if (EcuSystemGenerator.RteSimulationLoggingDiffersToTheLastTimeTheFlatMapWasUpdated(ecuConfiguration))
                    {
                        EcuSystemGenerator.UpdateOrCreateEcuSystem(ecuConfiguration);
                    }
                    else
                    {
                        // Async checking is suspended during the flat map refresh and restarted in
                        // finally, so it resumes even when the update throws.
                        ecuConfiguration.StopCheckingForAsync();

                        try
                        {
                            McSupportForBsw.UpdateFlatMapEntries(ecuConfiguration);
                        }
                        finally
                        {
                            ecuConfiguration.StartCheckingForAsync();
                        }
                    }
                }

                // Only the first module of each definition is used; either may be null, and nvm is
                // only handed on to RteInfoExport.
                IEcucModuleConfigurationValues dap = valueCollection.GetModulesByDefinitionRef("Dap").FirstOrDefault();
                IEcucModuleConfigurationValues nvm = valueCollection.GetModulesByDefinitionRef("NvM").FirstOrDefault();
                IDap dapConfigWrapper = null;

                // BSW plugins are started from here only when no BSW generation is already
                // running; otherwise the modules are used in their current state.
                if (!BswPluginManagerComponentAccess.BswGenerator.IsRunning)
                {
                    BswPluginManagerComponentAccess.BswPluginManager.RunBswPlugin(
                        rteModuleConfiguration,
                        "Generate Rte Component");
                }

                if (dap != null)
                {
                    if (!BswPluginManagerComponentAccess.BswGenerator.IsRunning)
                    {
                        BswPluginManagerComponentAccess.BswPluginManager.RunBswPlugin(
                            dap,
                            "Update Dap Configuration");
                    }

                    // A Dap module that exists but cannot be wrapped aborts the run with a
                    // specific error; without a Dap module, dapConfigWrapper stays null and
                    // generation continues.
                    dapConfigWrapper = RteInfoExport.CreateWrapper<IDap>(valueCollection, dap);
                    if (dapConfigWrapper == null)
                    {
                        throw new RtePluginException(RteGenerationControllerMessages.DapConfigNotSupportedErrorMessage(dap));
                    }
                }

                // The wrapper is built from the first root software composition, or null when
                // there is none; a null wrapper becomes a GeneralException, which the handler
                // below reports with the TL exception message.
                IRte rteConfigWrapper = RtePluginMethods.UpdateTornetecRteConfiguration(valueCollection, rteModuleConfiguration, valueCollection.EcuExtractRef.Value.RootSoftwareCompositions.FirstOrDefault(), null);
                if (rteConfigWrapper == null)
                {
                    throw new GeneralException();
                }

                // Writes the updated wrapper back into the module configuration before the RTE
                // view is built from the value collection.
                EntityExport.Export(rteModuleConfiguration, rteConfigWrapper);

                this.generationProgress.StartRteView();
                RteViewRoot rteView = RteViewComponentAccess.RteView.Run(valueCollection, runsInteractive);

                var rteOptions = new RTECodeGenerationOptions(rteModuleConfiguration, rteConfigWrapper);

                // From here on the output directory is the validated full path; the earlier checks
                // and the current-directory switch used the path as given.
                outputDirectory = FileHelper.GetFullPathAndValidate(outputDirectory);

                // The view is serialized only when the option value is exactly True, compared
                // case-sensitively, into a file named after the ECU configuration with an .xml
                // extension in the output directory.
                if (rteOptions.RteOptionDictionary.ContainsKey("RteSerializeRteView") && rteOptions.RteOptionDictionary["RteSerializeRteView"] == "True")
                {
                    RteViewSerializer<RteViewRoot> rteViewSerializer = new();

                    rteViewSerializer.Serialize(rteView, Path.Combine(outputDirectory, rteView.EcuConfigurationName + ".xml"));
                }

                // VFB trace functions are copied onto the view only when configured; otherwise the
                // view keeps what RteView produced.
                if (rteConfigWrapper.RteGeneration.RteVfbTraceFunction != null)
                {
                    rteView.VfbTraceFunctions = rteConfigWrapper.RteGeneration.RteVfbTraceFunction.ToList();
                }

                this.generationProgress.StartCodeView();
                var rteConfigForCodeView = new RteTlViewConfigWrapper(ProjectManagerComponentAccess.ProjectManager, rteConfigWrapper, dapConfigWrapper);
                var messageConverter = new RteMessageConverter(ProjectManagerComponentAccess.ProjectManager);

                // Generator messages go through messageConverter, hyperlinks are built by
                // EncodeParameterLinkInfo and progress arrives via OnProcessBarUpdate; the out
                // values list the files written and the code view that RteInfoExport uses later.
                CodeViewToCCodeController.RteViewToCCode(
                    rteConfigForCodeView,
                    rteView,
                    rteOptions.RteOptionDictionary,
                    outputDirectory,
                    messageConverter.Submit,
                    EncodeParameterLinkInfo,
                    this.OnProcessBarUpdate,
                    out string[] tlGeneratedFiles,
                    out CodeView codeView);

                RteGenerationControllerMessages.RteGenerationInfoMessage(Resources.CodeGenerated).Submit();

                // Stale output is pruned: every existing file matching these patterns is a
                // deletion candidate unless this run generated a file of the same name. With
                // Rte_A.c and Rte_B.c on disk and only Rte_A.c generated, Rte_B.c is deleted.
                var optionallyDeleteFiles = new List<string>();
                optionallyDeleteFiles.AddRange(Directory.GetFiles(outputDirectory, "Rte*.c"));
                optionallyDeleteFiles.AddRange(Directory.GetFiles(outputDirectory, "Rte*.h"));
                optionallyDeleteFiles.AddRange(Directory.GetFiles(outputDirectory, "RteIv.xml"));
                optionallyDeleteFiles.AddRange(Directory.GetFiles(outputDirectory, "SchM*.h"));
                optionallyDeleteFiles.AddRange(Directory.GetFiles(outputDirectory, "SchM*.c"));
                optionallyDeleteFiles.AddRange(Directory.GetFiles(outputDirectory, "Platform_Types.h"));
                optionallyDeleteFiles.AddRange(Directory.GetFiles(outputDirectory, "Std_Types.h"));

                // Candidates are reduced to bare file names so they can be matched against the
                // generated paths, which are compared by file name only.
                for (int i = 0; i < optionallyDeleteFiles.Count; ++i)
                {
                    optionallyDeleteFiles[i] = Path.GetFileName(optionallyDeleteFiles[i]);
                }

                foreach (string file in tlGeneratedFiles)
                {
                    // Only generated .h, .c and .xml files protect a candidate, and List.Contains
                    // compares case-sensitively, so a name differing only in case stays marked for
                    // deletion.
                    if (file.EndsWith(".h", StringComparison.InvariantCulture) ||
                        file.EndsWith(".c", StringComparison.InvariantCulture) ||
                        file.EndsWith(".xml", StringComparison.InvariantCulture))
                    {
                        string filename = Path.GetFileName(file);
                        if (optionallyDeleteFiles.Contains(filename))
                        {
                            optionallyDeleteFiles.Remove(filename);
                        }
                    }
                }

                // A failed deletion is submitted as an error message but neither stops the run nor
                // changes the generation result.
                foreach (string file in optionallyDeleteFiles)
                {
                    try
                    {
                        File.Delete(Path.Combine(outputDirectory, file));
                    }
                    catch (Exception ex)
                    {
                        RteGenerationControllerMessages.CommonErrorMessage(ex.Message).Submit();
                    }
                }

                // Template files get the same treatment inside the Templates subfolder: each
                // existing *_template.c not generated in this run is deleted.
                var optionallyDeleteTemplateFiles = new List<string>();
                string templatesPath = Path.Combine(outputDirectory, "Templates");
                if (Directory.Exists(templatesPath))
                {
                    optionallyDeleteTemplateFiles.AddRange(Directory.GetFiles(templatesPath, "*_template.c"));

                    for (int i = 0; i < optionallyDeleteTemplateFiles.Count; ++i)
                    {
                        optionallyDeleteTemplateFiles[i] = Path.GetFileName(optionallyDeleteTemplateFiles[i]);
                    }
                }

                foreach (string file in tlGeneratedFiles)
                {
                    // Only generated .c files can keep a template file from deletion.
                    if (file.EndsWith(".c"))
                    {
                        string filename = Path.GetFileName(file);
                        if (optionallyDeleteTemplateFiles.Contains(filename))
                        {
                            optionallyDeleteTemplateFiles.Remove(filename);
                        }
                    }
                }

                foreach (string file in optionallyDeleteTemplateFiles)
                {
                    try
                    {
                        File.Delete(Path.Combine(templatesPath, file));
                    }
                    catch (Exception ex)
                    {
                        RteGenerationControllerMessages.CommonErrorMessage(ex.Message).Submit();
                    }
                }

                // When the option is present and not true, compared case-insensitively with empty
                // counting as not true, the Templates folder itself is removed; Directory.Delete
                // without recursion succeeds only when the folder is empty, and a failure is just
                // reported. Without the option the folder stays.
                if (rteOptions.RteOptionDictionary.ContainsKey("RteGenerateSwcTemplateFiles"))
                {
                    if (string.IsNullOrEmpty(rteOptions.RteOptionDictionary["RteGenerateSwcTemplateFiles"]) ||
                        rteOptions.RteOptionDictionary["RteGenerateSwcTemplateFiles"].ToLower() != "true")
                    {
                        if (Directory.Exists(templatesPath))
                        {
                            try
                            {
                                Directory.Delete(templatesPath);
                            }
                            catch (Exception ex)
                            {
                                RteGenerationControllerMessages.CommonErrorMessage(ex.Message).Submit();
                            }
                        }
                    }
                }

                this.generationProgress.StartDDExtractor();

                // Update Os configuration.
                IEcucModuleConfigurationValues os = valueCollection.GetModulesByDefinitionRef("Os").FirstOrDefault();
                // Os and Sab may each be absent; the first match or null goes to RteInfoExport
                // together with dap and nvm.
                IEcucModuleConfigurationValues sab = valueCollection.GetModulesByDefinitionRef("Sab").FirstOrDefault();

                var toolData = new RteInfoExport();

                // Runs after code generation because it needs the code view and RTE view produced
                // above.
                toolData.Export(
                    rteConfigWrapper,
                    valueCollection,
                    rteModuleConfiguration,
                    os,
                    dap,
                    sab,
                    nvm,
                    rteView.BaseTypeInfo,
                    codeView,
                    rteView,
                    rteOptions);

                // Exported a second time so that any changes made to the wrapper since the first
                // export reach the module configuration before the description files are written.
                EntityExport.Export(rteModuleConfiguration, rteConfigWrapper);

                // Both description files are written last and match none of the pruning patterns,
                // so a failure earlier in the run leaves previous description files untouched.
                GeneratePlatformDescription(
                    Path.Combine(outputDirectory, PlatformDescriptionFilename), rteConfigWrapper, pluginSupport.EcuConfigurationEntity);

                GenerateContractHeaderDescription(Path.Combine(outputDirectory, ContractHeaderDescriptionFilename), rteModuleConfiguration.EcucDefEdition.Value);
            }
            catch (torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Exceptions.RteViewInternalException ex)
            {
                // Each handler only picks the message; showing or reporting it and marking the run
                // as failed happens once in the finally block.
                rawMessage = RteGenerationControllerMessages.CommonErrorMessage(ex.Message);
            }
            catch (torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Exceptions.RteViewException ex)
            {
                // RteFeatureNotSupportedException is handled within the RteViewException clause
                // and gets the TL exception message instead of its own text.
                if (ex is torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Exceptions.RteFeatureNotSupportedException)
                {
                                            rawMessage = RteGenerationControllerMessages.TLExceptionErrorMessage();
                }
                else
                {
                    rawMessage = RteGenerationControllerMessages.CommonErrorMessage(ex.Message);
                }
            }
            catch (torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.Exceptions.TlViewException)
            {
                rawMessage = RteGenerationControllerMessages.TLExceptionErrorMessage();
            }
            catch (torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.Exceptions.TlViewInternalException)
            {
                rawMessage = RteGenerationControllerMessages.TlViewInternalErrorMessage();
            }
            catch (GeneralException)
            {
                rawMessage = RteGenerationControllerMessages.TLExceptionErrorMessage();
            }
            catch (TLException)
            {
                rawMessage = RteGenerationControllerMessages.TLExceptionErrorMessage();
            }
            catch (RtePluginException rtePluginException)
            {
                rawMessage = rtePluginException.ErrorMessage;
            }
            catch (Exception ex)
            {
                rawMessage = RteGenerationControllerMessages.CommonErrorMessage(ex.Message);
            }
            finally
            {
                // Runs on every path, so the cursor is always restored; a message is shown or
                // reported only if a handler set rawMessage.
                Mouse.OverrideCursor = null;
                Mouse.UpdateCursor();

                // Any caught exception ends with the NoCodeGenerated info and
                // CodeGenerationSuccess set to false, even when some files had already been
                // written.
                if (rawMessage != null)
                {
                    if (runsInteractive)
                    {
                        rawMessage.Submit().TopMost().Display();
                    }
                    else
                    {
                        featureResult.ReportError(rawMessage, false);
                    }

                    RteGenerationControllerMessages.RteGenerationInfoMessage(Resources.NoCodeGenerated).Submit();
                    this.generationProgress.CodeGenerationSuccess = false;
                }
            }

            // Finish decides the final result; the field is cleared afterwards, so progress
            // callbacks are only valid while a run is in progress.
            bool generationSuccess = this.generationProgress.Finish();
            this.generationProgress = null;

            return generationSuccess;
        }

        /// <summary>
        /// Generates the contract header description.
        /// </summary>
        /// <param name="targetFilename">The target file name.</param>
        /// <param name="ecucDefEdition">The Autosar edition.</param>
        private static void GenerateContractHeaderDescription(string targetFilename, string ecucDefEdition)
        {
            string editionPackage = "/torneTec_Sim";
            string platformDefRef = "/torneTec/Platform";

            // Any edition without an "_FMI2" or "_FMI3" suffix keeps the simulation package
            // defaults. For example, "X_FMI3" yields "/torneTec_FMI3" and
            // "/torneTec_FMI3/Platform".
            if (ecucDefEdition.EndsWith("_FMI2"))
            {
                editionPackage = "/torneTec_FMI2";
                platformDefRef = "/torneTec_FMI2/Platform";
            }
            else if (ecucDefEdition.EndsWith("_FMI3"))
            {
                editionPackage = "/torneTec_FMI3";
                platformDefRef = "/torneTec_FMI3/Platform";
            }

            // The resource text holds two placeholders that are filled with the chosen package and
            // platform reference.
            string contractHeaderDescription = Resources.Rte_ContractHeaderDescription.Replace("{EditionModuleDefinitionPackage}", editionPackage).Replace("{PlatformModuleDefinitionRef}", platformDefRef);

            // Written as UTF-8 with a byte order mark, which File.WriteAllText emits for
            // Encoding.UTF8, unlike the platform description, which uses the default encoding
            // without one.
            File.WriteAllText(targetFilename, contractHeaderDescription, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Generates the platform description.
        /// </summary>
        /// <param name="filename">The filename of the platform description.</param>
        /// <param name="rte">Wrapped Rte configuration.</param>
        /// <param name="ecuConfiguration">The Rte configuration.</param>
        private static void GeneratePlatformDescription(string filename, IRte rte, IEcuConfiguration ecuConfiguration)
        {
            // An empty platform setting falls back to an Unknown\Unknown\TargetConfig.xml under
            // the application root; otherwise working-directory macros in the setting are resolved
            // first.
            string platformPath = ecuConfiguration.Platform.Value;
            if (string.IsNullOrEmpty(platformPath))
            {
                platformPath = ServiceProvider.TryGetService<IEnvironmentManager>().ApplicationRoot + "\\TargetModules\\SrcFiles\\Unknown\\Unknown\\TargetConfig.xml";
            }
            else
            {
                platformPath = RteWrapper.ResolveWorkingDirMacros(platformPath, null, null, null);
            }

            // Platform and compiler are the third-to-last and second-to-last path segments, so the
            // path needs at least three segments; the fallback path gives platform Unknown,
            // compiler Unknown and ShortName Unknown_Unknown.
            string[] directories = platformPath.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            string platform = directories[directories.Length - 3];
            string compiler = directories[directories.Length - 2];

            var sb = new System.Text.StringBuilder();
            sb.AppendLine(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            sb.AppendLine(@"<PlatformDescription xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:schemaLocation=""http://www.tornetec.com/xml/PlatformDescription/V1 PlatformDescription_1-0-0.xsd"" xmlns =""http://www.tornetec.com/xml/PlatformDescription/V1"" >");
            sb.AppendLine($@"  <ShortName>{platform}_{compiler}</ShortName>");
            sb.AppendLine($@"  <Description>Platform: {platform}, Compiler: {compiler}</Description>");
            sb.AppendLine(@"  <AbstractDataTypes>");

            // Each base type mapping becomes one AbstractDataType entry, except those whose coded
            // type is exactly void.
            foreach (var baseTypeMapping in rte.RteBaseTypeMapping)
            {
                if (!"void".Equals(baseTypeMapping.RteBaseTypeCodedType, StringComparison.InvariantCulture))
                {
                    sb.AppendLine(@"    <AbstractDataType>");
                    // Native type and description are XML-escaped with SecurityElement.Escape; the
                    // other values in the entry are written without escaping.
                    sb.AppendLine($@"      <NativeType>{System.Security.SecurityElement.Escape(baseTypeMapping.RteBaseTypeCodedType)}</NativeType>");
                    sb.AppendLine($@"      <Description>{System.Security.SecurityElement.Escape(baseTypeMapping.RteBaseTypeDescription)}</Description>");
                    // The category is looked up in CategoryMapping by target config type name; an
                    // unmapped name omits the Category element, and a bit count of zero or less
                    // omits NumberOfBits.
                    if (CategoryMapping.TryGetValue(baseTypeMapping.RteTargetConfigTypeName, out var category))
                    {
                        sb.AppendLine($@"      <Category>{category}</Category>");
                    }

                    if (baseTypeMapping.RteBaseTypeNumberOfBits > 0)
                    {
                        sb.AppendLine($@"      <NumberOfBits>{baseTypeMapping.RteBaseTypeNumberOfBits}</NumberOfBits>");
                    }

                    // The value's string form is lowercased, so a boolean True is written as true.
                    sb.AppendLine($@"      <AtomicAccess>{baseTypeMapping.RteBaseTypeAtomicAccess.ToString().ToLowerInvariant()}</AtomicAccess>");
                    sb.AppendLine(@"    </AbstractDataType>");
                }
            }

            sb.AppendLine(@"  </AbstractDataTypes>");
            sb.AppendLine(@"</PlatformDescription>");

            // Written with File.WriteAllText's default encoding, UTF-8 without a byte order mark,
            // matching the encoding declared in the first line.
            File.WriteAllText(filename, sb.ToString());
        }

        /// <summary>
        /// Called, when the Rte generation process was updated.
        /// </summary>
        /// <param name="module">The progress for the module.</param>
        /// <param name="percent">Percentage the state of generation progress.</param>
        private void OnProcessBarUpdate(string module, int percent)
        {
            // Called by the code generator during RteViewToCCode; percent is narrowed to ushort by
            // an unchecked cast, which leaves values from 0 to 100 unchanged.
            generationProgress.StartTLForModule(module, (ushort)percent);
        }

        /// <summary>
        /// Maps target config type names to the Category written into the platform description, for
        /// example UInt16 to UnsignedInteger and Float32 to FloatingPoint; keys use the default
        /// case-sensitive comparer, so uint16 finds no category.
        /// </summary>
        private static readonly Dictionary<string, string> CategoryMapping
            = new Dictionary<string, string>
              {
                  { "Int8", "SignedInteger" },
                  { "UInt8", "UnsignedInteger" },
                  { "Int16", "SignedInteger" },
                  { "UInt16", "UnsignedInteger" },
                  { "Int32", "SignedInteger" },
                  { "UInt32", "UnsignedInteger" },
                  { "Int64", "SignedInteger" },
                  { "UInt64", "UnsignedInteger" },
                  { "Int", "SignedInteger" },
                  { "UInt", "UnsignedInteger" },
                  { "Float32", "FloatingPoint" },
                  { "Float64", "FloatingPoint" },
                  { "Bool", "Boolean" },
              };
    }
}
