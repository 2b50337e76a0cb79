using System;

namespace Selbenix.Utils
{
    /// <summary>
    /// interface for a cache querier
    /// </summary>
    /// <typeparam name="Tk">key type</typeparam>
    /// <typeparam name="Tv">value type</typeparam>
    public interface ICache<Tk, Tv>
    {
        /// <summary>
        /// return the data from the cache
        /// </summary>
        /// <param name="_key">data key</param>
        /// <param name="_factory">data query function</param>
        /// <returns></returns>
        Tv get( Tk _key, Func<Tv> _factory);

        /// <summary>
        /// remove data from cache
        /// </summary>
        /// <param name="_key">data key</param>
        void remove( Tk _key);
    }
}
