/*
 * Turns RTE intervention configuration into the test service and test point objects used by RTE
 * code generation, exposed as IRteTestService and IRteTestPoint. The collection wrapper builds one
 * service wrapper per intervention service. Each service wrapper then creates signal wrappers for
 * input, output and an optional enable signal, plus one point wrapper for each referenced
 * intervention point that resolves. All derived values are computed in the constructors, so the
 * properties only return stored fields or forward to the wrapped service. Point element ids come
 * from resolving instance reference paths and joining component, runnable, port and element short
 * names with underscores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using DMA = torneTec.SystemDesk.DomainModel.AUTOSAR;
using torneTec.SystemDesk.BSWPluginBase;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    #region ** RTETestSetup helpers **
    /// <summary>
    /// RTE Test access point.
    /// </summary>
    public class RteTlViewTestPointWrapper : IRteTestPoint
    {
        string name;
        string servicePort;
        /// <summary>
        /// Stays empty when none of the point's references is set, or when the chosen id builder
        /// cannot find the parts it needs.
        /// </summary>
        string elementRef;
        object entity;
        /// <summary>
        /// If the point kind matches none of the three handled values, this keeps the enum's
        /// default (zero) value.
        /// </summary>
        TestPointServiceKind kind;

        /// <summary>
        /// Initializes a new instance of RteTlViewTestPointWrapper.
        /// <param name="projectManager">The project.</param>
        /// <param name="rteConfig">The RTE.</param>
        /// <param name="testPoint">The RTE intervention point.</param>
        /// </summary>
        public RteTlViewTestPointWrapper(IProjectManager projectManager, IRte rteConfig, IRteInterventionPoint testPoint)
        {

            this.name = string.Empty;
            this.servicePort = string.Empty;
            this.elementRef = string.Empty;

            // The null-conditional lookup means a point that is not a ContainerBase is looked up
            // with Guid.Empty instead of throwing.
            this.entity = projectManager.ActiveProject.GetObject((testPoint as torneTec.CmnEcuConfigBaseServices.ContainerBase)?.SourceGuid ?? Guid.Empty);

            this.name = torneTec.SystemDesk.BSWPluginBase.RteInterventionHelper.RteInterventionHelper.GetLongName(testPoint);
            // Maps data points to ReadData, other points to OtherData and mode points to
            // ModeSwitchNotification.
            if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.dataPoint)
            {
                this.kind = TestPointServiceKind.ReadData;
            }
            else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.otherPoint)
            {
                this.kind = TestPointServiceKind.OtherData;
            }
            else if (testPoint.RteInterventionPointKind == EnumRteInterventionPointKind.modePoint)
            {
                this.kind = TestPointServiceKind.ModeSwitchNotification;
            }

            // Only the first non-empty reference in this fixed order is used. For example, a point
            // with both DataReadAccessRef and DataSendPointRef gets a runnable-qualified id from
            // the read access, and the send point is ignored. Read and write accesses use the
            // runnable form, send, receive and delegation references use the port form, variable
            // references use the variable form, and server calls use the operation form.
            if (!String.IsNullOrEmpty(testPoint.DataReadAccessRef))
                this.elementRef = GetPortElementByRunnableRefId(rteConfig, testPoint.DataReadAccessRef);
            else if (!String.IsNullOrEmpty(testPoint.DataWriteAccessRef))
                this.elementRef = GetPortElementByRunnableRefId(rteConfig, testPoint.DataWriteAccessRef);
            else if (!String.IsNullOrEmpty(testPoint.DataSendPointRef))
                this.elementRef = GetPortElementRefId(rteConfig, testPoint.DataSendPointRef);
            else if (!String.IsNullOrEmpty(testPoint.DataReceivePointRef))
                this.elementRef = GetPortElementRefId(rteConfig, testPoint.DataReceivePointRef);
            else if (!String.IsNullOrEmpty(testPoint.DataReceivePointByValueRef))
                this.elementRef = GetPortElementRefId(rteConfig, testPoint.DataReceivePointByValueRef);
            else if (!String.IsNullOrEmpty(testPoint.ReadVariableRef))
                this.elementRef = GetvariableElementRefId(rteConfig, testPoint.ReadVariableRef);
            else if (!String.IsNullOrEmpty(testPoint.WriteVariableRef))
                this.elementRef = GetvariableElementRefId(rteConfig, testPoint.WriteVariableRef);
            else if (!String.IsNullOrEmpty(testPoint.OperationArgumentRef) && !String.IsNullOrEmpty(testPoint.ServerCallPointRef))
            {
                // The argument form appends the resolved argument's short name to the operation
                // id, e.g. "Ctrl:CtrlType_RP_Calc_Add" plus "_a" gives
                // "Ctrl:CtrlType_RP_Calc_Add_a". These two branches must come before the plain
                // server-call branches, or an argument reference would never be reached.
                var opElement = GetPortOperationRefId(rteConfig, testPoint.ServerCallPointRef);
                var resolvRef = InstanceRefHelper.Resolve(rteConfig, testPoint.OperationArgumentRef);
                this.elementRef = opElement + "_" + resolvRef.Target.ShortName.Value;
            }
            else if (!String.IsNullOrEmpty(testPoint.OperationArgumentRef) && !String.IsNullOrEmpty(testPoint.AsynchronousServerCallResultPointRef))
            {
                var opElement = GetPortOperationRefId(rteConfig, testPoint.AsynchronousServerCallResultPointRef);
                var resolvRef = InstanceRefHelper.Resolve(rteConfig, testPoint.OperationArgumentRef);
                this.elementRef = opElement + "_" + resolvRef.Target.ShortName.Value; 
            }
            else if (!String.IsNullOrEmpty(testPoint.ServerCallPointRef))
                this.elementRef = GetPortOperationRefId(rteConfig, testPoint.ServerCallPointRef);
            else if (!String.IsNullOrEmpty(testPoint.AsynchronousServerCallResultPointRef))
                this.elementRef = GetPortOperationRefId(rteConfig, testPoint.AsynchronousServerCallResultPointRef);
            else if (!String.IsNullOrEmpty(testPoint.DelegationPortDataElementRef))
                this.elementRef = GetPortElementRefId(rteConfig, testPoint.DelegationPortDataElementRef);
           
        }

        /// <summary>
        /// Builds "component_port_operation" from a server call point or an asynchronous server
        /// call result point. Returns an empty string unless the component id, the port and the
        /// operation are all found.
        /// </summary>
        private string GetPortOperationRefId(IRte rteConfig, string irefPath)
        {
            var portRef = default(DMA.SWComponentTemplate.Components.IPortPrototype);
            var servCallPoint = default(DMA.SWComponentTemplate.SwcInternalBehavior.IServerCallPoint);
            var asyncServCallPoint = default(DMA.SWComponentTemplate.SwcInternalBehavior.IAsynchronousServerCallResultPoint);
            var clientOperation = default(DMA.SWComponentTemplate.PortInterface.IClientServerOperation);
            var resolvRef = InstanceRefHelper.Resolve(rteConfig, irefPath);
            // An asynchronous result point is tried first. Its operation and R-port come from the
            // call point it refers to, because the result point has no operation reference of its
            // own.
            asyncServCallPoint = resolvRef.Target as DMA.SWComponentTemplate.SwcInternalBehavior.IAsynchronousServerCallResultPoint;
            if (asyncServCallPoint != null && 
                asyncServCallPoint.AsynchronousServerCallPointRef != null)
            {
                clientOperation = asyncServCallPoint.AsynchronousServerCallPointRef.Value.OperationIref.Value.TargetRequiredOperationRef.Value;
                portRef = asyncServCallPoint.AsynchronousServerCallPointRef.Value.OperationIref.Value.ContextRPortRef.Value;
            }
            else
            {
                // Falls back to a synchronous server call point, taking the required operation and
                // its context R-port from the operation instance reference.
                servCallPoint = resolvRef.Target as DMA.SWComponentTemplate.SwcInternalBehavior.IServerCallPoint;
                if (servCallPoint != null)
                {
                    clientOperation = servCallPoint.OperationIref.Value.TargetRequiredOperationRef.Value;
                    portRef = servCallPoint.OperationIref.Value.ContextRPortRef.Value;
                }
            }

            // Only the SW-COMPONENT-PROTOTYPE context is accepted here. Unlike the variable and
            // port forms, there is no root composition fallback. Example: compId "Ctrl:CtrlType",
            // port "RP_Calc", operation "Add" gives "Ctrl:CtrlType_RP_Calc_Add".
            var compId = GetComponentTypePrototypeId(resolvRef);
            var id = string.Empty;
            if (!string.IsNullOrEmpty(compId) && portRef != null && clientOperation != null)
                id = compId + "_" + portRef.ShortName.Value + "_" + clientOperation.ShortName.Value;

            return id;
        }

        /// <summary>
        /// Builds an id for a variable reference whose target is either a variable access or a
        /// variable data prototype itself. Parts that are missing are skipped instead of making the
        /// whole id empty.
        /// </summary>
        private string GetvariableElementRefId(IRte rteConfig, string irefPath)
        {
            var runnableEntity = default(DMA.SWComponentTemplate.SwcInternalBehavior.IRunnableEntity);
            var variable = default(DMA.GenericStructure.GeneralTemplateClasses.IIdentifiable);
            var resolvRef = InstanceRefHelper.Resolve(rteConfig, irefPath);
            var variableAccess = resolvRef.Target as DMA.SWComponentTemplate.SwcInternalBehavior.IVariableAccess;
            var autosarVar = resolvRef.Target as DMA.SWComponentTemplate.Datatype.IVariableDataPrototype;
            if (variableAccess != null)
            {
                // For an access, the owning runnable and the accessed variable both become part of
                // the id.
                variable = variableAccess.AccessedVariable.Value.GetVariable();
                // An owner that is not a runnable entity gives null, so no runnable segment is
                // added.
                runnableEntity = variableAccess.Owner as DMA.SWComponentTemplate.SwcInternalBehavior.IRunnableEntity;
            }
            else if (autosarVar != null)
            {
                variable = autosarVar;
            }
            var compId = GetComponentTypePrototypeId(resolvRef);
            var id = string.Empty;
            // The prefix prefers the component prototype id and falls back to the root composition
            // id. If neither exists, the id starts empty and later parts begin with "_", e.g. only
            // variable "x" gives "_x".
            if (!string.IsNullOrEmpty(compId))
            {
                id = compId;
            }
            else
            {
                var rootCompId = GetRootComponentPrototypeId(resolvRef);
                if (!string.IsNullOrEmpty(rootCompId))
                {
                    id = rootCompId;
                }
            }
            if (runnableEntity != null)
            {
                // Example: prefix "Ctrl:CtrlType", runnable "Run10ms", variable "cnt" gives
                // "Ctrl:CtrlType_Run10ms_cnt".
                id += "_" + runnableEntity.ShortName.Value;
            }
            if (variable != null)
            {
                id += "_" + variable.ShortName.Value;
            }
            return id;
        }

        /// <summary>
        /// Builds a "prefix_port_element" id for send, receive and delegation references, using the
        /// same prefix fallback as the variable form.
        /// </summary>
        private string GetPortElementRefId(IRte rteConfig, string irefPath)
        {
            var portRef = default(DMA.SWComponentTemplate.Components.IPortPrototype);
            var variable = default(DMA.GenericStructure.GeneralTemplateClasses.IIdentifiable);
            var resolvRef = InstanceRefHelper.Resolve(rteConfig, irefPath);
            var variableAccess = resolvRef.Target as DMA.SWComponentTemplate.SwcInternalBehavior.IVariableAccess;
            if (variableAccess != null)
            {
                // For a variable access, DataAccessHelper derives the port from the access itself.
                portRef = torneTec.SystemDesk.BSWPluginBase.RteInterventionHelper.DataAccessHelper.GetVariableAccessPortRef(variableAccess);
                variable = variableAccess.AccessedVariable.Value.GetVariable();
            }
            else
            {
                var autosarVar = resolvRef.Target as DMA.SWComponentTemplate.Datatype.IVariableDataPrototype;
                if (autosarVar != null)
                {
                    variable = autosarVar;
                }
                // For any other target, the port comes from the resolved context, even if the
                // target is not a variable data prototype. In that case only the prefix and port
                // are joined.
                portRef = GetPortPrototype(resolvRef);
            }
            var id = string.Empty;
            var compId = GetComponentTypePrototypeId(resolvRef);
            if (!string.IsNullOrEmpty(compId))
            {
                id = compId;
            }
            else
            {
                var rootCompId = GetRootComponentPrototypeId(resolvRef);
                if (!string.IsNullOrEmpty(rootCompId))
                {
                    id = rootCompId;
                }
            }
            // Example: root "Root:System", port "PP_Speed", element "speed" gives
            // "Root:System_PP_Speed_speed".
            if (portRef != null)
            {
                id += "_" + portRef.ShortName.Value;
            }
            if (variable != null)
            {
                id += "_" + variable.ShortName.Value;
            }
            return id;
        }

        /// <summary>
        /// Builds "component_runnable_port_element" for read and write accesses. It needs a
        /// variable access target and all four parts, and returns an empty string otherwise.
        /// </summary>
        private string GetPortElementByRunnableRefId(IRte rteConfig, string irefPath)
        {
            var runnableEntity = default(DMA.SWComponentTemplate.SwcInternalBehavior.IRunnableEntity);
            var portRef = default(DMA.SWComponentTemplate.Components.IPortPrototype);
            var variableDataPrototype = default(DMA.GenericStructure.GeneralTemplateClasses.IIdentifiable);
            var resolvRef = InstanceRefHelper.Resolve(rteConfig, irefPath);
            var variableAccess = resolvRef.Target as DMA.SWComponentTemplate.SwcInternalBehavior.IVariableAccess;
            if (variableAccess != null)
            {
                portRef = torneTec.SystemDesk.BSWPluginBase.RteInterventionHelper.DataAccessHelper.GetVariableAccessPortRef(variableAccess);
                variableDataPrototype = variableAccess.AccessedVariable.Value.GetVariable();
                runnableEntity = variableAccess.Owner as DMA.SWComponentTemplate.SwcInternalBehavior.IRunnableEntity;
            }
            var compId = GetComponentTypePrototypeId(resolvRef);
            var id = string.Empty;
            if (!string.IsNullOrEmpty(compId) && runnableEntity != null && portRef != null && variableDataPrototype != null)
                id = compId + "_" + runnableEntity.ShortName.Value + "_" + portRef.ShortName.Value + "_" + variableDataPrototype.ShortName.Value;

            return id;
        }

        /// <summary>
        /// Returns the first entry of the first port context found, or null if there is no port
        /// context or that entry is not a port prototype.
        /// </summary>
        private DMA.SWComponentTemplate.Components.IPortPrototype GetPortPrototype(InstanceRefHelper.ResolvedIref iref)
        {
            if (iref == null)
                return null;

            string portContext = null;
            var port = default(DMA.SWComponentTemplate.Components.IPortPrototype);
            // The lookup order is P-port, then R-port, then PR-port, so a context that holds
            // several port kinds uses the P-port.
            if (iref.Context.ContainsKey("P-PORT-PROTOTYPE"))
                portContext = "P-PORT-PROTOTYPE";
            else if (iref.Context.ContainsKey("R-PORT-PROTOTYPE"))
                portContext = "R-PORT-PROTOTYPE";
            else if (iref.Context.ContainsKey("PR-PORT-PROTOTYPE"))
                portContext = "PR-PORT-PROTOTYPE";
            if (portContext != null)
                port = iref.Context[portContext].FirstOrDefault() as DMA.SWComponentTemplate.Components.IPortPrototype;

            return port;
        }

        /// <summary>
        /// Forms "prototypeName:typeName" from the first SW-COMPONENT-PROTOTYPE context entry, e.g.
        /// "Ctrl:CtrlType". Returns null when the key is absent, the entry is not a component
        /// prototype, or CheckGet reports that its type reference cannot be read.
        /// </summary>
        private string GetComponentTypePrototypeId(InstanceRefHelper.ResolvedIref iref)
        {
            if (iref.Context.TryGetValue("SW-COMPONENT-PROTOTYPE", out var compProt))
            {
                if (compProt[0] is DMA.SWComponentTemplate.Composition.ISwComponentPrototype
                    swComponentPrototype && swComponentPrototype.TypeTref.CheckGet())
                    return swComponentPrototype.ShortName.Value + ":" + swComponentPrototype.TypeTref.Value.ShortName.Value;
            }
            return null;
        }

        /// <summary>
        /// Same "name:typeName" form for the root composition prototype and its software
        /// composition. Returns null under the matching conditions.
        /// </summary>
        private string GetRootComponentPrototypeId(InstanceRefHelper.ResolvedIref iref)
        {
            if (iref.Context.TryGetValue("ROOT-SW-COMPOSITION-PROTOTYPE", out var compProt))
            {
                if (compProt[0] is DMA.SystemTemplate.IRootSwCompositionPrototype
                    rootSwComposition && rootSwComposition.SoftwareCompositionTref.CheckGet())
                    return rootSwComposition.ShortName.Value + ":" + rootSwComposition.SoftwareCompositionTref.Value.ShortName.Value;
            }
            return null;
        }

        /// <summary>
        /// Access point entity.
        /// </summary>
        public object SystemDeskEntity
        {
            get
            {
                return this.entity;
            }
        }

        /// <summary>
        /// Access point element id.
        /// </summary>
        public string ElementRef
        {
            get
            {
                return this.elementRef;
            }
        }

        /// <summary>
        /// Access point Kind.
        /// </summary>
        public TestPointServiceKind Kind
        {
            get
            {
                return this.kind;
            }
        }

        /// <summary>
        /// Access point name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Access point service port.
        /// </summary>
        public string RteServicePort
        {
            get
            {
                return this.servicePort;
            }
        }
    }

    /// <summary>
    /// Collection of RTE Test services.
    /// </summary>
    public class RteTlViewTestServicesWrapper : System.Collections.Generic.IEnumerable<IRteTestService>
    {
        /// <summary>
        /// Filled once in the constructor. Enumeration yields the services in the order of the
        /// input sequence.
        /// </summary>
        System.Collections.Generic.List<IRteTestService> rteTestServices;

        /// <summary>
        /// Initializes test service data container.
        /// </summary>
        /// <param name="projectManager">The project.</param>
        /// <param name="rteConfig">RTE.</param>
        /// <param name="dapConfig">Dap.</param>
        /// <param name="rteInterventionServices">The collection of intervention services.</param>
        public RteTlViewTestServicesWrapper(IProjectManager projectManager, IRte rteConfig, IDap dapConfig, System.Collections.Generic.IEnumerable<IRteInterventionService> rteInterventionServices)
        {
            this.rteTestServices = new System.Collections.Generic.List<IRteTestService>();
            // Each service is wrapped eagerly, so all of its points and signals are resolved while
            // this collection is being built.
            foreach (var interventionService in rteInterventionServices)
            {
                this.rteTestServices.Add(new RteTlViewTestServiceWrapper(projectManager, rteConfig, dapConfig, interventionService));
            }
        }

        //IEnumerable members:
        /// <summary>
        /// Enumerator.
        /// </summary>
        public System.Collections.Generic.IEnumerator<IRteTestService> GetEnumerator()
        {
            return this.rteTestServices.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator walks the same list as the generic one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.rteTestServices.GetEnumerator();
        }
    }

    /// <summary>
    /// RTE test service.
    /// </summary>
    public class RteTlViewTestServiceWrapper : torneTec.Common.RTECodeGeneratorBase.ExportedTypes.IRteTestService
    {
        /// <summary>
        /// The wrapped service is kept because Description, Name, Behavoir and CustomCode read from
        /// it on every access.
        /// </summary>
        readonly IRteInterventionService rteTestService;
        readonly System.Collections.Generic.List<IRteTestPoint> testPoints;
        readonly IRteTestSignal inputSignal;
        readonly IRteTestSignal outputSignal;
        readonly IRteTestSignal enableSignal;
        object entity;

        /// <summary>
        /// Initializes a new instance of RteTlViewTestServiceWrapper.
        /// <param name="projectManager">The project.</param>
        /// <param name="dapConfig">DAP config.</param>
        /// <param name="rteConfig">RTE provider.</param>
        /// <param name="rteTestService">The RTE intervention service.</param>
        /// </summary>
        public RteTlViewTestServiceWrapper(IProjectManager projectManager, IRte rteConfig, IDap dapConfig, IRteInterventionService rteTestService)
        {
            // Requires the service to be a ContainerBase. A plain cast result of null would make
            // reading SourceGuid throw, unlike the point wrapper's Guid.Empty fallback.
            this.entity = projectManager.ActiveProject.GetObject((rteTestService as torneTec.CmnEcuConfigBaseServices.ContainerBase).SourceGuid);
            this.rteTestService = rteTestService;
            this.testPoints = new System.Collections.Generic.List<IRteTestPoint>();
            this.inputSignal = new RteTlViewTestSignalWrapper(projectManager, rteConfig, dapConfig, rteTestService, rteTestService.RteInterventionServiceInput);
            this.outputSignal = new RteTlViewTestSignalWrapper(projectManager, rteConfig, dapConfig, rteTestService, rteTestService.RteInterventionServiceOutput);
            // An enable signal is created only when the enable reference is set. Otherwise
            // EnableSignal returns null.
            if (!string.IsNullOrEmpty(rteTestService.RteInterventionServiceEnableRef))
            {
                var rteInterventionServiceEnable = rteConfig.GetReferenceTarget(rteTestService.RteInterventionServiceEnableRef) as IRteInterventionServiceEnable;
                this.enableSignal = new RteTlViewTestSignalWrapper(projectManager, rteConfig, dapConfig, rteTestService, rteInterventionServiceEnable);                
            }
            // References that do not resolve to an IRteInterventionPoint are skipped, so
            // TestPoints can have fewer entries than the reference list. The kept entries follow
            // the reference order.
            foreach (var testPointRef in rteTestService.RteInterventionPointRef)
            {
                var testPoint = rteConfig.GetReferenceTarget(testPointRef) as IRteInterventionPoint;
                if (testPoint != null)
                {
                    testPoints.Add(new RteTlViewTestPointWrapper(projectManager, rteConfig, testPoint));
                }
            }
        }

        /// <summary>
        /// Test service entity.
        /// </summary>
        public object SystemDeskEntity
        {
            get
            {
                return this.entity;
            }
        }

        /// <summary>
        /// Test service Decription.
        /// </summary>
        public string Description
        {
            get
            {
                return rteTestService.Description;
            }
        }

        /// <summary>
        /// Test service name.
        /// </summary>
        public string Name
        {
            get
            {
                return rteTestService.GetName();
            }
        }

        /// <summary>
        /// Test service behavior.
        /// </summary>
        public TestPointServiceBehavoir Behavoir
        {
            get
            {
                // Every behavior value other than immediately maps to queued.
                var serviceBehavoir = TestPointServiceBehavoir.queued;
                if (rteTestService.RteInterventionServiceBehavior == EnumRteInterventionServiceBehavior.immediately)
                {
                    serviceBehavoir = TestPointServiceBehavoir.immediate;
                }
                return serviceBehavoir;
            }
        }

        /// <summary>
        /// Test service custom code.
        /// </summary>
        public string CustomCode
        {
            get
            {
                return this.rteTestService.RteInterventionServiceCustomCode;
            }
        }

        /// <summary>
        /// Test point collection.
        /// </summary>
        public System.Collections.Generic.List<IRteTestPoint> TestPoints
        {
            get
            {
                // Returns the stored list itself, so adding or removing entries through this
                // property changes this service's points.
                return this.testPoints;
            }
        }

        /// <summary>
        /// Test input signal.
        /// </summary>
        public IRteTestSignal InputSignal
        {
            get
            {
                return this.inputSignal;
            }
        }

        /// <summary>
        /// Test output signal.
        /// </summary>
        public IRteTestSignal OutputSignal
        {
            get
            {
                return this.outputSignal;
            }
        }

        /// <summary>
        /// Test Enable signal.
        /// </summary>
        public IRteTestSignal EnableSignal
        {
            get
            {
                return this.enableSignal;
            }
        }
    }

    #endregion ** RTETestSetup helpers **

}
