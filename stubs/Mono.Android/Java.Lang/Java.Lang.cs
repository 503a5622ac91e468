// Stand-in for Java.Lang (Mono.Android): the base of every bound object with its (IntPtr,
// JniHandleOwnership) constructor, the boxed primitives, Class for reflection, and the exceptions
// the stand-in throws where Java would.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        /// <summary>The runtime class, for reflection on the object's members.</summary>
        public Class Class => Class.FromType(GetType());

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            Handle = IntPtr.Zero;
        }

        // Bound methods take Java.Lang.Object; .NET values convert the way the binding does.
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);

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
                case Enum e: return new Integer(Convert.ToInt32(e));
                default: throw new ClassCastException(value.GetType().FullName);
            }
        }
    }

    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public static Class Type { get; } = Class.FromType(typeof(bool));
        public bool BooleanValue() => value;
        internal override object ToNetValue() => value;
        public override string ToString() => value ? "true" : "false";
    }

    public sealed class Integer : Object
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public static Class Type { get; } = Class.FromType(typeof(int));
        public int IntValue() => value;
        internal override object ToNetValue() => value;
        public override string ToString() => value.ToString();
    }

    public sealed class String : Object
    {
        readonly string value;
        public String(string value) { this.value = value; }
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

        internal System.Type Type { get; }

        Class(System.Type type) { Type = type; }

        public static Class FromType(System.Type type) => new Class(type);

        public string Name => Type.FullName;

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
                    match = p == wanted || (p.IsEnum && Enum.GetUnderlyingType(p) == wanted);
                }
                if (match)
                    return new Reflect.Method(method);
            }
            throw new NoSuchMethodException(name);
        }

        public override string ToString() => "class " + Name;
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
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
}
