/*
 * Turns the A2L variables of a code view into the measurement and calibration support data of an
 * RTE implementation, so that the model matches the generated code. Extract drives the process. It
 * sorts each A2L variable into a parameter or a variable, reuses or creates the matching
 * McDataInstance, and builds a chain of sub-elements down the RTE element hierarchy. It then fills
 * each instance with category, display name, properties and an address formula, where the formula
 * comes from an XML type tree that is cached per symbol. Instances that this run did not mark as
 * required are deleted. Finally, grouped axes are linked to the parameter instances that their
 * local parameter refers to.
 */
namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Extension;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
    using VariableDescriptionServicesComponentAccess;
    using torneTec.SystemDesk.BSWPluginBase;
    using torneTec.SystemDesk.BSWPluginBase.DataTypeHelper;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

    using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;

    /// <summary>
    /// Holds per-run state that Extract resets on each call, so one object can be reused but must
    /// not run two extractions at once.
    /// </summary>
    internal class RteInfoExportMcSupportData
    {
        /// <summary>
        /// Categories that ConfigureMcDataInstance may copy onto an instance; any other model
        /// category is ignored.
        /// </summary>
        private static readonly string[] AllowedCategoryValues = { "VALUE", "ARRAY", "STRUCTURE", "STRING", "CURVE", "MAP", "CUBOID", "CUBE_4", "CUBE_5", "VAL_BLK", "COM_AXIS", "RES_AXIS" };
        /// <summary>
        /// Maps RTE base types to the type names written as the BaseType attribute of a Typedef
        /// element; GetSymbolTypeName throws for any base type not listed here.
        /// </summary>
        private readonly static Dictionary<RteBaseTypeEnum, string> TypeDict = new Dictionary<RteBaseTypeEnum, string>
        {
            { RteBaseTypeEnum.Boolean, "BOOL" },
            { RteBaseTypeEnum.Float, "FLOAT32" },
            { RteBaseTypeEnum.Double, "FLOAT64" },
            { RteBaseTypeEnum.Char, "SINT8" },
            { RteBaseTypeEnum.Short, "SINT16" },
            { RteBaseTypeEnum.Int, "SINT32" },
            { RteBaseTypeEnum.Long, "SINT64" },
            { RteBaseTypeEnum.Uchar, "UINT8" },
            { RteBaseTypeEnum.Ushort, "UINT16" },
            { RteBaseTypeEnum.Uint, "UINT32" },
            { RteBaseTypeEnum.Ulong, "UINT64" },
            { RteBaseTypeEnum.Structure, "STRUCT" },
            { RteBaseTypeEnum.Union, "UNION" },
        };
        /// <summary>
        /// Matches a name made only of bracketed indexes, such as "[3]" or "[1][2]"; a prefix such
        /// as "a[3]" does not match.
        /// </summary>
        private readonly static Regex ArrayIndexRegex = new Regex(@"^(?<indexes>\[[0-9]+\])+$");

        /// <summary>
        /// Set by Extract and read by the helper methods, which assume Extract has already filled
        /// these fields.
        /// </summary>
        private IBswImplementation rteImplementation;
        private IMcSupportData mcSupportData;
        /// <summary>
        /// Every top-level parameter or variable instance touched in this run; instances not in
        /// this set are deleted at the end of Extract.
        /// </summary>
        private HashSet<IMcDataInstance> requiredMcData;
        /// <summary>
        /// For each parent instance, the sub-elements created or reused under it; other
        /// sub-elements of that parent are deleted at the end of Extract.
        /// </summary>
        private Dictionary<IMcDataInstance, HashSet<IMcDataInstance>> requiredMcDataInstanceSubElements;
        /// <summary>
        /// Cache of XML type trees keyed by the symbol's DD variable, so repeated symbol-pattern
        /// requests for the same symbol build the tree once.
        /// </summary>
        private Dictionary<DDVariableID, XmlDocument> symbolTypeInfoDict;
        /// <summary>
        /// Grouped axes, keyed by an instance-ref string built from a context element and the
        /// axis's local parameter.
        /// </summary>
        private Dictionary<string, List<ISwAxisGrouped>> axisReferences;
        /// <summary>
        /// Parameter instances keyed in the same instance-ref string form, built from the upstream
        /// context and target; Extract joins the two dictionaries on equal keys.
        /// </summary>
        private Dictionary<string, List<RteInfoFlatInstanceToMcSupportDataMapping>> targetRefDict;

        /// <summary>
        /// One step of an element chain: the element to model, its bracketed index symbol (or
        /// empty), the array size its parent should get, and its position among its siblings (-1
        /// when none was parsed).
        /// </summary>
        private struct SubElementWrapper<T> where T : RteDataElementBase
        {
            public string Symbol { get; }
            public T SubElement { get; }
            public uint? ArraySize { get; }
            public int Index { get; }

            public SubElementWrapper(T subElement, string symbol, uint? arraySize = null, int index = -1)
            {
                this.SubElement = subElement;
                this.Symbol = symbol;
                this.ArraySize = arraySize;
                this.Index = index;
            }
        }

        /// <summary>
        /// Entry point. Later steps depend on earlier ones: creation fills requiredMcData and
        /// targetRefDict, axis collection reads instances created here, deletion needs the full
        /// required sets, and axis linking needs both dictionaries.
        /// </summary>
        public void Extract(CodeView codeView, IBswImplementation implementation)
        {
            rteImplementation = implementation;
            // Reuses the existing McSupport container or creates one, so an earlier run's
            // instances can be matched and updated instead of recreated.
            mcSupportData = implementation.McSupport.Value ?? implementation.McSupport.SetNew();

            requiredMcData = new HashSet<IMcDataInstance>();
            requiredMcDataInstanceSubElements = new Dictionary<IMcDataInstance, HashSet<IMcDataInstance>>();
            symbolTypeInfoDict = new Dictionary<DDVariableID, XmlDocument>();

            axisReferences = new();
            targetRefDict = new();

            // All instances are created inside the DelayTargetResolve scope; the scope ends before
            // axis references are collected, and that step forces resolution of the parameter refs
            // it reads.
            using (rteImplementation.GetProject().DelayTargetResolve())
            {
                foreach (var parameter in codeView.A2LVariables.Values)
                {
                    // An A2L variable with any of these keywords becomes a parameter instance;
                    // every other one becomes a variable instance.
                    if (parameter.Keywords.Contains(@"VALUE") ||
                        parameter.Keywords.Contains(@"VAL_BLK") ||
                        parameter.Keywords.Contains(@"STRUCTURE") ||
                        parameter.Keywords.Contains(@"COM_AXIS"))
                    {
                        this.CreateParameter(parameter);
                    }
                    else
                    {
                        this.CreateVariable(parameter);
                    }
                }
            }

            // Snapshot of the required set, taken before collecting axis references from each
            // instance.
            foreach (var mcDataInstance in requiredMcData.ToList())
            {
                this.GetAxisReferences(mcDataInstance);
            }

            // ToList copies the stale instances before deleting, so deletion does not change the
            // sequence being enumerated.
            foreach (var mcDataInstance in mcSupportData.McParameterInstances.Except(requiredMcData).ToList())
            {
                mcDataInstance.Delete();
            }

            foreach (var mcDataInstance in mcSupportData.McVariableInstances.Except(requiredMcData).ToList())
            {
                mcDataInstance.Delete();
            }

            // Prunes only parents that received sub-elements in this run; a parent with no entry
            // here keeps all of its sub-elements.
            foreach (var subElement in requiredMcDataInstanceSubElements)
            {
                foreach (var mcDataInstance in subElement.Key.SubElements.Except(subElement.Value).ToList())
                {
                    mcDataInstance.Delete();
                }
            }

            // Links each grouped axis whose local parameter ref is resolved to the parameter
            // instances registered under the same key; axes without a matching key stay unchanged.
            foreach (var refName in axisReferences.Keys)
            {
                foreach (var ag in axisReferences[refName])
                {
                    List<RteInfoFlatInstanceToMcSupportDataMapping> mappings;
                    if (ag.ArParameter.Value.LocalParameterRef.Value != null
                        && targetRefDict.TryGetValue(refName, out mappings))
                    {
                        foreach (var mapping in mappings)
                        {
                            ag.McDataInstanceRef.Set(mapping.mcSupportData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the axis set from the instance's conditional resulting properties and files every
        /// grouped axis that has an ArParameter under a key. The key is built from the instance's
        /// upstream context element and the resolved local parameter.
        /// </summary>
        private void GetAxisReferences(IMcDataInstance mcDataInstance)
        {
            var fid = mcDataInstance.FlatMapEntryRef.Value;
            if (mcDataInstance.ResultingProperties.TryGet(out var resultingProp))
            {
                var data = resultingProp.GetConditional();
                if (data != null && data.SwCalprmAxisSet.Value != null)
                {
                    foreach (var axis in data.SwCalprmAxisSet.Value.SwCalprmAxis)
                    {
                        if (axis.SwAxisGrouped.Value != null)
                        {
                            var gr = axis.SwAxisGrouped.Value;
                            var para = gr?.ArParameter.Value;
                            if (para != null)
                            {
                                var key = string.Empty;
                                // The ref is force-resolved because resolution was delayed while
                                // instances were being created.
                                para.LocalParameterRef.ForceResolve();
                                if (para.LocalParameterRef.Value != null && fid.UpstreamReferenceIref.Value != null)
                                {
                                    key = InstanceRefHelper.Create(fid.UpstreamReferenceIref.Value.ContextElementRef, para.LocalParameterRef.Value);
                                }

                                // An empty key means the local parameter or the upstream reference
                                // was missing; such axes are never filed, so they are never
                                // linked.
                                if (!string.IsNullOrEmpty(key))
                                {
                                    if (!this.axisReferences.ContainsKey(key))
                                    {
                                        this.axisReferences.Add(key, new List<ISwAxisGrouped>() { axis.SwAxisGrouped.Value });
                                    }
                                    else
                                    {
                                        this.axisReferences[key].Add(axis.SwAxisGrouped.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one parameter: the first chain entry becomes the top-level instance, and each
        /// later entry becomes a sub-element of the previous one. An array at the end of the chain
        /// gets index sub-elements, and only the deepest instance receives the symbol name pattern.
        /// </summary>
        private void CreateParameter(DDA2LVariableID parameter)
        {
            var subElements = this.EnumerateSubElements<RteCalParameter>(parameter).ToList();
            // With an empty chain FirstOrDefault returns a default wrapper whose SubElement is
            // null, so the method returns below without creating anything.
            var firstSubElement = subElements.FirstOrDefault();
            var codeFlatInstance = (IFlatInstanceDescriptor?)firstSubElement.SubElement?.FlatInstanceDescriptor;
            if (codeFlatInstance == null)
            {
                return;
            }

            var mcDataInstance = this.CreateMcDataInstance(
                mcSupportData.McParameterInstances,
                firstSubElement.SubElement,
                firstSubElement.Symbol,
                codeFlatInstance);
            this.requiredMcData.Add(mcDataInstance);

            // Registers the instance under the same key form that GetAxisReferences uses, so that
            // axes pointing at this parameter can find it later.
            var reftarget = codeFlatInstance.UpstreamReferenceIref.Value?.TargetRef.Value;
            if (reftarget != null)
            {
                var refname = InstanceRefHelper.Create(codeFlatInstance.UpstreamReferenceIref.Value!.ContextElementRef, reftarget);

                if (!targetRefDict.ContainsKey(refname))
                {
                    targetRefDict.Add(refname, new List<RteInfoFlatInstanceToMcSupportDataMapping>());
                }

                targetRefDict[refname].Add(new RteInfoFlatInstanceToMcSupportDataMapping(codeFlatInstance, mcDataInstance));
            }


            var parentMcDataInstance = mcDataInstance;

            // Each step descends one level, and each new sub-element is recorded as required under
            // its parent so the final pruning keeps it.
            foreach (var subElement in subElements.Skip(1))
            {
                var mcSubDataInstance = this.CreateSubElement(parentMcDataInstance, subElement.SubElement, subElement.Symbol, subElement.Index);

                if (subElement.ArraySize.HasValue)
                {
                    // Symbol[1..^1] strips the brackets, so the symbol "[2]" on a sub-element
                    // named "Elem" gives the short name "Elem2".
                    mcSubDataInstance.ShortName.Set(mcSubDataInstance.ShortName.Value + subElement.Symbol[1..^1]);

                    parentMcDataInstance.ArraySize.Set(subElement.ArraySize.Value);
                }

                if (!this.requiredMcDataInstanceSubElements.TryGetValue(parentMcDataInstance, out var requiredMcDataInstanceSubElementEntry))
                {
                    requiredMcDataInstanceSubElementEntry = new HashSet<IMcDataInstance>();
                    this.requiredMcDataInstanceSubElements.Add(parentMcDataInstance, requiredMcDataInstanceSubElementEntry);
                }

                requiredMcDataInstanceSubElementEntry.Add(mcSubDataInstance);

                parentMcDataInstance = mcSubDataInstance;
            }

            var lastSubElement = subElements.Last();

            // A null Width makes the comparison false, so only types with at least one array
            // dimension get index sub-elements.
            if (lastSubElement.SubElement.DataType.Width?.Length > 0)
            {
                this.CreateArraySubElements(parameter, parentMcDataInstance, lastSubElement.SubElement, 0);
            }

            var symbolNamePattern = this.CreateSymbolNamePattern(parameter);
            parentMcDataInstance.SymbolNamePattern.Set(symbolNamePattern);
        }

        /// <summary>
        /// Same chain building as CreateParameter, but it writes to McVariableInstances and
        /// registers no key for axis linking.
        /// </summary>
        private void CreateVariable(DDA2LVariableID variable)
        {
            var subElements = this.EnumerateSubElements<RteDataElementBase>(variable).ToList();
            var firstSubElement = subElements.FirstOrDefault();
            var codeFlatInstance = (IFlatInstanceDescriptor?)firstSubElement.SubElement?.FlatInstanceDescriptor;
            if (codeFlatInstance == null)
            {
                return;
            }

            var mcDataInstance = this.CreateMcDataInstance(
                this.mcSupportData.McVariableInstances,
                firstSubElement.SubElement!,
                firstSubElement.Symbol,
                codeFlatInstance);
            this.requiredMcData.Add(mcDataInstance);

            var parentMcDataInstance = mcDataInstance;

            for (var i = 1; i < subElements.Count; i++)
            {
                var subElement = subElements[i];
                var mcDataInstanceSubElement = this.CreateSubElement(parentMcDataInstance, subElement.SubElement, subElement.Symbol, subElement.Index);

                if (subElement.ArraySize.HasValue)
                {
                    mcDataInstanceSubElement.ShortName.Set(mcDataInstanceSubElement.ShortName.Value + subElement.Symbol[1..^1]);

                    parentMcDataInstance.ArraySize.Set(subElement.ArraySize.Value);
                }

                if (!this.requiredMcDataInstanceSubElements.TryGetValue(parentMcDataInstance, out var requiredMcDataInstanceSubElementEntry))
                {
                    requiredMcDataInstanceSubElementEntry = new HashSet<IMcDataInstance>();
                    this.requiredMcDataInstanceSubElements.Add(parentMcDataInstance, requiredMcDataInstanceSubElementEntry);
                }

                requiredMcDataInstanceSubElementEntry.Add(mcDataInstanceSubElement);

                parentMcDataInstance = mcDataInstanceSubElement;
            }

            var lastSubElement = subElements.Last();

            if (lastSubElement.SubElement.DataType.Width?.Length > 0)
            {
                this.CreateArraySubElements(variable, parentMcDataInstance, lastSubElement.SubElement, 0);
            }

            var symbolNamePattern = this.CreateSymbolNamePattern(variable);
            parentMcDataInstance.SymbolNamePattern.Set(symbolNamePattern);
        }

        /// <summary>
        /// Reuses an instance from the list, matched by its flat map entry when one is given and by
        /// its symbol otherwise, or adds a new one; then it resets symbol, pattern and flat map
        /// reference and configures the instance.
        /// </summary>
        private IMcDataInstance CreateMcDataInstance<T>(
            ICreateableListDescriptor<IMcDataInstance> entityList,
            T rteDataElement,
            string symbol,
            IFlatInstanceDescriptor? flatInstanceDescriptor = null) where T : RteDataElementBase
        {
            var mcDataInstance =
                flatInstanceDescriptor != null ?
                entityList.FirstOrDefault(i => i.FlatMapEntryRef.Value == flatInstanceDescriptor) :
                entityList.FirstOrDefault(i => i.Symbol.Value.Equals(symbol, StringComparison.InvariantCulture));

            if (mcDataInstance == null)
            {
                mcDataInstance = entityList.AddNew();
            }

            mcDataInstance.Symbol.Set(symbol);
            // The pattern is cleared here; callers set it again only on the deepest instance of a
            // chain.
            mcDataInstance.SymbolNamePattern.Set(null);
            mcDataInstance.FlatMapEntryRef.Set(flatInstanceDescriptor);

            this.ConfigureMcDataInstance(mcDataInstance, rteDataElement);

            return mcDataInstance;
        }

        /// <summary>
        /// Returns names from the root down: a variable "b" whose parent is "a" gives ["a", "b"];
        /// null gives an empty list.
        /// </summary>
        private static IEnumerable<string> GetDDVariableHierarchy(DDVariableID? variable)
        {
            var hierarchy = new List<string>();

            while (variable != null)
            {
                hierarchy.Insert(0, variable.Name);
                variable = variable.Parent;
            }

            return hierarchy;
        }

        /// <summary>
        /// Marks the symbol's path in the cached type tree of its root variable, using the
        /// root-first name list, and returns the address formula that the services generate from
        /// the marked tree.
        /// </summary>
        private string CreateSymbolNamePattern(DDA2LVariableID ddA2LVar)
        {
            XmlDocument typeInfo;

            if (symbolTypeInfoDict.TryGetValue(ddA2LVar.SymbolRef, out var val))
            {
                typeInfo = val;
            }
            else
            {
                typeInfo = GetTypeInfo(ddA2LVar.SymbolRef);
                symbolTypeInfoDict.Add(ddA2LVar.SymbolRef, typeInfo);
            }

            var hierarchy = GetDDVariableHierarchy(ddA2LVar.SymbolRef).ToArray();
            var markedXml = VariableDescriptionServices.MarkComponent(typeInfo, hierarchy, 0);
            return VariableDescriptionServices.GenerateAdressFormula(markedXml);
        }

        /// <summary>
        /// The tree is always built from the root variable, so a component symbol gets the type
        /// tree of its whole enclosing variable.
        /// </summary>
        private static XmlDocument GetTypeInfo(DDVariableID rteVariable)
        {
            while (rteVariable.Parent != null)
            {
                rteVariable = rteVariable.Parent;
            }

            var doc = new XmlDocument();
            GetTypedefWithComponents(doc, rteVariable, null);
            return doc;
        }

        /// <summary>
        /// Builds the Typedef element for a variable recursively. An array descends only into its
        /// first component as the element type, and a structure gets a "Components" child with one
        /// entry per component. Each new element is attached under its parent, or as the document
        /// root when there is no parent.
        /// </summary>
        private static void GetTypedefWithComponents(XmlDocument doc, DDVariableID rteVariable, XmlElement? parent)
        {
            XmlElement curTypedef;

            if (rteVariable.GetInstanceArraySize().GetNumberOfArrayElements() > 0)
            {
                if (rteVariable.Components != null && rteVariable.Components.Count > 0)
                {
                    curTypedef = GetTypedef(doc, rteVariable);
                    // Only Components[0] is visited, and its element type is nested under the
                    // array's Typedef.
                    GetTypedefWithComponents(doc, rteVariable.Components[0], curTypedef);
                }
                else
                {
                    curTypedef = GetTypedef(doc, rteVariable);
                }
            }
            else if (rteVariable.Components.Count > 0)
            {
                // A structure that is the element of an array reuses the array's Typedef instead
                // of creating its own, so its Components sit directly under the array.
                if (parent != null && parent.Name == "Typedef")
                {
                    curTypedef = parent;
                }
                else
                {
                    curTypedef = GetTypedef(doc, rteVariable);
                }

                var subMemberList = doc.CreateElement("Components");
                curTypedef.AppendChild(subMemberList);

                foreach (var v in rteVariable.Components.Values)
                {
                    GetTypedefWithComponents(doc, v, subMemberList);
                }
            }
            else
            {
                curTypedef = GetTypedef(doc, rteVariable);
            }

            if (curTypedef != null)
            {
                if (parent == null)
                {
                    doc.AppendChild(curTypedef);
                }
                else if (parent != curTypedef)
                {
                    parent.AppendChild(curTypedef);
                }
            }
        }

        /// <summary>
        /// Writes the base type name and the symbol name; for arrays it also writes the element
        /// count as Width and one bracket per dimension as Dims, so dimensions 2 and 3 give
        /// "[2][3]".
        /// </summary>
        private static XmlElement GetTypedef(XmlDocument doc, DDVariableID ddVariable)
        {
            var baseType = ddVariable.Type.TargetType;
            var typedef = doc.CreateElement("Typedef");

            typedef.SetAttribute("BaseType", GetSymbolTypeName(baseType));
            typedef.SetAttribute("SymbolName", ddVariable.Name);

            var arrayElements = ddVariable.GetInstanceArraySize().GetNumberOfArrayElements();
            if (arrayElements > 0)
            {
                typedef.SetAttribute("Width", arrayElements.ToString(CultureInfo.InvariantCulture));

                var dimensionInfo = "";

                foreach (var w in ddVariable.GetInstanceArraySize())
                {
                    dimensionInfo += "[" + w.ToString(CultureInfo.InvariantCulture) + "]";
                }

                typedef.SetAttribute("Dims", dimensionInfo.ToString(CultureInfo.InvariantCulture));
            }

            return typedef;
        }

        private static string GetSymbolTypeName(RteBaseTypeEnum type)
        {
            if (TypeDict.TryGetValue(type, out var typeName))
            {
                return typeName;
            }

            // Any base type missing from TypeDict stops the whole extraction with this exception.
            throw new Exception($"Unsupported data type: {type}");
        }

        /// <summary>
        /// Sets short name, category, display identifier and resulting properties. With a flat map
        /// entry these come from the flat instance and its ECU extract target; without one the
        /// category comes from the element's own data type.
        /// </summary>
        private void ConfigureMcDataInstance(IMcDataInstance mcDataInstance, RteDataElementBase rteDataElementBase)
        {
            var category = string.Empty;
            var flatInstance = mcDataInstance.FlatMapEntryRef.Value;
            if (flatInstance != null)
            {
                mcDataInstance.ShortName.Set(flatInstance.ShortName.Value);
                var irefTarget = flatInstance.EcuExtractReferenceIref.Value;
                // For a data prototype the category is taken from its type; any other target
                // supplies its own category.
                if (irefTarget?.TargetRef.Value is IAutosarDataPrototype apDataProto)
                {
                    category = apDataProto.TypeTref.Value?.Category.Value;
                }
                else
                {
                    category = flatInstance.EcuExtractReferenceIref.Value?.TargetRef.Value?.Category.Value;
                }

                // Only the first alias name assignment referring to the flat instance supplies the
                // display identifier.
                var aliasNameAssignment = flatInstance.ReferringEntities!.OfType<IAliasNameAssignment>().FirstOrDefault();
                if (aliasNameAssignment != null)
                {
                    mcDataInstance.DisplayIdentifier.Set(aliasNameAssignment.ShortLabel.Value);
                }
            }
            else
            {
                if (rteDataElementBase.DataType?.SystemDeskEntity != null)
                {
                    if (rteDataElementBase.DataType.SystemDeskEntity is IAutosarDataType autosarDataType)
                    {
                        category = autosarDataType.Category.Value;
                    }
                    else if (rteDataElementBase.DataType.SystemDeskEntity is IImplementationDataTypeElement implDataTypeElement)
                    {
                        category = implDataTypeElement.Category.Value;
                    }
                }
            }

            // A category that is empty or not in AllowedCategoryValues is not written, so the
            // instance keeps whatever category it already had.
            if (!string.IsNullOrEmpty(category) && AllowedCategoryValues.Contains(category))
            {
                mcDataInstance.Category.Set(category);
            }

            // The explicit cast throws if the properties are of another type; a null value passes
            // and leaves the resulting properties unchanged.
            var helper = (DataTypeHelper.DefPropsHelper)rteDataElementBase.ResultingSwDataDefProps;
            if (helper != null)
            {
                mcDataInstance.SetResultingPropertiesCopy(helper);
            }
        }

        /// <summary>
        /// Models one array dimension: it sets ArraySize to that dimension's width and keeps
        /// exactly one sub-element, "[0]". The method recurses for each further dimension, and at
        /// the last one it sets the symbol pattern and marks the element as VALUE.
        /// </summary>
        private void CreateArraySubElements(DDA2LVariableID ddA2LVar, IMcDataInstance mcDataInstance, RteDataElementBase rteDataElementBase, int dimensionIndex)
        {
            var arraySize = rteDataElementBase.DataType!.Width![dimensionIndex];
            mcDataInstance.ArraySize.Set(arraySize);

            var baseSubElementName = rteDataElementBase.DataType.RefinedDataType!.ApplicationCompositeElementName;
            if (string.IsNullOrWhiteSpace(baseSubElementName))
            {
                baseSubElementName = rteDataElementBase.DataType.RefinedDataType.Name;
            }

            this.ConfigureMcDataInstance(mcDataInstance, rteDataElementBase);

            var subElementCount = mcDataInstance.SubElements.Count;
            var index = 0;
            // The loop runs once, so only index 0 is created or reused; for width 5, ArraySize is
            // 5 while a single sub-element named base name + "0" with symbol "[0]" exists.
            for (; index < 1; index++)
            {
                var mcSubDataInstance = index < subElementCount ? mcDataInstance.SubElements.ElementAt(index) : mcDataInstance.SubElements.AddNew();
                mcSubDataInstance.ShortName.Set(baseSubElementName + index);
                mcSubDataInstance.Symbol.Set($"[{index}]");
                mcSubDataInstance.SymbolNamePattern.Set(null);

                var helper = (DataTypeHelper.DefPropsHelper)rteDataElementBase.ResultingSwDataDefProps;
                mcSubDataInstance.SetResultingPropertiesCopy(helper);

                if (dimensionIndex + 1 < rteDataElementBase.DataType.Width!.Length)
                {
                    this.CreateArraySubElements(ddA2LVar, mcSubDataInstance, rteDataElementBase, dimensionIndex + 1);
                }
                else
                {
                    // The pattern goes on the instance that owns the innermost "[0]" element.
                    var symbolPattern = this.CreateSymbolNamePattern(ddA2LVar);
                    mcDataInstance.SymbolNamePattern.Set(symbolPattern);

                    mcSubDataInstance.Category.Set("VALUE");
                }
            }

            // Surplus sub-elements are collected first and removed afterwards, so removal does not
            // shift the positions that ElementAt reads.
            var toBeRemovedMcDataObjects = new List<IMcDataInstance>();
            for (; index < subElementCount; index++)
            {
                toBeRemovedMcDataObjects.Add(mcDataInstance.SubElements.ElementAt(index));
            }

            foreach (var tobeRemovedMcDataObject in toBeRemovedMcDataObjects)
            {
                mcDataInstance.SubElements.Remove(tobeRemovedMcDataObject);
            }
        }

        /// <summary>
        /// Reuses the parent's sub-element with the same symbol or adds one, moves it to the
        /// requested position, and names it after the composite element name or, if that is blank,
        /// the data type name.
        /// </summary>
        private IMcDataInstance CreateSubElement(IMcDataInstance parentDataInstance, RteDataElementBase rteDataElementBase, string symbol, int index)
        {
            var mcDataInstance = parentDataInstance.SubElements.FirstOrDefault(instance => symbol.Equals(instance.Symbol.Value, StringComparison.InvariantCulture)) ??
                parentDataInstance.SubElements.AddNew();

            // The result of TryMove is discarded, so a failed move leaves the sub-element where it
            // is.
            if (parentDataInstance.SubElements.IndexOf(mcDataInstance) != index)
            {
                _ = parentDataInstance.SubElements.TryMove(mcDataInstance, index);
            }

            var shortName = rteDataElementBase.DataType.ApplicationCompositeElementName;
            if (string.IsNullOrWhiteSpace(shortName))
            {
                shortName = rteDataElementBase.DataType.Name;
            }

            mcDataInstance.ShortName.Set(shortName);
            mcDataInstance.Symbol.Set(symbol);
            mcDataInstance.SymbolNamePattern.Set(null);

            this.ConfigureMcDataInstance(mcDataInstance, rteDataElementBase);

            return mcDataInstance;
        }

        /// <summary>
        /// Walks the element hierarchy from the root and derives a bracketed index symbol for each
        /// element. For an element whose parent is a T it yields that parent, paired with the
        /// symbol. An element without such a parent is yielded itself, but only when a symbol was
        /// found.
        /// </summary>
        private IEnumerable<SubElementWrapper<T>> EnumerateSubElements<T>(DDA2LVariableID ddVar) where T : RteDataElementBase
        {
            foreach (var subElement in GetElementHierarchy(ddVar.RteVariable))
            {
                var subElementSymbol = string.Empty;

                // For an array-typed variable the index comes from the parent's name; otherwise it
                // comes from the element's own name.
                if (ddVar.Type.RefinedType is IDDArray)
                {
                    if (subElement.DataElementParent != null && subElement.DataType.SystemDeskEntity is IApplicationArrayElement)
                    {
                        var subElementSymbolMatch = ArrayIndexRegex.Match(subElement.DataElementParent.Name);
                        // The symbol is the name from the match position onward; for the name
                        // "[2]" the match starts at 0, giving "[2]".
                        subElementSymbol = subElement.DataElementParent.Name[subElementSymbolMatch.Index..];
                    }
                }
                else
                {
                    if (subElement.DataType.SystemDeskEntity is IApplicationArrayElement)
                    {
                        var subElementSymbolMatch = ArrayIndexRegex.Match(subElement.Name);
                        subElementSymbol = subElement.Name[subElementSymbolMatch.Index..];
                    }
                }

                if (subElement.DataElementParent is T dataElementParent)
                {
                    yield return new SubElementWrapper<T>(dataElementParent, subElementSymbol);
                }
                else if (subElement is T dataElement)
                {
                    uint? arraySize = null;

                    // An element whose name differs from the variable's type name passes the first
                    // width of its data type as the array size for its parent.
                    if (dataElement.Name != ddVar.Type.Name)
                    {
                        arraySize = subElement.DataType.Width![0];
                    }

                    // An element with no index symbol yields nothing, so a root-only hierarchy
                    // without an array element type gives an empty chain.
                    if (!string.IsNullOrEmpty(subElementSymbol))
                    {
                        // The index is the number between the brackets: the symbol "[4]" gives 4.
                        yield return new SubElementWrapper<T>(dataElement, subElementSymbol, arraySize, int.Parse(subElementSymbol[1..^1]));
                    }
                }
            }
        }

        /// <summary>
        /// Pushes elements from the given one up to the root; since a stack enumerates last-pushed
        /// first, leaf c under b under a yields a, b, c.
        /// </summary>
        private static IEnumerable<T> GetElementHierarchy<T>(T? subElement) where T : RteDataElementBase
        {
            var levels = new Stack<T>();

            while(subElement!.DataElementParent != null)
            {
                levels.Push(subElement);
                subElement = (T?)subElement.DataElementParent;
            }

            levels.Push(subElement);

            return levels;
        }
    }
}
