/*
 * Sets a per-thread flag for as long as a scope lives: the constructor sets it and Dispose clears
 * it, so an inner scope's Dispose also clears it for an outer scope.
 */
using System;

namespace PrilaDex.Common
{
    public class ParentModuleScope : IDisposable
    {
        [ThreadStatic]
        static bool createdByOwnerModule;

        public static Boolean CreatedByOwnerModule
        {
            get { return createdByOwnerModule; }
            private set { createdByOwnerModule = value; }
        }

        public ParentModuleScope()
        {
            createdByOwnerModule = true;
        }

        public void Dispose()
        {
            createdByOwnerModule = false;
            GC.SuppressFinalize(this);
        }
    }
}
