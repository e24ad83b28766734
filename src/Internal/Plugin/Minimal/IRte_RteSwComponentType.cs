/*
 * Declares a module view tied by DefinitionRef to the AUTOSAR Rte definition path, which exposes
 * its RteSwComponentType containers as one collection.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Minimal
{
	#region Using directives

	using torneTec.CmnEcuConfigBaseServices;

	#endregion Using directives

	[global::System.CodeDom.Compiler.GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.5.0.5.VS14")]
	[DefinitionRef(@"/AUTOSAR/EcucDefs/Rte")]
	public interface IRte_RteSwComponentType
		: IModule, IContainerHome, IContainerSource, IApplyCancel
	{

		/// <summary>
		/// Getter only, so callers change entries through the returned collection and cannot
		/// replace it.
		/// </summary>
		IContainers<IRteSwComponentType> RteSwComponentType { get; }

	}	// IRte_RteSwComponentType
} // namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin.Minimal
