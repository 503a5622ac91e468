/*
 * Turns any object into readable text by reflection. Simple values are written as themselves,
 * collections recurse item by item, and other objects get their type name plus one indented line
 * per public readable instance property.
 */
namespace SdkManager
{
    using System.Collections;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Writes an object's public properties, one "Name: value" a line, for the SDK logs; a
    /// collection is written item by item.
    /// </summary>
    public static class ObjectDumper
    {
        public static string Dump(object obj)
        {
            if (obj == null)
                return "null";

            // This check comes before the collection branch because a string is also IEnumerable
            // and would otherwise be written character by character.
            if (obj is string || obj.GetType().GetTypeInfo().IsPrimitive || obj.GetType().GetTypeInfo().IsEnum)
                return obj.ToString();

            var sb = new StringBuilder();
            if (obj is IEnumerable items)
            {
                foreach (var item in items)
                    sb.AppendLine(Dump(item));
                return sb.ToString();
            }

            sb.AppendLine(obj.GetType().Name);
            foreach (var p in obj.GetType().GetRuntimeProperties().Where(p => p.CanRead && p.GetMethod.IsPublic && !p.GetMethod.IsStatic && p.GetIndexParameters().Length == 0))
            {
                object value;
                try
                {
                    // A getter that throws writes its exception type name in place of the value,
                    // so one bad property does not stop the dump. Property values are written with
                    // ToString and are not dumped in turn.
                    value = p.GetValue(obj);
                }
                catch (System.Exception ex)
                {
                    value = ex.GetType().Name;
                }
                sb.AppendLine($"  {p.Name}: {value ?? "null"}");
            }
            return sb.ToString();
        }
    }
}
