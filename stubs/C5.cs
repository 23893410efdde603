// Stand-in for the C5 Generic Collection Library's CircularQueue<T>: own code, written from the
// game's calls (ExhaustEmitter, ExhaustTail). A ring buffer that doubles when full.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C5
{
    public class CircularQueue<T> : IEnumerable<T>
    {
        T[] _items = new T[8];
        int _head, _count, _version;

        public int Count { get { return _count; } }

        /// <summary>0 is the oldest item.</summary>
        public T this[int i]
        {
            get
            {
                if (i < 0 || i >= _count) throw new IndexOutOfRangeException();
                return _items[(_head + i) % _items.Length];
            }
        }

        public void Enqueue(T item)
        {
            if (_count == _items.Length)
            {
                T[] grown = new T[_items.Length * 2];
                for (int i = 0; i < _count; i++) grown[i] = _items[(_head + i) % _items.Length];
                _items = grown;
                _head = 0;
            }
            _items[(_head + _count) % _items.Length] = item;
            _count++;
            _version++;
        }

        public T Dequeue()
        {
            if (_count == 0) throw new InvalidOperationException("Queue is empty");
            T item = _items[_head];
            _items[_head] = default(T);
            _head = (_head + 1) % _items.Length;
            _count--;
            _version++;
            return item;
        }

        public IEnumerator<T> GetEnumerator()
        {
            int version = _version;
            for (int i = 0; i < _count; i++)
            {
                // A change while enumerating throws InvalidOperationException in this stub; C5's
                // own enumerators throw its CollectionModifiedException instead.
                if (version != _version) throw new InvalidOperationException("Collection was modified");
                yield return _items[(_head + i) % _items.Length];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
