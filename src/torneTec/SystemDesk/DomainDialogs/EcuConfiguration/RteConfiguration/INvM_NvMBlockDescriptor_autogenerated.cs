/*
 * Declares an NvM module view tied to the NvM definition path, which holds a collection of block
 * descriptor containers, each with editable RAM and ROM start addresses.
 */
namespace torneTec.SystemDesk.DomainDialogs.EcuConfiguration.RteConfiguration
{
	#region Using directives

	using torneTec.CmnEcuConfigBaseServices;
	using System.ComponentModel;

	#endregion Using directives

	[global::System.CodeDom.Compiler.GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.11")]
	public interface INvMBlockDescriptor
		: IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
	{

		/// <summary>
		/// Both addresses are plain strings, so this interface checks no numeric format or range,
		/// and the Description texts are what System.ComponentModel property views show.
		/// </summary>
		[Description(@"Defines the start address of the RAM block data.")]
		string NvMRamBlockDataAddress { get; set; }

		[Description(@"Defines the start address of the ROM block data.")]
		string NvMRomBlockDataAddress { get; set; }

	}	// INvMBlockDescriptor

	[global::System.CodeDom.Compiler.GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.11")]
	[DefinitionRef(@"/AUTOSAR/EcucDefs/NvM")]
	public interface INvM_NvMBlockDescriptor
		: IModule, IContainerHome, IContainerSource, IApplyCancel
	{

		IContainers<INvMBlockDescriptor> NvMBlockDescriptor { get; }

	}	// INvM_NvMBlockDescriptor

	/// <summary>
	/// Adds no members: the full NvM interface has the same shape and definition path as the
	/// block-descriptor view it inherits.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.4.0.11")]
	[DefinitionRef(@"/AUTOSAR/EcucDefs/NvM")]
	public interface INvM
		: INvM_NvMBlockDescriptor
	{
	}	// INvM
} // namespace torneTec.SystemDesk.DomainDialogs.EcuConfiguration.RteConfiguration
