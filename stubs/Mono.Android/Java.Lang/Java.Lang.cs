// Stand-in for Java.Lang (Mono.Android): the base of every bound object with its handle in the JNI
// runtime (Java.Interop's JavaVM) and one peer per handle, the boxed primitives, Enum, Class for
// reflection, and the exceptions and errors the stand-in throws where Java would.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        IntPtr handle;
        bool disposed;

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        /// <summary>A view of another object's handle (a throwable cast to Object) that takes no part in the handle table.</summary>
        Object(IntPtr handle)
        {
            this.handle = handle;
            disposed = true;
        }

        public IntPtr Handle
        {
            get
            {
                // An object of a class no Java class binds (a callable wrapper, a stand-in object)
                // is its own Java object, with a handle from the first time it is handed to Java.
                if (handle == IntPtr.Zero && !disposed && !Java.Interop.JavaVM.IsBound(GetType()))
                    handle = Java.Interop.JavaVM.AddPeer(this);
                return handle;
            }
        }

        internal bool HasHandle => handle != IntPtr.Zero;

        /// <summary>Takes the handle of the Java object this peer wraps.</summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            if (value != IntPtr.Zero)
                Java.Interop.JavaVM.Adopt(value, this);
        }

        public virtual Java.Interop.JniPeerMembers JniPeerMembers => null;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual System.Type ThresholdType => GetType();

        /// <summary>The runtime class, for reflection on the object's members.</summary>
        public Class Class => Class.FromType(GetType());

        /// <summary>The one peer of a handle, of the type its Java class is bound to (or <typeparamref name="T"/>'s invoker).</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => (T)Java.Interop.JavaVM.GetPeer(handle, typeof(T));

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => GetObject<T>(handle, transfer);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (handle != IntPtr.Zero)
                Java.Interop.JavaVM.Release(handle, this);
            handle = IntPtr.Zero;
            disposed = true;
        }

        /// <summary>A peer of a Java-side object reads as Java's toString of it.</summary>
        public override string ToString() => Java.Interop.JavaVM.JavaOf(this)?.ToString() ?? base.ToString();

        // Bound methods take Java.Lang.Object; .NET values convert the way the binding does.
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static explicit operator Object(Throwable value) => value == null ? null : new Object(value.Handle);
        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => Convert.ToInt32(value.ToNetValue());

        /// <summary>The .NET value a boxed Java primitive stands for; other objects are themselves.</summary>
        internal virtual object ToNetValue() => this;

        internal static Object FromNetValue(object value)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return o;
                case bool b: return new Boolean(b);
                case int i: return new Integer(i);
                case string s: return new String(s);
                case System.Enum e: return new Integer(Convert.ToInt32(e));
                default: throw new ClassCastException(value.GetType().FullName);
            }
        }
    }

    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public static Class Type { get; } = Class.FromType(typeof(bool));
        internal Boolean(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { value = (bool)Java.Interop.JavaVM.ToJava(handle); }
        public bool BooleanValue() => value;
        public static explicit operator bool(Boolean value) => value.value;
        internal override object ToNetValue() => value;
        public override string ToString() => value ? "true" : "false";
    }

    public sealed class Integer : Object
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public static Class Type { get; } = Class.FromType(typeof(int));
        /// <summary>The peer of a boxed int the Java side returns.</summary>
        internal Integer(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { value = Convert.ToInt32(Java.Interop.JavaVM.ToJava(handle)); }
        public double DoubleValue() => value;
        public static Integer ValueOf(int value) => new Integer(value);
        public static explicit operator int(Integer value) => value.value;
        internal override object ToNetValue() => value;
        public override string ToString() => value.ToString();
    }

    /// <summary>Text as Java hands it around (a widget's TextFormatted).</summary>
    public interface ICharSequence : IJavaObject
    {
        int Length();
        char CharAt(int index);
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value; }
        public int Length() => value.Length;
        public char CharAt(int index) => value[index];
        internal override object ToNetValue() => value;
        public override string ToString() => value;
    }

    /// <summary>
    /// A Java class seen through the .NET type that stands for it. Java member names map to the
    /// binding's names: methods by capitalised name ("refresh" is Refresh), fields by their exact
    /// name. Hidden (@hide) framework members are the stand-in's non-public members.
    /// </summary>
    public sealed class Class : Object
    {
        const System.Reflection.BindingFlags All = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;

        System.Type type;
        readonly string jniName;

        Class(System.Type type) { this.type = type; }

        /// <summary>A class of the JNI runtime by its JNI name (its class handle's object); its type is the Java side's.</summary>
        internal Class(string jniName) { this.jniName = jniName; }

        internal System.Type Type => type ?? (type = Java.Interop.JavaVM.FindJavaType(jniName) ?? throw new NoClassDefFoundError(jniName));

        internal string JniName => jniName ?? Java.Interop.JavaVM.JniName(type);

        public static Class FromType(System.Type type) => new Class(type);

        public string Name => jniName?.Replace('/', '.') ?? Type.FullName;

        public string SimpleName => Name.Substring(Name.LastIndexOfAny(new[] { '.', '$', '+' }) + 1);

        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
            => FindMethod(name, parameterTypes, All);

        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
            => FindMethod(name, parameterTypes, All | System.Reflection.BindingFlags.DeclaredOnly);

        public Reflect.Field GetDeclaredField(string name)
        {
            var field = Type.GetField(name, All | System.Reflection.BindingFlags.DeclaredOnly);
            if (field == null)
                throw new NoSuchFieldException(name);
            return new Reflect.Field(field);
        }

        Reflect.Method FindMethod(string name, Class[] parameterTypes, System.Reflection.BindingFlags flags)
        {
            var netName = char.ToUpperInvariant(name[0]) + name.Substring(1);
            parameterTypes = parameterTypes ?? new Class[0];
            foreach (var method in Type.GetMethods(flags))
            {
                if (method.Name != netName)
                    continue;
                var parameters = method.GetParameters();
                if (parameters.Length != parameterTypes.Length)
                    continue;
                bool match = true;
                for (int i = 0; i < parameters.Length && match; i++)
                {
                    var p = parameters[i].ParameterType;
                    var wanted = parameterTypes[i].Type;
                    // A Java int parameter is bound as an enum where the binding knows its values.
                    match = p == wanted || (p.IsEnum && System.Enum.GetUnderlyingType(p) == wanted);
                }
                if (match)
                    return new Reflect.Method(method);
            }
            throw new NoSuchMethodException(name);
        }

        public override string ToString() => "class " + Name;
    }

    public interface IComparable : IJavaObject
    {
        int CompareTo(Object o);
    }

    /// <summary>The managed peer of a Java enum constant; one peer per constant, so == compares constants.</summary>
    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public unsafe string Name() => (string)Java.Interop.JavaVM.CallJava(Java.Interop.JavaVM.ToJava(Handle), "name", "()Ljava/lang/String;", null);
    }

    /// <summary>
    /// A Java exception; thrown from the Java side it reaches managed code as it is, or as the peer
    /// of the class a binding binds it to.
    /// </summary>
    public class Throwable : System.Exception, IJavaObject
    {
        IntPtr handle;

        public Throwable() { }
        public Throwable(string message) : base(message) { }

        /// <summary>The peer of a Java-side exception, with its message.</summary>
        public Throwable(IntPtr handle, JniHandleOwnership transfer) : base((Java.Interop.JavaVM.ToJava(handle) as System.Exception)?.Message)
        {
            this.handle = handle;
        }

        /// <summary>
        /// A peer's handle is its Java exception's (none before a bound class's constructor makes
        /// it); any other exception is its own Java object.
        /// </summary>
        public IntPtr Handle => handle != IntPtr.Zero || Java.Interop.JavaVM.IsBound(GetType()) ? handle : Java.Interop.JavaVM.ToHandle(this);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) => handle = value;

        public virtual Java.Interop.JniPeerMembers JniPeerMembers => null;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual System.Type ThresholdType => GetType();

        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class ClassCastException : RuntimeException
    {
        public ClassCastException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base(message) { }
    }

    public class NoSuchFieldException : Exception
    {
        public NoSuchFieldException(string message) : base(message) { }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException(string message) : base(message) { }
    }

    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message) { }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public class Error : Throwable
    {
        public Error(string message) : base(message) { }
    }

    public class OutOfMemoryError : Error
    {
        public OutOfMemoryError(string message) : base(message) { }
    }

    public class NoClassDefFoundError : Error
    {
        public NoClassDefFoundError(string message) : base(message) { }
    }

    public class NoSuchMethodError : Error
    {
        public NoSuchMethodError(string message) : base(message) { }
    }

    public class NoSuchFieldError : Error
    {
        public NoSuchFieldError(string message) : base(message) { }
    }

    public class AbstractMethodError : Error
    {
        public AbstractMethodError(string message) : base(message) { }
    }
}
