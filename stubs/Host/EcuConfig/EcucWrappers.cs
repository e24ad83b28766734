// Stand-in for the host tool's ECU configuration services (not part of the plug-in): module/container wrapper base, collections, module manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.CmnEcuConfigBaseServices.Messages
{
    public interface IMessage { SystemDesk.Core.Severity Severity { get; } string Text { get; } }
    public class Message : IMessage
    {
        public Message(SystemDesk.Core.Severity severity, string text) { Severity = severity; Text = text; }
        public SystemDesk.Core.Severity Severity { get; }
        public string Text { get; }
        public override string ToString() => Text;
    }
}

namespace torneTec.CmnEcuConfigBaseServices
{
    public interface IModule { string GetName(); void SetName(string name); string Description { get; set; } object GetReferenceTarget(string path); }
    public interface IModuleContainer { string GetName(); void SetName(string name); string Description { get; set; } }
    public interface IContainerHome { IModuleContainer[] Containers { get; } }
    public interface IContainerSource { object Parent { get; } }
    public interface IApplyCancel { }
    public interface IContainers<T> : IList<T> { T AddNew(string name); T GetContainerByName(string name); }
    public interface IParameters<T> : IList<T> { }

    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class DefinitionRefAttribute : Attribute { public DefinitionRefAttribute(string path) => Path = path; public string Path { get; } }
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class RefinedDefinitionRefAttribute : Attribute { public RefinedDefinitionRefAttribute(string path) => Path = path; public string Path { get; } }

    public class CustomStringAttribute { public string Name { get; set; } public string Value { get; set; } }
    public class ImportExportResult { public List<Messages.IMessage> Messages { get; } = new List<Messages.IMessage>(); }

    // Property values of one module or container, keyed by the property (= short definition) name.
    internal sealed class ValueBag
    {
        internal readonly object Owner;
        internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();
        internal ValueBag(object owner) => Owner = owner;
        internal IEnumerable<IContainerList> Lists => Map.Values.OfType<IContainerList>();
        internal static ValueBag Of(object node) => node is Module m ? m.Values : ((ContainerBase)node).Values;

        // A property of a container interface type is a single container, kept as a one-item list.
        internal object Get(string name, Type type)
        {
            var generic = type.IsGenericType ? type.GetGenericTypeDefinition() : null;
            if (generic == typeof(IContainers<>)) return List(name, type.GetGenericArguments()[0]);
            if (typeof(IModuleContainer).IsAssignableFrom(type)) { var list = List(name, type); return list.Items.FirstOrDefault() ?? list.AddNewItem(name); }
            if (Map.TryGetValue(name, out var value)) return value;
            if (generic == typeof(IParameters<>)) return Map[name] = Activator.CreateInstance(typeof(Parameters<>).MakeGenericType(type.GetGenericArguments()));
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        internal IContainerList List(string name, Type itemType) => (IContainerList)(Map.TryGetValue(name, out var value) ? value
            : Map[name] = Activator.CreateInstance(typeof(ContainerList<>).MakeGenericType(itemType), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this, name }, null));

        internal Dictionary<string, object> Save() => Map.ToDictionary(e => e.Key, e => e.Value is IContainerList c ? c.Save() : e.Value is IList l ? new ArrayList(l) : e.Value);

        internal void Load(Dictionary<string, object> saved)
        {
            foreach (var key in Map.Keys.Where(k => !saved.ContainsKey(k)).ToList()) Map.Remove(key);
            foreach (var e in saved)
            {
                Map.TryGetValue(e.Key, out var current);
                if (current is IContainerList c) c.Load(e.Value);
                else if (current is IList l && e.Value is ArrayList a) { l.Clear(); foreach (var x in a) l.Add(x); }
                else Map[e.Key] = e.Value;
            }
        }
    }

    internal interface IContainerList
    {
        ValueBag Owner { get; }
        Type ItemType { get; }
        IEnumerable<ContainerBase> Items { get; }
        ContainerBase AddNewItem(string name);
        object Save();
        void Load(object saved);
    }

    internal sealed class ContainerList<T> : Collection<T>, IContainers<T>, IContainerHome, IContainerSource, IContainerList
    {
        readonly ValueBag owner;
        readonly string name;
        internal ContainerList(ValueBag owner, string name) { this.owner = owner; this.name = name; }
        public object Parent => owner.Owner;
        public IModuleContainer[] Containers => this.Cast<IModuleContainer>().ToArray();
        public T AddNew(string shortName)
        {
            var item = (ContainerBase)Wrappers.Create(typeof(T), typeof(ContainerBase));
            if (string.IsNullOrEmpty(shortName))
                for (int i = 0; GetContainerByName(shortName = i == 0 ? name : name + "_" + i) != null; i++) { }
            item.SetName(shortName);
            Add((T)(object)item);
            return (T)(object)item;
        }
        public T GetContainerByName(string shortName) => this.FirstOrDefault(c => ((ContainerBase)(object)c).GetName() == shortName);
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); ((ContainerBase)(object)item).Parent = this; }
        protected override void SetItem(int index, T item) { Detach(this[index]); base.SetItem(index, item); ((ContainerBase)(object)item).Parent = this; }
        protected override void RemoveItem(int index) { Detach(this[index]); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var item in this) Detach(item); base.ClearItems(); }
        void Detach(T item) { if (item is ContainerBase c && c.Parent == this) c.Parent = null; }

        ValueBag IContainerList.Owner => owner;
        Type IContainerList.ItemType => typeof(T);
        IEnumerable<ContainerBase> IContainerList.Items => this.Cast<ContainerBase>();
        ContainerBase IContainerList.AddNewItem(string shortName) => (ContainerBase)(object)AddNew(shortName);
        object IContainerList.Save() => this.Cast<ContainerBase>().Select(c => Tuple.Create(c, c.Save())).ToList();
        void IContainerList.Load(object saved)
        {
            Clear();
            foreach (var (item, state) in (List<Tuple<ContainerBase, object[]>>)saved) { Add((T)(object)item); item.Load(state); }
        }
    }

    internal sealed class Parameters<T> : List<T>, IParameters<T> { }

    public abstract class ContainerBase : IModuleContainer, IContainerHome, IContainerSource, IApplyCancel
    {
        private string name;
        internal readonly ValueBag Values;
        protected ContainerBase() => Values = new ValueBag(this);
        public object Parent { get; internal set; }
        public Module Root => (Parent as IContainerList)?.Owner.Owner is object owner ? owner as Module ?? ((ContainerBase)owner).Root : null;
        public Guid SourceGuid { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        public List<CustomStringAttribute> CustomStringAttributes { get; } = new List<CustomStringAttribute>();
        public IModuleContainer[] Containers => Values.Lists.SelectMany(l => l.Items).ToArray();
        public string GetName() => name;
        public void SetName(string shortName) => name = shortName;
        protected object GetValue(string property, Type type) => Values.Get(property, type);
        protected void SetValue(string property, object value) => Values.Map[property] = value;
        public override string ToString() => (Parent as IContainerList)?.Owner.Owner + "/" + name;
        internal object[] Save() => new object[] { name, Description, Author, CustomStringAttributes.ToList(), Values.Save() };
        internal void Load(object[] s)
        {
            (name, Description, Author) = ((string)s[0], (string)s[1], (string)s[2]);
            CustomStringAttributes.Clear(); CustomStringAttributes.AddRange((List<CustomStringAttribute>)s[3]);
            Values.Load((Dictionary<string, object>)s[4]);
        }
    }

    public abstract class Module : IModule, IContainerHome, IContainerSource, IApplyCancel
    {
        string name;
        object[] applied;
        ModuleManager manager;
        internal readonly ValueBag Values;
        internal IEcucModuleConfigurationValues Source;
        internal string Path;
        internal string[] Definitions = new string[0];
        internal Type Interface;
        protected Module() => Values = new ValueBag(this);
        public string Description { get; set; }
        public string ImplementationRef { get; set; }
        public ImportExportResult ImportExportResult { get; internal set; } = new ImportExportResult();
        public object Parent => null;
        public IModuleContainer[] Containers => Values.Lists.SelectMany(l => l.Items).ToArray();
        public string GetName() => name;
        public void SetName(string shortName) => name = shortName;
        public ModuleManager GetModuleManager() => manager;
        public object GetReferenceTarget(string path) => manager.GetReferenceTarget(path);
        public void Apply() => applied = new object[] { name, Description, ImplementationRef, Values.Save() };
        public void Cancel()
        {
            if (applied == null) return;
            (name, Description, ImplementationRef) = ((string)applied[0], (string)applied[1], (string)applied[2]);
            Values.Load((Dictionary<string, object>)applied[3]);
        }
        protected object GetValue(string property, Type type) => Values.Get(property, type);
        protected void SetValue(string property, object value) => Values.Map[property] = value;
        public override string ToString() => Path;

        internal void Attach(IEcucModuleConfigurationValues source, Type itf, string[] definitions, ModuleManager moduleManager)
        {
            (Source, Interface, Definitions) = (source, itf, definitions);
            (manager = moduleManager ?? new ModuleManager()).Modules.Add(this);
            EcucValueSync.Import(this);
            Apply();
        }

        internal static string[] DefinitionsOf(Type type) => new[] { type }.Concat(type.GetInterfaces())
            .SelectMany(i => i.GetCustomAttributes<DefinitionRefAttribute>().Select(a => a.Path).Concat(i.GetCustomAttributes<RefinedDefinitionRefAttribute>().Select(a => a.Path)))
            .Distinct().ToArray();
    }

    public class ModuleManager
    {
        internal readonly List<Module> Modules = new List<Module>();
        readonly Dictionary<string, object> registered = new Dictionary<string, object>();

        public void AddInstanceRefTargetObject(string path, object target) => registered[path] = target;

        // Containers of the modules sharing this manager first, then registered targets, then model elements.
        // An instance reference ("context;...;target") resolves to its target.
        public object GetReferenceTarget(string path) => string.IsNullOrEmpty(path) ? null : path.Contains(';') ? Registered(path) ?? GetReferenceTarget(Target(path))
            : FindContainer(path) ?? Registered(path) ?? FindElement(path);

        // Registered targets and model elements first; containers of the managed modules last.
        public object GetRefTargetObject(string path) => string.IsNullOrEmpty(path) ? null : Registered(path) ?? (path.Contains(';') ? GetRefTargetObject(Target(path))
            : (object)FindElement(path) ?? FindContainer(path));

        static string Target(string instanceRef) => instanceRef.Substring(instanceRef.LastIndexOf(';') + 1);

        // The reference strings of all containers of the module with the given definition path.
        public List<string> GetRefTargetObjects(IModule module, string definitionPath)
        {
            var m = (Module)module;
            var relative = m.Definitions.Where(d => definitionPath.StartsWith(d + "/", StringComparison.Ordinal)).Select(d => definitionPath.Substring(d.Length + 1).Split('/')).FirstOrDefault();
            if (relative == null) return new List<string>();
            IEnumerable<object> nodes = new object[] { m };
            foreach (var segment in relative)
                nodes = nodes.SelectMany(n => ValueBag.Of(n).Map.TryGetValue(segment, out var v) && v is IContainerList l ? l.Items : Enumerable.Empty<ContainerBase>()).ToList();
            return nodes.Select(n => n.ToString()).ToList();
        }

        internal object Registered(string path) => registered.TryGetValue(path, out var target) ? target : null;

        internal ContainerBase FindContainer(string path)
        {
            foreach (var m in Modules.Where(m => path.StartsWith(m.Path + "/", StringComparison.Ordinal)))
            {
                object node = m;
                foreach (var segment in path.Substring(m.Path.Length + 1).Split('/'))
                    if ((node = ValueBag.Of(node).Lists.SelectMany(l => l.Items).FirstOrDefault(c => c.GetName() == segment)) == null) break;
                if (node != null) return (ContainerBase)node;
            }
            return null;
        }

        // Elements of the model trees the managed modules belong to; paths inside a managed module are answered by its containers only.
        internal IReferrable FindElement(string path, bool insideModules = false)
        {
            if (!insideModules && Modules.Any(m => path.StartsWith(m.Path + "/", StringComparison.Ordinal))) return null;
            return Modules.SelectMany(m => BaseElement.FindInModel<IReferrable>(m.Source)).FirstOrDefault(e => e.AUTOSARPathName == path);
        }
    }

    // Creates the classes that implement the generated module and container interfaces over Module/ContainerBase.
    internal static class Wrappers
    {
        static readonly ModuleBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("EcucWrappers"), AssemblyBuilderAccess.Run).DefineDynamicModule("EcucWrappers");
        static readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();

        internal static object Create(Type itf, Type baseType)
        {
            Type type;
            lock (types) if (!types.TryGetValue(itf, out type)) types[itf] = type = Build(itf, baseType);
            return Activator.CreateInstance(type);
        }

        internal static IEnumerable<Type> OwnInterfaces(Type itf, Type baseType) => new[] { itf }.Concat(itf.GetInterfaces()).Where(i => !i.IsAssignableFrom(baseType));

        internal static IEnumerable<PropertyInfo> Properties(Type itf, Type baseType) => OwnInterfaces(itf, baseType).SelectMany(i => i.GetProperties()).GroupBy(p => p.Name).Select(g => g.First());

        static Type Build(Type itf, Type baseType)
        {
            var tb = builder.DefineType("EcucWrappers." + itf.FullName + "_" + types.Count, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Class, baseType, new[] { itf });
            tb.DefineDefaultConstructor(MethodAttributes.Public);
            var get = baseType.GetMethod("GetValue", BindingFlags.NonPublic | BindingFlags.Instance);
            var set = baseType.GetMethod("SetValue", BindingFlags.NonPublic | BindingFlags.Instance);
            var properties = new Dictionary<string, PropertyBuilder>();
            var publicNames = new HashSet<string>();
            foreach (var i in OwnInterfaces(itf, baseType))
                foreach (var m in i.GetMethods())
                {
                    var p = m.IsSpecialName ? i.GetProperties().FirstOrDefault(x => x.GetGetMethod() == m || x.GetSetMethod() == m) : null;
                    bool isPublic = p != null && (!properties.TryGetValue(p.Name, out var pb) || pb.PropertyType == p.PropertyType) && publicNames.Add(m.Name);
                    var attributes = MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot;
                    var mb = tb.DefineMethod(isPublic ? m.Name : i.FullName + "." + m.Name, attributes | (isPublic ? MethodAttributes.Public | MethodAttributes.SpecialName : MethodAttributes.Private),
                        m.ReturnType, m.GetParameters().Select(x => x.ParameterType).ToArray());
                    var il = mb.GetILGenerator();
                    if (p == null)
                    {
                        il.Emit(OpCodes.Ldstr, "stand-in: " + i.Name + "." + m.Name);
                        il.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(new[] { typeof(string) }));
                        il.Emit(OpCodes.Throw);
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg_0);
                        il.Emit(OpCodes.Ldstr, p.Name);
                        if (m.ReturnType == typeof(void))
                        {
                            il.Emit(OpCodes.Ldarg_1);
                            if (p.PropertyType.IsValueType) il.Emit(OpCodes.Box, p.PropertyType);
                            il.Emit(OpCodes.Call, set);
                        }
                        else
                        {
                            il.Emit(OpCodes.Ldtoken, p.PropertyType);
                            il.Emit(OpCodes.Call, typeof(Type).GetMethod(nameof(Type.GetTypeFromHandle)));
                            il.Emit(OpCodes.Call, get);
                            il.Emit(OpCodes.Unbox_Any, p.PropertyType);
                        }
                        il.Emit(OpCodes.Ret);
                    }
                    tb.DefineMethodOverride(mb, m);
                    if (!isPublic) continue;
                    if (!properties.TryGetValue(p.Name, out var property)) properties[p.Name] = property = tb.DefineProperty(p.Name, PropertyAttributes.None, p.PropertyType, null);
                    if (m.ReturnType == typeof(void)) property.SetSetMethod(mb); else property.SetGetMethod(mb);
                }
            return tb.CreateType();
        }
    }
}
