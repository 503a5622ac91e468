/*
 * Asynchronous factory: CreateInstance returns a task producing a T.
 */
using System.Threading.Tasks;

namespace Common
{
    public interface ICreator<T>
    {
        Task<T> CreateInstance();
    }
}
