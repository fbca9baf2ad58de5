/*
 * A lazily built process-wide instance of T, made through T's own (private or protected)
 * parameterless constructor on first use.
 */
using System;

namespace Swift
{
    public class SingleInstance<T> where T : class
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return instance;
            }
        }
    }
}
