using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    #region MetaData

    /// <summary>
    /// Maps a RunnableEntity onto an OS task based on the activating RTEEvent.
    /// </summary>
    public interface IRunnableEntityMapping : IModuleContainer
    {
        /// <summary>
        /// Activation offset in seconds.
        /// </summary>
        [Description("Activation offset in seconds.")]
        double? ActivationOffset { get; set; }

        /// <summary>
        /// Position of the RunnableEntity within the task execution.
        /// </summary>
        [Description("Each RunnableEntities mapped to an OsTask has a specific position within the task execution.\r\nFor periodic activation this is the order of execution.\r\nFor event driver activation this is the order of evaluation which actual RunnableEntity has to be executed.")]
        long? PositionInTask { get; set; }

        /// <summary>
        /// Reference to the activating RTEEvent.
        /// </summary>
        [Description("Reference to the description of the RTEEvent which is pointing to the RunnableEntity being mapped. This allows a fine grained mapping of RunnableEntites based on the activating RTEEvent.")]
        string RTEEventRef { get; set; }

        /// <summary>
        /// Reference to the OsTask the RunnableEntity is mapped to.
        /// </summary>
        [Description("Reference to the OsTask the RunnableEntity is mapped to.\r\nIf no reference to the OsTask is specified the RunnableEntity is executed in the context of the caller.")]
        string MappedToTaskRef { get; set; }

        /// <summary>
        /// Reference to the OsEvent used to activate the RunnableEntity.
        /// </summary>
        [Description("If an OsEvent is used to activate the RunnableEntity it shall be referenced here.")]
        string UsedOsEventRef { get; set; }
    }
    #endregion
}
