/*
 * Base for use cases: one abstract Use method that returns a T.
 */
namespace BriraLio.Domain.UseCases.Base
{
    public abstract class UseCase<T>
    {
        public abstract T Use();
    }
}
