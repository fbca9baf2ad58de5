/*
 * Two parameterless exceptions whose fixed messages tell invalid arguments apart from corrupt
 * data.
 */
using System;

namespace SevenZip
{
    class InvalidParamException : ApplicationException
    {
        public InvalidParamException() : base("Invalid Parameter") { }
    }
    class DataErrorException : ApplicationException
    {
        public DataErrorException() : base("Data Error") { }
    }
}
