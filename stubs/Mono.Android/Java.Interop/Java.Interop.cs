// Stand-in for Java.Interop (Mono.Android): the JNI runtime that generated bindings call, working
// without a Java VM. The "Java side" is plain .NET code: the classes of the stand-in itself
// (android/..., java/...) and the assemblies a binding names with [assembly: JavaLibrary(...)]
// (its jar). A Java class is the .NET type whose JNI name is asked for: its [Register] name, or its
// namespace in lower case and its name ("Com.Acme.Sdk.Api.Callback" is com/acme/sdk/Api$Callback).
// JavaVM keeps the handle table: each handle stands for one Java-side object and, once the binding
// wraps it, one managed peer. Methods and fields named by class, name and JNI signature are
// dispatched to the Java side's members of that name whose parameters have that signature; Java
// code calls back into managed peers (the app's callbacks) through the [Register] connectors of the
// binding, as an Android callable wrapper does.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Android.Runtime;

namespace Java.Interop
{
    /// <summary>Names the assembly that holds the Java library a binding wraps (its jar).</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class JavaLibraryAttribute : Attribute
    {
        public JavaLibraryAttribute(string assemblyName) { AssemblyName = assemblyName; }
        public string AssemblyName { get; }
    }

    /// <summary>Exposes a managed method to Java under its name (here: callable by reflection as it is).</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
        public bool IsValid => Handle != IntPtr.Zero;
    }

    /// <summary>One JNI argument: a primitive or an object handle, as the signature says.</summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [System.Runtime.InteropServices.FieldOffset(0)] internal bool z;
        [System.Runtime.InteropServices.FieldOffset(0)] internal sbyte b;
        [System.Runtime.InteropServices.FieldOffset(0)] internal char c;
        [System.Runtime.InteropServices.FieldOffset(0)] internal short s;
        [System.Runtime.InteropServices.FieldOffset(0)] internal int i;
        [System.Runtime.InteropServices.FieldOffset(0)] internal long j;
        [System.Runtime.InteropServices.FieldOffset(0)] internal float f;
        [System.Runtime.InteropServices.FieldOffset(0)] internal double d;
        [System.Runtime.InteropServices.FieldOffset(0)] internal IntPtr l;

        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(sbyte value) : this() { b = value; }
        public JniArgumentValue(char value) : this() { c = value; }
        public JniArgumentValue(short value) : this() { s = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(long value) : this() { j = value; }
        public JniArgumentValue(float value) : this() { f = value; }
        public JniArgumentValue(double value) : this() { d = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }
        public JniArgumentValue(JniObjectReference value) : this() { l = value.Handle; }

        internal object Get(char code)
        {
            switch (code)
            {
                case 'Z': return z;
                case 'B': return b;
                case 'C': return c;
                case 'S': return s;
                case 'I': return i;
                case 'J': return j;
                case 'F': return f;
                case 'D': return d;
                default: return l;
            }
        }
    }

    /// <summary>A Java class as the binding holds it: its name and its class handle.</summary>
    public sealed class JniType
    {
        internal JniType(string name)
        {
            Name = name;
            PeerReference = new JniObjectReference(JavaVM.ClassHandle(name));
        }

        public string Name { get; }
        public JniObjectReference PeerReference { get; }
    }

    /// <summary>The members of one Java class, reached by "name.signature" as the binding encodes them.</summary>
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniType(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
            InstanceFields = new JniInstanceFields(this);
        }

        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniStaticFields StaticFields { get; }
        public JniInstanceFields InstanceFields { get; }

        internal Type JavaType => JavaVM.FindJavaType(JniPeerType.Name) ?? throw new Java.Lang.NoClassDefFoundError(JniPeerType.Name);

        internal static (string name, string signature) Split(string encodedMember)
        {
            int dot = encodedMember.IndexOf('.');
            return (encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1));
        }

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers members;
            internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

            /// <summary>
            /// Creates the Java object of the nearest bound class (a managed subclass is its own
            /// callable wrapper and gets its peer's Java object).
            /// </summary>
            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                var type = declaringType;
                while (type != null && type.GetCustomAttribute<RegisterAttribute>(false)?.DoNotGenerateAcw != true)
                    type = type.BaseType;
                var javaType = JavaVM.FindJavaType(type?.GetCustomAttribute<RegisterAttribute>(false).Name ?? members.JniPeerType.Name);
                if (javaType == null)
                    return new JniObjectReference(JavaVM.NewPending());
                return new JniObjectReference(JavaVM.ToHandle(JavaVM.Construct(javaType, constructorSignature, parameters)));
            }

            public unsafe void FinishCreateInstance(string constructorSignature, IJavaObject self, JniArgumentValue* parameters)
            {
            }

            unsafe object Invoke(string encodedMember, IJavaObject self, JniArgumentValue* parameters)
            {
                var (name, signature) = Split(encodedMember);
                return JavaVM.CallJava(JavaVM.ToJava(self.Handle), name, signature, parameters);
            }

            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaObject self, JniArgumentValue* parameters) => Invoke(encodedMember, self, parameters);
            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaObject self, JniArgumentValue* parameters) => (bool)Invoke(encodedMember, self, parameters);
            public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaObject self, JniArgumentValue* parameters) => Convert.ToInt32(Invoke(encodedMember, self, parameters));
            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaObject self, JniArgumentValue* parameters)
                => new JniObjectReference(JavaVM.ToHandle(Invoke(encodedMember, self, parameters)));
        }

        public sealed class JniStaticMethods
        {
            readonly JniPeerMembers members;
            internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

            unsafe object Invoke(string encodedMember, JniArgumentValue* parameters)
            {
                var (name, signature) = Split(encodedMember);
                return JavaVM.CallStatic(members.JavaType, name, signature, parameters);
            }

            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
                => new JniObjectReference(JavaVM.ToHandle(Invoke(encodedMember, parameters)));
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers members;
            internal JniStaticFields(JniPeerMembers members) { this.members = members; }

            public JniObjectReference GetObjectValue(string encodedMember)
                => new JniObjectReference(JavaVM.ToHandle(JavaVM.Field(members.JavaType, Split(encodedMember).name).GetValue(null)));

            public int GetInt32Value(string encodedMember) => Convert.ToInt32(JavaVM.Field(members.JavaType, Split(encodedMember).name).GetValue(null));

            public void SetValue(string encodedMember, JniObjectReference value)
            {
                var field = JavaVM.Field(members.JavaType, Split(encodedMember).name);
                field.SetValue(null, JavaVM.Adapt(JavaVM.ToJava(value.Handle), field.FieldType));
            }
        }

        public sealed class JniInstanceFields
        {
            readonly JniPeerMembers members;
            internal JniInstanceFields(JniPeerMembers members) { this.members = members; }

            object Get(string encodedMember, IJavaObject self)
            {
                var java = JavaVM.ToJava(self.Handle);
                return JavaVM.Field(java.GetType(), Split(encodedMember).name).GetValue(java);
            }

            public int GetInt32Value(string encodedMember, IJavaObject self) => Convert.ToInt32(Get(encodedMember, self));
            public JniObjectReference GetObjectValue(string encodedMember, IJavaObject self) => new JniObjectReference(JavaVM.ToHandle(Get(encodedMember, self)));

            public void SetValue(string encodedMember, IJavaObject self, int value) => Set(encodedMember, self, value);
            public void SetValue(string encodedMember, IJavaObject self, bool value) => Set(encodedMember, self, value);
            public void SetValue(string encodedMember, IJavaObject self, JniObjectReference value) => Set(encodedMember, self, value);

            void Set(string encodedMember, IJavaObject self, object value)
            {
                var java = JavaVM.ToJava(self.Handle);
                var field = JavaVM.Field(java.GetType(), Split(encodedMember).name);
                if (value is JniObjectReference reference)
                    value = JavaVM.Adapt(JavaVM.ToJava(reference.Handle), field.FieldType);
                field.SetValue(java, value);
            }
        }
    }

    /// <summary>
    /// Which managed peer type wraps a Java class: the packages bindings register (their
    /// __TypeRegistrations), then the bound classes' [Register] names.
    /// </summary>
    public static class TypeManager
    {
        static readonly Dictionary<string, List<Converter<string, Type>>> packages = new Dictionary<string, List<Converter<string, Type>>>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static readonly Dictionary<string, Type> bound = new Dictionary<string, Type>();

        public static void RegisterPackages(string[] packageNames, Converter<string, Type>[] lookups)
        {
            lock (packages)
                for (int i = 0; i < packageNames.Length; i++)
                {
                    if (!packages.TryGetValue(packageNames[i], out var list))
                        packages[packageNames[i]] = list = new List<Converter<string, Type>>();
                    list.Add(lookups[i]);
                }
        }

        /// <summary>Entries read "java/class/Name:Managed.Type".</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            var prefix = javaType + ":";
            return mappings.FirstOrDefault(m => m.StartsWith(prefix, StringComparison.Ordinal))?.Substring(prefix.Length);
        }

        static void Scan()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                lock (packages)
                    if (!scanned.Add(assembly))
                        continue;
                if (!assembly.GetReferencedAssemblies().Any(a => a.Name == typeof(TypeManager).Assembly.GetName().Name))
                    continue;
                assembly.GetType("Java.Interop.__TypeRegistrations")?.GetMethod("RegisterPackages", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types)
                {
                    var register = type.GetCustomAttribute<RegisterAttribute>(false);
                    if (register != null && register.DoNotGenerateAcw && !type.IsInterface)
                        lock (packages)
                            bound.TryAdd(register.Name, type);
                }
            }
        }

        internal static Type GetJavaToManagedType(string javaClass)
        {
            Scan();
            int slash = javaClass.LastIndexOf('/');
            List<Converter<string, Type>> lookups;
            lock (packages)
                packages.TryGetValue(slash < 0 ? "" : javaClass.Substring(0, slash), out lookups);
            foreach (var lookup in lookups ?? new List<Converter<string, Type>>())
            {
                var type = lookup(javaClass);
                if (type != null)
                    return type;
            }
            lock (packages)
                return bound.TryGetValue(javaClass, out var t) ? t : null;
        }

        /// <summary>
        /// The peer type for a Java object wanted as <paramref name="target"/>: the bound type of
        /// its class (or of its nearest bound superclass), else the target, through its invoker
        /// where the target is an interface or abstract.
        /// </summary>
        internal static Type GetPeerType(object java, Type target)
        {
            foreach (var name in JavaVM.ClassNames(java))
            {
                var type = GetJavaToManagedType(name);
                if (type != null && target.IsAssignableFrom(type))
                    return Invoker(type);
            }
            return Invoker(target);
        }

        static Type Invoker(Type type)
        {
            if (!type.IsInterface && !type.IsAbstract)
                return type;
            var invoker = type.IsInterface ? type.GetCustomAttribute<RegisterAttribute>(false)?.Connector : null;
            return type.Assembly.GetType(string.IsNullOrEmpty(invoker) ? type.FullName + "Invoker" : invoker.Split(',')[0].Trim())
                ?? throw new InvalidCastException("No invoker for " + type.FullName);
        }
    }

    /// <summary>
    /// The Java side's view of a managed peer that implements a Java interface (an Android
    /// callable wrapper): calls go to the peer through the binding's connector for that method.
    /// </summary>
    public class CallableWrapper : DispatchProxy
    {
        internal Java.Lang.Object Peer { get; set; }

        protected override object Invoke(MethodInfo method, object[] args)
            => JavaVM.CallManaged(Peer, method.Name, JavaVM.Signature(method), args, method.ReturnType);
    }

    /// <summary>The handle table and the dispatch between the bindings and the Java side.</summary>
    internal static class JavaVM
    {
        sealed class Entry
        {
            public object Java;
            public Java.Lang.Object Peer;
        }

        const BindingFlags AnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        const BindingFlags AnyStatic = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, Entry> entries = new Dictionary<IntPtr, Entry>();
        static readonly Dictionary<object, IntPtr> handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, Java.Lang.Class> classes = new Dictionary<string, Java.Lang.Class>();
        static readonly ConditionalWeakTable<Java.Lang.Object, Dictionary<Type, object>> wrappers = new ConditionalWeakTable<Java.Lang.Object, Dictionary<Type, object>>();
        static readonly ConcurrentDictionary<(Type, string, string, bool), MethodBase> methods = new ConcurrentDictionary<(Type, string, string, bool), MethodBase>();
        static readonly ConcurrentDictionary<(Type, string, string), Delegate> connectors = new ConcurrentDictionary<(Type, string, string), Delegate>();
        static readonly Dictionary<string, Type> javaTypes = new Dictionary<string, Type>();
        static int indexedAssemblies = -1;
        static long next = 0x1000;

        // ---- the handle table ----

        static IntPtr Add(object java, Java.Lang.Object peer)
        {
            var handle = new IntPtr(++next);
            entries[handle] = new Entry { Java = java, Peer = peer };
            if (java != null)
                handles[java] = handle;
            return handle;
        }

        /// <summary>The handle of a Java-side object (one per object); a wrapper stands for its peer.</summary>
        internal static IntPtr ToHandle(object java)
        {
            if (java == null)
                return IntPtr.Zero;
            if (java is CallableWrapper wrapper)
                java = wrapper.Peer;
            if (java is Java.Lang.Object peer)
                return peer.Handle;
            lock (gate)
                return handles.TryGetValue(java, out var handle) ? handle : Add(java, null);
        }

        /// <summary>A managed object handed to Java for the first time is its own Java object.</summary>
        internal static IntPtr AddPeer(Java.Lang.Object peer)
        {
            lock (gate)
                return handles.TryGetValue(peer, out var handle) ? handle : Add(peer, peer);
        }

        static readonly ConcurrentDictionary<Type, bool> bound = new ConcurrentDictionary<Type, bool>();

        /// <summary>Whether a class or one of its bases binds a Java class (its peers wrap Java objects made for them).</summary>
        internal static bool IsBound(Type type)
            => bound.GetOrAdd(type, t => Hierarchy(t).Any(b => !b.IsInterface && b.GetCustomAttribute<RegisterAttribute>(false)?.DoNotGenerateAcw == true));

        /// <summary>A handle whose Java object is the managed peer that will adopt it.</summary>
        internal static IntPtr NewPending()
        {
            lock (gate)
                return Add(null, null);
        }

        internal static void Adopt(IntPtr handle, Java.Lang.Object peer)
        {
            lock (gate)
            {
                if (!entries.TryGetValue(handle, out var entry))
                    entries[handle] = entry = new Entry();
                if (entry.Peer == null)
                    entry.Peer = peer;
                if (entry.Java == null)
                {
                    entry.Java = peer;
                    handles[peer] = handle;
                }
            }
        }

        /// <summary>A disposed peer lets go of its handle; a managed object's own Java object goes with it.</summary>
        internal static void Release(IntPtr handle, Java.Lang.Object peer)
        {
            lock (gate)
            {
                if (!entries.TryGetValue(handle, out var entry))
                    return;
                if (entry.Peer == peer)
                    entry.Peer = null;
                if (entry.Java == peer)
                {
                    entries.Remove(handle);
                    handles.Remove(peer);
                }
            }
        }

        /// <summary>Local references of objects no peer holds are dropped when the binding deletes them.</summary>
        internal static void DeleteLocal(IntPtr handle)
        {
            lock (gate)
                if (entries.TryGetValue(handle, out var entry) && entry.Peer == null && !(entry.Java is Java.Lang.Object))
                {
                    entries.Remove(handle);
                    handles.Remove(entry.Java);
                }
        }

        static Entry Get(IntPtr handle)
        {
            lock (gate)
                return entries.TryGetValue(handle, out var entry) ? entry : throw new ArgumentException("Invalid JNI handle 0x" + handle.ToString("x"));
        }

        internal static object ToJava(IntPtr handle) => handle == IntPtr.Zero ? null : Get(handle).Java;

        /// <summary>The one managed peer of a handle, made on first use, of the type the binding maps its class to.</summary>
        internal static object GetPeer(IntPtr handle, Type target)
        {
            if (handle == IntPtr.Zero)
                return null;
            var entry = Get(handle);
            if (entry.Peer != null && target.IsInstanceOfType(entry.Peer))
                return entry.Peer;
            // A managed object that is its own Java object (a stand-in object, a string, a throwable).
            if (target.IsInstanceOfType(entry.Java))
                return entry.Java;
            var type = TypeManager.GetPeerType(entry.Java, target);
            try
            {
                return Activator.CreateInstance(type, AnyInstance, null, new object[] { handle, JniHandleOwnership.DoNotTransfer }, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }

        /// <summary>The Java-side object a peer wraps, where it is not the peer itself.</summary>
        internal static object JavaOf(Java.Lang.Object peer)
        {
            lock (gate)
                return peer.HasHandle && entries.TryGetValue(peer.Handle, out var entry) && entry.Java != peer ? entry.Java : null;
        }

        // ---- classes ----

        /// <summary>A class handle: one Java.Lang.Class per class name, its own Java object.</summary>
        internal static IntPtr ClassHandle(string name)
        {
            Java.Lang.Class javaClass;
            lock (gate)
                if (!classes.TryGetValue(name, out javaClass))
                    classes[name] = javaClass = new Java.Lang.Class(name);
            return ToHandle(javaClass);
        }

        internal static string ClassName(IntPtr classHandle) => ((Java.Lang.Class)ToJava(classHandle)).JniName;

        /// <summary>The JNI name of the .NET type that stands for a Java class or interface.</summary>
        internal static string JniName(Type type)
        {
            var register = type.GetCustomAttribute<RegisterAttribute>(false);
            if (register != null && register.Name.Contains('/'))
                return register.Name;
            if (type == typeof(string))
                return "java/lang/String";
            if (type == typeof(object))
                return "java/lang/Object";
            if (typeof(IList).IsAssignableFrom(type) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
                return "java/util/List";
            if (typeof(IDictionary).IsAssignableFrom(type))
                return "java/util/Map";
            var name = type.Name.Split('`')[0];
            if (type.IsNested)
                return JniName(type.DeclaringType) + "$" + name;
            return (type.Namespace ?? "").ToLowerInvariant().Replace('.', '/') + "/" + name;
        }

        internal static string Descriptor(Type type)
        {
            if (type == typeof(void)) return "V";
            if (type == typeof(bool)) return "Z";
            if (type == typeof(sbyte) || type == typeof(byte)) return "B";
            if (type == typeof(char)) return "C";
            if (type == typeof(short)) return "S";
            if (type == typeof(int)) return "I";
            if (type == typeof(long)) return "J";
            if (type == typeof(float)) return "F";
            if (type == typeof(double)) return "D";
            if (type.IsArray) return "[" + Descriptor(type.GetElementType());
            return "L" + JniName(type) + ";";
        }

        internal static string Signature(MethodBase method)
            => "(" + string.Concat(method.GetParameters().Select(p => Descriptor(p.ParameterType))) + ")" + (method is MethodInfo m ? Descriptor(m.ReturnType) : "V");

        /// <summary>The first letter of each parameter type of a JNI signature ('L' for objects and arrays).</summary>
        static List<char> ParameterCodes(string signature)
        {
            var codes = new List<char>();
            for (int i = 1; signature[i] != ')'; i++)
            {
                char code = signature[i];
                while (signature[i] == '[')
                    i++;
                if (signature[i] == 'L')
                    i = signature.IndexOf(';', i);
                codes.Add(code == '[' ? 'L' : code);
            }
            return codes;
        }

        /// <summary>Class, superclasses, then interfaces of a Java-side object, by JNI name.</summary>
        internal static IEnumerable<string> ClassNames(object java)
        {
            for (var type = java.GetType(); type != null && type != typeof(object); type = type.BaseType)
                yield return JniName(type);
            foreach (var type in java.GetType().GetInterfaces())
                yield return JniName(type);
            yield return "java/lang/Object";
        }

        internal static bool IsInstanceOf(object java, string className)
            => java != null && ClassNames(java).Contains(className);

        /// <summary>
        /// The Java side's type of a class: a type of the stand-in or of a Java library a loaded
        /// binding names.
        /// </summary>
        internal static Type FindJavaType(string name)
        {
            lock (javaTypes)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (!javaTypes.TryGetValue(name, out var type) && assemblies.Length != indexedAssemblies)
                {
                    indexedAssemblies = assemblies.Length;
                    var libraries = assemblies.SelectMany(a => a.GetCustomAttributes<JavaLibraryAttribute>())
                        .Select(l => Assembly.Load(l.AssemblyName)).Append(typeof(JavaVM).Assembly);
                    foreach (var t in libraries.Distinct().SelectMany(a => a.GetTypes()))
                        if (!t.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)) && t.Name.IndexOf('<') < 0)
                            javaTypes.TryAdd(JniName(t), t);
                    javaTypes.TryGetValue(name, out type);
                }
                return type;
            }
        }

        // ---- calls from the bindings to the Java side ----

        static MethodBase FindMethod(Type type, string name, string signature, bool isStatic)
        {
            return methods.GetOrAdd((type, name, signature, isStatic), key =>
            {
                var parameters = signature.Substring(0, signature.IndexOf(')') + 1);
                var capitalized = char.ToUpperInvariant(name[0]) + name.Substring(1);
                IEnumerable<MethodBase> candidates;
                if (name == "<init>")
                    candidates = type.GetConstructors(AnyInstance);
                else if (isStatic)
                    candidates = type.GetMethods(AnyStatic);
                else
                    candidates = type.GetMethods(AnyInstance).Concat(type.GetInterfaces().SelectMany(i => i.GetMethods()));
                return candidates.FirstOrDefault(m => (name == "<init>" || m.Name == name || m.Name == capitalized)
                    && "(" + string.Concat(m.GetParameters().Select(p => Descriptor(p.ParameterType))) + ")" == parameters);
            });
        }

        /// <summary>
        /// A Java-side value for a parameter of the given type: a managed peer wanted as a Java
        /// interface it does not implement itself is reached through its callable wrapper.
        /// </summary>
        internal static object Adapt(object java, Type type)
        {
            if (java == null || type.IsInstanceOfType(java))
                return java;
            if (type.IsInterface && java is Java.Lang.Object peer)
            {
                var byType = wrappers.GetOrCreateValue(peer);
                lock (byType)
                {
                    if (!byType.TryGetValue(type, out var wrapper))
                    {
                        wrapper = DispatchProxy.Create(type, typeof(CallableWrapper));
                        ((CallableWrapper)wrapper).Peer = peer;
                        byType[type] = wrapper;
                    }
                    return wrapper;
                }
            }
            throw new Java.Lang.ClassCastException(java.GetType().FullName + " cannot be cast to " + JniName(type));
        }

        static unsafe object Invoke(MethodBase method, object target, string member, string signature, JniArgumentValue* parameters)
        {
            if (method == null)
                throw new Java.Lang.NoSuchMethodError(member + signature);
            var codes = ParameterCodes(signature);
            var types = method.GetParameters();
            var args = new object[types.Length];
            for (int i = 0; i < args.Length; i++)
            {
                var value = parameters[i].Get(codes[i]);
                args[i] = codes[i] == 'L' ? Adapt(ToJava((IntPtr)value), types[i].ParameterType) : Convert.ChangeType(value, types[i].ParameterType);
            }
            try
            {
                return method is ConstructorInfo constructor ? constructor.Invoke(args) : method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                var bound = TypeManager.GetPeerType(e.InnerException, typeof(Java.Lang.Throwable));
                if (bound.IsInstanceOfType(e.InnerException) || bound == typeof(Java.Lang.Throwable))
                    ExceptionDispatchInfo.Throw(e.InnerException);
                // A Java exception of a class a binding binds reaches managed code as its peer.
                throw (Exception)Activator.CreateInstance(bound, AnyInstance, null, new object[] { ToHandle(e.InnerException), JniHandleOwnership.DoNotTransfer }, null);
            }
        }

        internal static unsafe object Construct(Type type, string signature, JniArgumentValue* parameters)
            => Invoke(FindMethod(type, "<init>", signature, false), null, JniName(type) + ".<init>", signature, parameters);

        internal static unsafe object CallStatic(Type type, string name, string signature, JniArgumentValue* parameters)
            => Invoke(FindMethod(type, name, signature, true), null, JniName(type) + "." + name, signature, parameters);

        internal static unsafe object CallJava(object target, string name, string signature, JniArgumentValue* parameters)
        {
            if (target == null)
                throw new Java.Lang.NullPointerException("Attempt to invoke " + name + " on a null object reference");
            if (target is Java.Lang.Object peer && Get(peer.Handle).Java == peer && RegisteredConnector(peer.GetType(), name, signature) != null)
            {
                // A managed object's own Java object is its callable wrapper: the call comes back to it.
                var codes = ParameterCodes(signature);
                var args = new object[codes.Count];
                for (int i = 0; i < args.Length; i++)
                {
                    var value = parameters[i].Get(codes[i]);
                    args[i] = codes[i] == 'L' ? ToJava((IntPtr)value) : value;
                }
                return CallManaged(peer, name, signature, args, null);
            }
            return Invoke(FindMethod(target.GetType(), name, signature, false), target, JniName(target.GetType()) + "." + name, signature, parameters);
        }

        internal static FieldInfo Field(Type type, string name)
            => type.GetField(name, AnyStatic | AnyInstance) ?? throw new Java.Lang.NoSuchFieldError(JniName(type) + "." + name);

        // ---- calls from the Java side into managed peers ----

        static Delegate RegisteredConnector(Type type, string name, string signature)
        {
            return connectors.GetOrAdd((type, name, signature), key =>
            {
                foreach (var t in Hierarchy(type))
                    foreach (var method in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                    {
                        var register = method.GetCustomAttribute<RegisterAttribute>(false);
                        if (register == null || register.Name != name || register.Signature != signature || string.IsNullOrEmpty(register.Connector))
                            continue;
                        var parts = register.Connector.Split(':');
                        // The connector names the invoker's assembly as the binding was built; it
                        // is looked up beside the interface that declares the method.
                        var handlerType = parts.Length > 1 ? t.Assembly.GetType(parts[1].Split(',')[0].Trim()) : t;
                        var handler = handlerType?.GetMethod(parts[0], AnyStatic, null, Type.EmptyTypes, null);
                        if (handler != null)
                            return (Delegate)handler.Invoke(null, null);
                    }
                return null;
            });
        }

        static IEnumerable<Type> Hierarchy(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                yield return t;
            foreach (var i in type.GetInterfaces())
                yield return i;
        }

        /// <summary>Calls a managed peer's method as Java would: through the binding's native callback.</summary>
        internal static object CallManaged(Java.Lang.Object peer, string name, string signature, object[] args, Type returnType)
        {
            var callback = RegisteredConnector(peer.GetType(), name, signature)
                ?? throw new Java.Lang.AbstractMethodError(peer.GetType().FullName + "." + name + signature);
            var types = callback.Method.GetParameters();
            var values = new object[types.Length];
            values[0] = IntPtr.Zero;
            values[1] = peer.Handle;
            for (int i = 2; i < values.Length; i++)
            {
                var arg = args[i - 2];
                values[i] = types[i].ParameterType == typeof(IntPtr) ? ToHandle(arg) : Convert.ChangeType(arg, types[i].ParameterType);
            }
            object result;
            try
            {
                result = callback.DynamicInvoke(values);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
            if (result is IntPtr handle)
                return returnType == null ? ToJava(handle) : Adapt(ToJava(handle), returnType);
            return result;
        }
    }
}
