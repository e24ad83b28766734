namespace torneTec.SystemDesk.Components.RteGenerationController
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    using torneTec.CmnEcuConfigBaseServices;

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public partial interface IDapBlock : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        [Description("Describes a signal at a data access point, i.e. a point where the V-ECU implementation reads (writes) data  from (to) the simulator backplane. These signals are candidates for being connected to IO drivers or to an environment model.")]
        IContainers<IDapSignal> DapSignal { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public partial interface IDapContext : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        [Description("Describes the type of context where the data access points are used, e.g. 'IoPoints', 'TestPoints', or 'RawDataAccessPoints'.")]
        EnumDapContextKind DapContextKind { get; set; }

        [Description("All DataAccessPoints which are mapped to the same DapGroup are read or written as a bundle. In ConfigurationDesk/SCALEXIO a DapGroup corresponds to a functional module.")]
        IContainers<IDapGroup> DapGroup { get; }
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    public partial interface IDapGroup : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        [Description("Name of the C-function or macro which is called before the first element of the data group is read or written. Typically, this entry function is called in an OsTask before invoking the root function (runnable), which contains the data accesses.")]
        String DapEntryFunctionName { get; set; }

        [Description("Name of the C-function or macro which is called after the last element of the data group is read or written. Typically, this exit function is called in an OsTask after invoking the root function (runnable), which contains the data accesses.")]
        String DapExitFunctionName { get; set; }

        [Description("Reference of the OsTask which provides the context for the entry and exit functions of this data group. The entry and exit functions may be invoked directly in the task body or in an root function (runnable) called from this task.")]
        String DapOsTaskRef { get; set; }

        [Description("All DapSignals which are mapped to the same DapBlock are treated as a logical unit. In ConfigurationDesk/SCALEXIO an DapBlock corresponds to a model port block. All elements mapped to an DapBlock must have the same DapAccessMethod, e.g. ReadByReference.")]
        IContainers<IDapBlock> DapBlock { get; }
    }
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [Description("Base type of the accessed value (boolean, uint8/16/32, sint8/16/32, float32/64). Fixed-point signals are converted to float64.")]
    public enum EnumDapBaseType
    {
        boolean,
        uint8,
        uint16,
        uint32,
        uint64,
        sint8,
        sint16,
        sint32,
        sint64,
        float32,
        float64,
    }
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [Description("Describes the type of context where the data access points are used, e.g. 'IoPoints', 'TestPoints', or 'RawDataAccessPoints'.")]
    public enum EnumDapContextKind
    {
        IoPoints,
        TestPoints,
        RawDataAccessPoints,
    }
    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [Description("This container defines which type of notification is used when the alarm expires.")]
    public enum EnumOsAlarmAction
    {
        OsAlarmActivateTask,
        OsAlarmIncrementCounter,
        OsAlarmSetEvent,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [Description("This specifies the type of autostart for the alarm..")]
    public enum EnumOsAlarmAutostartType
    {
        ABSOLUTE,
        RELATIVE,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [Description("This parameter contains the natural type or unit of the counter.")]
    public enum EnumOsCounterType
    {
        HARDWARE,
        SOFTWARE,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [Description("This specifies the type of the resource.")]
    public enum EnumOsResourceProperty
    {
        INTERNAL,
        LINKED,
        STANDARD,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [Description("The OsTaskSchedule attribute defines the preemptability of the task.\r\n\r\n                                If this attribute is set to NON, no internal resources may be assigned to this task.")]
    public enum EnumOsTaskSchedule
    {
        FULL,
        NON,
    }

    [GeneratedCode("torneTec.CmnEcuConfigBaseServices", "3.10.0.10")]
    [Description("Describes the data flow direction and the signature of the access function, e.g. 'ReadByReference' or 'WriteByReference'.")]
    public enum EnumDapAccessMethod
    {
        ReadByReference,
        WriteByReference,
    }
}
