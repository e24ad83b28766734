namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.Plugin {
    using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Components;
    using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;

    internal static class RteComponentHelper {
        internal static IVariableInAtomicSWCTypeInstanceRef GetVariableAccessAutosarVariableIref(this IVariableAccess variableAccess) {
            if (variableAccess == null) {
                return null;
            }

            if (variableAccess.AccessedVariable == null || variableAccess.AccessedVariable.AutosarVariableIref == null) {
                return null;
            }

            return variableAccess.AccessedVariable.AutosarVariableIref;
        }

        internal static bool HasVariableAccessPortRef(this IVariableAccess variableAccess) {
            var autosarVariableIref = variableAccess.GetVariableAccessAutosarVariableIref();
            return autosarVariableIref != null && autosarVariableIref.PortPrototypeRef != null;
        }

        internal static bool HasVariableAccessTargetDataTypeRef(this IVariableAccess variableAccess) {
            var autosarVariableIref = variableAccess.GetVariableAccessAutosarVariableIref();
            return autosarVariableIref != null && autosarVariableIref.TargetDataPrototypeRef != null;
        }

        internal static bool HasVariableAccessLocalVariable(this IVariableAccess variableAccess) {
            return variableAccess != null && variableAccess.AccessedVariable != null && variableAccess.AccessedVariable.LocalVariableRef != null;
        }

        internal static IPortPrototype GetVariableAccessPortRef(this IVariableAccess variableAccess) {
            var autosarVariableIref = variableAccess.GetVariableAccessAutosarVariableIref();
            if (autosarVariableIref == null) {
                return null;
            }

            return autosarVariableIref.PortPrototypeRef;
        }

        internal static IDataPrototype GetVariableAccessTargetDataTypeRef(this IVariableAccess variableAccess) {
            var autosarVariableIref = variableAccess.GetVariableAccessAutosarVariableIref();
            if (autosarVariableIref == null) {
                return null;
            }

            return autosarVariableIref.TargetDataPrototypeRef;
        }

        internal static IVariableDataPrototype GetVariableAccessLocalVariableRef(this IVariableAccess variableAccess) {
            if (variableAccess == null || variableAccess.AccessedVariable == null) {
                return null;
            }

            return variableAccess.AccessedVariable.LocalVariableRef;
        }
    }
}
