/*
 * Carries no message or data; its type alone identifies the failure.
 */
using System;

namespace TalteBex
{
    public class Md5InvalidException : Exception
    {
        public Md5InvalidException() { }
    }
}
