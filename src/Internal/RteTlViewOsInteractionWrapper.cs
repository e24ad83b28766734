/*
 * Wraps a module-interface OS interaction object for the exported IRteOsInteraction interface. The
 * counter settings are forwarded in both directions, so writes land directly on the wrapped
 * object. Used OS activations are wrapped one by one, once, at construction.
 */
using System.Collections.Generic;

using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
using RTE = torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    public class RteTlViewOsInteractionWrapper : IRteOsInteraction
    {
        private readonly List<IRteUsedOsActivation> usedOsActivations;
        private readonly RTE.IRteOsInteraction rteOsInteraction;

        public RteTlViewOsInteractionWrapper(RTE.IRteOsInteraction rteOsInteraction)
        {
            this.rteOsInteraction = rteOsInteraction;

            // This list is a snapshot: entries added to the source later do not appear. The
            // property returns this same mutable list to every caller.
            this.usedOsActivations = new List<IRteUsedOsActivation>();
            foreach (var usedOsActivation in rteOsInteraction.RteUsedOsActivation)
            {
                this.usedOsActivations.Add(new RteTlViewUsedOsActivationWrapper(usedOsActivation));
            }
        }

        public double? RteOsCounterSecondsPerTicks
        {
            get => this.rteOsInteraction.RteOsCounterSecondsPerTicks;
            set => this.rteOsInteraction.RteOsCounterSecondsPerTicks = value;
        }

        public string RteOsCounterRef
        {
            get => this.rteOsInteraction.RteOsCounterRef;
            set => this.rteOsInteraction.RteOsCounterRef = value;
        }

        public List<IRteUsedOsActivation> RteUsedOsActivation => this.usedOsActivations;
    }
}
