using BrivaTia.Model.Models;

namespace AndroidRSC.Model
{
    /// <summary>
    /// An activity that holds the panel session its fragments and adapters work on.
    /// </summary>
    public interface ISessionActivity
    {
        Session Session { get; }
    }
}
