/*
 * Wraps one MemoryCache per process, named by a fresh GUID, in static helpers. Entries expire ten
 * minutes after they are added. MemoryCache.Add leaves an existing entry under the same key in
 * place instead of replacing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Caching;

namespace PrilaDex.Cache
{
    public class CacheObject
    {
        private static readonly string _uniqueID = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture);
        private static readonly ObjectCache Cache = new MemoryCache(_uniqueID);

        public static T Get<T>(string key) where T : class
        {
            try
            {
                // A missing key gives null. An entry of another type makes the cast throw, and the
                // catch turns that into null as well.
                return (T)Cache[key];
            }

            catch
            {
                return null;
            }
        }

        public static void Add<T>(T objectToCache, string key) where T : class
        {
            Cache.Add(key, objectToCache, DateTime.Now.AddMinutes(10));
        }
        
        
        public static void Add(object objectToCache, string key)
        {
            Cache.Add(key, objectToCache, DateTime.Now.AddMinutes(10));
        }

        public static void Clear(string key)
        {
            Cache.Remove(key);
        }

        public static bool Exists(string key)
        {
            return (Cache.Get(key) != null);
        }

        public static List<string> GetAll()
        {
            return Cache.Select(keyValuePair => keyValuePair.Key).ToList();
        }

        public static void ClearAll()
        {
            // The keys are copied to a list first, so removal happens after the cache enumeration
            // has finished.
            GetAll().ForEach(k => Clear(k));
        }
    }
}
