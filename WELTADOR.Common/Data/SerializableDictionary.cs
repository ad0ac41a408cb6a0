using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WELTADOR.Common
{
    /// <summary>
    /// Dictionary, das über Remoting übertragen werden kann.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
