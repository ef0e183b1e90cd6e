using System.Collections.Generic;

namespace AccountManagement.Dtos
{
    /// <summary>
    /// A call to the account service: its verb, its route under the base address and its fields.
    /// </summary>
    public abstract class BaseRestRequest
    {
        internal virtual string Method => "POST";
        internal abstract string Route { get; }
        internal virtual bool NeedsToken => true;
        internal abstract Dictionary<string, object> Parameters();
    }
}
