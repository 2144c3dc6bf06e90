/*
 * Keeps a growing list of reusable items whose in-use state is managed by caller-supplied
 * delegates. The checker reports whether an item is in use, the setter switches it on or off, and
 * the creator builds a new item. Get hands out the first free item or creates and stores a new
 * one, marking it as in use either way; Clean marks every in-use item free again. The class never
 * removes items, so the list only grows. Enumeration, Apply and the nested Enumerator see only
 * in-use items, while Map visits all stored items.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace com.telrania.dice.legends.collection.generic
{
    public class ExtrusivePool<T> : IEnumerable<T>
    {
        private readonly Func<object, T> _creator;
        private readonly List<T> _items = new List<T>();
        /// <summary>
        /// Receives an item and Get's argument, or null from every other member; true means the
        /// item is in use.
        /// </summary>
        private readonly Func<T, object, bool> _checker;
        /// <summary>
        /// Public, so callers can flip an item's state directly; the pool itself calls it with true
        /// when handing an item out and with false in Clean.
        /// </summary>
        public readonly Action<T, bool> Set;

        public ExtrusivePool(Func<object, T> creator, Action<T, bool> setter, Func<T, object, bool> checker)
        {
            _creator = creator;
            Set = setter;
            _checker = checker;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Linear scan that reuses the first item the checker reports as free for arg. With A in
        /// use and B free, Get returns B after Set(B, true); with both in use, the creator builds a
        /// third item, which is marked in use and appended.
        /// </summary>
        public T Get(object arg = null)
        {
            foreach (var item in _items)
            {
                if (!_checker(item, arg))
                {
                    Set(item, true);
                    return item;
                }
            }

            var newItem = _creator(arg);
            Set(newItem, true);
            _items.Add(newItem);
            return newItem;
        }

        public void Clean()
        {
            foreach (var item in _items)
            {
                if (_checker(item, null))
                {
                    Set(item, false);
                }
            }
        }

        public void Apply(Action<T> applier)
        {
            foreach (var item in _items)
            {
                if (_checker(item, null))
                {
                    applier(item);
                }
            }
        }

        /// <summary>
        /// Unlike Apply, this also visits free items; a null action does nothing.
        /// </summary>
        public void Map(Action<T> act = null)
        {
            if (act != null)
            {
                foreach (var item in _items)
                {
                    act(item);
                }
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new Enumerator(_items.GetEnumerator(), _checker);
        }

        private class Enumerator : IEnumerator<T>
        {
            private readonly IEnumerator<T> _currentEnumerator;
            private readonly Func<T, object, bool> _checkFunc;

            public Enumerator(List<T>.Enumerator current, Func<T, object, bool> checkFunc)
            {
                _currentEnumerator = current;
                _checkFunc = checkFunc;
                Reset();
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// Skips items the checker reports as free, so after a true result Current is an in-use
            /// item.
            /// </summary>
            public bool MoveNext()
            {
                while (_currentEnumerator.MoveNext())
                {
                    if (_checkFunc(_currentEnumerator.Current, null))
                    {
                        return true;
                    }
                }
                return false;
            }

            public void Reset()
            {
                _currentEnumerator.Reset();
            }

            public T Current
            {
                get { return _currentEnumerator.Current; }
            }

            public void Dispose()
            {
                _currentEnumerator.Dispose();
            }
        }
    }
}
