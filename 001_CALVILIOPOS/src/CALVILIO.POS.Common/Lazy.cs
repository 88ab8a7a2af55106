using System;

namespace CALVILIO.POS.Common
{
    /// <summary>Runs the factory on the first read of Value and keeps the result, null included.</summary>
    public class Lazy<T>
    {
        private readonly Func<T> factory;
        private bool created;
        private T value;

        public Lazy(Func<T> factory)
        {
            this.factory = factory;
        }

        public T Value
        {
            get
            {
                if (!created)
                {
                    value = factory();
                    created = true;
                }
                return value;
            }
        }
    }
}
