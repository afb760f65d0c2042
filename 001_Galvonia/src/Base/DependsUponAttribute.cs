/*
 * Lets members declare, by attribute, which other members they follow, and turns those
 * declarations into change notifications. MapDependencies must run for an instance first: once per
 * runtime type it reflects over public members and fills three static lookup tables that map a
 * member name to the properties, plain methods and CanExecute_ methods depending on it. For dotted
 * or indexed paths it also binds a new DependencyObject to the instance. RaiseDependencies later
 * reads the tables to raise PropertyChanged or CanExecuteChanged, or to invoke dependent methods,
 * and all instances of a type share the same tables.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Galvonia.Interfaces;

namespace Galvonia.Base
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
    public class DependsUponAttribute : Attribute
    {
        #region Fields

        /// <summary>
        /// Set once in the static constructor and used by MapDependencies to create the
        /// DependencyObject and its bindings on the dispatcher's thread.
        /// </summary>
        private static readonly Threading.Dispatcher.IDispatcherHelper _dispatcher = null;
        /// <summary>
        /// Methods whose names start with this prefix are treated as command guards, and the prefix
        /// is stripped to get the command name passed to RaiseCanExecuteChangedEvent.
        /// </summary>
        public const string CAN_EXECUTE_PREFIX = "CanExecute_";
        /// <summary>
        /// Keyed by runtime type; each inner dictionary maps a changed member name to the
        /// properties that list it in a simple DependsUpon. Filled once per type under _mapLocker.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IDictionary<string, List<string>>> _propertyMap = new ConcurrentDictionary<Type, IDictionary<string, List<string>>>();
        /// <summary>
        /// Same shape as _propertyMap, but the values are public methods without the CanExecute_
        /// prefix, invoked when the key member changes.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IDictionary<string, List<string>>> _methodMap = new ConcurrentDictionary<Type, IDictionary<string, List<string>>>();
        /// <summary>
        /// Same shape again, but the values are the CanExecute_ methods whose commands must
        /// re-query when the key member changes.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IDictionary<string, List<string>>> _commandMap = new ConcurrentDictionary<Type, IDictionary<string, List<string>>>();
        private static readonly object _mapLocker = new object();
        /// <summary>
        /// Incremented for each registered property so every generated name is distinct, because
        /// WPF rejects registering the same property name twice for one owner type.
        /// </summary>
        private static int _depPropMoniker = 0;
        #endregion

        #region Properties

        /// <summary>
        /// The path given to the constructor, such as "Price", "Order.Price" or "Items[0]".
        /// </summary>
        public string DependencyName { get; private set; }

        /// <summary>
        /// True when the path contains '.' or '['. Such paths are watched through WPF bindings
        /// instead of the static tables.
        /// </summary>
        public bool HasComplexDependencies { get; private set; }
        /// <summary>
        /// Defaults to true only for simple paths. When true, VerifyDependancies requires the name
        /// to be a public property of the type.
        /// </summary>
        public bool VerifyStaticExistence { get; set; }
        #endregion

        #region Constructors and Destructors

        static DependsUponAttribute()
        {
            try
            {
                // Asks the container for the dispatcher helper, and uses a helper with a dummy
                // logger if that lookup throws for any reason.
                _dispatcher = IoC.Current.Container.GetInstance<Threading.Dispatcher.IDispatcherHelper>();

            }
            catch
            {
                _dispatcher = new Threading.Dispatcher.DispatcherHelper(new Infrastructure.Logger.DummyLogger());
            }
        }


        public DependsUponAttribute(string propertyName)
        {
            // Whitespace-only names are rejected too, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            DependencyName = propertyName;
            // Example: "Order.Price" splits into two parts and "Items[0]" into "Items" and "0]",
            // so both count as complex, while "Price" stays one part and counts as simple.
            List<string> pathParts = propertyName.Split(new[] { '.', '[' }).ToList();
            HasComplexDependencies = pathParts.Count >= 2;
            VerifyStaticExistence = !HasComplexDependencies;
        }
        #endregion

        #region Public methods


        public static DependencyObject MapDependencies<T>(T i_Instance) where T : class, ISupportDependsUpon
        {
            Type type = i_Instance.GetType();

            // The lock makes the check and the three TryAdd calls one step, so a type's three
            // tables are built together and only once even under concurrent calls.
            lock (_mapLocker)
            {
                if (!_propertyMap.ContainsKey(type))
                {
                    _propertyMap.TryAdd(type,
                                       MapDependencies(() => type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)));
                    // Plain methods and CanExecute_ methods are split by prefix into separate
                    // tables, so RaiseDependencies can invoke the first and raise
                    // CanExecuteChanged for the second.
                    _methodMap.TryAdd(type,
                                     MapDependencies(
                                         () =>
                                             type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
                                                 .Where(method => !method.Name.StartsWith(CAN_EXECUTE_PREFIX))));
                    _commandMap.TryAdd(type,
                                      MapDependencies(() =>
                                                          {
                                                              return type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
                                                                         .Where(method => method.Name.StartsWith(CAN_EXECUTE_PREFIX));
                                                          }));
                }
            }

            // Unlike the cached tables, the complex map is rebuilt on every call, because each
            // instance needs its own bindings. Its keys are paths like "Order.Price" and its
            // values are the properties that follow them.
            IDictionary<string, List<string>> treeMap = MapDependencies(() => type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy),
                                                                        true);
            DependencyObject dependencyObject = null;
            // DependencyObject has thread affinity, so it and its bindings are created inside the
            // dispatcher call.
            _dispatcher.Invoke(() =>
                                   {
                                       dependencyObject = new DependencyObject();
                                       //Map out properties
                                       foreach (var pair in treeMap.Where(p => p.Value != null && p.Value.Count > 0))
                                       {
                                           // Copy captured by the change callback below, so each
                                           // callback raises the dependents of its own path.
                                           var localPair = pair;

                                           // Register property for notify
                                           string propName = string.Format("{0}.{1}_OnDependsUponNotify",
                                                                           i_Instance.GetType().ToString().Replace("+", "."), System.Threading.Interlocked.Increment(ref _depPropMoniker));
                                           // Registers a throwaway object-typed property on
                                           // DependencyObject whose change callback raises the
                                           // dependents. The one-way binding below feeds it the
                                           // value at the path, so any change along "Order.Price"
                                           // fires the callback.
                                           DependencyProperty depProp =
                                               DependencyProperty.Register(
                                                   propName, typeof(object),
                                                   dependencyObject.GetType(),
                                                   new PropertyMetadata(
                                                       (i_D, i_E) => RaiseDependencyProperties(i_Instance, localPair.Value)));

                                           // Map Dependency object
                                           var binding = new Binding
                                                             {
                                                                 Source = i_Instance,
                                                                 Path = new PropertyPath(localPair.Key),
                                                                 Mode = BindingMode.OneWay,
                                                             };

                                           BindingOperations.SetBinding(
                                               dependencyObject,
                                               depProp, binding);
                                       }

                                       // Repeats the property loop for complex DependsUpon on
                                       // methods. This search omits FlattenHierarchy, unlike the
                                       // method tables built under the lock.
                                       IDictionary<string, List<string>> methodTreeMap = MapDependencies(() =>
                                                                                                             type.GetMethods(BindingFlags.Public |
                                                                                                                             BindingFlags.Instance)
                                                                                                                 .Cast<MemberInfo>(), true);
                                       foreach (var pair in methodTreeMap.Where(p => p.Value != null && p.Value.Count > 0))
                                       {
                                           var localPair = pair;

                                           // Register property for notify
                                           string propName = string.Format("{0}.{1}_OnDependsUponNotify",
                                                                           i_Instance.GetType().ToString().Replace("+", "."), System.Threading.Interlocked.Increment(ref _depPropMoniker));
                                           DependencyProperty depProp =
                                               DependencyProperty.Register(
                                                   propName, typeof(object),
                                                   dependencyObject.GetType(),
                                                   new PropertyMetadata(
                                                       (i_D, i_E) => RaiseDependencyProperties(i_Instance, localPair.Value)));

                                           // Map Dependency object
                                           var binding = new Binding
                                           {
                                               Source = i_Instance,
                                               Path = new PropertyPath(localPair.Key),
                                               Mode = BindingMode.OneWay,
                                           };

                                           BindingOperations.SetBinding(
                                               dependencyObject,
                                               depProp, binding);
                                       }
                                   });

            // Runs after binding, so an unknown simple name throws ArgumentException only after
            // the tables and bindings exist.
            VerifyDependancies(type);
            return dependencyObject;
        }

        /// <summary>
        /// Raises what depends upon the member <paramref name="i_name"/> of the instance: its dependent
        /// properties and commands, and its dependent methods.
        /// </summary>
        public static void RaiseDependencies<T>(T i_Instance, string i_name) where T : class, ISupportDependsUpon
        {
            Type type = i_Instance.GetType();
            // Without a prior MapDependencies call for this type, none of the three lookups find
            // anything and the call does nothing.
            if (_propertyMap.ContainsKey(type) && _propertyMap[type].ContainsKey(i_name))
            {
                RaiseDependencyProperties(i_Instance, _propertyMap[type][i_name]);
            }
            // Example: when "Price" changes and CanExecute_Save depends on it, the command name
            // "Save" is passed to RaiseCanExecuteChangedEvent.
            FireChangesOnDependentCommands(type, i_name, method => i_Instance.RaiseCanExecuteChangedEvent(method.Replace(CAN_EXECUTE_PREFIX, "")));
            ExecuteDependentMethods(i_Instance, i_name);
        }

        private static void RaiseDependencyProperties<T>(T instance, List<string> depProps) where T : class, ISupportDependsUpon
        {
            Type instanceType = instance.GetType();
            // Each name is tried first as a property, then as a method. A CanExecute_ method
            // raises its command, and any other method runs only if it takes no parameters.
            depProps.Each(p =>
            {
                var methodInfo = instanceType.GetMethod(p);
                if (instanceType.GetProperty(p) != null)
                {
                    instance.RaisePropertyChanged(p);
                }
                else if (methodInfo != null)
                {
                    if (methodInfo.Name.Contains(CAN_EXECUTE_PREFIX))
                        instance.RaiseCanExecuteChangedEvent(methodInfo.Name.Replace(CAN_EXECUTE_PREFIX, ""));
                    else
                    {
                        if (!methodInfo.GetParameters().Any())
                            methodInfo.Invoke(instance, null);
                    }
                }
            });
        }

        public static IDictionary<string, List<string>> MapDependencies(Func<IEnumerable<MemberInfo>> getInfo, bool complex = false)
        {
            // Overloads share a name, so GroupBy keeps only the first member found. The complex
            // flag keeps either simple or complex attributes, never both, in one map.
            var map = getInfo()
                .GroupBy(i_X => i_X.Name)
                .Select(x => x.First())
                .ToDictionary(p => p.Name, p => p.GetCustomAttributes(typeof(DependsUponAttribute), true)
                                                 .Cast<DependsUponAttribute>()
                                                 .Where(a => (complex && a.HasComplexDependencies) || (!complex && !a.HasComplexDependencies))
                                                 .Select(a => a.DependencyName)
                                                 .ToList());
            // Example: before inversion, {"Total": ["Price","Qty"], "Tax": ["Price"]} lists what
            // each member depends on. Afterwards it becomes {"Price": ["Total","Tax"], "Qty":
            // ["Total"]}, which is keyed by what changes.
            return Invert(map);
        }

        private static IDictionary<string, List<string>> Invert(IDictionary<string, List<string>> map)
        {
            // Pairs every member with each name it depends on. Members with an empty list add no
            // pairs and so never appear as values.
            var flattened = map.Keys.SelectMany(key => map[key], (key, value) => new { key, value })
                .Where(a => a.value != null).Select(a => new { Key = a.key, Value = a.value });
            var values = flattened.Select(x => x.Value).Distinct();
            // A member that names the same dependency twice appears twice in that dependency's
            // list, because only the keys are made distinct.
            return values.ToDictionary(x => x, x => flattened.Where(item => item.Value == x).Select(item => item.Key).ToList());
        }

        private static void VerifyDependancies(Type type)
        {
            // Only attributes with VerifyStaticExistence set are checked, and each name must
            // resolve to a public instance property. A method name fails the check.
            var methodInfos = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>();
            var propertyInfos = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var properties = methodInfos.Union(propertyInfos).SelectMany(i_method => i_method.GetCustomAttributes(typeof(DependsUponAttribute), true)
                .Cast<DependsUponAttribute>()).Where(i_attribute => i_attribute.VerifyStaticExistence).Select(i_attribute => i_attribute.DependencyName);
            properties.Each(name => VerifyDependancy(type, name));
        }

        private static void VerifyDependancy(Type type, string i_propertyName)
        {
            // An index suffix is cut off before the lookup, so "Items[0]" is checked as "Items". A
            // '[' at position 0 leaves the name unchanged.
            int indexOf = i_propertyName.IndexOf('[');
            if (indexOf > 0)
            {
                i_propertyName = i_propertyName.Substring(0, indexOf);
            }
            var property = type.GetProperty(i_propertyName);
            if (property == null)
            {
                throw new ArgumentException("DependsUpon Property Does Not Exist: " + i_propertyName);
            }

        }

        private static void ExecuteDependentMethods<T>(T instance, string name)
        {
            Type type = instance.GetType();

            // Invokes each plain method that depends on the changed member, in table order.
            if ((_methodMap != null) && _methodMap.ContainsKey(type) && _methodMap[type].ContainsKey(name))
            {
                _methodMap[type][name].Each(method => ExecuteMethod(instance, method));
            }
        }

        private static void FireChangesOnDependentCommands(Type type, string i_name, Action<string> raiseCanExeChanged)
        {
            if ((_commandMap != null) && _commandMap.ContainsKey(type) && _commandMap[type].ContainsKey(i_name))
            {
                _commandMap[type][i_name].Each(raiseCanExeChanged);
            }
        }

        #endregion

        #region Non-public Methods

        private static void ExecuteMethod<T>(T instance, string i_name)
        {

            // A name that matches no public method is skipped silently. A match is invoked with no
            // arguments.
            MethodInfo method = instance.GetType().GetMethod(i_name);
            if (method == null)
            {
                return;
            }
            method.Invoke(instance, null);
        }

        #endregion
    }
}
