namespace Branetor.Common
{
    using System;

    /// <summary>
    /// Event data carrying one value of type T.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T result)
        {
            Result = result;
        }

        public T Result { get; private set; }
    }
}
