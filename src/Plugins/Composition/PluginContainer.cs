/*
 * Loads plugin assemblies from file paths, scans them for types related to a given base type,
 * registers those types with an Autofac ContainerBuilder under various services and lowercase
 * string keys, then builds the container and resolves instances from it. Calls must come in order:
 * a constructor loads the assemblies, any number of Register methods add scanning rules for every
 * loaded assembly, BuildContainer produces the container, and only then may the Has and Resolve
 * methods run. The nested classes hold the base type, prefix and lazily created filter and key
 * delegates that each registration hands to Autofac. Resolve failures go to one static logger and
 * come back as default values instead of exceptions.
 */
using Autofac;
using Autofac.Features.Metadata;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Framework.LogManager;
using LicenseKeys;
using LogHelpers;
using ResourceStrings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Plugins.Composition
{
    /// <summary>
    /// Licensed through LicenseKeyProvider; this class and each nested class validate the license
    /// in their static constructors, so a missing or invalid license fails on first use of any of
    /// them.
    /// </summary>
    [LicenseProvider(typeof(LicenseKeyProvider))]
    internal class PluginContainer : PluginBase
    {
        /// <summary>
        /// Null until BuildContainer runs; every Has and Resolve method dereferences it, so calling
        /// them earlier throws a NullReferenceException.
        /// </summary>
        private Autofac.IContainer container = null;
        /// <summary>
        /// Created by the parameterless constructor, which both other constructors chain to, so it
        /// exists before any assembly is loaded; every Register method adds to this one builder.
        /// </summary>
        private ContainerBuilder builder = null;
        /// <summary>
        /// Maps a caller-chosen name to an assembly file path; only the paths are used when
        /// loading.
        /// </summary>
        private Dictionary<string, string> assemblyMap = null;
        /// <summary>
        /// Shared by all instances and by KeyedRegistrationItem, and set once in the static
        /// constructor after the license check passes.
        /// </summary>
        private static CustomLog logger = null;
        /// <summary>
        /// Every Register method loops over this list, so a container made with only the
        /// parameterless constructor registers nothing.
        /// </summary>
        private List<Assembly> assemblies = null;

        /// <summary>
        /// Runs once before first use of the type; LicenseManager.Validate throws when the provider
        /// grants no valid license, leaving the type unusable, and only after it passes is the
        /// default log fetched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static PluginContainer()
        {
            LicenseManager.Validate(typeof(PluginContainer));
            logger = LogRegistry.GetDefaultLog();
        }

        /// <summary>
        /// Keeps a reference to the caller's dictionary and loads each value with
        /// Assembly.LoadFile, which needs an absolute path; a null dictionary or a bad path throws
        /// out of the constructor, so no instance is created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PluginContainer(Dictionary<string, string> assemblyPaths)
            : this()
        {
            assemblyMap = assemblyPaths;
            foreach (KeyValuePair<string, string> keyValuePair in assemblyMap)
            {
                Assembly assembly = Assembly.LoadFile(keyValuePair.Value);
                assemblies.Add(assembly);
            }
        }

        /// <summary>
        /// Same loading as the dictionary constructor, but for one name and path placed in a new
        /// one-entry dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PluginContainer(string assemblyName, string assemblyPath)
            : this()
        {
            assemblyMap = new Dictionary<string, string>();
            assemblyMap.Add(assemblyName, assemblyPath);
            foreach (KeyValuePair<string, string> keyValuePair in assemblyMap)
            {
                Assembly assembly = Assembly.LoadFile(keyValuePair.Value);
                assemblies.Add(assembly);
            }
        }

        /// <summary>
        /// Runs first for both other constructors through this().
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PluginContainer()
        {
            builder = new ContainerBuilder();
            assemblies = new List<Assembly>();
        }

        /// <summary>
        /// Scans every loaded assembly for types assignable to type, excluding type itself. With
        /// isDefaultKeyed, each match becomes a single shared instance registered under all its
        /// implemented interfaces and also keyed for type by its lowercase class name; e.g. class
        /// CsvReader implementing IReader, called with IReader, resolves as IReader and as
        /// ResolveKeyed&lt;IReader&gt;("csvreader"). Otherwise matches are registered as themselves
        /// and their interfaces, unkeyed, with Autofac's default of a new instance per resolve.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterImplementations(Type type, bool isDefaultKeyed)
        {
            // One filter object serves all assemblies in the loop; each predicate is created on
            // first use and then reused.
            PluginContainer.AssignableTypeFilter typeFilter = new PluginContainer.AssignableTypeFilter();
            typeFilter.type = type;
            if (isDefaultKeyed)
            {
                foreach (var assembly in assemblies)
                {
                    RegistrationExtensions.Keyed<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.AsImplementedInterfaces<object>(RegistrationExtensions.Where<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.RegisterAssemblyTypes(builder, new Assembly[]{
                assembly}), typeFilter.cachedAssignableFilter ?? (typeFilter.cachedAssignableFilter = new Func<Type, bool>(typeFilter.IsAssignableToTarget)))).SingleInstance(), PluginContainer.DelegateCache.NameKeySelector ?? (PluginContainer.DelegateCache.NameKeySelector = new Func<Type, object>(PluginContainer.DelegateCache.Shared.ToLowerName)), typeFilter.type);
                }
            }
            else
            {
                foreach (var assembly in assemblies)
                {
                    RegistrationExtensions.AsSelf<object>(RegistrationExtensions.AsImplementedInterfaces<object>(RegistrationExtensions.Where<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.RegisterAssemblyTypes(builder, new Assembly[]{
                 assembly
                }), typeFilter.cachedInterfaceFilter ?? (typeFilter.cachedInterfaceFilter = new Func<Type, bool>(typeFilter.MatchesTargetType)))));
                }
            }
        }
        /// <summary>
        /// Registers every type assignable to baseInterface, but not baseInterface itself, as the
        /// first interface GetInterfaces returns for it, and keys all of them under key lowercased
        /// for baseInterface. Since all matches share one key, with several matches Autofac's
        /// default returns the last registered one for that key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterKeyedByInterface(string key, Type baseInterface)
        {
            PluginContainer.BaseInterfaceFilter interfaceFilter = new PluginContainer.BaseInterfaceFilter();
            interfaceFilter.baseInterface = baseInterface;
            foreach (var assembly in assemblies)
            {
                RegistrationExtensions.As<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.Where<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.RegisterAssemblyTypes(builder, new Assembly[]{
                assembly}), interfaceFilter.CachedFilter ?? (interfaceFilter.CachedFilter = new Func<Type, bool>(interfaceFilter.MatchesBaseInterface))), PluginContainer.DelegateCache.FirstInterfaceSelector ?? (PluginContainer.DelegateCache.FirstInterfaceSelector = new Func<Type, Type>(PluginContainer.DelegateCache.Shared.GetFirstInterface))).Keyed(key.ToLower(), interfaceFilter.baseInterface);
            }
        }
        /// <summary>
        /// Registers each type assignable to baseInterface as its first interface and gives it two
        /// keys for baseInterface: that interface's lowercase name and its own lowercase class
        /// name. E.g. class CsvReader : IReader with baseInterface IReader gets keys "ireader" and
        /// "csvreader", so callers can ask by interface name or by class name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterKeyedImplementations(Type baseInterface)
        {
            PluginContainer.InterfaceRegistrationState registrationState = new PluginContainer.InterfaceRegistrationState();
            registrationState.baseInterface = baseInterface;
            foreach (var assembly in assemblies)
            {
                // A new holder per assembly starts with the base interface and its name;
                // AssignServiceType overwrites both with each scanned type's first interface and
                // class name.
                PluginContainer.ServiceTypeKey serviceTypeKey = new PluginContainer.ServiceTypeKey();
                serviceTypeKey.type = registrationState.baseInterface;
                serviceTypeKey.key = serviceTypeKey.type.Name;
                RegistrationExtensions.Keyed<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.Keyed<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.As<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.Where<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>( RegistrationExtensions.RegisterAssemblyTypes(builder, new Assembly[]{
                assembly }), registrationState.BaseInterfaceFilter ?? (registrationState.BaseInterfaceFilter = new Func<Type, bool>(registrationState.IsBaseInterfaceMatch))), new Func<Type, Type>(serviceTypeKey.AssignServiceType)), PluginContainer.DelegateCache.InterfaceKeySelector ?? (PluginContainer.DelegateCache.InterfaceKeySelector = new Func<Type, object>(PluginContainer.DelegateCache.Shared.GetFirstInterfaceLowerName)), registrationState.baseInterface), PluginContainer.DelegateCache.TypeNameKeySelector ?? (PluginContainer.DelegateCache.TypeNameKeySelector = new Func<Type, object>(PluginContainer.DelegateCache.Shared.GetLowerTypeName)), registrationState.baseInterface);
            }
        }
        /// <summary>
        /// Like RegisterKeyedImplementations, but the second key joins the lowercase prefix, a
        /// separator from StringResources and the lowercase class name, and each matching type is
        /// logged as it is mapped. E.g. prefix "Export" and class CsvWriter give "export", the
        /// separator, then "csvwriter", so the same class name can be told apart under different
        /// prefixes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterKeyedWithPrefix(Type baseInterface, string keyPrefix)
        {
            PluginContainer.KeyedRegistrationState keyedState = new PluginContainer.KeyedRegistrationState();
            keyedState.baseInterface = baseInterface;
            keyedState.keyPrefix = keyPrefix;
            foreach (var assembly in assemblies)
            {
                // Each item points at the one shared state, so the prefix and the lazily built
                // filter and key factory are reused across assemblies while type and key are per
                // assembly.
                PluginContainer.KeyedRegistrationItem keyedItem = new PluginContainer.KeyedRegistrationItem();
                keyedItem.Registration = keyedState;
                keyedItem.type = keyedItem.Registration.baseInterface;
                keyedItem.key = keyedItem.type.Name;
                RegistrationExtensions.Keyed<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.Keyed<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.As<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>( RegistrationExtensions.Where<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>( RegistrationExtensions.RegisterAssemblyTypes(builder, new Assembly[]{
                assembly}), keyedItem.Registration.AssignableFilter ?? (keyedItem.Registration.AssignableFilter = new Func<Type, bool>(keyedItem.Registration.IsKeyedBaseMatch))), new Func<Type, Type>(keyedItem.AssignAndLog)), PluginContainer.DelegateCache.InterfaceNameKeySelector ?? (PluginContainer.DelegateCache.InterfaceNameKeySelector = new Func<Type, object>(PluginContainer.DelegateCache.Shared.GetFirstInterfaceKey)), keyedItem.Registration.baseInterface), keyedItem.Registration.KeyFactory ?? (keyedItem.Registration.KeyFactory = new Func<Type, object>(keyedItem.Registration.BuildKey)), keyedItem.Registration.baseInterface);
            }
        }
        /// <summary>
        /// Registers every type assignable to baseInterface, except baseInterface itself, as itself
        /// and as each interface it implements, without keys or shared instances, like the
        /// non-keyed branch of RegisterImplementations.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterSelfAndInterfaces(Type baseInterface)
        {
            PluginContainer.AssignableRegistrationState assignableState = new PluginContainer.AssignableRegistrationState();
            assignableState.baseInterface = baseInterface;
            foreach (var assembly in assemblies)
            {
                RegistrationExtensions.AsSelf<object>(RegistrationExtensions.AsImplementedInterfaces<object>(RegistrationExtensions.Where<object, Autofac.Features.Scanning.ScanningActivatorData, Autofac.Builder.DynamicRegistrationStyle>(RegistrationExtensions.RegisterAssemblyTypes(builder, new Assembly[]{
                assembly}), assignableState.AssignableFilter ?? (assignableState.AssignableFilter = new Func<Type, bool>(assignableState.IsBaseAssignable)))));
            }
        }
        /// <summary>
        /// Must follow all Register calls, since registrations added to the builder afterwards
        /// aren't part of the built container.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildContainer()
        {
            this.container = this.builder.Build();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasService<T>()
        {
            return this.container.IsRegistered<T>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasServiceType(Type type)
        {
            return this.container.IsRegistered(type);
        }

        /// <summary>
        /// Keys are compared exactly as given; every registration key here is lowercased, so
        /// "CsvReader" isn't found while "csvreader" is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasKeyedService<T>(string key)
        {
            return this.container.IsRegisteredWithKey<T>(key);
        }

        /// <summary>
        /// Checks the key first so a missing key is logged and yields default(T), null for
        /// reference types, rather than throwing; an exception while creating the instance is also
        /// logged and mapped to default(T), so callers must test the result. args supply Autofac
        /// parameters for this resolve only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T ResolveKeyed<T>(string key, params Autofac.Core.Parameter[] args)
        {
            if (this.container.IsRegisteredWithKey<T>(key))
            {
                try
                {
                    return this.container.ResolveKeyed<T>(key, args);
                }
                catch (Exception ex)
                {
                    logger.Error("Resolve出错", ex);
                    return default(T);
                }
            }
            else
            {
                logger.Error(string.Format("找不到键为{0}的类型", key));
                return default(T);
            }
        }

        /// <summary>
        /// Same contract as ResolveKeyed for the unkeyed service T; a missing registration logs T's
        /// name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Resolve<T>(params Autofac.Core.Parameter[] args)
        {
            if (this.container.IsRegistered(typeof(T)))
            {
                try
                {
                    return this.container.Resolve<T>(args);
                }
                catch (Exception ex)
                {
                    logger.Error("Resolve出错", ex);
                    return default(T);
                }
            }
            else
            {
                logger.Error(string.Format("找不到{0}实例", typeof(T).Name));
                return default(T);
            }
        }

        /// <summary>
        /// Non-generic form for types known only at runtime; returns null both when type isn't
        /// registered and when resolving throws, with the cause only in the log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ResolveType(Type type, params Autofac.Core.Parameter[] args)
        {
            if (this.container.IsRegistered(type))
            {
                try
                {
                    return this.container.Resolve(type, args);
                }
                catch (Exception ex)
                {
                    logger.Error("Resolve出错", ex);
                    return null;
                }
            }
            else
            {
                logger.Error(string.Format("找不到{0}实例", type.Name));
                return null;
            }
        }

        /// <summary>
        /// Holds the target type for RegisterImplementations and caches one predicate per branch,
        /// so each is built at most once per call.
        /// </summary>
        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class AssignableTypeFilter
        {
            public Type type;
            public Func<Type, bool> cachedAssignableFilter;
            public Func<Type, bool> cachedInterfaceFilter;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static AssignableTypeFilter()
            {
                LicenseManager.Validate(typeof(PluginContainer.AssignableTypeFilter));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsAssignableToTarget(Type t)
            {
                // With type IReader, class CsvReader passes while IReader itself is dropped, so
                // the target type is never registered as its own implementation.
                return type.IsAssignableFrom(t) && t != type;
            }

            /// <summary>
            /// Same test as IsAssignableToTarget, used by the non-keyed branch.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesTargetType(Type t)
            {
                return type.IsAssignableFrom(t) && t != type;
            }
        }

        /// <summary>
        /// Static slots for key and service selectors that depend on no call argument; each is
        /// created on first use and then shared by every PluginContainer and every call.
        /// </summary>
        [Serializable]
        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class DelegateCache
        {
            public static readonly PluginContainer.DelegateCache Shared;
            public static Func<Type, object> NameKeySelector;
            public static Func<Type, Type> FirstInterfaceSelector;
            public static Func<Type, object> InterfaceKeySelector;
            public static Func<Type, object> TypeNameKeySelector;
            public static Func<Type, object> InterfaceNameKeySelector;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static DelegateCache()
            {
                LicenseManager.Validate(typeof(PluginContainer.DelegateCache));
                Shared = new PluginContainer.DelegateCache();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal object ToLowerName(Type t)
            {
                return t.Name.ToLower();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Type GetFirstInterface(Type t)
            {
                // Takes entry 0 of GetInterfaces, so a matched type with no interfaces throws
                // IndexOutOfRangeException during scanning.
                return t.GetInterfaces()[0];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal object GetFirstInterfaceLowerName(Type t)
            {
                // Used by RegisterKeyedImplementations; e.g. CsvReader : IReader gives "ireader".
                return t.GetInterfaces()[0].Name.ToLower();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal object GetLowerTypeName(Type t)
            {
                // Same result as ToLowerName; supplies the class-name key in
                // RegisterKeyedImplementations.
                return t.Name.ToLower();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal object GetFirstInterfaceKey(Type t)
            {
                // Supplies the interface-name key in RegisterKeyedWithPrefix, with the same
                // first-interface rule as GetFirstInterface.
                return t.GetInterfaces()[0].Name.ToLower();
            }
        }

        /// <summary>
        /// Per-call state for RegisterKeyedByInterface: the base type and its lazily built filter.
        /// </summary>
        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class BaseInterfaceFilter
        {
            public Type baseInterface;
            public Func<Type, bool> CachedFilter;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static BaseInterfaceFilter()
            {
                LicenseManager.Validate(typeof(PluginContainer.BaseInterfaceFilter));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesBaseInterface(Type t)
            {
                // Accepts implementers or subtypes of baseInterface and rejects baseInterface
                // itself.
                return baseInterface.IsAssignableFrom(t) && t != baseInterface;
            }
        }

        /// <summary>
        /// Per-call state for RegisterKeyedImplementations, shared by all its assemblies.
        /// </summary>
        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class InterfaceRegistrationState
        {
            public Type baseInterface;
            public Func<Type, bool> BaseInterfaceFilter;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static InterfaceRegistrationState()
            {
                LicenseManager.Validate(typeof(PluginContainer.InterfaceRegistrationState));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsBaseInterfaceMatch(Type t)
            {
                return baseInterface.IsAssignableFrom(t) && t != baseInterface;
            }
        }

        /// <summary>
        /// Per-assembly holder whose AssignServiceType acts as the service mapping: it returns the
        /// scanned type's first interface and records that interface and the class name in the
        /// fields.
        /// </summary>
        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class ServiceTypeKey
        {
            public Type type;
            public string key;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static ServiceTypeKey()
            {
                LicenseManager.Validate(typeof(PluginContainer.ServiceTypeKey));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Type AssignServiceType(Type t)
            {
                type = t.GetInterfaces()[0];
                key = t.Name;
                return type;
            }
        }

        /// <summary>
        /// Per-call state for RegisterKeyedWithPrefix, shared by all per-assembly items, so the
        /// filter and key factory are each created once per call.
        /// </summary>
        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class KeyedRegistrationState
        {
            public Type baseInterface;
            public string keyPrefix;
            public Func<Type, bool> AssignableFilter;
            public Func<Type, object> KeyFactory;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static KeyedRegistrationState()
            {
                LicenseManager.Validate(typeof(PluginContainer.KeyedRegistrationState));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsKeyedBaseMatch(Type t)
            {
                return baseInterface.IsAssignableFrom(t) && t != baseInterface;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal object BuildKey(Type t)
            {
                // Lowercases both parts, so prefix "Export" and class CsvWriter give "export", the
                // resource separator, then "csvwriter"; a null keyPrefix throws here.
                return keyPrefix.ToLower() + StringResources.GetString(4586) + t.Name.ToLower();
            }
        }

        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class KeyedRegistrationItem
        {
            public Type type;
            public string key;
            public PluginContainer.KeyedRegistrationState Registration;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static KeyedRegistrationItem()
            {
                LicenseManager.Validate(typeof(PluginContainer.KeyedRegistrationItem));
            }

            /// <summary>
            /// Acts as the service mapping for RegisterKeyedWithPrefix: returns the first interface
            /// and logs two Info lines, first the class name with that interface's full name, then
            /// the interface-name key, the prefixed key built as in BuildKey, and the base type's
            /// full name.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Type AssignAndLog(Type t)
            {
                type = t.GetInterfaces()[0];
                key = t.Name;
                PluginContainer.logger.Info(string.Format(StringResources.GetString(6224), key, type.FullName));
                PluginContainer.logger.Info(string.Format(StringResources.GetString(6288), t.GetInterfaces()[0].Name.ToLower(), Registration.keyPrefix.ToLower() + StringResources.GetString(4586) + t.Name.ToLower(), Registration.baseInterface.FullName));
                return type;
            }
        }

        /// <summary>
        /// Per-call state for RegisterSelfAndInterfaces: the base type and its lazily built filter.
        /// </summary>
        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class AssignableRegistrationState
        {
            public Type baseInterface;
            public Func<Type, bool> AssignableFilter;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static AssignableRegistrationState()
            {
                LicenseManager.Validate(typeof(PluginContainer.AssignableRegistrationState));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsBaseAssignable(Type t)
            {
                return baseInterface.IsAssignableFrom(t) && t != baseInterface;
            }
        }
    }
}
