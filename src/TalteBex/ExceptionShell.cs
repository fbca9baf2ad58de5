/*
 * Wraps an exception with an optional state string; the wrapped exception is kept in the inner
 * field and is not passed to the base constructor.
 */
using System;

namespace TalteBex
{
    public class ExceptionShell : System.Exception
    {
        public string state;
        public System.Exception inner;

        public ExceptionShell(Exception org)
        {
            this.state = null;
            this.inner = org;
        }

        public ExceptionShell(string state, Exception org)
        {
            this.state = state;
            this.inner = org;
        }
    }
}
