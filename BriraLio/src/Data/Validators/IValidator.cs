namespace BriraLio.Data.Validators
{
    /// <summary>
    /// Validator is used to check if the data is valid and ready to use.
    /// </summary>
    /// <typeparam name="T">The type of the data</typeparam>
    public interface IValidator<T>
    {
        /// <summary>
        /// Check if the given data is not valid.
        /// </summary>
        /// <param name="data">The data to check</param>
        void IsNotValid(T data);
    }
}
