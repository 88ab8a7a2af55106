using System;
using System.Threading;

namespace CALVILIO.Common.ExceptionHandling
{
    /// <summary>
    /// Try.To(action, And.On&lt;IOException&gt;().Retry(10, 10)): runs the action; on that exception it
    /// waits and runs it again, up to the given number of retries, and then gives up silently.
    /// Any other exception goes straight to the caller.
    /// </summary>
    public static class Try
    {
        public static void To(Action action, RetryPolicy policy)
        {
            for (var retry = 0; ; retry++)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception ex) when (policy.Handles(ex))
                {
                    if (retry >= policy.Retries)
                        return;
                }
                Thread.Sleep(policy.MillisecondsBetweenRetries);
            }
        }
    }

    public static class And
    {
        public static ExceptionFilter<T> On<T>() where T : Exception
        {
            return new ExceptionFilter<T>();
        }
    }

    public class ExceptionFilter<T> where T : Exception
    {
        public RetryPolicy Retry(int retries, int millisecondsBetweenRetries)
        {
            return new RetryPolicy(typeof(T), retries, millisecondsBetweenRetries);
        }
    }

    public class RetryPolicy
    {
        private readonly Type exceptionType;

        public RetryPolicy(Type exceptionType, int retries, int millisecondsBetweenRetries)
        {
            this.exceptionType = exceptionType;
            Retries = retries;
            MillisecondsBetweenRetries = millisecondsBetweenRetries;
        }

        public int Retries { get; private set; }
        public int MillisecondsBetweenRetries { get; private set; }

        public bool Handles(Exception exception)
        {
            return exceptionType.IsInstanceOfType(exception);
        }
    }
}
