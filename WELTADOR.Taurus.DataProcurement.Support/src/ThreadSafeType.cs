using System;
using System.Threading;

namespace WELTADOR.Taurus.DataProcurement.Support
{
    /// <summary>
    /// Wrapper für alle Basistypen inkl. string (ist dann kein Basistyp aber mit drin) für Thread-sicheren Zugriff
    /// </summary>
    /// <typeparam name="T">Basis-Typ</typeparam>
    [Serializable]
    public class ThreadSafeType<T>
    {
        /// <summary>
        /// Value
        /// </summary>
        private T value;

        /// <summary>
        /// Lockobjekt
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ThreadSafeType()
        {
            value = default(T);
        }

        public ThreadSafeType(T input)
            : this()
        {
            // Goes through the locked setter.
            Value = input;
        }

        /// <summary>
        /// Implizite Umwandlung in den Typ T
        /// </summary>
        /// <param name="input">wrapped object</param>
        /// <returns>Type T of wrapped object</returns>
        public static implicit operator T(ThreadSafeType<T> input)
        {
            // Converting a null wrapper throws NullReferenceException.
            return input.Value;
        }

        /// <summary>
        /// Implizite Umwandlung in diesen Typ
        /// </summary>
        /// <param name="input">object to wrapp</param>
        /// <returns>wrapped object</returns>
        public static implicit operator ThreadSafeType<T>(T input)
        {
            // Assigning a plain T to a wrapper field creates a new instance with its own lock. It
            // does not set Value on the existing one.
            return new ThreadSafeType<T>(input);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>value as string</returns>
        public override string ToString()
        {
            // Throws when T is a reference type and the value is null.
            return Value.ToString();
        }

        /// <summary>
        /// Value
        /// </summary>
        public T Value
        {
            get
            {
                // Each single read or write is atomic. Sequences such as read-then-write are not.
                lock (lockObject)
                {
                    return value;
                }
            }
            set
            {
                lock (lockObject)
                {
                    this.value = value;
                }
            }
        }
    }
}
