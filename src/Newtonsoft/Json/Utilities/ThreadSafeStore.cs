/*
 * Caches one value per key, made by the creator function, with reads done without a lock and
 * writes done under one. A writer copies the dictionary, adds the entry and swaps the reference,
 * so a reader never sees a dictionary that is being changed.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
  internal class ThreadSafeStore<TKey, TValue>
  {
    private readonly object _lock = new object();
    private Dictionary<TKey, TValue> _store;
    private readonly Func<TKey, TValue> _creator;

    public ThreadSafeStore(Func<TKey, TValue> creator)
    {
      if (creator == null)
        throw new ArgumentNullException("creator");

      this._creator = creator;
    }

    public TValue Get(TKey key)
    {
      if (this._store == null)
        return this.AddValue(key);
      TValue obj;
      if (!this._store.TryGetValue(key, out obj))
        return this.AddValue(key);
      else
        return obj;
    }

    private TValue AddValue(TKey key)
    {
      // The creator runs outside the lock, so two threads may each create a value for one key. The
      // first value stored is the one both threads get back.
      TValue local = this._creator(key);
      lock (this._lock)
      {
        if (this._store == null)
        {
          this._store = new Dictionary<TKey, TValue>();
          this._store[key] = local;
        }
        else
        {
          TValue obj;
          if (this._store.TryGetValue(key, out obj))
            return obj;
          Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>((IDictionary<TKey, TValue>) this._store);
          dictionary[key] = local;
          this._store = dictionary;
        }
        return local;
      }
    }
  }
}
