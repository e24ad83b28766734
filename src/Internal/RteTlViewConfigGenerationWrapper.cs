/*
 * Adapts a module-interface RTE generation settings object to the generator's exported
 * IRteGeneration interface. Plain settings are forwarded on every read, so they reflect the
 * wrapped object's current values rather than a copy taken at construction. Enum settings are
 * translated case by case by member name, because the two sides use distinct enum types whose
 * numeric values need not match. Each translator starts from a default that also covers any source
 * value without a case. The VFB trace flag is turned from a bool into 1 or 0.
 */
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;

using RTE = torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;



namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    public class RteTlViewConfigGenerationWrapper : IRteGeneration
    {
        /// <summary>
        /// Set once in the constructor and never reassigned; every property reads through it.
        /// </summary>
        private readonly RTE.IRteGeneration rteGeneration;

        public RteTlViewConfigGenerationWrapper(RTE.IRteGeneration rteGeneration) => this.rteGeneration = rteGeneration;

        /// <summary>
        /// Hands back the wrapped module-interface object itself, not this wrapper.
        /// </summary>
        public object Container => this.rteGeneration;

        public EnumRteCalibrationSupport RteCalibrationSupport
        {
            get
            {
                // This is the fallback for values with no case below. All five named members are
                // mapped explicitly, so only an unnamed value reaches this default.
                var result = EnumRteCalibrationSupport.Calprm_blocks;
                switch (this.rteGeneration.RteCalibrationSupport)
                {
                    case RTE.EnumRteCalibrationSupport.Auto:
                        result = EnumRteCalibrationSupport.Auto;
                        break;
                    case RTE.EnumRteCalibrationSupport.Manual:
                        result = EnumRteCalibrationSupport.Manual;
                        break;
                    case RTE.EnumRteCalibrationSupport.None:
                        result = EnumRteCalibrationSupport.None;
                        break;
                    case RTE.EnumRteCalibrationSupport.Calprm_blocks:
                        result = EnumRteCalibrationSupport.Calprm_blocks;
                        break;
                    case RTE.EnumRteCalibrationSupport.Shared_rte_flags:
                        result = EnumRteCalibrationSupport.Shared_rte_flags;
                        break;
                }
                return result;
            }
        }

        public string RteComSignalIDTemplate => this.rteGeneration.RteComSignalIDTemplate;

        public bool RteDecimalConstants => this.rteGeneration.RteDecimalConstants;

        public bool RteEfficientVectorHandling => this.rteGeneration.RteEfficientVectorHandling;

        public bool RteFunctionOptimization => this.rteGeneration.RteFunctionOptimization;

        public bool RteGenerateAllTasks => this.rteGeneration.RteGenerateAllTasks;

        public bool RteGeneratePlatformTypes => this.rteGeneration.RteGeneratePlatformTypes;

        public bool RteGenerateStdTypes => this.rteGeneration.RteGenerateStdTypes;

        public EnumRteGenerationMode RteGenerationMode
        {
            get
            {
                // Only None and Client_server are mapped. Client_server becomes ClientServer on
                // the exported side, and anything else comes out as None.
                var result = EnumRteGenerationMode.None;
                switch (this.rteGeneration.RteGenerationMode)
                {
                    case RTE.EnumRteGenerationMode.None:
                        result = EnumRteGenerationMode.None;
                        break;
                    case RTE.EnumRteGenerationMode.Client_server:
                        result = EnumRteGenerationMode.ClientServer;
                        break;
                }
                return result;
            }
        }

        public long? RteLineBreakLimit => this.rteGeneration.RteLineBreakLimit;

        public long RteLoopUnrollThreshold => this.rteGeneration.RteLoopUnrollThreshold;

        public bool RteMeasurementSupport => this.rteGeneration.RteMeasurementSupport;

        public bool RteMemoryMappingEnabled => this.rteGeneration.RteMemoryMappingEnabled;

        public EnumRteOptimizationMode RteOptimizationMode
        {
            get
            {
                // Size is returned for any value other than Speed and Size.
                var result = EnumRteOptimizationMode.Size;
                switch (this.rteGeneration.RteOptimizationMode)
                {
                    case RTE.EnumRteOptimizationMode.Speed:
                        result = EnumRteOptimizationMode.Speed;
                        break;
                    case RTE.EnumRteOptimizationMode.Size:
                        result = EnumRteOptimizationMode.Size;
                        break;
                }
                return result;
            }
        }

        public EnumRteSimulationLogging RteSimulationLogging
        {
            get
            {
                // Disabled covers every value other than the two named ones.
                var result = EnumRteSimulationLogging.Disabled;
                switch (this.rteGeneration.RteSimulationLogging)
                {
                    case RTE.EnumRteSimulationLogging.Disabled:
                        result = EnumRteSimulationLogging.Disabled;
                        break;
                    case RTE.EnumRteSimulationLogging.Enabled:
                        result = EnumRteSimulationLogging.Enabled;
                        break;
                }
                return result;
            }
        }

        public bool RteTreatUnconnectedPortAsWarning => this.rteGeneration.RteTreatUnconnectedPortAsWarning;

        /// <summary>
        /// The flag is exported as a number: true gives 1 and false gives 0.
        /// </summary>
        public long RteVfbTrace => this.rteGeneration.RteVfbTraceEnabled ? 1 : 0;
    }
}
