/*
 * Returns a new random GUID string for use as a unique ID.
 */
using System;

namespace DraroTia
{
    public static class CommonHelper
    {
        public static string GetUniqueID()
        {
            return Guid.NewGuid().ToString();
        }
    }
}//end of namespace DraroTia
