/*
 * Declares the configuration items for choosing how an ExclusiveArea keeps its data consistent: an
 * enum of four implementation mechanisms, and a module container interface that pairs an
 * ExclusiveArea reference with one chosen mechanism.
 */
using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    #region MetaData

    [Description("To be used implementation mechanism for the specified ExclusiveArea.")]
	public enum EnumExclusiveAreaImplMechanism { COOPERATIVE_RUNNABLE_PLACEMENT, INTERRUPT_BLOCKING, NON_PREEMPTIVE_TASK, OS_RESOURCE }

    public interface IExclusiveAreaImplementation : IModuleContainer
    {
        /// <summary>
        /// Reference to the ExclusiveArea.
        /// </summary>
		[Description("Reference to the ExclusiveArea.")]
        string ExclusiveAreaRef { get; set; }

		[Description("To be used implementation mechanism for the specified ExclusiveArea.")]
        EnumExclusiveAreaImplMechanism ExclusiveAreaImplMechanism { get; set; }
    }
    #endregion
}
