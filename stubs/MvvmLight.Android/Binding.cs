// Stand-in for MvvmLight's Binding and Binding<TSource, TTarget> (GalaSoft.MvvmLight.Helpers).
// A binding reads the source property at the end of its path, listens to PropertyChanged on every
// object along the path and writes the converted value to the target property. TwoWay and
// OneWayToSource bindings copy the target back when it changes: EditText.Text on TextChanged,
// CompoundButton.Checked on CheckedChange, an INotifyPropertyChanged target on PropertyChanged, or
// on the event named in ObserveTargetEvent.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace GalaSoft.MvvmLight.Helpers
{
    public abstract class Binding
    {
        public abstract void Detach();
    }

    public class Binding<TSource, TTarget> : Binding
    {
        /// <summary>
        /// This stub holds the source and target roots and their listeners strongly, so a binding
        /// keeps both objects alive until Detach; MvvmLight holds them through weak references.
        /// </summary>
        readonly PropertyPath source;
        readonly PropertyPath target;
        readonly List<Action> targetEvents = new List<Action>();
        Func<TSource, TTarget> convert;
        Func<TTarget, TSource> convertBack;
        Action onSourceUpdate;
        bool settingSource;
        bool settingTarget;

        public TSource FallbackValue { get; }

        public TSource TargetNullValue { get; }

        public Binding(object source, string sourcePropertyName, object target = null, string targetPropertyName = null,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
            : this(PropertyPath.FromName(source, sourcePropertyName),
                  targetPropertyName == null ? null : PropertyPath.FromName(target ?? source, targetPropertyName),
                  mode, fallbackValue, targetNullValue)
        {
        }

        // The expressions name their own roots (the closure or the object they start from), so
        // source and target only say what they bind.
        public Binding(object source, Expression<Func<TSource>> sourcePropertyExpression, object target = null,
            Expression<Func<TTarget>> targetPropertyExpression = null, BindingMode mode = BindingMode.Default,
            TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
            : this(PropertyPath.FromExpression(sourcePropertyExpression),
                  targetPropertyExpression == null ? null : PropertyPath.FromExpression(targetPropertyExpression),
                  mode, fallbackValue, targetNullValue)
        {
        }

        public Binding(Expression<Func<TSource>> sourcePropertyExpression, Expression<Func<TTarget>> targetPropertyExpression = null,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
            : this(null, sourcePropertyExpression, null, targetPropertyExpression, mode, fallbackValue, targetNullValue)
        {
        }

        Binding(PropertyPath source, PropertyPath target, BindingMode mode, TSource fallbackValue, TSource targetNullValue)
        {
            this.source = source;
            this.target = target;
            FallbackValue = fallbackValue;
            TargetNullValue = targetNullValue;

            if (mode == BindingMode.OneWayToSource)
            {
                ObserveDefaultTargetEvent();
                ForceUpdateValueFromTargetToSource();
                return;
            }

            if (mode != BindingMode.OneTime)
                source.Attach(OnSourceChanged);
            ForceUpdateValueFromSourceToTarget();
            if (mode == BindingMode.TwoWay)
                ObserveDefaultTargetEvent();
        }

        public Binding<TSource, TTarget> ConvertSourceToTarget(Func<TSource, TTarget> convert)
        {
            this.convert = convert;
            ForceUpdateValueFromSourceToTarget();
            return this;
        }

        public Binding<TSource, TTarget> ConvertTargetToSource(Func<TTarget, TSource> convertBack)
        {
            this.convertBack = convertBack;
            return this;
        }

        /// <summary>Runs the callback now and each time the source changes.</summary>
        public Binding<TSource, TTarget> WhenSourceChanges(Action callback)
        {
            onSourceUpdate = callback;
            source.Attach(OnSourceChanged);
            callback?.Invoke();
            return this;
        }

        /// <summary>The target is read back into the source when it raises this event.</summary>
        public Binding<TSource, TTarget> ObserveTargetEvent<TEventArgs>(string eventName)
        {
            // This stub ignores TEventArgs and builds a handler for whatever delegate type the
            // event has, unlike MvvmLight, which subscribes an EventHandler<TEventArgs>.
            DetachTargetEvents();
            var owner = target?.Owner();
            if (owner != null)
                targetEvents.Add(EventSubscription.Subscribe(owner, eventName, OnTargetChanged));
            return this;
        }

        void ForceUpdateValueFromSourceToTarget()
        {
            if (target == null || settingSource)
                return;
            if (!TryConvert(SourceValue(), out var value))
                return;
            settingTarget = true;
            try
            {
                target.TrySet(value);
            }
            finally
            {
                settingTarget = false;
            }
        }

        void ForceUpdateValueFromTargetToSource()
        {
            if (target == null || !target.TryGet(out var raw))
                return;
            TSource value;
            var targetValue = raw is TTarget t ? t : default(TTarget);
            if (convertBack != null)
                value = convertBack(targetValue);
            else if (!ValueConversion.TryChange(raw, out value))
                return;
            settingSource = true;
            try
            {
                source.TrySet(value);
            }
            finally
            {
                settingSource = false;
            }
        }

        public override void Detach()
        {
            source.Detach();
            target?.Detach();
            DetachTargetEvents();
        }

        TSource SourceValue()
        {
            if (!source.TryGet(out var raw))
                return FallbackValue;
            if (raw == null)
                return TargetNullValue;
            return ValueConversion.TryChange(raw, out TSource value) ? value : FallbackValue;
        }

        bool TryConvert(TSource value, out TTarget result)
        {
            if (convert != null)
            {
                result = convert(value);
                return true;
            }
            return ValueConversion.TryChange(value, out result);
        }

        void OnSourceChanged()
        {
            ForceUpdateValueFromSourceToTarget();
            onSourceUpdate?.Invoke();
        }

        void OnTargetChanged()
        {
            if (!settingTarget)
                ForceUpdateValueFromTargetToSource();
        }

        void ObserveDefaultTargetEvent()
        {
            var owner = target?.Owner();
            if (owner == null)
                return;
            if (owner is INotifyPropertyChanged)
            {
                target.Attach(OnTargetChanged);
                return;
            }
            var eventName = target.Name == "Text" ? "TextChanged" : target.Name == "Checked" ? "CheckedChange" : null;
            if (eventName != null && owner.GetType().GetEvent(eventName) != null)
                targetEvents.Add(EventSubscription.Subscribe(owner, eventName, OnTargetChanged));
        }

        void DetachTargetEvents()
        {
            foreach (var unsubscribe in targetEvents)
                unsubscribe();
            targetEvents.Clear();
        }
    }

    static class ValueConversion
    {
        public static bool TryChange<T>(object value, out T result)
        {
            if (value is T same)
            {
                result = same;
                return true;
            }
            result = default(T);
            if (value == null)
                return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                result = (T)(type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type));
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A member path: a root object and the members read one after another from it. Attach
    /// listens to PropertyChanged on each object of the path and follows it when an object on
    /// the way is replaced.
    /// </summary>
    sealed class PropertyPath
    {
        readonly object root;
        readonly MemberInfo[] members;
        readonly string[] names;
        readonly List<(INotifyPropertyChanged Owner, PropertyChangedEventHandler Handler)> listeners = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        Action changed;

        PropertyPath(object root, MemberInfo[] members, string[] names)
        {
            this.root = root;
            this.members = members;
            this.names = names;
        }

        public string Name => names[names.Length - 1];

        public static PropertyPath FromExpression(LambdaExpression expression)
        {
            var body = expression.Body;
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;
            var members = new List<MemberInfo>();
            while (body is MemberExpression member)
            {
                members.Insert(0, member.Member);
                body = member.Expression;
            }
            object root = body == null ? null
                : body is ConstantExpression constant ? constant.Value
                : Expression.Lambda(body).Compile().DynamicInvoke();
            return new PropertyPath(root, members.ToArray(), members.Select(m => m.Name).ToArray());
        }

        public static PropertyPath FromName(object root, string path)
        {
            var names = path.Split('.');
            return new PropertyPath(root, new MemberInfo[names.Length], names);
        }

        /// <summary>The object that holds the last member, or null where the path is broken.</summary>
        public object Owner()
        {
            var owner = root;
            for (int i = 0; i < names.Length - 1; i++)
            {
                if (!TryRead(owner, i, out owner) || owner == null)
                    return null;
            }
            return owner;
        }

        public bool TryGet(out object value)
        {
            value = null;
            var owner = Owner();
            return (owner != null || IsStatic(names.Length - 1)) && TryRead(owner, names.Length - 1, out value);
        }

        public bool TrySet(object value)
        {
            var owner = Owner();
            int last = names.Length - 1;
            var member = Member(owner, last);
            if (owner == null && !IsStatic(last))
                return false;
            if (member is PropertyInfo property && property.CanWrite)
                property.SetValue(owner, value);
            else if (member is FieldInfo field)
                field.SetValue(owner, value);
            else
                return false;
            return true;
        }

        public void Attach(Action onChanged)
        {
            changed = onChanged;
            Listen();
        }

        public void Detach()
        {
            changed = null;
            Unlisten();
        }

        // PropertyChanged may come from any thread: the listeners are changed under a lock.
        void Listen()
        {
            lock (listeners)
                ListenUnlocked();
        }

        void ListenUnlocked()
        {
            UnlistenUnlocked();
            var owner = root;
            for (int i = 0; i < names.Length; i++)
            {
                if (owner is INotifyPropertyChanged notifier)
                {
                    var name = names[i];
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            OnChanged();
                    };
                    notifier.PropertyChanged += handler;
                    listeners.Add((notifier, handler));
                }
                if (i == names.Length - 1 || !TryRead(owner, i, out owner) || owner == null)
                    break;
            }
        }

        void OnChanged()
        {
            var onChanged = changed;
            if (onChanged == null)
                return;
            Listen();
            onChanged();
        }

        void Unlisten()
        {
            lock (listeners)
                UnlistenUnlocked();
        }

        void UnlistenUnlocked()
        {
            foreach (var (owner, handler) in listeners)
                owner.PropertyChanged -= handler;
            listeners.Clear();
        }

        bool IsStatic(int index)
        {
            var member = members[index];
            return member is PropertyInfo property ? property.GetMethod?.IsStatic == true || property.SetMethod?.IsStatic == true
                : member is FieldInfo field && field.IsStatic;
        }

        MemberInfo Member(object owner, int index)
        {
            if (members[index] != null || owner == null)
                return members[index];
            var type = owner.GetType();
            return (MemberInfo)type.GetProperty(names[index], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                ?? type.GetField(names[index], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        bool TryRead(object owner, int index, out object value)
        {
            value = null;
            var member = Member(owner, index);
            if (owner == null && !IsStatic(index))
                return false;
            if (member is PropertyInfo property && property.CanRead)
                value = property.GetValue(owner);
            else if (member is FieldInfo field)
                value = field.GetValue(owner);
            else
                return false;
            return true;
        }
    }

    static class EventSubscription
    {
        /// <summary>Adds a handler running <paramref name="onEvent"/> to the named event; returns what removes it.</summary>
        public static Action Subscribe(object element, string eventName, Action onEvent)
        {
            var eventInfo = element.GetType().GetEvent(eventName)
                ?? throw new ArgumentException($"{element.GetType().Name} has no event {eventName}", nameof(eventName));
            var parameters = eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            var handler = Expression.Lambda(eventInfo.EventHandlerType, Expression.Invoke(Expression.Constant(onEvent)), parameters).Compile();
            eventInfo.AddEventHandler(element, handler);
            return () => eventInfo.RemoveEventHandler(element, handler);
        }
    }
}
