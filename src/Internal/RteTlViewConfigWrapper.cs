/*
 * Assembles the exported IRteConfig from a module-interface RTE configuration by building one
 * wrapper each for generation settings, OS interaction and test settings. The wrappers are created
 * once in the constructor, and the properties return those same instances on every read.
 */
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Exceptions;
using RTE = torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using System.Linq;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    public class RteTlViewConfigWrapper : IRteConfig
    {
        private readonly RteTlViewConfigGenerationWrapper rteConfigGeneration;
        private readonly RteTlViewOsInteractionWrapper rteConfigOsInteractionWrapper;
        private readonly RteTlViewTestWrapper rteTestWrapper;

        public RteTlViewConfigWrapper(IProjectManager projectManager, RTE.IRte rteConfig,IDap dapConfig)
        {
            // Construction stops with an internal exception when no OS interaction entry exists.
            // Only the first entry is wrapped, so any further entries are ignored.
            if (!rteConfig.RteOsInteraction.Any())
            {
                throw new RteViewInternalException("Missing RteOsInteraction");
            }

            this.rteConfigGeneration = new RteTlViewConfigGenerationWrapper(rteConfig.RteGeneration);
            this.rteConfigOsInteractionWrapper = new RteTlViewOsInteractionWrapper(rteConfig.RteOsInteraction.First());
            // Test settings also need the project manager and the separate dap configuration.
            this.rteTestWrapper = new RteTlViewTestWrapper(projectManager, rteConfig,dapConfig);
        }

        public IRteGeneration RteGeneration => this.rteConfigGeneration;

        public IRteOsInteraction RteOsInteraction => this.rteConfigOsInteractionWrapper;

        public IRteTest RteTest => this.rteTestWrapper;
    }
}
