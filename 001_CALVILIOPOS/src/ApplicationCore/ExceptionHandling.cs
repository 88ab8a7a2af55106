/*
 * Policy that decides whether to handle an exception of type T, with a settable retry count.
 */
namespace CALVILIO.POS.ApplicationCore.ExceptionHandling
{
    public interface IExceptionPolicy<T> where T : global::System.Exception
    {
        bool Handle(T ex);
        int Retries { set; }
    }
}
