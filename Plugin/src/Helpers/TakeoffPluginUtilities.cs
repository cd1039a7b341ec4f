using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Reflection;

namespace Autodesk.Takeoff.Plugin.Helpers
{
    /// <summary>
    /// Orders exporters, or importers, by file extension using culture-sensitive string comparison.
    /// Mixed or unrelated component types compare as equal, so their relative order is not defined.
    /// </summary>
    class TakeoffPluginComponentComparer : IComparer<ITakeoffPluginComponent>
    {
        public TakeoffPluginComponentComparer()
        {
        }

        #region IComparer<ITakeoffPluginComponent> Members

        public int Compare(ITakeoffPluginComponent p1, ITakeoffPluginComponent p2)
        {
            if (p1 == p2)
            {
                return 0;
            }
            TakeoffPluginExporter e1 = p1 as TakeoffPluginExporter;
            TakeoffPluginExporter e2 = p2 as TakeoffPluginExporter;
            if (null != e1 && null != e2)
            {
                // A null FileExtension on e1 throws NullReferenceException, which List.Sort
                // reports as InvalidOperationException, not the ArgumentException caught by the
                // caller.
                return (e1.FileExtension.CompareTo(e2.FileExtension));
            }

            TakeoffPluginTemplateImporter i1 = p1 as TakeoffPluginTemplateImporter;
            TakeoffPluginTemplateImporter i2 = p2 as TakeoffPluginTemplateImporter;
            if (null != i1 && null != i2)
            {
                return (i1.FileExtension.CompareTo(i2.FileExtension));
            }
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// This is a Utility class that can be used by the host application to search the application
    /// directory for any components. 
    /// </summary>
    public sealed class TakeoffPluginUtilities
    {
        /// <summary>
        /// A cache of the plugin components that have been loaded from this application.  Only the first
        /// call to GetPluginComponents() will perform the actual search/cache work and subsequent calls
        /// will simply return the values already in memory.
        /// </summary>
        private static Dictionary<TakeoffPluginComponentType, List<ITakeoffPluginComponent>> mPluginCache = new Dictionary<TakeoffPluginComponentType, List<ITakeoffPluginComponent>>();
        private static bool mSearched;

        private TakeoffPluginUtilities()
        {
        }

        /// <summary>
        /// Searches the file system for a subdirectory of the application directory named "Plugins".
        /// Then for any files or folders that are contained within that folder, attempts to load
        /// them as compiled dlls wit plugin components contained therein.  Once it has loaded the 
        /// components it creates an instance of the type specified and caches the results for
        /// use in future searches.
        /// </summary>
        /// <param name="componentType">The type of plugin you are looking for.</param>
        /// <returns>A list of the plugin components requested or null if none were found.</returns>
        public static List<ITakeoffPluginComponent> GetPluginComponents(TakeoffPluginComponentType componentType)
        {
            // The folder is searched once: a type that it holds no components of has none.
            if (mSearched)
            {
                return mPluginCache.ContainsKey(componentType) ? mPluginCache[componentType] : null;
            }
            mSearched = true;
            // search the plugins folder for any assemblies
            string strPluginFolder = "Plugins";

            // assume that the plugins folder is a sub folder of the executing assembly
            // path to where .exe is run...
            string strAppPath = System.Reflection.Assembly.GetEntryAssembly().Location;
            // The Plugins folder sits next to the entry executable; GetEntryAssembly returns null
            // when called from unmanaged hosts, which would throw here.
            string strPluginPath = Path.Combine(Path.GetDirectoryName(strAppPath), strPluginFolder);

            DirectoryInfo pluginDir = new DirectoryInfo(strPluginPath);
            FileInfo[] apFiles = null;
            try
            {
                // Subfolders are searched too. Only a missing folder is handled; access errors
                // propagate to the caller.
                apFiles = pluginDir.GetFiles("*.dll", SearchOption.AllDirectories);
            }
            catch (DirectoryNotFoundException)
            {
                return (null);
            }
            // A plugin that builds on another plugin's assembly finds it in the same folder.
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs args)
            {
                FileInfo dependency = Array.Find(apFiles, f => f.Name == new AssemblyName(args.Name).Name + ".dll");
                return (null != dependency) ? Assembly.LoadFile(dependency.FullName) : null;
            };
            foreach (FileInfo fi in apFiles)
            {
                try
                {
                    // Use LoadFile rather than LoadFrom.  LoadFrom does not load dlls using AssemblyResolver
                    Assembly asm = Assembly.LoadFile(fi.FullName);
                    if (null != asm)
                    {
                        Type[] types = asm.GetExportedTypes();
                        foreach (Type type in types)
                        {
                            // Only public types deriving from TakeoffPlugin are instantiated, and
                            // each needs a public parameterless constructor; a failure there drops
                            // the whole assembly through the general catch.
                            if (type.IsSubclassOf(typeof(TakeoffPlugin)))
                            {
                                TakeoffPlugin plugin = Activator.CreateInstance(type) as TakeoffPlugin;
                                if (null != plugin)
                                {
                                    // get our exporters
                                    IDictionary<Type, TakeoffPluginComponentType> components = plugin.Components;
                                    if (null != components)
                                    {
                                        foreach (KeyValuePair<Type, TakeoffPluginComponentType> kvp in components)
                                        {
                                            if (!mPluginCache.ContainsKey(kvp.Value))
                                            {
                                                mPluginCache.Add(kvp.Value, new List<ITakeoffPluginComponent>());
                                            }
                                            // Each component type listed by the plugin is created
                                            // once, cast and cached under its declared component
                                            // type, not under the PluginType it reports. A failure
                                            // partway leaves the components already added from
                                            // that assembly in the cache.
                                            mPluginCache[kvp.Value].Add((ITakeoffPluginComponent)Activator.CreateInstance(kvp.Key));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (BadImageFormatException)
                {
                    // means that its not a managed object
                }
                catch (Exception)
                {
                    // skip it...
                }
            }
            if (!mPluginCache.ContainsKey(componentType))
            {
                return (null);
            }
            // if they are exporters then we need to sort the list by file extension
            if (componentType == TakeoffPluginComponentType.TemplateExporter ||
                componentType == TakeoffPluginComponentType.FileExporter)
            {
                try
                {
                    mPluginCache[componentType].Sort(new TakeoffPluginComponentComparer());
                }
                catch (ArgumentException)
                {
                }
            }
            return (mPluginCache[componentType]);
        }
    }
}
