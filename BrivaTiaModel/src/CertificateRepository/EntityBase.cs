/*
 * Empty abstract base; the repository's SaveOrUpdateText<T> requires its type argument to derive
 * from it.
 */
namespace BrivaTia.Model.CertificateRepository
{
    public abstract class EntityBase
    {
        protected EntityBase()
        {
        }
    }
}
