/*
 * Links generated SWC template code files to the implementations of their components in the
 * AUTOSAR model. Extract walks every file name accepted by RteInfoUtil.IsSwcTemplateFile and turns
 * it into a component identifier. It matches that identifier against the RTE view's components
 * through GetSwcOrBswTypeName. For an atomic SWC it reuses or creates a prefixed SWC
 * implementation in the package from GetImplementationPackage. For a BSW module it takes the
 * existing BSW implementation. An implementation with no code descriptors then gets one artifact
 * descriptor that points at the file.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
    using System;
    using System.IO;
    using System.Linq;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Core.WorkingDirectory;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AutosarTopLevelStructure;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswOverview;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;

    internal class RteInfoExportSwcTemplateFiles
    {
        internal void Extract(CodeView codeView, RteViewRoot rteView)
        {
            foreach (var codeFilesOfProjectDir in codeView.Codefiles)
            {
                foreach (var fileName in codeFilesOfProjectDir.Value.Keys.Where(RteInfoUtil.IsSwcTemplateFile))
                {
                    // Removes the code-file ending and the template identifier wherever they
                    // occur, leaving any directory prefix plus the component name. For example,
                    // "Out\\Comp" + identifier + ending becomes "Out\\Comp", and "Comp" is then
                    // compared.
                    var swcIdentifier = fileName.Replace(RteInfoConstants.C_CODE_FILE_ENDING, string.Empty).Replace(RteInfoConstants.SWC_TEMPLATE_IDENTIFIER, string.Empty);

                    // Only the part after the last backslash is compared with the type name. A file
                    // that matches no component gets no implementation and is skipped.
                    var swc = rteView.Ecu.SoftwareComponents.FirstOrDefault(p => this.GetSwcOrBswTypeName(p).Equals(swcIdentifier.Split('\\').Last()));
                    // Stays null when no component matches, or when the component is neither an
                    // atomic SWC nor a BSW module. In that case nothing is written for this file.
                    IImplementation correspondingSwcImpl = null;

                    // With the null-conditional, a null swc fails this test and the BSW test
                    // below.
                    if (swc?.SystemDeskEntity is IAtomicSwComponentType atomicSwc)
                    {
                        var implementationPackage = this.GetImplementationPackage(atomicSwc.RootAutosar);

                        // Looks for an implementation named with the template prefix plus the
                        // component's short name. An element with that name that is not an
                        // IImplementation also yields null here.
                        correspondingSwcImpl = implementationPackage.Elements.FirstOrDefault(p => p.ShortName.Value.Equals(RteInfoConstants.SWC_TEMPLATE_IMPL_PREFIX + atomicSwc.ShortName.Value)) as IImplementation;

                        if (correspondingSwcImpl == null)
                        {
                            correspondingSwcImpl = implementationPackage.Elements.AddNewSwcImplementation();
                            (correspondingSwcImpl as ISwcImplementation).BehaviorRef.Set(atomicSwc.InternalBehaviors.FirstOrDefault());
                            correspondingSwcImpl.ShortName.Set(RteInfoConstants.SWC_TEMPLATE_IMPL_PREFIX + atomicSwc.ShortName.Value);
                        }
                    }
                    else if (swc?.BswSystemDeskEntity is IBswModuleDescription)
                    {
                        // For BSW modules no implementation is created. The one held by the RTE
                        // view entity is used, and if it is null or not an IBswImplementation the
                        // file is skipped.
                        correspondingSwcImpl = (swc as RteBasicSwc).BswImplementationEntity as IBswImplementation;
                    }

                    // Only an implementation without code descriptors is filled in, so running
                    // again adds no duplicate. When several template files map to the same
                    // component, only the first one processed is recorded.
                    if (correspondingSwcImpl != null && correspondingSwcImpl.CodeDescriptors.Count == 0)
                    {
                        correspondingSwcImpl.ProgrammingLanguage.Set(ProgramminglanguageEnum.C);
                        correspondingSwcImpl.UsedCodeGenerator.Set(RteInfoConstants.SWC_TEMPLATE_IMPL_CODEGENERATOR);
                        var artifactDescriptor = correspondingSwcImpl.CodeDescriptors.AddNew().ArtifactDescriptors.AddNew();
                        artifactDescriptor.Category.Set(RteInfoUtil.DetermineCategory(fileName));
                        artifactDescriptor.ShortLabel.Set(Path.GetFileName(fileName));
                        artifactDescriptor.Domain.Set(RteInfoConstants.SWC_TEMPLATE_CODE_DOMAIN);

                        var projectDirectory = Path.GetDirectoryName(correspondingSwcImpl.GetProject().File.Value);
                        var projectName = correspondingSwcImpl.GetProject().Name.Value;

                        // The absolute path is built from the process's current directory and the
                        // relative file name, then handed to the working directory manager
                        // together with the project's directory and name.
                        var filePath = ServiceProvider.TryGetService<IWorkingDirectoryManager>().ReplaceProjectDirWorkingDirectoryValueByProjectDirWorkingDirectory(
                            Directory.GetCurrentDirectory() + "\\" + fileName,
                            projectDirectory,
                            projectName);

                        artifactDescriptor.EngineeringObjectFileUris.Add(filePath);
                    }
                }
            }
        }

        /// <summary>
        /// Returns SwcTypeName when it is set. Otherwise, for a BSW component with a module short
        /// name, it returns that short name joined with the resolved schedule manager sub-part
        /// name, for example "Mod" + "_A" gives "Mod_A". A thrown exception propagates out of the
        /// FirstOrDefault lambdas in callers and stops the whole extraction.
        /// </summary>
        internal string GetSwcOrBswTypeName(RteSwc swc)
        {
            var swcTypeName = swc.SwcTypeName;
            if (string.IsNullOrEmpty(swc.SwcTypeName))
            {
                if (swc is RteBasicSwc basicSwc && !string.IsNullOrEmpty(basicSwc.BswModuleDescriptionShortName))
                {
                    swcTypeName = basicSwc.BswModuleDescriptionShortName + basicSwc.BswResolvedScheduleManagerSubPartName;
                }
                else
                {
                    throw new Exception("Found invalid component. Neither 'SwcTypeName' nor 'BswModuleDescriptionShortName' is set.");
                }
            }

            return swcTypeName;
        }

        private IIdentifiable GetComponentType(string identifier, RteViewRoot rteView)
        {
            var swc = rteView.Ecu.SoftwareComponents.FirstOrDefault(p => this.GetSwcOrBswTypeName(p).Equals(identifier));

            if (swc != null)
            {
                // Casting to object lets ?? fall back between two differently typed entities. The
                // result is null when neither entity is an IIdentifiable.
                return ((object)swc.SystemDeskEntity ?? swc.BswSystemDeskEntity) as IIdentifiable;
            }

            return null;
        }

        /// <summary>
        /// Finds the top-level package with the fixed template name, creating and describing it if
        /// it is missing, so later calls reuse the same package.
        /// </summary>
        private IARPackage GetImplementationPackage(IAutosar root)
        {
            var rootPackage = root.ArPackages.FirstOrDefault(p => p.ShortName.Value.Equals(RteInfoConstants.SWC_TEMPLATE_PACKAGE_NAME));

            if (rootPackage == null)
            {
                rootPackage = root.ArPackages.AddNew();
                rootPackage.ShortName.Set(RteInfoConstants.SWC_TEMPLATE_PACKAGE_NAME);
                rootPackage.SdDescription.Set(RteInfoConstants.SWC_TEMPLATE_PACKAGE_DESC);
            }

            return rootPackage;
        }
    }
}
