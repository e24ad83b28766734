/*
 * Records in a SAB ECU configuration whether the generated code's typedef names include two fixed
 * groups of basic type names. Extract collects the typedef names from the code view and passes
 * them to UpdateTypeDefinitionSet. That method wraps the configuration, makes sure a data type
 * container exists, stores the result of each Determine method as a flag on the first container
 * and exports the wrapper back into the configuration.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
    using torneTec.SystemDesk.Components.RteGenerationController.Messages;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.ImportExport;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.Util;

    internal class RteInfoExportSab
    {
        internal void Extract(CodeView codeView, IEcucModuleConfigurationValues sabConfiguration)
        {
            var dataTypeNames = codeView.Typedefs.Keys.Select(p => p.Name).ToList();
            this.UpdateTypeDefinitionSet(sabConfiguration, dataTypeNames);
        }

        private bool DetermineUseAutosarRteType(IEnumerable<string> dataTypeNames)
        {
            var autoSarTypeNames = new List<string> { "UInt8", "UInt16", "UInt32" };
            // Except removes every listed name that occurs in dataTypeNames, so an empty remainder
            // means all three occur. For example, {UInt8, UInt16} leaves {UInt32} and gives false.
            // Extra names have no effect, and an empty input gives false.
            return !autoSarTypeNames.Except(dataTypeNames).Any();
        }

        private bool DetermineTlTypesDefinedInRteType(IEnumerable<string> dataTypeNames)
        {
            var dataTypeNamesTl = new List<string>
                                        {
                                            "Bool", "Int8", "Int16", "Int32",
                                            "Float32", "Float64"
                                        };
            // Same subset test over six names, using the default case-sensitive string comparison,
            // so "bool" does not count for "Bool".
            return !dataTypeNamesTl.Except(dataTypeNames).Any();
        }

        private void UpdateTypeDefinitionSet(IEcucModuleConfigurationValues sabConfiguration, List<string> dataTypeNames)
        {
            var sab = WrapperCreator.CreateWrapper<ISab>(sabConfiguration);

            // If no wrapper can be created, an error message is submitted and the configuration is
            // left as it was, with nothing exported.
            if (sab == null)
            {
                RteGenerationControllerMessages.SabConfigNotSupportedErrorMessage(sabConfiguration).Submit();

                return;
            }

            // Creating a container when there is none keeps the First() calls below from throwing.
            // Only the first container is ever written.
            if (sab.SabDataTypeConfiguration.Count == 0)
            {
                sab.SabDataTypeConfiguration.AddNew("SabDataTypeConfiguration");
            }

            sab.SabDataTypeConfiguration.First().Sab_RteTypeContains_UIntxx = this.DetermineUseAutosarRteType(dataTypeNames);
            sab.SabDataTypeConfiguration.First().Sab_RteTypeContains_Bool_Intxx_Floatxx =
                this.DetermineTlTypesDefinedInRteType(dataTypeNames);

            // The flags were set on the wrapper, and this call exports the wrapper into
            // sabConfiguration.
            EntityExport.Export(sabConfiguration, sab);
        }
    }
}
