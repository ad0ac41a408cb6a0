/*
 * Attributes that describe the operations of an operation pool: one description per method and,
 * repeatable, one description per possible return value.
 */
using System;

namespace WELTADOR.Common.OperationPoolAttributes
{
    /// <summary>
    /// Beschreibt eine Operation eines Operation-Pools.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class OPOperationAttribute : Attribute
    {
        public OPOperationAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    /// <summary>
    /// Beschreibt einen Rückgabewert einer Operation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class OPReturnValueAttribute : Attribute
    {
        public OPReturnValueAttribute(string value, string description)
        {
            Value = value;
            Description = description;
        }

        public string Value { get; private set; }

        public string Description { get; private set; }
    }
}
