// Stand-in for the host tool's domain model (not part of the plug-in): element base, property descriptors, project, ECU configuration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AutosarTopLevelStructure;
using torneTec.SystemDesk.DomainModel.AUTOSAR.ECUCDescriptionTemplate;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors
{
    public class ValueDescriptor<T>
    {
        T value;
        public virtual T Value { get => value; set => this.value = value; }
        public void Set(T newValue) => Value = newValue;
        public bool CheckGet() => Value != null;
        public bool TryGet(out T result) { result = Value; return result != null; }
        public T ForceResolve() => Value;
        public override string ToString() => Value?.ToString();
    }

    public class AggregationDescriptor<T> : ValueDescriptor<T> where T : class
    {
        readonly BaseElement owner;
        readonly Func<T> create;
        public AggregationDescriptor(BaseElement owner, Func<T> create = null) { this.owner = owner; this.create = create; }
        public override T Value { get => base.Value; set { owner.Release(base.Value); base.Value = value; owner.Adopt(value, null); } }
        /// <summary>
        /// Without a factory this stub throws NotSupportedException instead of creating the
        /// element, so an aggregation declared through A with no create argument can never be
        /// filled by SetNew or TrySetNew.
        /// </summary>
        public T SetNew() => Value = create != null ? create() : throw new NotSupportedException("stand-in: SetNew of " + typeof(T).Name);
        public bool TrySetNew(out T result) { result = SetNew(); return result != null; }
    }

    public interface ICreateableListDescriptor<T> : IList<T> { T AddNew(); }

    public class ListDescriptor<T> : Collection<T>, ICreateableListDescriptor<T>
    {
        readonly BaseElement owner;
        readonly Func<T> create;
        public ListDescriptor(BaseElement owner = null, Func<T> create = null) { this.owner = owner; this.create = create; }
        /// <summary>
        /// Without a factory this stub throws NotSupportedException instead of creating the item;
        /// lists declared through L with no create argument accept only items passed to Add.
        /// </summary>
        public T AddNew() { var item = create != null ? create() : throw new NotSupportedException("stand-in: AddNew of " + typeof(T).Name); Add(item); return item; }
        public T AddNew(bool _) => AddNew();
        public bool TryMove(T item, int index) { int i = IndexOf(item); if (i < 0 || index < 0 || index >= Count) return false; base.RemoveItem(i); base.InsertItem(index, item); return true; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); owner?.Adopt(item, this); }
        protected override void SetItem(int index, T item) { owner?.Release(this[index]); base.SetItem(index, item); owner?.Adopt(item, this); }
        protected override void RemoveItem(int index) { owner?.Release(this[index]); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var item in this) owner?.Release(item); base.ClearItems(); }
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation
{
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

    public interface IProject
    {
        ValueDescriptor<string> File { get; }
        ValueDescriptor<string> Name { get; }
        ValueDescriptor<IAutosar> RootAUTOSAR { get; }
        ITargetResolveMonitor DelayTargetResolve();
        object GetObject(Guid sdId);
        IEnumerable<IReferrable> GetElementsByArPath(string path, char separator);
    }

    public class Project : IProject
    {
        public Project(IAutosar root = null) { RootAUTOSAR.Value = root; if (root is BaseElement element) element.Project = this; }
        public ValueDescriptor<string> File { get; } = new ValueDescriptor<string>();
        public ValueDescriptor<string> Name { get; } = new ValueDescriptor<string>();
        public ValueDescriptor<IAutosar> RootAUTOSAR { get; } = new ValueDescriptor<IAutosar>();
        public object GetObject(Guid sdId) => RootAUTOSAR.Value?.SdId == sdId ? RootAUTOSAR.Value : RootAUTOSAR.Value?.GetTypeFromSubtree<IBaseElement>(int.MaxValue).FirstOrDefault(e => e.SdId == sdId);
        public IEnumerable<IReferrable> GetElementsByArPath(string path, char separator) =>
            RootAUTOSAR.Value?.GetTypeFromSubtree<IReferrable>(int.MaxValue).Where(r => r.AUTOSARPathName.Replace('/', separator) == path).ToList() ?? new List<IReferrable>();
        public int TargetResolveDelays { get; private set; }
        /// <summary>
        /// Only counts open delays: each monitor lowers the count once on its first Dispose, and
        /// later calls do nothing. Nothing about reference resolution changes here.
        /// </summary>
        public ITargetResolveMonitor DelayTargetResolve() { TargetResolveDelays++; return new Monitor(this); }
        class Monitor : ITargetResolveMonitor
        {
            Project project;
            public Monitor(Project project) => this.project = project;
            public void Dispose() { if (project != null) project.TargetResolveDelays--; project = null; }
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

    public interface IBaseElement
    {
        Guid SdId { get; }
        IBaseElement Owner { get; }
        IAutosar RootAutosar { get; }
        IProject GetProject();
        IEnumerable<T> GetTypeFromSubtree<T>(int depth);
        void Delete();
    }

    public class BaseElement : IBaseElement, torneTec.SystemDesk.Common.Entities.IEntityId
    {
        readonly List<BaseElement> children = new List<BaseElement>();
        readonly Dictionary<string, object> slots = new Dictionary<string, object>();
        IList container;
        T Slot<T>(string name, Func<T> make) => (T)(slots.TryGetValue(name, out var s) ? s : slots[name] = make());
        protected ValueDescriptor<T> V<T>([CallerMemberName] string name = null) => Slot(name, () => new ValueDescriptor<T>());
        protected ListDescriptor<T> L<T>(Func<T> create = null, [CallerMemberName] string name = null) => Slot(name, () => new ListDescriptor<T>(this, create));
        protected AggregationDescriptor<T> A<T>(Func<T> create = null, [CallerMemberName] string name = null) where T : class => Slot(name, () => new AggregationDescriptor<T>(this, create));
        public Guid SdId { get; set; } = Guid.NewGuid();
        public IBaseElement Owner { get; private set; }
        public IProject Project { get; set; }
        public IAutosar RootAutosar => Owner == null ? this as IAutosar : Owner.RootAutosar;
        public IProject GetProject() => Project ?? Owner?.GetProject();
        public IEnumerable<BaseElement> Children => children;

        public IEnumerable<T> GetTypeFromSubtree<T>(int depth)
        {
            if (depth <= 0) yield break;
            foreach (var child in children.ToList())
            {
                if (child is T t) yield return t;
                foreach (var sub in child.GetTypeFromSubtree<T>(depth - 1)) yield return sub;
            }
        }

        public static IEnumerable<T> FindInModel<T>(IBaseElement from) =>
            new IBaseElement[] { from?.RootAutosar, from?.GetProject()?.RootAUTOSAR.Value }.Where(r => r != null).Distinct().SelectMany(r => r.GetTypeFromSubtree<T>(int.MaxValue)).ToList();

        public void Delete() { if (container != null) container.Remove(this); else (Owner as BaseElement)?.Release(this); }

        internal void Adopt(object item, IList list)
        {
            if (!(item is BaseElement element)) return;
            (element.Owner as BaseElement)?.children.Remove(element);
            element.Owner = this;
            element.container = list;
            children.Add(element);
        }

        internal void Release(object item)
        {
            if (!(item is BaseElement element) || element.Owner != this) return;
            children.Remove(element);
            element.Owner = null;
            element.container = null;
        }
    }

    public interface IEcuConfiguration : IAutosar
    {
        ValueDescriptor<IEcucValueCollection> EcucValueCollectionRef { get; }
        ValueDescriptor<string> Platform { get; }
        IRootSwCompositionPrototype GetEcuFlatViewPrototype();
        void StopCheckingForAsync();
        void StartCheckingForAsync();
    }

    public class EcuConfiguration : Autosar, IEcuConfiguration
    {
        public ValueDescriptor<IEcucValueCollection> EcucValueCollectionRef { get; } = new ValueDescriptor<IEcucValueCollection>();
        public ValueDescriptor<string> Platform { get; } = new ValueDescriptor<string>();
        public IRootSwCompositionPrototype EcuFlatViewPrototype { get; set; }
        public IRootSwCompositionPrototype GetEcuFlatViewPrototype() => EcuFlatViewPrototype ?? EcucValueCollectionRef.Value?.EcuExtractRef.Value?.RootSoftwareCompositions.FirstOrDefault();
        public int AsyncCheckingStops { get; private set; }
        public void StopCheckingForAsync() => AsyncCheckingStops++;
        public void StartCheckingForAsync() => AsyncCheckingStops--;
    }

    public static class ElementNameHelper
    {
        public static void GetMessageInfos(object element, out string direction, out string fullPathName)
        {
            fullPathName = (element as IReferrable)?.AUTOSARPathName ?? element?.ToString() ?? string.Empty;
            direction = element == null ? string.Empty : element.GetType().Name + " " + ((element as IReferrable)?.ShortName.Value ?? string.Empty);
        }

        public static string ShortenBswName(string name, int maxLength)
        {
            if (name == null || name.Length <= maxLength) return name;
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            string suffix = "_" + hash.ToString("X8");
            return name.Substring(0, Math.Max(0, maxLength - suffix.Length)) + suffix;
        }
    }
}
