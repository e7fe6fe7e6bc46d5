/*
 * Declares a generic data-access contract for a reference-type entity with asynchronous add, key
 * lookup, update and removal. GetAll returns an IQueryable that callers can compose further.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Elmevex.Apps.Framework.Core.Repository.Interfaces
{
    public interface ISqlRepository<T>
        where T : class
    {
        Task<T> AddAsync(T entity);

        IQueryable<T> GetAll();

        Task<T> GetByKeyAsync(object key);

        Task RemoveAsync(T entity);

        Task RemoveRangeAsync(IList<T> entity);

        Task UpdateAsync(T entity);

        /// <summary>
        /// Each expression selects one member of T, such as x =&gt; x.Name, typed as object.
        /// </summary>
        Task UpdateFields(T entity, params Expression<System.Func<T, object>>[] expressions);

        Task PatchSpecifiedField(object key, T entity);

        Task<T> FindAsync(params object[] keyValues);
    }
}
