using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components.RteGenerationController
{
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IDapSignal : IModuleContainer
    {
        /// <summary>
        /// Name of the C-function or macro to access the data. It depends on the context if this
        /// data access represents a read or write access.
        /// </summary>
        [Description("Name of the C-function or macro to access the data. It depends on the context if this data access represents a read or write access.")]
        string DapAccessFunctionName { get; set; }

        /// <summary>
        /// Describes the data flow direction and the signature of the access function, e.g.
        /// 'ReadByReference' or 'WriteByReference'.
        /// </summary>
        [Description("Describes the data flow direction and the signature of the access function, e.g. 'ReadByReference' or 'WriteByReference'.")]
        EnumDapAccessMethod DapAccessMethod { get; set; }

        /// <summary>
        /// Number of array elements, if the DataAccessPoint is an array. Otherwise (for scalar
        /// parameters) this parameter is not set. Only one-dimensional arrays are supported.
        /// </summary>
        [Description("Number of array elements, if the DataAccessPoint is an array. Otherwise (for scalar parameters) this parameter is not set. Only one-dimensional arrays are supported.")]
        Int64? DapArraySize { get; set; }

        /// <summary>
        /// Base type of the accessed value (boolean, uint8/16/32, sint8/16/32, float32/64).
        /// Fixed-point signals are converted to float64.
        /// </summary>
        [Description("Base type of the accessed value (boolean, uint8/16/32, sint8/16/32, float32/64). Fixed-point signals are converted to float64.")]
        EnumDapBaseType DapBaseType { get; set; }

        /// <summary>
        /// Initial value of the DapSignal. This value is returned by read accesses until the
        /// value is overwritten the first time. Note that this can be an array of values which
        /// are separated by commas, e.g. '1, 2, 3'. As always, floating point values must be
        /// given in InvariantCulture, i.e. with a decimal point, not a comma.
        /// If the initial value is not specified, it is assumed to be zero.
        /// </summary>
        [Description("Initial value of the DapSignal. This value is returned by read accesses until the value is overwritten the first time. Note that this can be an array of values which are separated by commas, e.g. '1, 2, 3'. As always, floating point values must be given in InvariantCulture, i.e. with a decimal point, not a comma. If the initial value is not specified, it is assumed to be zero.")]
        string DapInitValue { get; set; }

        /// <summary>
        /// Unit of the DapSignal as a string, e.g. 'm', or 's'. The unit is only used for
        /// information purposes, not for adaptations of scalings.
        /// </summary>
        [Description("Unit of the DapSignal as a string, e.g. 'm', or 's'. The unit is only used for information purposes, not for adaptations of scalings.")]
        string DapUnit { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Dap")]
    public interface IDap : IDap_DapContext
    {
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Os")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/Os")]
    public interface IOs : IOs_OsAlarm, IOs_OsAppMode, IOs_OsCounter, IOs_OsEvent, IOs_OsOS, IOs_OsResource, IOs_OsTask
    {
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Dap")]
    public interface IDap_DapContext : IModule
    {
        IContainers<IDapContext> DapContext { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Os")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/Os")]
    public interface IOs_OsAlarm : IModule
    {
        IContainers<IOsAlarm> OsAlarm { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsAlarm : IModuleContainer
    {
        /// <summary>
        /// Reference to applications which have an access to this object.
        /// </summary>
        [Description("Reference to applications which have an access to this object.")]
        IParameters<string> OsAlarmAccessingApplication { get; }

        /// <summary>
        /// Reference to the assigned counter for that alarm
        /// </summary>
        [Description("Reference to the assigned counter for that alarm")]
        string OsAlarmCounterRef { get; set; }

        /// <summary>
        /// This container defines which type of notification is used when the alarm expires.
        /// </summary>
        [Description("This container defines which type of notification is used when the alarm expires.")]
        IOsAlarmAction OsAlarmAction { get; }

        /// <summary>
        /// If present this container defines if an alarm is started automatically at system
        /// start-up depending on the application mode.
        /// </summary>
        [Description("If present this container defines if an alarm is started automatically at system start-up depending on the application mode.")]
        IContainers<IOsAlarmAutostart> OsAlarmAutostart { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsAlarmAction : IModuleContainer
    {
        EnumOsAlarmAction ChoiceOsAlarmAction { get; set; }

        EnumOsAlarmAction? NullableChoiceOsAlarmAction { get; set; }

        /// <summary>
        /// This container specifies the parameters to activate a task.
        /// </summary>
        [Description("This container specifies the parameters to activate a task.")]
        IContainers<IOsAlarmActivateTask> OsAlarmActivateTask { get; }

        /// <summary>
        /// This container specifies the parameters to increment a counter.
        /// </summary>
        [Description("This container specifies the parameters to increment a counter.")]
        IContainers<IOsAlarmIncrementCounter> OsAlarmIncrementCounter { get; }

        /// <summary>
        /// This container specifies the parameters to set an event
        /// </summary>
        [Description("This container specifies the parameters to set an event")]
        IContainers<IOsAlarmSetEvent> OsAlarmSetEvent { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsAlarmActivateTask : IModuleContainer
    {
        /// <summary>
        /// Reference to the task that will be activated by that alarm action
        /// </summary>
        [Description("Reference to the task that will be activated by that alarm action")]
        string OsAlarmActivateTaskRef { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsAlarmAutostart : IModuleContainer
    {
        /// <summary>
        /// The relative or absolute tick value when the alarm expires for the first time. Note
        /// that for an alarm which is RELATIVE the value must be at bigger than 0.
        /// </summary>
        [Description("The relative or absolute tick value when the alarm expires for the first time. Note that for an alarm which is RELATIVE the value must be at bigger than 0.")]
        Int64 OsAlarmAlarmTime { get; set; }

        /// <summary>
        /// This specifies the type of autostart for the alarm..
        /// </summary>
        [Description("This specifies the type of autostart for the alarm..")]
        EnumOsAlarmAutostartType OsAlarmAutostartType { get; set; }

        /// <summary>
        /// Cycle time of a cyclic alarm in ticks. If the value is 0 than the alarm is not cyclic.
        /// </summary>
        [Description("Cycle time of a cyclic alarm in ticks. If the value is 0 than the alarm is not cyclic.")]
        Int64 OsAlarmCycleTime { get; set; }

        /// <summary>
        /// Reference to the application modes for which the AUTOSTART shall be performed
        /// </summary>
        [Description("Reference to the application modes for which the AUTOSTART shall be performed")]
        IParameters<string> OsAlarmAppModeRef { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsAlarmIncrementCounter : IModuleContainer
    {
        /// <summary>
        /// Reference to the counter that will be incremented by that alarm action
        /// </summary>
        [Description("Reference to the counter that will be incremented by that alarm action")]
        string OsAlarmIncrementCounterRef { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsAlarmSetEvent : IModuleContainer
    {
        /// <summary>
        /// Reference to the event that will be set by that alarm action
        /// </summary>
        [Description("Reference to the event that will be set by that alarm action")]
        string OsAlarmSetEventRef { get; set; }

        /// <summary>
        /// Reference to the task that will be activated by that event
        /// </summary>
        [Description("Reference to the task that will be activated by that event")]
        string OsAlarmSetEventTaskRef { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Os")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/Os")]
    public interface IOs_OsAppMode : IModule
    {
        IContainers<IOsAppMode> OsAppMode { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsAppMode : IModuleContainer
    {
        /// <summary>
        /// Optional References to autostarted OSAlarms.
        /// </summary>
        [Description("Optional References to autostarted OSAlarms.")]
        IParameters<string> OsAlarmRef { get; }

        /// <summary>
        /// Optional References to autosarted Os Tasks.
        /// </summary>
        [Description("Optional References to autosarted Os Tasks.")]
        IParameters<string> OsTaskRef { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Os")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/Os")]
    public interface IOs_OsCounter : IModule
    {
        IContainers<IOsCounter> OsCounter { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsCounter : IModuleContainer
    {
        /// <summary>
        /// Maximum possible allowed value of the system counter in ticks.
        /// </summary>
        [Description("Maximum possible allowed value of the system counter in ticks.")]
        Int64 OsCounterMaxAllowedValue { get; set; }

        /// <summary>
        /// The MINCYCLE attribute specifies the minimum allowed number of counter ticks for a
        /// cyclic alarm linked to the counter.
        /// </summary>
        [Description("The MINCYCLE attribute specifies the minimum allowed number of counter ticks for a cyclic alarm linked to the counter.")]
        Int64 OsCounterMinCycle { get; set; }

        /// <summary>
        /// The TICKSPERBASE attribute specifies the number of ticks required to reach a counterspecific
        /// unit. The interpretation is implementation-specific.
        /// </summary>
        [Description("The TICKSPERBASE attribute specifies the number of ticks required to reach a counterspecific unit. The interpretation is implementation-specific.")]
        Int64 OsCounterTicksPerBase { get; set; }

        /// <summary>
        /// This parameter contains the natural type or unit of the counter.
        /// </summary>
        [Description("This parameter contains the natural type or unit of the counter.")]
        EnumOsCounterType OsCounterType { get; set; }

        /// <summary>
        /// Time of one hardware tick in seconds.
        /// </summary>
        [Description("Time of one hardware tick in seconds.")]
        double? OsSecondsPerTick { get; set; }

        /// <summary>
        /// Allows the user to define constants which can be e.g. used to compare time values with
        ///                                 timer tick values.
        /// 
        ///                                 A time value will be converted to a timer tick value during
        /// generation and
        ///                                 can later on accessed via the OsConstName. The conversation is
        /// done by
        ///                                 rounding time values to the nearest fitting tick value.
        /// </summary>
        [Description("Allows the user to define constants which can be e.g. used to compare time values with timer tick values.\r\n\r\n                                 A time value will be converted to a timer tick value during generation and can later on accessed via the OsConstName. The conversation is done by rounding time values to the nearest fitting tick value.")]
        IContainers<IOsTimeConstant> OsTimeConstant { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsTimeConstant : IModuleContainer
    {
        /// <summary>
        /// The name which is accessed by the application to get the above OsTimeValue.
        /// </summary>
        [Description("The name which is accessed by the application to get the above OsTimeValue.")]
        string OsConstName { get; set; }

        /// <summary>
        /// This parameter contains the value of the constant in seconds.
        /// </summary>
        [Description("This parameter contains the value of the constant in seconds.")]
        double OsTimeValue { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Os")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/Os")]
    public interface IOs_OsEvent : IModule
    {
        IContainers<IOsEvent> OsEvent { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsEvent : IModuleContainer
    {
        /// <summary>
        /// If event mask would be set to AUTO in OIL, this parameter should be omitted here.
        /// </summary>
        [Description("If event mask would be set to AUTO in OIL, this parameter should be omitted here.")]
        Int64? OsEventMask { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Os")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/Os")]
    public interface IOs_OsOS : IModule
    {
        IOsOS OsOS { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsOS : IModuleContainer
    {
        /// <summary>
        /// The OsUseResScheduler attribute defines whether the resource RES_SCHEDULER is used
        /// within the application.
        /// </summary>
        [Description("The OsUseResScheduler attribute defines whether the resource RES_SCHEDULER is used within the application.")]
        bool OsUseResScheduler { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Os")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/Os")]
    public interface IOs_OsResource : IModule
    {
        IContainers<IOsResource> OsResource { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsResource : IModuleContainer
    {
        /// <summary>
        /// This specifies the type of the resource.
        /// </summary>
        [Description("This specifies the type of the resource.")]
        EnumOsResourceProperty OsResourceProperty { get; set; }

        /// <summary>
        /// Reference to applications which have an access to this object.
        /// </summary>
        [Description("Reference to applications which have an access to this object.")]
        IParameters<string> OsResourceAccessingApplication { get; }

        /// <summary>
        /// The link to the resource. Must be valid if OsResourceProperty is LINKED. If
        /// OsResourceProperty is not LINKED the value is ignored.
        /// </summary>
        [Description("The link to the resource. Must be valid if OsResourceProperty is LINKED. If OsResourceProperty is not LINKED the value is ignored.")]
        string OsResourceLinkedResourceRef { get; set; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [DefinitionRef("/torneTec_Sim/Os")]
    [RefinedDefinitionRef("/AUTOSAR/EcucDefs/Os")]
    public interface IOs_OsTask : IModule
    {
        IContainers<IOsTask> OsTask { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsTask : IModuleContainer
    {
        /// <summary>
        /// This attribute defines the maximum number of queued activation requests for the task.
        /// A value equal to 1 means that at any time only a single
        /// activation is permitted for this task. Note that the value must be a natural number
        /// starting at 1.
        /// </summary>
        [Description("This attribute defines the maximum number of queued activation requests for the task. A value equal to 1 means that at any time only a single activation is permitted for this task. Note that the value must be a natural number starting at 1.")]
        Int64 OsTaskActivation { get; set; }

        /// <summary>
        /// The priority of a task is defined by the value of this attribute. This value has to be
        /// understood as a relative value, i.e. the values
        /// show only the relative ordering of the tasks.
        /// 
        ///                                OSEK OS defines the lowest priority as zero (0); larger values
        /// correspond to higher priorities.
        /// </summary>
        [Description("The priority of a task is defined by the value of this attribute. This value has to be understood as a relative value, i.e. the values show only the relative ordering of the tasks.\r\n\r\n                                OSEK OS defines the lowest priority as zero (0); larger values correspond to higher priorities.")]
        Int64 OsTaskPriority { get; set; }

        /// <summary>
        /// The OsTaskSchedule attribute defines the preemptability of the task.
        /// 
        ///                                If this attribute is set to NON,
        /// no internal resources may be assigned to this task.
        /// </summary>
        [Description("The OsTaskSchedule attribute defines the preemptability of the task.\r\n\r\n                                If this attribute is set to NON, no internal resources may be assigned to this task.")]
        EnumOsTaskSchedule OsTaskSchedule { get; set; }

        /// <summary>
        /// Reference to applications which have an access to this object.
        /// </summary>
        [Description("Reference to applications which have an access to this object.")]
        IParameters<string> OsTaskAccessingApplication { get; }

        /// <summary>
        /// This reference defines the list of events the extended task may react on.
        /// </summary>
        [Description("This reference defines the list of events the extended task may react on.")]
        IParameters<string> OsTaskEventRef { get; }

        /// <summary>
        /// This reference defines a list of resources accessed by this task.
        /// </summary>
        [Description("This reference defines a list of resources accessed by this task.")]
        IParameters<string> OsTaskResourceRef { get; }

        /// <summary>
        /// This container determines whether the task is activated during the system start-up
        /// procedure or not for some specific application modes.
        /// 
        ///                                If the task shall be activated during the system start-up,
        /// this container
        ///                                is present and holds the references to the application modes in
        /// which the
        ///                                task is auto-started.
        /// </summary>
        [Description("This container determines whether the task is activated during the system start-up procedure or not for some specific application modes.\r\n\r\n                                If the task shall be activated during the system start-up, this container is present and holds the references to the application modes in which the task is auto-started.")]
        IContainers<IOsTaskAutostart> OsTaskAutostart { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public interface IOsTaskAutostart : IModuleContainer
    {
        /// <summary>
        /// Reference to application modes in which that task is activated on startup of the OS
        /// </summary>
        [Description("Reference to application modes in which that task is activated on startup of the OS")]
        IParameters<string> OsTaskAppModeRef { get; }
    }
}
