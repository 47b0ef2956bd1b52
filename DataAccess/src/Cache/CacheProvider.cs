using System;
using System.Collections.Concurrent;

namespace DataAccess.Cache
{
    /// <summary>
    /// One cache per database, shared by every session of that database.
    /// </summary>
    public static class CacheProvider
    {
        private static readonly ConcurrentDictionary<string, CacheContext> caches = new ConcurrentDictionary<string, CacheContext>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The cache of the database, made empty on first use.
        /// </summary>
        public static CacheContext RecuperaCache(string databaseName)
        {
            return caches.GetOrAdd(databaseName, nome => new CacheContext());
        }

        /// <summary>
        /// Drops the whole cache of the database; the next RecuperaCache starts an empty one.
        /// </summary>
        public static void RemoveCache(string databaseName)
        {
            CacheContext removido;
            caches.TryRemove(databaseName, out removido);
        }
    }
}
