// Stand-in for the host tool's core services (not part of the plug-in): service provider, environment, working-directory macros, file helper, logging, progress, parsing, exceptions, entity ids, component foundation.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using torneTec.SystemDesk.Core.Special;
using torneTec.SystemDesk.Core.WorkingDirectory;

namespace torneTec.SystemDesk.Core
{
    public static class ServiceProvider
    {
        static readonly Dictionary<Type, object> services = new Dictionary<Type, object>
        {
            [typeof(IEnvironmentManager)] = new EnvironmentManager(),
            [typeof(IWorkingDirectoryManager)] = new WorkingDirectoryManager(),
        };
        public static T TryGetService<T>() where T : class => services.TryGetValue(typeof(T), out var service) ? (T)service : null;
        public static void Register<T>(T service) where T : class => services[typeof(T)] = service;
    }
}

namespace torneTec.SystemDesk.Core.Special
{
    public interface IEnvironmentManager { string ApplicationRoot { get; } }

    public class EnvironmentManager : IEnvironmentManager
    {
        public string ApplicationRoot { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
    }

    public static class FileHelper
    {
        public static string GetFullPathAndValidate(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) throw new ArgumentException("The path is empty.", nameof(path));
            return Path.GetFullPath(path);
        }
    }
}

namespace torneTec.SystemDesk.Core.WorkingDirectory
{
    public interface IWorkingDirectoryManager
    {
        string ResolveWorkingDirectory(string path, string projectDirectory, string projectName, string systemName, string ecuConfigurationName, string moduleName, string arg7, string arg8);
        string ReplaceProjectDirWorkingDirectoryValueByProjectDirWorkingDirectory(string absoluteFilePath, string projectDirectory, string projectName);
    }

    public class WorkingDirectoryManager : IWorkingDirectoryManager
    {
        public const string ProjectDirMacro = "$(ProjectDir)";

        public string ResolveWorkingDirectory(string path, string projectDirectory, string projectName, string systemName, string ecuConfigurationName, string moduleName, string arg7, string arg8)
        {
            if (string.IsNullOrEmpty(path)) return path;
            var resolved = path.Replace(ProjectDirMacro, projectDirectory).Replace("$(ProjectName)", projectName).Replace("$(SystemName)", systemName)
                               .Replace("$(EcuConfigurationName)", ecuConfigurationName).Replace("$(ModuleName)", moduleName);
            return Path.IsPathRooted(resolved) || string.IsNullOrEmpty(projectDirectory) ? resolved : Path.Combine(projectDirectory, resolved);
        }

        public string ReplaceProjectDirWorkingDirectoryValueByProjectDirWorkingDirectory(string absoluteFilePath, string projectDirectory, string projectName)
        {
            if (string.IsNullOrEmpty(absoluteFilePath) || string.IsNullOrEmpty(projectDirectory)) return absoluteFilePath;
            var dir = projectDirectory.TrimEnd('\\', '/');
            return absoluteFilePath.StartsWith(dir, StringComparison.OrdinalIgnoreCase) && absoluteFilePath.Length > dir.Length && (absoluteFilePath[dir.Length] == '\\' || absoluteFilePath[dir.Length] == '/')
                ? ProjectDirMacro + absoluteFilePath.Substring(dir.Length)
                : absoluteFilePath;
        }
    }
}

namespace torneTec.SystemDesk.Core.Logging
{
    public abstract class LoggingMonitor : IDisposable
    {
        readonly Stopwatch watch = new Stopwatch();
        public static List<string> Entries { get; } = new List<string>();
        public string Name { get; private set; }
        public TimeSpan Elapsed => watch.Elapsed;
        public static T GetInstance<T>(string name) where T : LoggingMonitor, new() { var monitor = new T(); monitor.Start(name); return monitor; }
        void Start(string name) { Name = name; watch.Start(); }
        public virtual void Dispose() { if (!watch.IsRunning) return; watch.Stop(); Entries.Add($"{GetType().Name} {Name}: {watch.ElapsedMilliseconds} ms"); }
    }

    public class PerformanceLoggingMonitor : LoggingMonitor { }
}

namespace torneTec.SystemDesk.Core.Progress
{
    public class ProgressBarSettings
    {
        public static ProgressBarSettings Current { get; private set; }
        public string Title { get; private set; }
        public int Minimum { get; private set; }
        public int Maximum { get; private set; }
        public int Step { get; private set; }
        public bool Cancelable { get; private set; }
        public bool Indeterminate { get; private set; }
        public object Owner { get; private set; }
        public static ProgressBarSettings Create(string title, int minimum, int maximum, int step, bool cancelable, bool indeterminate, object owner) =>
            Current = new ProgressBarSettings { Title = title, Minimum = minimum, Maximum = maximum, Step = step, Cancelable = cancelable, Indeterminate = indeterminate, Owner = owner };
    }
}

namespace torneTec.SystemDesk.Core.ParseOverflow
{
    public sealed class ParseInput { public static readonly ParseInput Empty = new ParseInput(); }

    public static class ParseOverflowExtensions
    {
        public static bool IsOverflow(this double value, string text, ParseInput input) =>
            double.IsInfinity(value) && (text ?? string.Empty).IndexOf("inf", StringComparison.OrdinalIgnoreCase) < 0 && (text ?? string.Empty).IndexOf('\u221E') < 0;
    }
}

namespace torneTec.SystemDesk.Core.Exceptions
{
    [Serializable]
    public class BaseException : Exception
    {
        public BaseException() { }
        public BaseException(string message) : base(message) { }
        public BaseException(string message, Exception inner) : base(message, inner) { }
    }
}

namespace torneTec.SystemDesk.Core.DialogServices
{
    // src imports this namespace (RteInfoExportFiles.cs) without using a type of it.
    public static class DialogServicesNamespace { }
}

namespace torneTec.SystemDesk.Core.FileSetPresentation
{
    // src imports this namespace (RteInfoExportFiles.cs) without using a type of it.
    public static class FileSetPresentationNamespace { }
}

namespace torneTec.SystemDesk.Common.Entities
{
    public interface IEntityId { Guid SdId { get; } }
}

namespace torneTec.SystemDesk.ComponentFoundation
{
    public abstract class ComponentPartBase<TComponent> where TComponent : class { }
}
