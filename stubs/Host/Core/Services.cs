// Stand-in for the host tool's core services (not part of the plug-in): service provider, environment, working-directory macros, file helper, logging, progress, parsing, exceptions, entity ids, component foundation.
using System;
using System.Collections.Generic;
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
    // Brackets a named piece of work for the host's performance log, which nothing here reads.
    public abstract class LoggingMonitor : IDisposable
    {
        public static T GetInstance<T>(string name) where T : LoggingMonitor, new() => new T();
        public void Dispose() { }
    }

    public class PerformanceLoggingMonitor : LoggingMonitor { }
}

namespace torneTec.SystemDesk.Core.Progress
{
    // Settings of the host's progress bar window; the stand-in shows none (progress goes through IBswPluginInput.ReportProgress).
    public class ProgressBarSettings
    {
        public static ProgressBarSettings Create(string title, int minimum, int maximum, int step, bool cancelable, bool indeterminate, object owner) => new ProgressBarSettings();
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
