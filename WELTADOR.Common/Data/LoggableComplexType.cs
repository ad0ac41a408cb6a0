/*
 * Wraps an arbitrary object so a log line can show its contents instead of just its type name.
 * Describe prints simple values as they are, enumerables as "Type [a, b]" and other objects as
 * "Type { Field=value, ... }". Each element or member value uses its own ToString, so nesting goes
 * only one level deep. The generic subclass keeps the typed value and converts implicitly from T,
 * so callers can pass a T where the wrapper is expected. Serializing the wrapper also requires the
 * wrapped object to be serializable.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace WELTADOR.Common.Data
{
    /// <summary>
    /// Hüllt ein Objekt für das Protokoll: ToString listet seine öffentlichen Felder und
    /// Eigenschaften (eine Ebene tief), Aufzählungen elementweise.
    /// </summary>
    [Serializable]
    public class LoggableComplexType
    {
        private readonly object content;

        public LoggableComplexType(object content)
        {
            this.content = content;
        }

        public override string ToString()
        {
            return Describe(content);
        }

        private static string Describe(object value)
        {
            if (value == null)
                return "null";
            Type type = value.GetType();
            // These types print usefully by themselves; string must be tested here, or the
            // IEnumerable branch would list it character by character.
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime)
                return value.ToString();
            StringBuilder text = new StringBuilder(type.Name);
            IEnumerable items = value as IEnumerable;
            if (items != null)
            {
                text.Append(" [");
                bool first = true;
                foreach (object item in items)
                {
                    // Items are appended with their own ToString, not Describe, so a list of
                    // complex objects shows type names. A dictionary shows its KeyValuePair items
                    // as "[key, value]".
                    text.Append(first ? "" : ", ").Append(item);
                    first = false;
                }
                return text.Append("]").ToString();
            }
            text.Append(" {");
            bool firstMember = true;
            // The member order follows reflection. Methods, events and nested types fall through
            // to continue. An object without readable members prints as "Type { }".
            foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                object memberValue;
                try
                {
                    FieldInfo field = member as FieldInfo;
                    PropertyInfo property = member as PropertyInfo;
                    if (field != null)
                        memberValue = field.GetValue(value);
                    else if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
                        memberValue = property.GetValue(value, null);
                    else
                        continue;
                }
                catch (Exception)
                {
                    // A getter that throws is left out instead of breaking the whole log line.
                    continue;
                }
                text.Append(firstMember ? " " : ", ").Append(member.Name).Append('=').Append(memberValue ?? "null");
                firstMember = false;
            }
            return text.Append(" }").ToString();
        }
    }

    /// <summary>
    /// Typisierte Hülle für das Protokoll; ein T wird implizit gehüllt.
    /// </summary>
    [Serializable]
    public class LoggableComplexType<T> : LoggableComplexType
    {
        public LoggableComplexType(T value)
            : base(value)
        {
            // Value keeps the static type, while the base class holds the same object for
            // printing.
            Value = value;
        }

        public T Value { get; private set; }

        public static implicit operator LoggableComplexType<T>(T value)
        {
            return new LoggableComplexType<T>(value);
        }
    }
}
