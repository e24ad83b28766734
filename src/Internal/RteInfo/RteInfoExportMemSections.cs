/*
 * Synchronizes the memory sections of an RTE implementation's resource consumption with the
 * variable and function classes of a code view. Export stores the implementation and any existing
 * resource consumption in fields, then passes each variable class and each function class to an
 * ExportMemorySection overload. That overload finds a section by short name or adds one, then
 * copies alignment, description and address-method settings onto it. GetResourceConsumption
 * creates the resource consumption only when a section first needs it. Export must run before the
 * overloads, since they read the fields it sets, and it finally removes every section it did not
 * touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ResourceConsumption;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
    /// <summary>
    /// Class that operates filling resource consumption memory sections
    /// </summary>
    internal class RteInfoExportMemSections
    {
        #region Private Fields

        /// <summary>
        /// Implementation whose resource consumption is edited; when null, no section is produced.
        /// </summary>
        private ISwcImplementation rteImplementation;
        /// <summary>
        /// Cached resource consumption, reset by Export and filled either from the implementation
        /// or on first demand.
        /// </summary>
        private IResourceConsumption rteResourceConsumption;

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null for an empty module or a missing implementation. Otherwise the module's
        /// value is not used further, so every module shares the same resource consumption.
        /// </summary>
        private IResourceConsumption GetResourceConsumption(string module)
        {
            IResourceConsumption resourceConsumption = null;
            if (!string.IsNullOrEmpty(module) && rteImplementation != null)
            {
                if (rteResourceConsumption == null)
                {
                    // The out result is cached, so later calls reuse it instead of creating
                    // another one.
                    rteImplementation.ResourceConsumption.TrySetNew(out rteResourceConsumption);
                }
                resourceConsumption = rteResourceConsumption;
            }

            return resourceConsumption;
        }

        private IMemorySection ExportMemorySection(DDVariableClassID ddVarClass)
        {
            IMemorySection memorySection = null;
            // Variable classes without a section name produce no section.
            if (ddVarClass == null || string.IsNullOrEmpty(ddVarClass.SectionName)) return memorySection;
            IResourceConsumption resourceConsumption = GetResourceConsumption(ddVarClass.Module);
            if (resourceConsumption != null)
            {
                // SectionName "RTE_DATA" with postfix "INIT" gives "RTE_DATA_INIT"; an empty
                // postfix still leaves the trailing underscore, "RTE_DATA_".
                var memorySectionName = ddVarClass.SectionName + "_" + ddVarClass.SectionPostfix;
                // Case-sensitive match, so several variable classes with the same name and postfix
                // share one section, and later ones overwrite its alignment and description.
                memorySection = resourceConsumption.MemorySections.FirstOrDefault(m => m.ShortName.Value.Equals(memorySectionName, StringComparison.InvariantCulture));

                if (memorySection == null)
                {
                    memorySection = resourceConsumption.MemorySections.AddNew();
                    memorySection.ShortName.Set(memorySectionName);
                }

                if (ddVarClass.Alignment.HasValue)
                {
                    // Zero or negative alignments leave any existing value unchanged.
                    if (ddVarClass.Alignment.Value > 0)
                    {
                        memorySection.Alignment.Set((uint)ddVarClass.Alignment.Value);
                    }
                }
                if (!string.IsNullOrEmpty(ddVarClass.Description))
                {
                    memorySection.SdDescription.Set(ddVarClass.Description);
                }
                RteSwAddrMethod addrMethod = ddVarClass.SwAddrMethod;
                if (addrMethod != null && addrMethod.SystemDeskEntity != null)
                {
                    // Entities that are not ISwAddrMethod are ignored and the section keeps its
                    // previous address-method reference.
                    var swAddrMethod = addrMethod.SystemDeskEntity as ISwAddrMethod;
                    if (swAddrMethod != null)
                    {
                        // The address-method entity itself is modified, so every section referring
                        // to it sees the last class's setting; const classes leave the
                        // initialization policy as it was.
                        if (ddVarClass.IsConst)
                        {
                            swAddrMethod.SectionType.Set(MemorySectionTypeEnum.CONST);
                        }
                        else
                        {
                            swAddrMethod.SectionType.Set(MemorySectionTypeEnum.VAR);
                            // InitAtDefinition true maps to "INIT", false maps to "NO-INIT".
                            swAddrMethod.SectionInitializationPolicy.Set(ddVarClass.InitAtDefinition ? "INIT" : "NO-INIT");
                        }
                        memorySection.SwAddrmethodRef.Set(swAddrMethod);
                    }
                }
            }

            return memorySection;
        }

        /// <summary>
        /// Sections are keyed by the class name alone, and the symbol is written only when the
        /// section is first created.
        /// </summary>
        private IMemorySection ExportMemorySection(DDFunctionClassID ddFunClass)
        {
            IMemorySection memorySection = null;
            IResourceConsumption resourceConsumption = GetResourceConsumption(ddFunClass.Module);
            if (resourceConsumption != null)
            {
                memorySection = resourceConsumption.MemorySections.FirstOrDefault(m => m.ShortName.Value.Equals(ddFunClass.Name, StringComparison.InvariantCulture));
                if (memorySection == null)
                {
                    memorySection = resourceConsumption.MemorySections.AddNew();
                    memorySection.ShortName.Set(ddFunClass.Name);
                    memorySection.Symbol.Set(ddFunClass.Name);
                }

                if (!string.IsNullOrEmpty(ddFunClass.Description))
                {
                    memorySection.SdDescription.Set(ddFunClass.Description);
                }

                RteSwAddrMethod addrMethod = ddFunClass.SwAddrMethod;
                if (addrMethod != null && addrMethod.SystemDeskEntity != null)
                {
                    var swAddrMethod = addrMethod.SystemDeskEntity as ISwAddrMethod;
                    if (swAddrMethod != null)
                    {
                        // Unlike the section description, this is copied even when empty.
                        swAddrMethod.SdDescription.Set(addrMethod.Description);
                        swAddrMethod.SectionType.Set(MemorySectionTypeEnum.CODE);
                        memorySection.SwAddrmethodRef.Set(swAddrMethod);
                    }
                }
            }

            return memorySection;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The fields are reset first so a previous run's resource consumption is never reused for
        /// another implementation.
        /// </summary>
        public void Export(CodeView codeView, ISwcImplementation rteImplementation)
        {
            this.rteImplementation = rteImplementation;
            rteResourceConsumption = null;
            if (rteImplementation != null && rteImplementation.ResourceConsumption.Value != null)
            {
                rteResourceConsumption = rteImplementation.ResourceConsumption.Value;
            }

            var memSections = new List<IMemorySection>();

            // With no classes, the list stays empty and every existing section is removed below.
            if (codeView.VariableClasses.Count > 0 || codeView.FunctionClasses.Count > 0)
            {
                foreach (var ddVariable in codeView.VariableClasses.Values)
                {
                    IMemorySection memorySection = ExportMemorySection(ddVariable);
                    // Contains keeps one entry when several classes resolve to the same section.
                    if (memorySection != null && !memSections.Contains(memorySection))
                    {
                        memSections.Add(memorySection);
                    }
                }
                foreach (var ddFunction in codeView.FunctionClasses.Values)
                {
                    IMemorySection memorySection = ExportMemorySection(ddFunction);
                    if (memorySection != null && !memSections.Contains(memorySection))
                    {
                        memSections.Add(memorySection);
                    }
                }
            }

            // Without a resource consumption there is nothing to prune.
            if (rteResourceConsumption == null)
            {
                return;
            }

            // Clear out all MemSections in RTE SwcImplementation but not included while export
            var sectionsToRemove = rteResourceConsumption.MemorySections.ToList();
            // Removing from a ToList snapshot leaves only untouched sections and avoids changing
            // the collection while enumerating it.
            foreach (var memorySection in memSections)
            {
                sectionsToRemove.Remove(memorySection);
            }

            foreach (var sectionToRemove in sectionsToRemove)
            {
                rteResourceConsumption.MemorySections.Remove(sectionToRemove);
            }
        }

        #endregion
    }
}
