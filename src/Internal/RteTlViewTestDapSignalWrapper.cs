/*
 * Collects the names and function names a dap signal needs by walking up its container hierarchy
 * once, at construction, and exposes them as read-only values. Names prefer a matching custom
 * string attribute and fall back to the container's own name. The related object in the active
 * project is looked up by the signal's source GUID.
 */
using System;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    public class RteTlViewTestDapSignalWrapper : IRteDapSignal
    {
        /// <summary>
        /// All text fields start empty, so a null signal leaves every name empty.
        /// </summary>
        String dapBaseType = String.Empty;
        String functionName = String.Empty;
        String groupName = String.Empty;
        String blockName = String.Empty;
        String signalName = String.Empty;
        String entryFunctionName = String.Empty;
        String exitFunctionName = String.Empty;
        private readonly Object systemDeskEntity;

        /// <summary>
        /// Returns the Value of the first custom string attribute whose Name equals longName,
        /// compared case-sensitively under the invariant culture, and otherwise the container's
        /// name. For example, a block without a LongBlockName attribute yields its GetName()
        /// result.
        /// </summary>
        String GetLongOrDefaultName(ContainerBase container, String longName)
        {
            foreach (var customStringAttribute in container.CustomStringAttributes)
            {
                if (String.Equals(customStringAttribute.Name, longName, StringComparison.InvariantCulture))
                {
                    return customStringAttribute.Value;
                }
            }
            return container.GetName();
        }

        public RteTlViewTestDapSignalWrapper(IProjectManager projectManager,IDapSignal dapSignal)
        {
            // A null signal, or one that is not a ContainerBase, looks up Guid.Empty.
            this.systemDeskEntity = projectManager.ActiveProject.GetObject((dapSignal as ContainerBase)?.SourceGuid ?? Guid.Empty);

            if (dapSignal != null)
            {
                signalName = GetLongOrDefaultName(dapSignal as ContainerBase, "LongSignalName");
                // The block sits two parent levels above the signal and the group four levels
                // above it. Each step uses an as-cast, so a parent of another type gives null and
                // the next access throws.
                blockName = GetLongOrDefaultName(((dapSignal as ContainerBase).Parent as IContainerSource).Parent as ContainerBase, "LongBlockName");
                groupName = GetLongOrDefaultName(((((dapSignal as ContainerBase).Parent as IContainerSource).Parent as IContainerSource).Parent as IContainerSource).Parent as ContainerBase, "LongGroupName");

                // The same fourth-level ancestor, read as IDapGroup, supplies the entry and exit
                // function names.
                entryFunctionName = (((((dapSignal as ContainerBase).Parent as IContainerSource).Parent as IContainerSource).Parent as IContainerSource).Parent as IDapGroup).DapEntryFunctionName;
                exitFunctionName = (((((dapSignal as ContainerBase).Parent as IContainerSource).Parent as IContainerSource).Parent as IContainerSource).Parent as IDapGroup).DapExitFunctionName;

                functionName = dapSignal.DapAccessFunctionName;

                // The base type is stored as its ToString text rather than as the original value.
                dapBaseType = dapSignal.DapBaseType.ToString();
            }
        }

        public string FunctionName => functionName;

        public string DapBaseType =>  dapBaseType;

        public string BlockName => blockName;

        public string GroupName => groupName;

        public string SignalName => signalName;

        public object SystemDeskEntity => this.systemDeskEntity;

        public string EntryFunctionName => entryFunctionName;

        public string ExitFunctionName => exitFunctionName;
    }
}
