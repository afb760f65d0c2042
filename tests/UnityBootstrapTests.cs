/*
 * Tests that Bootstrap.RegisterUnityTypes fills a Unity container from the attribute placed on
 * types. Register passes every public nested type of this class, attributed or not. This lets
 * classes without the attribute be found as implementations of an attributed interface. Lifetimes
 * are checked by resolving twice and comparing instances with Same or NotSame, and each test
 * builds its own container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvonia.UnityBootstrap;
using Unity;
using Xunit;
using UnityAttribute = Galvonia.UnityBootstrap.Unity;

namespace Inspect.Tests
{
    public class UnityBootstrapTests
    {
        #region Types carrying the attribute

        [UnityAttribute]
        public class SingletonClass { }

        [UnityAttribute(i_Lifetime: UnityLifetime.Transient)]
        public class TransientClass { }

        [UnityAttribute(UnityBehavior.Ignored)]
        public class IgnoredClass { }

        /// <summary>
        /// The lifetime given on the interface applies to the mapping, so each IPlain resolve
        /// yields a new Plain.
        /// </summary>
        [UnityAttribute(Type = UnityType.Interface, Lifetime = UnityLifetime.Transient)]
        public interface IPlain { }
        public class Plain : IPlain { }

        /// <summary>
        /// The open generic interface is mapped, so IGeneric&lt;int&gt; resolves to
        /// Generic&lt;int&gt;.
        /// </summary>
        [UnityAttribute(Type = UnityType.Interface)]
        public interface IGeneric<T> { }
        public class Generic<T> : IGeneric<T> { }

        /// <summary>
        /// Auto on an interface is expected to map IAuto to Auto as a single instance. On the class
        /// below, it registers the class itself with the transient lifetime.
        /// </summary>
        [UnityAttribute(Type = UnityType.Auto)]
        public interface IAuto { }
        public class Auto : IAuto { }

        [UnityAttribute(Type = UnityType.Auto, Lifetime = UnityLifetime.Transient)]
        public class AutoClass { }

        /// <summary>
        /// Singletone is expected to give one shared instance even though the lifetime says
        /// Transient.
        /// </summary>
        [UnityAttribute(Type = UnityType.Singletone, Lifetime = UnityLifetime.Transient)]
        public interface ISingle { }
        public class Single : ISingle { }

        [UnityAttribute(i_Lifetime: UnityLifetime.PerResolve)]
        public class PerResolveClass { }

        /// <summary>
        /// TwoPerResolve is transient, but both of its constructor arguments must be the same
        /// PerResolveClass within one resolve and a different one in the next resolve.
        /// </summary>
        [UnityAttribute(i_Lifetime: UnityLifetime.Transient)]
        public class TwoPerResolve
        {
            public TwoPerResolve(PerResolveClass i_First, PerResolveClass i_Second)
            {
                First = i_First;
                Second = i_Second;
            }

            public PerResolveClass First { get; }
            public PerResolveClass Second { get; }
        }

        /// <summary>
        /// Only Square is concrete among the IShape types, and IShape is expected to resolve to it
        /// rather than to the abstract base or the derived interface.
        /// </summary>
        [UnityAttribute(Type = UnityType.Interface)]
        public interface IShape { }
        public class Square : ShapeBase { }
        public abstract class ShapeBase : IShape { }
        public interface IRoundShape : IShape { }

        #endregion

        private static IUnityContainer Register()
        {
            var container = new UnityContainer();
            // GetNestedTypes with no flags returns public nested types only, and every type above
            // is public.
            List<Type> types = typeof(UnityBootstrapTests).GetNestedTypes().ToList();
            Bootstrap.RegisterUnityTypes(container, types);
            return container;
        }

        [Fact]
        public void RegisterUnityTypes_RegistersAttributedClassesWithTheirLifetime()
        {
            var container = Register();

            Assert.Same(container.Resolve<SingletonClass>(), container.Resolve<SingletonClass>());
            Assert.NotSame(container.Resolve<TransientClass>(), container.Resolve<TransientClass>());
            Assert.False(container.IsRegistered(typeof(IgnoredClass)));
            var twice = container.Resolve<TwoPerResolve>();
            Assert.Same(twice.First, twice.Second);
            Assert.NotSame(twice.First, container.Resolve<TwoPerResolve>().First);
        }

        [Fact]
        public void RegisterUnityTypes_MapsInterfaces_GenericOnesToo()
        {
            var container = Register();

            Assert.IsType<Plain>(container.Resolve<IPlain>());
            Assert.NotSame(container.Resolve<IPlain>(), container.Resolve<IPlain>());
            Assert.IsType<Generic<int>>(container.Resolve<IGeneric<int>>());
            Assert.IsType<Square>(container.Resolve<IShape>());
        }

        [Fact]
        public void RegisterUnityTypes_AutoFollowsTheType_AndSingletoneIsAlwaysOneInstance()
        {
            var container = Register();

            Assert.IsType<Auto>(container.Resolve<IAuto>());
            Assert.Same(container.Resolve<IAuto>(), container.Resolve<IAuto>());
            Assert.True(container.IsRegistered(typeof(AutoClass)));
            Assert.NotSame(container.Resolve<AutoClass>(), container.Resolve<AutoClass>());
            Assert.IsType<Single>(container.Resolve<ISingle>());
            Assert.Same(container.Resolve<ISingle>(), container.Resolve<ISingle>());
        }
    }
}
