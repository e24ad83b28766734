// Stand-in for the host tool's ECU configuration services (not part of the plug-in): reading and writing module wrappers from/to ECUC values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices.Messages;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.SpecialData;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BswModuleTemplate.BswImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.CmnEcuConfigBaseServices
{
    // Containers map to ECUC containers by short definition name = property name. Properties named "...Ref" are
    // references (the wrapper holds the target's AUTOSAR path; an instance reference is "context;...;target"), other values are parameters. Custom string attributes
    // are kept as the special data group "CustomStringAttributes" of the container's admin data.
    internal static class EcucValueSync
    {
        const string AttributeGroup = "CustomStringAttributes";

        internal static Type ItemType(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IContainers<>) ? type.GetGenericArguments()[0]
            : typeof(IModuleContainer).IsAssignableFrom(type) ? type : null;

        static Type ElementType(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IParameters<>) ? type.GetGenericArguments()[0] : null;

        internal static void Import(Module module)
        {
            var source = module.Source;
            module.SetName(source.ShortName.Value);
            module.Path = source.AUTOSARPathName;
            module.Description = source.SdDescription.Value;
            module.ImplementationRef = source.ModuleDescriptionRef.Value?.AUTOSARPathName;
            Import(module.Values, module.Interface, typeof(Module), source.Containers, null);
        }

        static void Import(ValueBag bag, Type itf, Type baseType, IEnumerable<IEcucContainerValue> children, IEcucContainerValue self)
        {
            foreach (var p in Wrappers.Properties(itf, baseType))
            {
                var itemType = ItemType(p.PropertyType);
                if (itemType != null)
                {
                    foreach (var child in children.Where(c => EcucDefinitions.Matches(c.DefinitionRef.Value, p.Name)))
                    {
                        var item = bag.List(p.Name, itemType).AddNewItem(child.ShortName.Value);
                        item.SourceGuid = child.SdId;
                        item.Description = child.SdDescription.Value;
                        var sds = child.AdminData.Value?.Sdgs.Where(g => g.Gid.Value == AttributeGroup).SelectMany(g => g.SdgContents.Value?.Sd.ToList() ?? new List<ISd>());
                        item.CustomStringAttributes.AddRange(sds?.Select(sd => new CustomStringAttribute { Name = sd.Gid.Value, Value = sd.Value.Value }) ?? Enumerable.Empty<CustomStringAttribute>());
                        Import(item.Values, itemType, typeof(ContainerBase), child.SubContainers, child);
                    }
                    continue;
                }
                if (self == null) continue;
                var texts = self.GetReferencesByDefinitionRef(p.Name).Select(r => r is IEcucInstanceReferenceValue i
                        ? i.TargetRef.Value == null ? null : string.Join(";", i.ContextElementRefs.Append(i.TargetRef.Value).Select(e => e?.AUTOSARPathName))
                        : (r as IEcucReferenceValue)?.ValueRef.Value?.AUTOSARPathName)
                    .Concat(self.GetParametersByDefinitionRef(p.Name).Select(v => (v as IEcucTextualParamValue)?.Value.Value ?? (v as IEcucNumericalParamValue)?.Value.Value?.Content))
                    .Where(t => t != null).ToList();
                var elementType = ElementType(p.PropertyType);
                var values = texts.Select(t => FromText(t, elementType ?? p.PropertyType)).Where(v => v != null).ToList();
                if (elementType != null) foreach (var v in values) ((IList)bag.Get(p.Name, p.PropertyType)).Add(v);
                else if (values.Count > 0) bag.Map[p.Name] = values[0];
            }
        }

        // Values that do not fit the property type (unknown enum literal, non-numeric text) are not imported.
        static object FromText(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (type.IsEnum) return Enum.GetNames(type).FirstOrDefault(n => n.Equals(text, StringComparison.OrdinalIgnoreCase)) is string name ? Enum.Parse(type, name) : null;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? Convert.ChangeType(number, type, CultureInfo.InvariantCulture) : null;
        }

        // Writes the wrapper's containers, parameters and references into the ECUC values. Returns false when messages were reported.
        internal static bool Export(IEcucModuleConfigurationValues target, Module module, bool removeUnresolvedInternal)
        {
            var result = module.ImportExportResult = new ImportExportResult();
            var written = new Dictionary<ContainerBase, IEcucContainerValue>();
            ExportContainers(module.Values, module.Interface, typeof(Module), target.Containers, target.DefinitionRef.Value, written);
            foreach (var entry in written)
                ExportValues(entry.Key, entry.Value, path => Resolve(module, path, written), path => removeUnresolvedInternal && path.StartsWith(module.Path + "/", StringComparison.Ordinal), result);
            target.ShortName.Value = module.GetName();
            target.SdDescription.Value = module.Description;
            if (module.GetModuleManager().GetRefTargetObject(module.ImplementationRef) is IBswImplementation implementation)
                target.ModuleDescriptionRef.Value = implementation;
            module.Path = target.AUTOSARPathName;
            return result.Messages.Count == 0;
        }

        static void ExportContainers(ValueBag bag, Type itf, Type baseType, ListDescriptor<IEcucContainerValue> list, string definition, Dictionary<ContainerBase, IEcucContainerValue> written)
        {
            foreach (var p in Wrappers.Properties(itf, baseType))
            {
                var itemType = ItemType(p.PropertyType);
                if (itemType == null) continue;
                var existing = list.Where(c => EcucDefinitions.Matches(c.DefinitionRef.Value, p.Name)).ToList();
                foreach (var old in existing) list.Remove(old);
                var items = bag.Map.TryGetValue(p.Name, out var value) ? ((IContainerList)value).Items : Enumerable.Empty<ContainerBase>();
                foreach (var item in items)
                {
                    var dm = existing.FirstOrDefault(c => c.SdId == item.SourceGuid) ?? new EcucContainerValue(null, definition + "/" + p.Name);
                    list.Add(dm);
                    item.SourceGuid = dm.SdId;
                    dm.ShortName.Value = item.GetName();
                    dm.SdDescription.Value = item.Description;
                    var group = dm.AdminData.Value?.Sdgs.FirstOrDefault(g => g.Gid.Value == AttributeGroup);
                    if (group != null) dm.AdminData.Value.Sdgs.Remove(group);
                    if (item.CustomStringAttributes.Count > 0)
                    {
                        group = (dm.AdminData.Value ?? dm.AdminData.SetNew()).Sdgs.AddNew();
                        group.Gid.Value = AttributeGroup;
                        var sd = group.SdgContents.SetNew().Sd;
                        foreach (var a in item.CustomStringAttributes) { var entry = sd.AddNew(); entry.Gid.Value = a.Name; entry.Value.Value = a.Value; }
                    }
                    written[item] = dm;
                    ExportContainers(item.Values, ItemTypeOf(item), typeof(ContainerBase), dm.SubContainers, dm.DefinitionRef.Value, written);
                }
            }
        }

        static Type ItemTypeOf(ContainerBase item) => ((IContainerList)item.Parent).ItemType;

        static void ExportValues(ContainerBase item, IEcucContainerValue dm, Func<string, IReferrable> resolve, Func<string, bool> dropSilently, ImportExportResult result)
        {
            foreach (var p in Wrappers.Properties(ItemTypeOf(item), typeof(ContainerBase)).Where(p => ItemType(p.PropertyType) == null))
            {
                if (!item.Values.Map.TryGetValue(p.Name, out var value)) continue;
                var values = (ElementType(p.PropertyType) != null ? ((IEnumerable)value).Cast<object>() : new[] { value }).Where(v => v != null).ToList();
                if (p.Name.EndsWith("Ref", StringComparison.Ordinal))
                {
                    var old = dm.GetReferencesByDefinitionRef(p.Name).ToList();
                    var definition = old.FirstOrDefault()?.DefinitionRef.Value ?? dm.DefinitionRef.Value + "/" + p.Name;
                    foreach (var r in old) dm.ReferenceValues.Remove(r);
                    foreach (var path in values.Select(v => v.ToString()).Where(v => v.Length > 0))
                    {
                        var elements = path.Split(';').Select(resolve).ToList();
                        if (elements.Contains(null))
                        {
                            if (!dropSilently(path)) result.Messages.Add(new Message(SystemDesk.Core.Severity.Error, $"Reference '{path}' of '{item}' ({p.Name}) cannot be resolved and is not exported."));
                        }
                        else if (elements.Count > 1 || old.FirstOrDefault() is IEcucInstanceReferenceValue)
                        {
                            var reference = new EcucInstanceReferenceValue(definition);
                            reference.ContextElementRefs.AddRange(elements.Take(elements.Count - 1));
                            reference.TargetRef.Value = elements.Last();
                            dm.ReferenceValues.Add(reference);
                        }
                        else dm.ReferenceValues.Add(new EcucReferenceValue(definition, elements[0]));
                    }
                }
                else
                {
                    var old = dm.GetParametersByDefinitionRef(p.Name).ToList();
                    var definition = old.FirstOrDefault()?.DefinitionRef.Value ?? dm.DefinitionRef.Value + "/" + p.Name;
                    foreach (var v in old) dm.ParameterValues.Remove(v);
                    foreach (var v in values)
                        dm.ParameterValues.Add(v is string || v is Enum ? new EcucTextualParamValue(definition, v.ToString())
                            : (IEcucParameterValue)new EcucNumericalParamValue(definition, v is bool b ? (b ? "1" : "0") : v is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture)));
                }
            }
        }

        static IReferrable Resolve(Module module, string path, Dictionary<ContainerBase, IEcucContainerValue> written)
        {
            var manager = module.GetModuleManager();
            if (manager.Registered(path) is IReferrable registered) return registered;
            var container = manager.FindContainer(path);
            if (container != null && written.TryGetValue(container, out var dm)) return dm;
            return manager.FindElement(path, true);
        }
    }
}
