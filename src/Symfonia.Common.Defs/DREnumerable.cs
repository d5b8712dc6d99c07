using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Symfonia.Common.DAL;

namespace Symfonia.Common.Defs
{
    /// <summary>An object that fills itself from the current row of a reader.</summary>
    public interface IDRInterpreter
    {
        bool Read(DbDataReader dr, Dictionary<string, string> columns);
    }

    public interface IDREnumerable<out T> : IEnumerable<T>, IDisposable
    {
        int Count { get; }
    }

    /// <summary>
    /// Objects read from a data reader, each filled by its <see cref="IDRInterpreter.Read"/>. The rows
    /// are read once, on first use; the reader is closed when all are read or on Dispose.
    /// </summary>
    public class DREnumerable<T> : IDREnumerable<T> where T : new()
    {
        private readonly DALDataReader _owner;
        private readonly DbDataReader _reader;
        private readonly Dictionary<string, string> _columns;
        private readonly int _maxCount;
        private List<T> _items;

        public DREnumerable() { _items = new List<T>(); }

        public DREnumerable(IEnumerable<T> items) { _items = items.ToList(); }

        /// <summary>All the reader's rows, read on first use.</summary>
        public DREnumerable(DALDataReader reader, Dictionary<string, string> columns)
            : this(reader, columns, false, -1)
        {
        }

        public DREnumerable(DALDataReader reader, Dictionary<string, string> columns, bool readAll, int maxCount)
            : this(reader?.Reader, columns, readAll, maxCount)
        {
            _owner = reader;
        }

        public DREnumerable(DbDataReader reader, Dictionary<string, string> columns, bool readAll, int maxCount)
        {
            _reader = reader;
            _columns = columns;
            _maxCount = maxCount;
            if (readAll) Load();
        }

        /// <summary>How many rows the reader gave, read or skipped.</summary>
        public int AllReadObjectsCount { get; private set; }

        public int Count => Load().Count;

        public void Add(T item) => Load().Add(item);

        public T this[int index] => Load()[index];

        private List<T> Load()
        {
            if (_items != null) return _items;
            _items = new List<T>();
            if (_reader == null) return _items;
            try
            {
                while (_reader.Read())
                {
                    AllReadObjectsCount++;
                    if (_maxCount >= 0 && _items.Count >= _maxCount) continue;
                    var item = new T();
                    if (!(item is IDRInterpreter interpreter) || interpreter.Read(_reader, _columns))
                        _items.Add(item);
                }
            }
            finally
            {
                Close();
            }
            return _items;
        }

        private void Close()
        {
            if (_owner != null) _owner.Dispose();
            else _reader?.Dispose();
        }

        /// <summary>The identifiers of the objects that have one.</summary>
        public List<IIdentifier> ToIds() => Load().OfType<IIdentifiable>().Select(i => i.Id).ToList();

        public IEnumerator<T> GetEnumerator() => Load().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            if (_items == null) { _items = new List<T>(); Close(); }
        }
    }
}
