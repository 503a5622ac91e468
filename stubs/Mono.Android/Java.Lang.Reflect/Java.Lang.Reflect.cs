// Stand-in for Java.Lang.Reflect (Mono.Android): Method and Field acting on the stand-in's own
// objects, so framework members reached by reflection (hidden ones included) really run.
using System;

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        readonly System.Reflection.MethodInfo method;

        internal Method(System.Reflection.MethodInfo method) { this.method = method; }

        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            var parameters = method.GetParameters();
            args = args ?? new Java.Lang.Object[0];
            var netArgs = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                var value = args[i]?.ToNetValue();
                var type = parameters[i].ParameterType;
                netArgs[i] = type.IsEnum && value != null ? System.Enum.ToObject(type, value) : value;
            }
            try
            {
                return Java.Lang.Object.FromNetValue(method.Invoke(method.IsStatic ? null : receiver, netArgs));
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // This stub rethrows the invoked method's own exception, unlike Java, which wraps
                // it in an InvocationTargetException.
                throw e.InnerException;
            }
        }
    }

    public sealed class Field : Java.Lang.Object
    {
        readonly System.Reflection.FieldInfo info;

        internal Field(System.Reflection.FieldInfo info) { this.info = info; }

        public int GetInt(Java.Lang.Object obj) => Convert.ToInt32(info.GetValue(info.IsStatic ? null : obj));
    }
}
