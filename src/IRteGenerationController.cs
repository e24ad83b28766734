/*
 * Declares the calls the host makes on the controller. Four take model objects and either return a
 * result or update a test-point list, five take a plug-in input and return plug-in results, and
 * Run returns a message adapter. The two GenerateRteComponent overloads are the model-object form
 * and the plug-in-input form. The test-point methods take their list by ref, so an implementation
 * may hand back a different list.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController
{
    using System.Collections.Generic;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.BSWPluginBase.PluginInterface;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
    using IEcuConfiguration = torneTec.SystemDesk.DomainModel.EntityFoundation.Core.IEcuConfiguration;

    /// <summary>
    /// The facet through which the host calls the RTE generation controller.
    /// </summary>
    public interface IRteGenerationController
    {
        /// <summary>
        /// The wrapper may be null, as in the example, and the returned IRte may be null.
        /// </summary>
        IRte UpdateTornetecRteConfiguration(IEcucValueCollection valueCollection, IEcucModuleConfigurationValues rteModuleConfiguration, IRootSwCompositionPrototype rootCompositionPrototype, IRte rteConfigWrapper);

        IRte_RteIntervention GenerateRteComponent(IEcucValueCollection valueCollection, IEcucModuleConfigurationValues rteModuleConfiguration, IRte_RteIntervention rteConfigWrapper);

        void UpdateTestPointConfiguration(IEcucModuleConfigurationValues rteConfig, ref IList<IRteInterventionPoint> testPoints);

        bool CheckTestPointCompatibility(IEcucModuleConfigurationValues rteConfig, ref IList<IRteInterventionPoint> testPoints);

        IPluginResults ShowRteConfigurationDialog(IBswPluginInput bswPluginInput);

        IPluginResults UpdateNvRamAllocations(IBswPluginInput bswPluginInput);

        IPluginResults UpdateRteConfiguration(IBswPluginInput bswPluginInput);

        IPluginResults GenerateRteComponent(IBswPluginInput bswPluginInput);

        IPluginResults StartRTEGeneration(IBswPluginInput bswPluginInput);

        /// <summary>
        /// Run takes the plug-in input with a working folder, an ECU configuration and the Rte
        /// module, plus a flag for interactive runs.
        /// </summary>
        SubmittedMessageAdapter Run(IBswPluginInput pluginSupport, string workingDir, IEcuConfiguration ecuConfigurationContext, IEcucModuleConfigurationValues rteModuleConfiguration, bool runsInteractive);
    }
}
