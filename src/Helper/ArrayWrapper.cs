/*
 * Wraps an existing array and rejects null at construction. Reads and writes go straight to the
 * stored reference, so writes change the caller's own array.
 */
using System;

namespace TelviRa.Helper
{
    public sealed class ArrayWrapper<T>
    {
        private readonly T[] _array;
        public ArrayWrapper(T[] array)
        {
            if (array == null) { throw new ArgumentNullException("array"); }
            _array = array;
        }
        public T this[int i]
        {
            get { return _array[i]; }
            set
            {
                _array[i] = value;
            }
        }
    }
}
