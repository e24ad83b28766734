// Stand-in for the host's RTE code generator (not part of the plug-in): the code view (data dictionary of the generated
// code) that the generator returns and the plug-in reads back into the configuration. Plain data, built by the generator
// (or by tests).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.Variables;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView
{
    public class CodeView
    {
        // DAP group short name -> tasks that access it.
        public Dictionary<string, List<DDTaskID>> DapAccessInfo { get; } = new();
        public List<DDProtectionMechanismID> ProtectionMechanisms { get; } = new();
        public Dictionary<string, DDCounterID> Counters { get; } = new();
        public Dictionary<string, DDEventID> Events { get; } = new();
        public Dictionary<string, DDTaskID> Tasks { get; } = new();
        public Dictionary<string, DDAlarmID> Alarms { get; } = new();
        public Dictionary<string, DDResourceID> Resources { get; } = new();
        // Module -> (file name relative to the output folder -> file content).
        public Dictionary<string, Dictionary<string, XmlDocument>> Codefiles { get; } = new();
        // Typedef -> name of the file that declares it.
        public Dictionary<DDTypedefID, string> Typedefs { get; } = new();
        // NV block descriptor short name -> its RAM/ROM block variables.
        public Dictionary<string, NvBlockInfo> NvBlocks { get; } = new();
        public Dictionary<string, DDVariableClassID> VariableClasses { get; } = new();
        public Dictionary<string, DDFunctionClassID> FunctionClasses { get; } = new();
        public Dictionary<string, DDA2LVariableID> A2LVariables { get; } = new();
    }
}

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.Exceptions
{
    public class TlViewException : Exception { }
    public class TlViewInternalException : Exception { }
}

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.Variables
{
    public class NvBlockVariable { public string Name { get; set; } }
}

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary
{
    public enum AlarmAction { TASK_ACTIVATION, EVENT_SETTING }
    public enum ResourceProperty { STANDARD, INTERNAL, LINKED }
    public enum ProtectionMechanismKindEnum { NoProtection, InterruptBlocking, SpinlockProtection }

    public class DDTaskID
    {
        public string Name { get; set; }
        public long Activation { get; set; }
        public List<DDEventID> EventRef { get; } = new();
        public List<DDResourceID> ResourceRef { get; } = new();
    }

    public class DDEventID
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<RteViewEvent> RelatedRteEvent { get; } = new();
    }

    public class DDCounterID
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public long MaxAllowedValue { get; set; }
        public long MinCycle { get; set; }
        public long TicksPerbase { get; set; }
        public double SecondsPerTick { get; set; }
    }

    public class DDAlarmID
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DDCounterID Counter { get; set; }
        public AlarmAction Action { get; set; }
        public DDTaskID Task { get; set; }
        public DDEventID Event { get; set; }
    }

    public class DDResourceID
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public ResourceProperty ResourceProperty { get; set; }
        public DDResourceID LinkedResource { get; set; }
    }

    public class DDProtectionMechanismID
    {
        public RteSwc SwcRef { get; set; }
        // RteExclusiveArea and RteIrvPort objects of the view.
        public List<object> ProtectedObjects { get; } = new();
        public ProtectionMechanismKindEnum ProtectionMechanismKind { get; set; }
        public DDResourceID ResourceRef { get; set; }
    }

    public class DDVariableClassID
    {
        public string SectionName { get; set; }
        public string SectionPostfix { get; set; }
        public string Module { get; set; }
        public string Description { get; set; }
        public int? Alignment { get; set; }
        public RteSwAddrMethod SwAddrMethod { get; set; }
        public bool IsConst { get; set; }
        public bool InitAtDefinition { get; set; }
    }

    public class DDFunctionClassID
    {
        public string Module { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public RteSwAddrMethod SwAddrMethod { get; set; }
    }

    public class DDTypeID
    {
        public string Name { get; set; }
        public RteBaseTypeEnum TargetType { get; set; }
        // The type this one refines (e.g. an array type, IDDArray), or null.
        public object RefinedType { get; set; }
    }

    public interface IDDArray { }

    public class DDTypedefID { public string Name { get; set; } }

    public class DDVariableID
    {
        public string Name { get; set; }
        public DDVariableID Parent { get; set; }
        // Struct members (or the array element variable at index 0), in declaration order.
        public Dictionary<int, DDVariableID> Components { get; } = new();
        public DDTypeID Type { get; set; }
        // Array dimensions of this instance, empty for a scalar (e.g. {2, 3} for x[2][3]).
        public List<int> ArraySize { get; } = new();
        public List<int> GetInstanceArraySize() => ArraySize;
    }

    public class DDA2LVariableID
    {
        public List<string> Keywords { get; } = new();
        public RteDataElementBase RteVariable { get; set; }
        public DDTypeID Type { get; set; }
        public DDVariableID SymbolRef { get; set; }
    }

    public class NvBlockInfo
    {
        public NvBlockVariable RamBlock { get; set; }
        public NvBlockVariable RomBlock { get; set; }
    }
}

namespace torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Extension
{
    public static class ArraySizeExtensions
    {
        // Number of elements of an array with the given dimensions; 0 for a scalar (no dimensions).
        public static long GetNumberOfArrayElements(this IEnumerable<int> dimensions)
            => dimensions.Any() ? dimensions.Aggregate(1L, (n, d) => n * d) : 0;
    }
}
