namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    using System.Linq;
    using torneTec.SystemDesk.BSWPluginBase;
    using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;

    internal partial class RteComponentGenerator
    {
        /// <summary>
        /// Returns the port in the context of the given instance reference, trying required,
        /// provided and combined ports in that order, or null when the reference does not resolve.
        /// </summary>
        private static IPortPrototype GetPortPrototypeByInstanceRef(IRte_RteIntervention rteConfig, string instanceRef)
        {
            InstanceRefHelper.ResolvedIref iref = InstanceRefHelper.Resolve(rteConfig, instanceRef);
            string portContext = new[] { "R-PORT-PROTOTYPE", "P-PORT-PROTOTYPE", "PR-PORT-PROTOTYPE" }.FirstOrDefault(kind => iref?.Context != null && iref.Context.ContainsKey(kind));
            return portContext == null ? null : iref.Context[portContext].FirstOrDefault() as IPortPrototype;
        }
    }
}
