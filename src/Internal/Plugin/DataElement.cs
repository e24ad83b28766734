/*
 * Wraps one of four sources (a variable access, a variable data prototype, an operation argument
 * or a fixed status return) and records at construction which kind it holds in AutosarDataType.
 * Name, DataType and RequiredComSpecs branch on that kind and resolve a variable access's
 * references through RteComponentHelper. Idt, HasIdt, IsDataTypeCategoryArray, UnderlyingBaseType
 * and Scaling read DataType afresh on each access and narrow it to an implementation data type.
 * Reading DataType may store the resolved prototype in VariableDataPrototype, which Name checks
 * first, so after that read Name takes its result from the stored prototype instead of the helper
 * lookups.
 */
using torneTec.SystemDesk.BSWPluginBase;
using torneTec.SystemDesk.BSWPluginBase.RteInterventionHelper;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.PortInterface;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Constants;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Communication;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin
{
    /// <summary>
    /// Helper class that should generalize the handling of VariableAccesses
    /// and SwVariablePrototypes.
    /// </summary>
    internal class DataElement
    {
        /// <summary>
        /// Stands in for the status return value; its only member yields the fixed name "status".
        /// </summary>
        internal class StdReturnReturnClass
        {
            public string Name { get { return "status"; } }
        }

        #region Fields and Properties
        /// <summary>
        /// Left at the enum default when no constructor branch sets it, as with a variable access
        /// that matches neither rule.
        /// </summary>
        internal RteInterventionHelper.AutosarDataTypeEnum AutosarDataType { get; private set; }

        internal bool HasAutosarVariableRef { get { return AutosarDataType == RteInterventionHelper.AutosarDataTypeEnum.AutosarVariableRef; } }
        internal bool HasLocalVariable { get { return AutosarDataType == RteInterventionHelper.AutosarDataTypeEnum.LocalVariables; } }
        internal bool HasArgumentDataType { get { return AutosarDataType == RteInterventionHelper.AutosarDataTypeEnum.ArgumentDataType; } }
        /// <summary>
        /// Needs both the instance and the kind, which only the parameterless constructor sets
        /// together; the three checks above compare the kind alone.
        /// </summary>
        internal bool HasStdReturnReturn { get { return StdReturnReturn != null && AutosarDataType == RteInterventionHelper.AutosarDataTypeEnum.StdReturnReturn; } }

        internal IVariableAccess VariableAccess { get; private set; }
        internal IVariableDataPrototype VariableDataPrototype { get; private set; }
        internal IArgumentDataPrototype OperationArgument { get; private set; }
        StdReturnReturnClass StdReturnReturn { get; set; }

        /// <summary>
        /// Access the Name with delegation
        /// </summary>
        internal string Name
        {
            get
            {
                // Checked before the kind, so an element built from a prototype, or one whose
                // DataType read already stored a prototype, answers with that prototype's short
                // name.
                if (VariableDataPrototype != null) return VariableDataPrototype.ShortName;
                if (HasAutosarVariableRef)
                {
                    // For a port-based access the name comes from the target of the instance
                    // reference; a missing reference or target gives null.
                    IVariableInAtomicSWCTypeInstanceRef iref = RteComponentHelper.GetVariableAccessAutosarVariableIref(VariableAccess);

                    return (iref != null && iref.TargetDataPrototypeRef != null) ? iref.TargetDataPrototypeRef.ShortName : null;
                }
                if (HasLocalVariable)
                {
                    IVariableDataPrototype localVariable = RteComponentHelper.GetVariableAccessLocalVariableRef(VariableAccess);

                    return (localVariable != null ? localVariable.ShortName : null);
                }
                // OperationArgument is non-null here because the argument constructor sets this
                // kind only for a non-null argument.
                if (HasArgumentDataType) return OperationArgument.ShortName;
                if (HasStdReturnReturn) return StdReturnReturn.Name;

                // Reached when no constructor branch set a kind, for example an access with a port
                // reference but no target.
                return null;
            }
        }

        /// <summary>
        /// Tries the port's required com spec as a nonqueued receiver, an NV require and a
        /// parameter require com spec, in that order, and returns the init value of the first that
        /// matches, or null when none does.
        /// </summary>
        internal IValueSpecification RequiredComSpecs
        {
            get
            {
                IPortPrototype port = null;

                if (VariableAccess!=null)
                    port = RteComponentHelper.GetVariableAccessPortRef(VariableAccess);

                // Elements built from a prototype, an argument or the status return have no
                // VariableAccess, so they always end here with null.
                if (port == null) return null;

                INonqueuedReceiverComSpec nrc = port.GetRequiredComSpecs() as INonqueuedReceiverComSpec;

                if (nrc != null)
                    return nrc.InitValue.Value;

                INvRequireComSpec nvc = port.GetRequiredComSpecs() as INvRequireComSpec;

                if (nvc != null)
                    return nvc.InitValue.Value;

                IParameterRequireComSpec pvc = port.GetRequiredComSpecs() as IParameterRequireComSpec;

                if (pvc != null)
                    return pvc.InitValue.Value;

                return null;
            }
        }

        /// <summary>
        /// Only the two variable kinds and the argument kind yield a type; the status-return kind
        /// and the unset kind fall through to null.
        /// </summary>
        internal IAutosarDataType DataType
        {
            get
            {
                IAutosarDataType result = null;

                switch (AutosarDataType)
                {
                    case RteInterventionHelper.AutosarDataTypeEnum.AutosarVariableRef:
                        // The ??= keeps a prototype given to the constructor, so such an element's
                        // null VariableAccess never reaches the helper; otherwise the resolved
                        // target is stored, and if it is not a variable data prototype the field
                        // stays null and the lookup repeats on the next read.
                        VariableDataPrototype ??= RteComponentHelper.GetVariableAccessTargetDataTypeRef(VariableAccess) as IVariableDataPrototype;
                        result = VariableDataPrototype?.TypeTref;
                        break;
                    case RteInterventionHelper.AutosarDataTypeEnum.LocalVariables:
                        VariableDataPrototype ??= RteComponentHelper.GetVariableAccessLocalVariableRef(VariableAccess);
                        result = VariableDataPrototype?.TypeTref;
                        break;
                    case RteInterventionHelper.AutosarDataTypeEnum.ArgumentDataType:
                        result = OperationArgument.TypeTref;
                        break;
                }
                return result;
            }
        }

        internal IImplementationDataType Idt
        {
            get
            {
                // A type that is not an implementation data type gives null through the cast
                // below.
                if (DataType == null) return null;

                return DataType as IImplementationDataType;
            }
        }

        internal bool HasIdt { get { return Idt != null; } }

        internal bool IsDataTypeCategoryArray
        {
            get
            {
                // Exact, case-sensitive comparison, so only the category spelled "ARRAY" counts.
                return HasIdt && Idt.Category == "ARRAY";
            }
        }

        internal ISwBaseType UnderlyingBaseType
        {
            get
            {
                return Idt?.BaseType;
            }
        }

        internal ICompuMethod Scaling
        {
            get
            {
                if (!HasIdt) return null;

                return Idt.CompuMethod;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Picks the kind from the access's references: port plus target gives AutosarVariableRef;
        /// no port and no target but a local variable gives LocalVariables; any other mix, such as
        /// a port without a target, leaves the enum default.
        /// </summary>
        internal DataElement(IVariableAccess variableAccess)
        {
            this.VariableAccess = variableAccess;


            if (RteComponentHelper.HasVariableAccessPortRef(variableAccess) && RteComponentHelper.HasVariableAccessTargetDataTypeRef(variableAccess))
                this.AutosarDataType = RteInterventionHelper.AutosarDataTypeEnum.AutosarVariableRef;
            else if (!RteComponentHelper.HasVariableAccessPortRef(variableAccess) && !RteComponentHelper.HasVariableAccessTargetDataTypeRef(variableAccess) &&
                      RteComponentHelper.HasVariableAccessLocalVariable(variableAccess))
                this.AutosarDataType = RteInterventionHelper.AutosarDataTypeEnum.LocalVariables;

        }

        /// <summary>
        /// A null prototype leaves the kind at its default, so Name and DataType return null.
        /// </summary>
        internal DataElement(IVariableDataPrototype variablePrototype)
        {
            this.VariableDataPrototype = variablePrototype;

            if (VariableDataPrototype != null)
                this.AutosarDataType = RteInterventionHelper.AutosarDataTypeEnum.AutosarVariableRef;
        }

        internal DataElement(IArgumentDataPrototype operationArgument)
        {
            this.OperationArgument = operationArgument;

            if (OperationArgument != null)
                this.AutosarDataType = RteInterventionHelper.AutosarDataTypeEnum.ArgumentDataType;
        }

        /// <summary>
        /// Every element built here is a status return named "status" with null DataType, Idt and
        /// RequiredComSpecs.
        /// </summary>
        internal DataElement(bool stdReturnReturn = true)
        {
            this.StdReturnReturn = new StdReturnReturnClass();
            this.AutosarDataType = RteInterventionHelper.AutosarDataTypeEnum.StdReturnReturn;
        }
        #endregion
    }
}
