namespace BriraLio.Data.Validators
{
    /// <summary>
    /// Validity is used to check if the data is valid and ready to use.
    /// It can also perform data transformations.
    /// </summary>
    /// <typeparam name="T">The type of the data</typeparam>
    public interface IValidity<T>
    {
        /// <summary>
        /// Validate the given data.
        /// </summary>
        /// <param name="data">The data to validate</param>
        /// <returns>The (possibly) validated and (possible) transformed input data</returns>
        T Validate(T data);
    }
}
