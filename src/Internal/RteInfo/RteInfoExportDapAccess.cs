/*
 * Sets each Dap test-point group's Os task reference from the task accesses recorded during code
 * generation.
 */
using System;
using System.Collections.Generic;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
  class RteInfoExportDapAccess
  {

    public void Export(IDap dapConfigWrapper, IOs osConfiguration, Dictionary<string, List<DDTaskID>> dapAccesses)
    {
      // Groups of TestPoints contexts are indexed by name; Add throws if two such groups share a
      // name.
      Dictionary<string, IDapGroup> dapGroups = new Dictionary<string,IDapGroup>();

        // Collect all Dapgropus for fast access.
        foreach (IDapContext context in dapConfigWrapper.DapContext)
        {
          if (context.DapContextKind == EnumDapContextKind.TestPoints)
          {
            foreach (IDapGroup gr in context.DapGroup)
            {
              dapGroups.Add(gr.GetName(), gr);
            }
          }
        }

        foreach (string groupKey in dapAccesses.Keys)
        {
          if (dapGroups.ContainsKey(groupKey))
          {
            IOsTask osTask = null;
            // A task ref is set only when exactly one named task accessed the group and the Os has
            // a task of that name. Zero, several or unnamed entries, or an unknown task, clear the
            // ref to an empty string. Groups with no recorded accesses keep their ref.
            if (dapAccesses[groupKey].Count == 1 && dapAccesses[groupKey][0] != null && !String.IsNullOrEmpty(dapAccesses[groupKey][0].Name))
            {
              osTask = osConfiguration.OsTask.GetContainerByName(dapAccesses[groupKey][0].Name);
            }
            if (osTask == null)
            {
              dapGroups[groupKey].DapOsTaskRef = string.Empty;
            }
            else
            {
              dapGroups[groupKey].DapOsTaskRef = osTask.ToString();
            }
          }
        }

    }
  }
}
