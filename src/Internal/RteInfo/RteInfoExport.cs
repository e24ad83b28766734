/*
 * Writes what RTE code generation produced back into the ECU configuration. Export first casts the
 * loosely typed configuration objects, returns silently when the Rte or ECU values are missing,
 * and builds Os, Dap and NvM wrappers through CreateWrapper, throwing before any write if one
 * cannot be built. Inside a try it then hands off to the specialized exporters: Os objects,
 * exclusive areas and interrunable variables matched to protection mechanisms, the Rte
 * implementation with its files and memory sections, SWC templates, SAB, Dap task references and
 * NvM block symbols. The finally block writes each wrapper back into its module values, so changes
 * made before a failure are still exported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.Components.RteGenerationController.ExportedTypes.Options;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Messages;
using torneTec.SystemDesk.Components.RteGenerationController.Messages;
using torneTec.SystemDesk.Components.RteGenerationController.Exceptions;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.BSWPluginBase;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCValueExtTemplate;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.ImportExport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.DomainDialogs.EcuConfiguration.RteConfiguration;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
  /// <summary>
  /// This class is responsible for writing the information collected during code generation back
  /// into the Rte auto code.
  /// </summary>
  class RteInfoExport
  {
    /// <summary>
    /// Value stored in the implementation's UsedCodeGenerator attribute on every export that
    /// reaches that step.
    /// </summary>
    private const string UsedCodeGenerator = "SystemDesk";

    /// <summary>
    /// This method executes the export of the RTE information to the Ecu Configuration.
    /// </summary>
    /// <param name="rteConfigurationWrapper"></param>
    /// <param name="ecuConfiguration"></param>
    /// <param name="rteConfiguration"></param>
    /// <param name="osConfiguration">Can be null, in this case we won't export Os data.</param>
    /// <param name="dapConfiguration">Can be null, in this case we won't export DAP data.</param>
    /// <param name="sabConfiguration">Can be null, in this case we won't export SAB data.</param>
    /// <param name="nvmConfiguration">Can be null, in this case we won't export NVM data.</param>
    /// <param name="codeView"></param>
    /// <param name="rteView"></param>
    /// <param name="settings"></param>
    internal void Export(IRte rteConfigurationWrapper, object ecuConfiguration, object rteConfiguration,
        object osConfiguration, object dapConfiguration, object sabConfiguration, object nvmConfiguration,
        List<RteBaseType> targetBaseTypes, CodeView codeView, RteViewRoot rteView, RTECodeGenerationOptions settings)
    {
      // Each 'as' cast yields null for an object of another type. For the optional modules, a null
      // value here is how exporting that module gets skipped.
      IEcucValueCollection ecuConfigValueCollection = ecuConfiguration as IEcucValueCollection;
      IEcucModuleConfigurationValues rteConfigEcucValues = rteConfiguration as IEcucModuleConfigurationValues;
      IEcucModuleConfigurationValues osConfigEcucValues = osConfiguration as IEcucModuleConfigurationValues;
      IEcucModuleConfigurationValues dapConfigEcucValues = dapConfiguration as IEcucModuleConfigurationValues;
      IEcucModuleConfigurationValues nvmConfigEcucValues = nvmConfiguration as IEcucModuleConfigurationValues;

      // Without Rte module values or an ECU value collection there is nothing to write to, so the
      // method returns without exporting or throwing.
      if (rteConfigEcucValues == null || ecuConfigValueCollection == null)
      {
        return;
      }

      IOs osConfigWrapper = null;
      IDap dapConfigWrapper = null;
      INvM nvmConfigWrapper = null;
      if (osConfigEcucValues != null)
      {
        // The wrapper is built before the try block. A failure therefore throws before any data is
        // written, and the finally block's write-back does not run.
        osConfigWrapper = CreateWrapper<IOs>(ecuConfigValueCollection, osConfigEcucValues);
        if (osConfigWrapper == null)
        {
          throw new RtePluginException(RteGenerationControllerMessages.OsConfigNotSupportedErrorMessage(osConfigEcucValues));
        }
      }

      // A Dap wrapper is built only when generation recorded Dap accesses. With none, the Dap
      // configuration is left untouched even if it was passed.
      if (codeView.DapAccessInfo.Count > 0 && dapConfigEcucValues != null)
      {
        dapConfigWrapper = CreateWrapper<IDap>(ecuConfigValueCollection, dapConfigEcucValues);
        if (dapConfigWrapper == null)
        {
          throw new RtePluginException(RteGenerationControllerMessages.DapConfigNotSupportedErrorMessage(dapConfigEcucValues));
        }
      }

      if (nvmConfigEcucValues != null)
      {
        // The NvM wrapper is given the Rte module's manager, which requires the Rte wrapper to be
        // a Module. The same manager later resolves NvM block references.
        var moduleManager = ((Module)rteConfigurationWrapper).GetModuleManager();
        nvmConfigWrapper = CreateWrapper<INvM>(ecuConfigValueCollection, nvmConfigEcucValues, moduleManager);
        if (nvmConfigWrapper == null)
          throw new RtePluginException(RteGenerationControllerMessages.NvMConfigNotSupportedErrorMessage(nvmConfigEcucValues));
      }

      try
      {
        // Os objects are exported only when an Os wrapper was built. ExportTasks is the one step
        // that does not take the Rte wrapper.
        if (osConfigWrapper != null)
        {
          RteInfoExportOs rteOsExporter = new RteInfoExportOs();
          rteOsExporter.ExportsEvents(codeView, rteConfigurationWrapper, osConfigWrapper);
          rteOsExporter.ExportCounters(codeView, rteConfigurationWrapper, osConfigWrapper);
          rteOsExporter.ExportResources(codeView, rteConfigurationWrapper, osConfigWrapper);
          rteOsExporter.ExportTasks(codeView, osConfigWrapper);
          rteOsExporter.ExportAlarms(codeView, rteConfigurationWrapper, osConfigWrapper);
        }

        // Exclusive areas and interrunable variables are handled only when code generation
        // produced protection mechanisms.
        if (codeView.ProtectionMechanisms.Count > 0)
        {
          RteInfoExportExclusiveAreas eaExporter = new RteInfoExportExclusiveAreas();
          Dictionary<string, IRteExclusiveAreaImplementation> exclusiveAreas = new Dictionary<string, IRteExclusiveAreaImplementation>();
          Dictionary<string, IRteInterrunableVariable> interrunableVariables = new Dictionary<string, IRteInterrunableVariable>();
          // Builds lookup tables keyed by 'instance ref:object ref'; for example, '/P/Inst1' and
          // '/P/T/EA1' give '/P/Inst1:/P/T/EA1'. Instances without an instance ref are skipped,
          // and on a duplicate key the first implementation is kept.
          foreach (IRteSwComponentInstance instance in rteConfigurationWrapper.RteSwComponentInstance)
          {
            if (!string.IsNullOrEmpty(instance.RteSoftwareComponentInstanceRef))
            {
              string componentInstanceRef = instance.RteSoftwareComponentInstanceRef;
              foreach (IRteExclusiveAreaImplementation eaImplementation in instance.RteExclusiveAreaImplementation)
              {
                string key = componentInstanceRef + ":" + eaImplementation.RteExclusiveAreaRef;
                if (!exclusiveAreas.ContainsKey(key))
                {
                  exclusiveAreas.Add(key, eaImplementation);
                }
              }
              foreach (IRteInterrunableVariable irvImplementation in instance.RteInterrunableVariable)
              {
                string key = componentInstanceRef + ":" + irvImplementation.InterRunnableVariableRef;
                if (!interrunableVariables.ContainsKey(key))
                {
                  interrunableVariables.Add(key, irvImplementation);
                }
              }
            }
          }

          Dictionary<RteExclusiveArea, DDProtectionMechanismID> eaToProtectionMechanismID = new Dictionary<RteExclusiveArea, DDProtectionMechanismID>();
          Dictionary<RteIrvPort, DDProtectionMechanismID> irvToProtectionMechanismID = new Dictionary<RteIrvPort, DDProtectionMechanismID>();
          // Maps each exclusive area and each IRV port to the first protection mechanism that
          // lists it. Mechanisms without a SwcRef are ignored, and each protected object is tested
          // against both types separately.
          foreach (DDProtectionMechanismID pm in codeView.ProtectionMechanisms)
          {
            if (pm.SwcRef != null)
            {
              foreach (object pObj in pm.ProtectedObjects)
              {
                RteExclusiveArea ea = pObj as RteExclusiveArea;
                if (ea != null)
                {
                  if (!eaToProtectionMechanismID.ContainsKey(ea))
                  {
                    eaToProtectionMechanismID.Add(ea, pm);
                  }
                }
                RteIrvPort port = pObj as RteIrvPort;
                if (port != null)
                {
                  if (!irvToProtectionMechanismID.ContainsKey(port))
                  {
                    irvToProtectionMechanismID.Add(port, pm);
                  }
                }
              }
            }
          }

          foreach (KeyValuePair<RteExclusiveArea, DDProtectionMechanismID> pair in eaToProtectionMechanismID)
          {
            // The component is the SWC entity or, when that is null, the BSW entity. The rebuilt
            // key matches a configured one only when this AUTOSAR path equals the instance's ref
            // string; areas without a match are skipped.
            IIdentifiable swcEntity = (IIdentifiable)((object)pair.Value.SwcRef.SystemDeskEntity ?? pair.Value.SwcRef.BswSystemDeskEntity);
            string key = swcEntity.AUTOSARPathName + ":" + pair.Key.SystemDeskEntity.AUTOSARPathName;
            if (exclusiveAreas.ContainsKey(key))
            {
              IRteExclusiveAreaImplementation eaImplementation = exclusiveAreas[key];
              eaExporter.ExportExclusiveArea(rteConfigurationWrapper, osConfigWrapper, eaImplementation, pair.Value);
            }
          }

          RteInfoExportInterrunableVariable irvExporter = new RteInfoExportInterrunableVariable();
          foreach (KeyValuePair<RteIrvPort, DDProtectionMechanismID> pair in irvToProtectionMechanismID)
          {
            // Same key matching as for exclusive areas, this time against the interrunable
            // variable table.
            IIdentifiable swcEntity = (IIdentifiable)((object)pair.Value.SwcRef.SystemDeskEntity ?? pair.Value.SwcRef.BswSystemDeskEntity);
            string key = swcEntity.AUTOSARPathName + ":" + pair.Key.SystemDeskEntity.AUTOSARPathName;
            if (interrunableVariables.ContainsKey(key))
            {
              irvExporter.ExportInterrunableVariable(rteConfigurationWrapper, osConfigWrapper, interrunableVariables[key], pair.Value);
            }
          }
        }


        // Gets or creates the SWC implementation for the Rte module. The following steps write the
        // generator name, code descriptors and memory sections into it.
        ISwcImplementation bswc = BswcHelper.CreateOrGetSwcImplementation(ecuConfigValueCollection, rteConfigEcucValues, null);

        bswc.UsedCodeGenerator.Set(UsedCodeGenerator);

        RteInfoExportMcSupportData mcSupportDataExtractor = new RteInfoExportMcSupportData();
        mcSupportDataExtractor.Extract(codeView, rteConfigEcucValues.ModuleDescriptionRef.Value);

        RteInfoExportFiles extractor = new RteInfoExportFiles();
        // Existing code descriptors are removed first because RteInfoExportFiles adds a new
        // 'GeneratedFiles' descriptor on each call; without clearing, descriptors would accumulate
        // across exports.
        bswc.CodeDescriptors.Clear();
        extractor.Extract(codeView, bswc);
        if (rteConfigurationWrapper.RteGeneration.RteMemoryMappingEnabled)
        {
          RteInfoExportMemSections memSectionExtractor = new RteInfoExportMemSections();
          memSectionExtractor.Export(codeView, bswc);
        }
        else
        {
          // With memory mapping off, any memory sections already in the resource consumption are
          // removed. A null resource consumption is left as it is.
          if (bswc.ResourceConsumption.Value != null)
            bswc.ResourceConsumption.Value.MemorySections.Clear();
        }

        // The option value is compared to 'true' after ToLower, so case does not matter. A missing
        // key skips the template export.
        if (settings.RteOptionDictionary.ContainsKey("RteGenerateSwcTemplateImplementation") && settings.RteOptionDictionary["RteGenerateSwcTemplateImplementation"].ToLower() == "true")
          new RteInfoExportSwcTemplateFiles().Extract(codeView, rteView);

        // SAB data is written only when typedefs were generated and the SAB configuration is
        // module values; otherwise the cast gives null and nothing happens.
        if (codeView.Typedefs.Count > 0)
        {
          // I know there may be different variants of sab files, for now there is only one.
          IEcucModuleConfigurationValues sabConfig = sabConfiguration as IEcucModuleConfigurationValues;
          if (sabConfig != null)
          {
            var sabExporter = new RteInfoExportSab();
            sabExporter.Extract(codeView, sabConfig);
          }
        }

        // Exports the Dap accesses to the Dap module.
        if (codeView.DapAccessInfo.Count > 0 && dapConfigWrapper != null)
        {
          var dapExporter = new RteInfoExportDapAccess();
          dapExporter.Export(dapConfigWrapper, osConfigWrapper, codeView.DapAccessInfo);
        }

        // Writes the symbols of the generated NV blocks to the Rte and NvM configuration.
        if (codeView.NvBlocks.Count > 0 && nvmConfigWrapper != null)
        {
          // Indexes allocations by the last segment of their NV block descriptor ref, so that
          // NvBlocks keys can look them up; for example, '/P/Swc/IB/Block1' becomes 'Block1'.
          // Blank refs are skipped, and two allocations with the same last segment make
          // ToDictionary throw.
          Dictionary<string, IRteNvRamAllocation> nvRamAllocations = rteConfigurationWrapper.RteSwComponentInstance
                                                                      .SelectMany(ci => ci.RteNvRamAllocation)
                                                                      .Where(alloc => !string.IsNullOrWhiteSpace(alloc.RteSwNvBlockDescriptorRef))
                                                                      .ToDictionary(alloc => alloc.RteSwNvBlockDescriptorRef.Split('/').Last());
          foreach (KeyValuePair<string, NvBlockInfo> nvBlock in codeView.NvBlocks)
          {
            IRteNvRamAllocation allocation;
            if (nvRamAllocations.TryGetValue(nvBlock.Key, out allocation))
            {
              // The NvM block ref is resolved through the Rte module's manager. If it does not
              // resolve to an NvM block descriptor, only the Rte allocation symbols are written.
              INvMBlockDescriptor nvmBlockDescriptor = ((Module)rteConfigurationWrapper).GetModuleManager().GetReferenceTarget(allocation.RteNvmBlockRef) as INvMBlockDescriptor;
              // RAM and ROM symbols are set independently, each only when the generated block has
              // that part.
              if (nvBlock.Value.RamBlock != null)
              {
                allocation.RteNvmRamBlockLocationSymbol = nvBlock.Value.RamBlock.Name;
                if (nvmBlockDescriptor != null)
                {
                  nvmBlockDescriptor.NvMRamBlockDataAddress = nvBlock.Value.RamBlock.Name;
                }
              }
              if (nvBlock.Value.RomBlock != null)
              {
                allocation.RteNvmRomBlockLocationSymbol = nvBlock.Value.RomBlock.Name;
                if (nvmBlockDescriptor != null)
                {
                  nvmBlockDescriptor.NvMRomBlockDataAddress = nvBlock.Value.RomBlock.Name;
                }
              }
            }
          }
        }

      }
      finally
      {
        // Runs even when an exporter throws, so whatever was written to the wrappers reaches the
        // module values. Each module is exported only if its wrapper exists.
        if (osConfigWrapper != null)
        {
          // To support the plugins writing to the OsConfig, the Os module is exported to the XmlDocument as well.
          EntityExport.Export(osConfigEcucValues, osConfigWrapper);
        }
        if (rteConfigurationWrapper != null && rteConfigEcucValues != null)
        {
          // To support the plugins writing to the RteConfig, the Rte module is exported to the XmlDocument as well.
          EntityExport.Export(rteConfigEcucValues, rteConfigurationWrapper);
        }
        if (dapConfigWrapper != null)
        {
          // To support the plugins writing to the DapConfig, the Dap module is exported to the XmlDocument as well.
          EntityExport.Export(dapConfigEcucValues, dapConfigWrapper);
        }
        if (nvmConfigWrapper != null)
        {
          EntityExport.Export(nvmConfigEcucValues, nvmConfigWrapper);
        }
      }
    }

    /// <summary>
    /// Builds a typed wrapper over the module values inside a result layer. On failure it reports
    /// an error and returns null, which callers turn into an exception; otherwise it reports
    /// success. A module manager, when given, is passed through a CreateWrapperConfig; otherwise
    /// the config stays null.
    /// </summary>
    internal static TWrapper CreateWrapper<TWrapper>(IEcucValueCollection ecuConfiguration, IEcucModuleConfigurationValues module, ModuleManager moduleManager = null)
            where TWrapper : class, IModule
    {
      using (var layer = FeatureResultLayer.Create())
      {

        CreateWrapperConfig wrapperConfig = null;
        if (moduleManager != null)
        {
          wrapperConfig = new CreateWrapperConfig
          {
            ModuleManager = moduleManager,
          };
        }
        TWrapper wrapper = WrapperCreator.CreateWrapper<TWrapper>(module, wrapperConfig);
        if (wrapper == null)
        {
          // No messages are passed here, so the reported error has no child messages.
          layer.ReportError(CreateWrapperFailMessage(), false);
          return null;
        }
        else
        {
          layer.ReportSuccess();
          return wrapper;
        }
      }
    }

    /// <summary>
    /// Creates a RawMessage that reports the failure to create the wrapper.
    /// The method iterates over the given messages and adds a copy of them as child messages of the created RawMessage.
    /// </summary>
    /// <param name="messages"></param>
    /// <returns></returns>
    static RawMessage CreateWrapperFailMessage(IEnumerable<torneTec.CmnEcuConfigBaseServices.Messages.IMessage> messages = null)
    {
      // Each given message is converted and attached as a child. With null messages the result is
      // the bare failure message.
      RawMessage msg = RteGenerationControllerMessages.CreateWrapperFailedErrorMessage();
      if (messages != null)
      {
        foreach (torneTec.CmnEcuConfigBaseServices.Messages.IMessage srcMsg in messages)
        {
          msg.AddChild(srcMsg.ToRawMessage());
        }
      }

      return msg;
    }
  }
}
