using System;

namespace LanraFen.Infrastructure.Interface
{
    /// <summary>
    /// Event arguments that carry one value.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        private T _Data;

        public EventArgs(T data)
        {
            _Data = data;
        }

        public T Data
        {
            get { return _Data; }
        }
    }
}
