/*
 * Defines an exception type that carries no data of its own. Its three constructors pass the
 * message and inner exception straight to Exception.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CDatabaseServerNotFound : Exception
    {
        public CDatabaseServerNotFound() { }
        public CDatabaseServerNotFound(string message) : base(message) { }
        public CDatabaseServerNotFound(string message, Exception inner) : base(message, inner) { }
    }
}
