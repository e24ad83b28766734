using System.Collections.Generic;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.Components.RteGenerationController.Internal;
using IReferrable = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    /// <summary>
    /// Defines a wrapper for the RTE service intervention object.
    /// <remarks>
    /// Handles all supported types RTE test points.
    /// </remarks>
    /// </summary>
    public class RteTlViewTestWrapper : IRteTest
    {
        /// <summary>
        /// Contructor for the RTE component test wrapper.
        /// </summary>
        /// <param name="projectManager">SystemDesk project manager.</param>
        /// <param name="rteConfig">RTE service intervention wrapper for the <see cref="IRte" /> configuration.</param>
        /// <param name="dapConfig">Data Access Points intervention wrapper for the <see cref="IDap" /> configuration.</param>
        public RteTlViewTestWrapper(IProjectManager projectManager, IRte rteConfig, IDap dapConfig)
        {
            // The cast assumes rteConfig also implements IRte_RteIntervention; any other
            // implementation throws.
            // The support flag is copied as is, and test points and services are wrapped whether
            // or not it is set.
            this.rteTestSupportEnabled = ((IRte_RteIntervention)rteConfig).RteIntervention.RteInterventionEnabled;
            this.rteTestPoints = new List<IRteTestPoint>();
            // Points and services are wrapped in configuration order, one wrapper each, so the
            // lists' indices match the source lists.
            foreach(IRteInterventionPoint rteInterventionPoint in ((IRte_RteIntervention)rteConfig).RteIntervention.RteInterventionPoint)
            {
                this.rteTestPoints.Add(new RteTlViewTestPointWrapper(projectManager, rteConfig, rteInterventionPoint));
            }

            this.rteTestServices = new List<IRteTestService>();
            foreach(IRteInterventionService rteInterventionService in ((IRte_RteIntervention)rteConfig).RteIntervention.RteInterventionService)
            {
                this.rteTestServices.Add(new RteTlViewTestServiceWrapper(projectManager, rteConfig, dapConfig, rteInterventionService));
            }
        }

        private readonly bool rteTestSupportEnabled;
        public bool RteTestSupportEnabled { get { return rteTestSupportEnabled; } }

        private readonly List<IRteTestPoint> rteTestPoints;
        public List<IRteTestPoint> RteTestPoints { get { return rteTestPoints; } }

        private readonly List<IRteTestService> rteTestServices;
        public List<IRteTestService> RteTestServices { get { return rteTestServices; } }
    }
}
