/*
 * Memoizes values per key: get runs the factory only when the key is missing and stores its
 * result, and remove drops an entry so the next get builds it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selbenix.Utils
{
    public class DefaultCache<Tk, Tv> : ICache<Tk, Tv>
    {
        private IDictionary<Tk, Tv> cache = new Dictionary<Tk, Tv>();

        public Tv get(Tk _key, Func<Tv> _factory)
        {
            Tv result; 
            if(!cache.TryGetValue(_key, out result))
            {
                result = _factory();
                cache.Add(_key, result);
            }
            return result;
        }

        public void remove(Tk _key)
        {
            cache.Remove(_key);
        }
    }
}
