/*
 * Opens the configuration file of the library that defines a given type, rather than the running
 * program's own file. First it registers an assembly-resolve handler that matches a requested
 * name, by simple name only, against libraries already loaded in the process, so custom section
 * types can be found when the file is read.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace QuaveVio.DeviceManagement.Plugins
{
    public class ConfigurationHelper
    {
        private static readonly ResolveEventHandler ResolveLoadedAssembly = (o, args) => AppDomain.CurrentDomain.GetAssemblies()
                .Where(asm => asm.GetName().Name == args.Name.Split(',')[0])
                .FirstOrDefault();

        public static Configuration GetPluginConfiguration(Type pluginType)
        {
            //----------------------------------------------------------------------
            // Load additional assemblies if needed. This occurs when a custom config
            // section needs to be parsed by a standalone application.
            //----------------------------------------------------------------------
            // Taken off first, so repeated calls keep one handler.
            AppDomain.CurrentDomain.AssemblyResolve -= ResolveLoadedAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += ResolveLoadedAssembly;

            Assembly pluginAssembly = Assembly.GetAssembly(pluginType);
            // LocalPath turns the file URI taken from CodeBase into an ordinary file path, and
            // OpenExeConfiguration then opens that path with ".config" appended.
            Uri uri = new Uri(pluginAssembly.CodeBase);
            return ConfigurationManager.OpenExeConfiguration(uri.LocalPath);
        }
    }
}
