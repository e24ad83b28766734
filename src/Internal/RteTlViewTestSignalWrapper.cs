using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;
using torneTec.SystemDesk.BSWPluginBase;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.Components.RteGenerationController.Internal;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    /// <summary>
    /// Defines a test signal wrapper for the RTE test view.
    /// <remarks>
    /// Handles all supported type of test signals.
    /// </remarks>
    /// </summary>
     public class RteTlViewTestSignalWrapper : IRteTestSignal
    {
        /// <summary>
        /// Both names stay empty unless a value access point reference resolves, so consumers see
        /// an empty string rather than null.
        /// </summary>
        private readonly string rtePortName = string.Empty;
        private readonly string rtePortElementName = string.Empty;
        /// <remarks>
        /// Handles test service signals.
        /// </remarks>
       /// <summary>
       /// Contructor for the signal wrapper.
       /// </summary>
       /// <param name="projectManager">SystemDesk project manager.</param>
       /// <param name="rteConfig">The RTE configuration.</param>
       /// <param name="dapConfig">The Data Access Point test intervention service.</param>
       /// <param name="testService">RTE test service</param>
       /// <param name="inputSignal">Intervention input signal.</param>
       public RteTlViewTestSignalWrapper(IProjectManager projectManager, IRte rteConfig, IDap dapConfig, IRteInterventionService testService, IRteInterventionServiceInput inputSignal)
        {
            // A null input leaves the port names empty and DapSignals null.
            if(inputSignal == null)
            {
                return;
            }
            // Only the first service port or data access point is read; an empty service port list
            // throws here, an empty access point list gives no DAP signals.
            if(inputSignal.NullableChoiceRteInterventionServiceInput == EnumRteInterventionServiceInput.RteValueAccessPoint)
            {
                IRteServicePort rteServicePortInfo = inputSignal.RteServicePort[0];
                if(!string.IsNullOrEmpty(rteServicePortInfo.DataElementRef))
                {
                    InstanceRefHelper.ResolvedIref resolved = InstanceRefHelper.Resolve(rteConfig, rteServicePortInfo.DataElementRef);
                    // Input signals read from a required port, so the port name is taken from the
                    // R-PORT-PROTOTYPE context entry, using its first element.
                    if(resolved.Context != null && resolved.Context.TryGetValue("R-PORT-PROTOTYPE", out List<torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable> elements))
                    {
                        this.rtePortName = elements[0].ShortName.Value;
                    }
                    // The element name is set independently of the port name, so one can be filled
                    // while the other stays empty.
                    if(resolved.Target != null)
                    {
                        this.rtePortElementName = resolved.Target.ShortName.Value;
                    }
                }
            }
            else if(inputSignal.NullableChoiceRteInterventionServiceInput == EnumRteInterventionServiceInput.DataAccessPoint)
            {
                IDataAccessPoint dataAccessPointInfo = inputSignal.DataAccessPoint.Count > 0 ? inputSignal.DataAccessPoint[0] : null;
                // DapSignals is assigned only on the data access point branch; otherwise it stays
                // null.
                this.dapSignals = this.GetDapSignals(projectManager, rteConfig, dapConfig, dataAccessPointInfo?.DapSignalRef);
            }
        }

        /// <summary>
        /// Null unless the signal's choice is a data access point; on that branch it is never null,
        /// though it may be empty.
        /// </summary>
        private readonly List<IRteDapSignal> dapSignals;
        public List<IRteDapSignal> DapSignals { get { return dapSignals; } }

        /// <summary>
        /// The reference may name a whole block or a single signal: a block contributes all its
        /// signals, a single signal contributes itself, and an empty or unresolved reference yields
        /// an empty list.
        /// </summary>
        private List<IRteDapSignal> GetDapSignals(IProjectManager projectManager, IRte rteConfig, IDap dapConfig, string dapSignalRef)
        {
            object referenceTarget = null;
            List<IRteDapSignal> dapWrapperSignals = new List<IRteDapSignal>();
            if(!string.IsNullOrEmpty(dapSignalRef))
            {
                // The cast assumes dapConfig is a Module; a different implementation makes this
                // throw.
                referenceTarget = (dapConfig as torneTec.CmnEcuConfigBaseServices.Module).GetModuleManager().GetReferenceTarget(dapSignalRef);
            }
            if(referenceTarget != null)
            {
                List<IDapSignal> referencedSignals = new List<IDapSignal>();
                IDapBlock dapBlock = referenceTarget as IDapBlock;
                IDapSignal dapSignal = referenceTarget as IDapSignal;
                if(dapBlock != null)
                {
                    referencedSignals.AddRange(dapBlock.DapSignal);
                }
                else if(dapSignal != null)
                {
                    referencedSignals.Add(dapSignal);
                }
                foreach(IDapSignal ele in referencedSignals)
                {
                    dapWrapperSignals.Add(new RteTlViewTestDapSignalWrapper(projectManager, ele));
                }
            }
            return dapWrapperSignals;
        }

         /// <summary>
         /// Set only by the enable and output constructors; the input constructor leaves it null.
         /// </summary>
         private readonly object entity;
        /// <summary>
        /// Contructor for the signal wrapper.
        /// </summary>
        /// <param name="projectManager">SystemDesk project manager.</param>
        /// <param name="rteConfig">The RTE configuration.</param>
        /// <param name="dapConfig">The Data Access Point test intervention service.</param>
        /// <param name="testService">RTE test service</param>
        /// <param name="enableSignal">Intervention enable signal.</param>
        public RteTlViewTestSignalWrapper(IProjectManager projectManager, IRte rteConfig, IDap dapConfig, IRteInterventionService testService, IRteInterventionServiceEnable enableSignal)
        {
            // A null enableSignal looks up Guid.Empty and gives an empty wrapper.
            this.entity = projectManager.ActiveProject.GetObject((enableSignal as torneTec.CmnEcuConfigBaseServices.ContainerBase)?.SourceGuid ?? System.Guid.Empty);
            if (enableSignal == null)
            {
                return;
            }
            // Unlike the input and output signals, the enable signal carries its references
            // directly rather than through a port or access point list.
            if(enableSignal.RteInterventionServiceEnableInput == EnumRteInterventionServiceEnableInput.RteValueAccessPoint)
            {
                if(!string.IsNullOrEmpty(enableSignal.DataElementRef))
                {
                    InstanceRefHelper.ResolvedIref resolved = InstanceRefHelper.Resolve(rteConfig, enableSignal.DataElementRef);
                    if(resolved.Context != null && resolved.Context.TryGetValue("R-PORT-PROTOTYPE", out List<torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable> elements))
                    {
                        this.rtePortName = elements[0].ShortName.Value;
                    }
                    if(resolved.Target != null)
                    {
                        this.rtePortElementName = resolved.Target.ShortName.Value;
                    }
                }
            }
            else if(enableSignal.RteInterventionServiceEnableInput == EnumRteInterventionServiceEnableInput.DataAccessPoint)
            {
                this.dapSignals = this.GetDapSignals(projectManager, rteConfig, dapConfig, enableSignal.DapSignalRef);
            }
        }

        /// <summary>
        /// Contructor for the signal wrapper.
        /// </summary>
        /// <param name="projectManager">SystemDesk project manager.</param>
        /// <param name="rteConfig">The RTE configuration.</param>
        /// <param name="dapConfig">The Data Access Point test intervention service.</param>
        /// <param name="testService">RTE test service</param>
        /// <param name="outputSignal">Intervention output signal.</param>
        public RteTlViewTestSignalWrapper(IProjectManager projectManager, IRte rteConfig, IDap dapConfig, IRteInterventionService testService, IRteInterventionServiceOutput outputSignal)
        {
            // As in the enable constructor, a null outputSignal looks up Guid.Empty and gives an
            // empty wrapper.
            this.entity = projectManager.ActiveProject.GetObject((outputSignal as torneTec.CmnEcuConfigBaseServices.ContainerBase)?.SourceGuid ?? System.Guid.Empty);            
            if(outputSignal == null)
            {
                return; 
            }
            if(outputSignal.NullableChoiceRteInterventionServiceOutput == EnumRteInterventionServiceOutput.RteValueAccessPoint)
            {
                IRteServicePort1 rteServicePortInfo = outputSignal.RteServicePort[0];
                if(!string.IsNullOrEmpty(rteServicePortInfo.DataElementRef))
                {
                    InstanceRefHelper.ResolvedIref resolved = InstanceRefHelper.Resolve(rteConfig, rteServicePortInfo.DataElementRef);
                    // Output signals write to a provided port, so the context key is
                    // P-PORT-PROTOTYPE instead of R-PORT-PROTOTYPE.
                    if(resolved.Context != null && resolved.Context.TryGetValue("P-PORT-PROTOTYPE", out List<torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable> elements))
                    {
                        this.rtePortName = elements[0].ShortName.Value;
                    }
                    if(resolved.Target != null)
                    {
                        this.rtePortElementName = resolved.Target.ShortName.Value;
                    }
                }
            }
            else if(outputSignal.NullableChoiceRteInterventionServiceOutput == EnumRteInterventionServiceOutput.DataAccessPoint)
            {
                IDataAccessPoint1 dataAccessPointInfo;
                // With no access point configured, a DataWriteAccessPoint is added to the
                // configuration, so building this wrapper changes the model.
                if(outputSignal.DataAccessPoint.Count == 0)
                {
                    dataAccessPointInfo = outputSignal.DataAccessPoint.AddNew("DataWriteAccessPoint");
                }
                else
                {
                    dataAccessPointInfo = outputSignal.DataAccessPoint[0];
                }
                this.dapSignals = this.GetDapSignals(projectManager, rteConfig, dapConfig, dataAccessPointInfo.DapSignalRef);
            }
        }

        /// <summary>
        /// Gets the short name of the referenced port element.
        /// </summary>
        public string RteElementName { get { return this.rtePortElementName; } }

        /// <summary>
        /// Gets the short name of the referenced port.
        /// </summary>
        public string RtePortName { get { return this.rtePortName; } }

        public object SystemDeskEntity { get { return this.entity; } }
    }
}
