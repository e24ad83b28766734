using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
using torneTec.SystemDesk.Components.RteGenerationController.Internal;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    /// <summary>
    /// Defines a wrapper for the RTE used OS activation object, which provides two additional 
    /// properties to typed parameter interface of the RTE.
    /// </summary>
    public class RteTlViewUsedOsActivationWrapper : IRteUsedOsActivation
    {
        /// <summary>
        /// Contructor for the OS activation wrapper.
        /// </summary>
        /// <param name="usedOsActivation">RTE activation</param>
        public RteTlViewUsedOsActivationWrapper(torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces.IRteUsedOsActivation usedOsActivation)
        {
            this.usedOsActivation = usedOsActivation;
        }

        /// <summary>
        /// Gets the referenced OS task.
        /// </summary>
        public string RteActivationOsTaskRef
        {
            get { return this.usedOsActivation.RteActivationOsTaskRef; }
        }

        /// <summary>
        /// Gets the referenced OS alarm.
        /// </summary>
        public string RteActivationOsAlarmRef
        {
            get { return this.usedOsActivation.RteActivationOsAlarmRef; }
        }

        /// <summary>
        /// Gets the given expected activation time offset of the OS task.
        /// </summary>
        public double RteExpectedActivationOffset
        {
            get { return this.usedOsActivation.RteExpectedActivationOffset; }
        }

        /// <summary>
        /// Gets the given expected OS task type.
        /// </summary>
        public EnumRteExpectedTaskType RteExpectedTaskType
        {
            get
            {
                EnumRteExpectedTaskType expectedTaskType = EnumRteExpectedTaskType.AutoDetection;
                // Only ECC2 is passed through; every other configured type, including explicit
                // ones, is reported as AutoDetection.
                if(this.usedOsActivation.RteExpectedTaskType == torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces.EnumRteExpectedTaskType.ECC2)
                {
                    expectedTaskType = EnumRteExpectedTaskType.ECC2;
                }
                return expectedTaskType;
            }
        }

        /// <summary>
        /// Gets the given tick duration length of the OS task.
        /// </summary>
        public double RteExpectedTickDuration
        {
            get { return this.usedOsActivation.RteExpectedTickDuration; }
        }

        private readonly torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces.IRteUsedOsActivation usedOsActivation;
    }
}
