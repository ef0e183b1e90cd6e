/*
 * Empty abstract base; its protected constructor means only subclasses can be created.
 */
namespace AccountManagement
{
    public abstract class EntityBase
    {
        protected EntityBase()
        {
        }
    }
}
