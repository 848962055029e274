/*
 * Watches a directory tree under the application base for DLL files that are created or changed,
 * and passes each one to FileCallback with its full path, a module name and the bare file name.
 * The constructor resolves the directory and starts watching immediately, so FileCallback should
 * be set right after construction; events that arrive before then are ignored. Exceptions from
 * dispatch and from the callback are logged, not rethrown.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Plugins.Watching
{
    /// <summary>
    /// 针对 实现类型动态载入为程序集包时使用的 文件监控器。
    /// </summary>
    [LicenseProvider(typeof(LicenseKeys.LicenseKeyProvider))]
    internal class DirectoryWatcher
    {
        private FileSystemWatcher _fileWatcher;
        private readonly string _directory;

        /// <summary>
        /// 实现是文件系统监视的回调操作。
        /// <para>参数1：文件全路径名</para>
        /// <para>参数2：模块名（不含扩展名的文件名加 "_1"）</para>
        /// <para>参数3：不含扩展名的文件名</para>
        /// </summary>
        public Action<string, string, string> FileCallback;

        /// <summary>
        /// 根据目录名创建并启动文件监控器。
        /// </summary>
        /// <param name="name">要监视的目录名</param>
        public DirectoryWatcher(string name)
        {
            var directory = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, name);

            if (!Directory.Exists(directory))
            {
                // The bin fallback is not checked; if it is also missing, setting Path in
                // StartWatching throws ArgumentException.
                directory = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"/bin/", name);
            }
            this._directory = directory;
            StartWatching();
        }

        /// <summary>
        /// 查看被监视的文件所在路径。
        /// </summary>
        public string WatchedDirectory()
        {
            return _directory;
        }

        /// <summary>
        /// 创建并启动文件系统监视。
        /// </summary>
        public void StartWatching()
        {
            _fileWatcher = new FileSystemWatcher
            {
                Filter = "*.dll",
                Path = _directory,
                IncludeSubdirectories = true,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite |
                    NotifyFilters.CreationTime,
            };
            // Created and Changed share one handler, and a single copy can raise several events,
            // so the callback may run more than once for the same file.
            _fileWatcher.Changed += OnCreated;
            _fileWatcher.Created += OnCreated;
            _fileWatcher.EnableRaisingEvents = true;
        }

        private void OnCreated(object sender, FileSystemEventArgs e)
        {
            // e.Name is relative to the watched directory and may include a subfolder, so
            // combining restores the full path.
            string fileName = Path.Combine(_directory, e.Name);
            try
            {
                DispatchFile(fileName);
            }
            catch (Exception ex)
            {
                LogHelpers.LogRegistry.GetDefaultLog().Error(string.Format("加载文件 “{0}” 时出现错误。", fileName), ex);
            }
        }

        /// <summary>
        /// 将 Dll 文件交给回调处理。
        /// </summary>
        /// <param name="fileName">文件全路径名</param>
        public void DispatchFile(string fileName)
        {
            var f = new FileInfo(fileName);
            var fName = f.Name;
            // The comparison is case-sensitive, so "Plugin.DLL" is not dispatched.
            if (f.Extension == ".dll")
            {
                // For "Orders.dll" the name is "Orders", so the callback receives (full path,
                // "Orders_1", "Orders").
                var name = fName.Substring(0, fName.IndexOf(f.Extension));
                if (FileCallback != null)
                {
                    try
                    {
                        FileCallback(fileName, name + "_" + 1, name);
                    }
                    catch (Exception ex)
                    {
                        LogHelpers.LogRegistry.GetDefaultLog().Error(string.Format("OnFileChanged 方法调用出现错误。 FileName= {0}" ,fileName), ex);
                    }
                }
            }

        }

        static DirectoryWatcher()
        {
            // As in the loaders, an invalid license makes the first use of this type fail.
            LicenseManager.Validate(typeof(DirectoryWatcher));
        }
    }
}
