using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Autosar
{
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
    public interface IRteBswEventToTaskMapping : IModuleContainer
    {
        /// <summary>
        /// Activation offset in seconds.
        /// </summary>
        [Description("Activation offset in seconds.")]
        double? RteBswActivationOffset { get; set; }

        /// <summary>
        /// When RteBswImmediateRestart is set to true the BswSchedulableEntitiy shall be
        /// immediately re-started after termination if it was activated by this BswEvent while it
        /// was already started.
        /// </summary>
        [Description("When RteBswImmediateRestart is set to true the BswSchedulableEntitiy shall be immediately re-started after termination if it was activated by this BswEvent while it was already started.")]
        bool RteBswImmediateRestart { get; set; }

        /// <summary>
        /// Each BswSchedulableEntity activation mapped to an OsTask has a specific position within
        /// the task execution.
        /// </summary>
        [Description("Each BswSchedulableEntity activation mapped to an OsTask has a specific position within the task execution.")]
        Int64? RteBswPositionInTask { get; set; }

        /// <summary>
        /// Reference to the BswEvent.
        /// </summary>
        [Description("Reference to the BswEvent.")]
        string RteBswEventRef { get; set; }

        /// <summary>
        /// Reference to the OsTask the BswSchedulableEntity activated by the RteBswEventRef is
        /// mapped to.
        /// </summary>
        [Description("Reference to the OsTask the BswSchedulableEntity activated by the RteBswEventRef is mapped to.")]
        string RteBswMappedToTaskRef { get; set; }

        /// <summary>
        /// If an OsAlarm is used to activate the OsTask this BswEvent is mapped to it shall be
        /// referenced here.
        /// </summary>
        [Description("If an OsAlarm is used to activate the OsTask this BswEvent is mapped to it shall be referenced here.")]
        string RteBswUsedOsAlarmRef { get; set; }

        /// <summary>
        /// If an OsEvent is used to activate the OsTask this BswEvent is mapped to it shall be
        /// referenced here.
        /// </summary>
        [Description("If an OsEvent is used to activate the OsTask this BswEvent is mapped to it shall be referenced here.")]
        string RteBswUsedOsEventRef { get; set; }

        /// <summary>
        /// If an OsScheduleTableExpiryPoint is used to activate the OsTask this BswEvent is
        /// mapped to it shall be referenced here.
        /// </summary>
        [Description("If an OsScheduleTableExpiryPoint is used to activate the OsTask this BswEvent is mapped to it shall be referenced here.")]
        string RteBswUsedOsSchTblExpiryPointRef { get; set; }
    }
}
