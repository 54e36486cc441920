/*
 * Defines a contract through which callers pass caught exceptions to an implementation.
 */
using System;

namespace Timestamp.Services
{
    using System;

    public interface IErrorHandler
    {
        void HandleError(Exception ex);
    }
}
