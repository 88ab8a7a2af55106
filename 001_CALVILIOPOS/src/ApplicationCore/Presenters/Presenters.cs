/*
 * A presenter is run through Run and returns a T. Result only marks failure or completion.
 * Result<T> adds the value: a failed Result<T> keeps Value at default(T).
 */
namespace CALVILIO.POS.ApplicationCore.Presenters
{
    public interface IPresenter<T>
    {
        T Run();
    }

    public class Result
    {
        public bool IsFailure { get; protected set; }

        public static Result Failure()
        {
            return new Result { IsFailure = true };
        }

        public static Result Completed()
        {
            return new Result();
        }
    }

    public class Result<T> : Result
    {
        public T Value { get; private set; }

        /// <summary>
        /// "new" hides the base Failure so that Result&lt;T&gt;.Failure() returns the typed result.
        /// </summary>
        public new static Result<T> Failure()
        {
            return new Result<T> { IsFailure = true };
        }

        public static Result<T> Completed(T value)
        {
            return new Result<T> { Value = value };
        }
    }
}
