namespace Common.Statemachine.Model
{
    /// <summary>
    /// Base of the named model elements; the qualified name joins the names of the parents, e.g.
    /// "machine.default.on".
    /// </summary>
    public abstract class NamedElement
    {
        /// <summary>
        /// Separator between the names in <see cref="QualifiedName"/>.
        /// </summary>
        public static string NamespaceSeparator = ".";

        public readonly string Name;

        public readonly string QualifiedName;

        protected NamedElement(string name, NamedElement parent)
        {
            Name = name;
            QualifiedName = parent != null ? parent.QualifiedName + NamespaceSeparator + name : name;
        }

        public override string ToString()
        {
            return QualifiedName;
        }
    }
}
