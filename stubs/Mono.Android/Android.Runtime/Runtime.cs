// Stand-in for Android.Runtime (Mono.Android): the JNI handle ownership, the binding attributes,
// the resource-id fix-up that generated Resource classes call, and JNIEnv, JValue, JavaList and
// JavaDictionary over the stand-in's JNI runtime (Java.Interop's JavaVM: handles, classes, method ids).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Java.Interop;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16,
    }

    /// <summary>Every bound Java object has a handle: its entry in the JNI runtime's handle table.</summary>
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    /// <summary>Keeps a member from the linker; nothing is linked here.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    /// <summary>A res/xml file as Resources.GetXml reads it.</summary>
    public class XmlResourceParserReader : System.Xml.XmlTextReader
    {
        internal XmlResourceParserReader(string path) : base(path) { }
    }

    public static class Extensions
    {
        /// <summary>The same Java object seen as another bound type (a managed object already of that type is itself).</summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
            => instance as TResult ?? (TResult)JavaVM.GetPeer(instance.Handle, typeof(TResult));
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
            Connector = connector;
        }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    /// <summary>The member table of a class bound by Xamarin.Android's generator.</summary>
    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    /// <summary>
    /// Library Resource classes call UpdateIdValues from their static constructors; the application's
    /// Resource class (the one marked IsApplication) then copies its ids into them, once.
    /// </summary>
    public static class ResourceIdManager
    {
        static bool updated;
        static readonly object gate = new object();

        public static void UpdateIdValues()
        {
            lock (gate)
            {
                if (updated)
                    return;
                updated = true;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var designer = assembly.GetCustomAttributes<ResourceDesignerAttribute>().FirstOrDefault(a => a.IsApplication);
                var update = designer == null ? null : assembly.GetType(designer.FullName)?.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                update?.Invoke(null, null);
            }
        }
    }
}

namespace Android.Runtime
{
    /// <summary>One JNI argument for the JNIEnv calls, laid out as JniArgumentValue.</summary>
    public struct JValue
    {
        internal JniArgumentValue value;

        public JValue(bool value) { this.value = new JniArgumentValue(value); }
        public JValue(sbyte value) { this.value = new JniArgumentValue(value); }
        public JValue(char value) { this.value = new JniArgumentValue(value); }
        public JValue(short value) { this.value = new JniArgumentValue(value); }
        public JValue(int value) { this.value = new JniArgumentValue(value); }
        public JValue(long value) { this.value = new JniArgumentValue(value); }
        public JValue(float value) { this.value = new JniArgumentValue(value); }
        public JValue(double value) { this.value = new JniArgumentValue(value); }
        public JValue(IntPtr value) { this.value = new JniArgumentValue(value); }
        public JValue(IJavaObject value) { this.value = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle); }
    }

    /// <summary>
    /// The JNI functions the bindings call. Handles stay valid while a peer holds them, so the
    /// reference calls keep the handle; a method id names a method by name and signature and is
    /// dispatched on the object's own class.
    /// </summary>
    public static class JNIEnv
    {
        static readonly List<(string name, string signature)> methodIds = new List<(string, string)>();

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            lock (methodIds)
            {
                int index = methodIds.IndexOf((name, signature));
                if (index < 0)
                {
                    methodIds.Add((name, signature));
                    index = methodIds.Count - 1;
                }
                return new IntPtr(index + 1);
            }
        }

        static unsafe object Call(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            (string name, string signature) method;
            lock (methodIds)
                method = methodIds[(int)jmethod - 1];
            return JavaVM.CallJava(JavaVM.ToJava(jobject), method.name, method.signature, (JniArgumentValue*)parms);
        }

        /// <summary>
        /// GetMethodID ignores kls and looks nothing up, so any name and signature get an id here.
        /// Under JNI, a method the class lacks throws NoSuchMethodError.
        /// </summary>
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => Call(jobject, jmethod, null);
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Call(jobject, jmethod, parms);
        public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => (bool)Call(jobject, jmethod, null);
        public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (bool)Call(jobject, jmethod, parms);
        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod) => Convert.ToInt32(Call(jobject, jmethod, null));
        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Convert.ToInt32(Call(jobject, jmethod, parms));
        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => JavaVM.ToHandle(Call(jobject, jmethod, null));
        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JavaVM.ToHandle(Call(jobject, jmethod, parms));

        /// <summary>Creates an object of a Java class; a class only managed code implements (a callable wrapper) gets its handle when its peer adopts it.</summary>
        public static unsafe IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] parms)
        {
            var type = JavaVM.FindJavaType(jniClassName);
            if (type == null)
                return JavaVM.NewPending();
            fixed (JValue* p = parms)
                return JavaVM.ToHandle(JavaVM.Construct(type, signature, (JniArgumentValue*)p));
        }

        /// <summary>
        /// Does nothing here, because StartCreateInstance has already run the constructor. In
        /// Mono.Android, StartCreateInstance only allocates the object, and this call runs the
        /// constructor on it.
        /// </summary>
        public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] parms)
        {
        }

        public static IntPtr NewString(string text) => JavaVM.ToHandle(text);

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var text = (string)JavaVM.ToJava(value);
            // Only a local reference is released here. Mono.Android's GetString also deletes a
            // global reference handed over with TransferGlobalRef.
            if (transfer == JniHandleOwnership.TransferLocalRef)
                DeleteLocalRef(value);
            return text;
        }

        /// <summary>
        /// Gives back the peer's own handle. Mono.Android's ToLocalJniHandle makes a new local
        /// reference, which the caller then owns.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

        /// <summary>A Java array as a managed array of the element type's peers.</summary>
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            var items = (IList)JavaVM.ToJava(array_ptr);
            if (items == null)
                return null;
            var result = Array.CreateInstance(element_type, items.Count);
            for (int i = 0; i < items.Count; i++)
                result.SetValue(JavaVM.GetPeer(JavaVM.ToHandle(items[i]), element_type), i);
            return result;
        }

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => JavaVM.IsInstanceOf(JavaVM.ToJava(obj), JavaVM.ClassName(clazz));

        public static IntPtr GetObjectClass(IntPtr jobject) => JavaVM.ClassHandle(JavaVM.ClassNames(JavaVM.ToJava(jobject)).First());

        public static string GetClassNameFromInstance(IntPtr jobject) => JavaVM.ClassNames(JavaVM.ToJava(jobject)).First().Replace('/', '.');

        /// <summary>
        /// Gives back the same handle. JNI's NewGlobalRef makes a new global reference with a
        /// handle of its own.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;

        /// <summary>
        /// An empty body here. Under JNI this frees the global reference, after which its handle is
        /// no longer valid.
        /// </summary>
        public static void DeleteGlobalRef(IntPtr jobject)
        {
        }

        public static void DeleteLocalRef(IntPtr jobject) => JavaVM.DeleteLocal(jobject);
    }

    /// <summary>Native callbacks are called as they are (Java exceptions need no marshalling here).</summary>
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    /// <summary>A java.util.List seen from .NET: a live view of the Java-side list.</summary>
    public class JavaList : Java.Lang.Object, IList
    {
        internal JavaList(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        internal IList Items => (IList)JavaVM.ToJava(Handle);

        public int Count => Items.Count;
        public bool IsFixedSize => false;
        public bool IsReadOnly => false;
        public bool IsSynchronized => false;
        public object SyncRoot => Items;
        object IList.this[int index] { get => Wrap(Items[index]); set => Items[index] = Unwrap(value); }
        public int Add(object value) => Items.Add(Unwrap(value));
        public void Clear() => Items.Clear();
        public bool Contains(object value) => Items.Contains(Unwrap(value));
        public int IndexOf(object value) => Items.IndexOf(Unwrap(value));
        public void Insert(int index, object value) => Items.Insert(index, Unwrap(value));
        public void Remove(object value) => Items.Remove(Unwrap(value));
        public void RemoveAt(int index) => Items.RemoveAt(index);
        public void CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(Wrap(Items[i]), index + i);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return Wrap(Items[i]);
        }

        /// <summary>Items are seen as their peers (strings and primitives as they are).</summary>
        private protected static object Wrap(object java) => java == null || java is string || java.GetType().IsPrimitive ? java : JavaVM.GetPeer(JavaVM.ToHandle(java), typeof(Java.Lang.Object));
        private protected static object Unwrap(object item) => item is IJavaObject o ? JavaVM.ToJava(o.Handle) : item;

        /// <summary>A list handed to Java: a JavaList is its own Java list; other lists are copied into one.</summary>
        public static IntPtr ToLocalJniHandle(IList items)
        {
            if (items == null)
                return IntPtr.Zero;
            if (items is JavaList list)
                return list.Handle;
            var copy = new List<object>();
            foreach (var item in items)
                copy.Add(Unwrap(item));
            return JavaVM.ToHandle(copy);
        }
    }

    /// <summary>A java.util.List whose items are wrapped as <typeparamref name="T"/>.</summary>
    public class JavaList<T> : JavaList, IList<T>
    {
        internal JavaList(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
            => handle == IntPtr.Zero ? null : (IList<T>)JavaVM.GetPeer(handle, typeof(JavaList<T>));

        public static IntPtr ToLocalJniHandle(IList<T> items) => JavaList.ToLocalJniHandle(items as IList ?? items?.ToList());

        static new T Wrap(object java) => (T)JavaVM.GetPeer(JavaVM.ToHandle(java), typeof(T));

        public T this[int index] { get => Wrap(Items[index]); set => Items[index] = Unwrap(value); }
        public void Add(T item) => Items.Add(Unwrap(item));
        public bool Contains(T item) => Items.Contains(Unwrap(item));
        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }
        public int IndexOf(T item) => Items.IndexOf(Unwrap(item));
        public void Insert(int index, T item) => Items.Insert(index, Unwrap(item));
        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index >= 0)
                RemoveAt(index);
            return index >= 0;
        }
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A java.util.Map seen from .NET: a live view of the Java-side map, its keys and values wrapped as peers.</summary>
    public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V>
    {
        internal JavaDictionary(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        IDictionary Map => (IDictionary)JavaVM.ToJava(Handle);

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
            => handle == IntPtr.Zero ? null : (IDictionary<K, V>)JavaVM.GetPeer(handle, typeof(JavaDictionary<K, V>));

        /// <summary>A map handed to Java: a JavaDictionary is its own Java map; others are copied into one.</summary>
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary)
        {
            if (dictionary == null)
                return IntPtr.Zero;
            if (dictionary is JavaDictionary<K, V> map)
                return map.Handle;
            var copy = new Dictionary<object, object>();
            foreach (var pair in dictionary)
                copy[Unwrap(pair.Key)] = Unwrap(pair.Value);
            return JavaVM.ToHandle(copy);
        }

        static object Unwrap(object item) => item is IJavaObject o ? JavaVM.ToJava(o.Handle) : item;
        static T Wrap<T>(object java) => (T)JavaVM.GetPeer(JavaVM.ToHandle(java), typeof(T));

        public V this[K key] { get => Map.Contains(Unwrap(key)) ? Wrap<V>(Map[Unwrap(key)]) : throw new KeyNotFoundException(); set => Map[Unwrap(key)] = Unwrap(value); }
        public ICollection<K> Keys => Map.Keys.Cast<object>().Select(Wrap<K>).ToList();
        public ICollection<V> Values => Map.Values.Cast<object>().Select(Wrap<V>).ToList();
        public int Count => Map.Count;
        public bool IsReadOnly => false;
        public void Add(K key, V value) => Map.Add(Unwrap(key), Unwrap(value));
        public void Add(KeyValuePair<K, V> item) => Add(item.Key, item.Value);
        public void Clear() => Map.Clear();
        public bool Contains(KeyValuePair<K, V> item) => TryGetValue(item.Key, out var value) && Equals(value, item.Value);
        public bool ContainsKey(K key) => Map.Contains(Unwrap(key));
        public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) => this.ToList().CopyTo(array, arrayIndex);
        public bool Remove(K key)
        {
            bool found = ContainsKey(key);
            Map.Remove(Unwrap(key));
            return found;
        }
        public bool Remove(KeyValuePair<K, V> item) => Contains(item) && Remove(item.Key);
        public bool TryGetValue(K key, out V value)
        {
            bool found = ContainsKey(key);
            value = found ? Wrap<V>(Map[Unwrap(key)]) : default(V);
            return found;
        }
        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            foreach (DictionaryEntry entry in Map)
                yield return new KeyValuePair<K, V>(Wrap<K>(entry.Key), Wrap<V>(entry.Value));
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
