namespace BriraLio.Data.Base
{
    /// <summary>
    /// Each repository provide a type
    /// that is used to access the resource
    /// </summary>
    public abstract class Repository<T>
    {
        /// <summary>
        /// Returns the repository resource
        /// </summary>
        public abstract T GetResource();
    }
}
