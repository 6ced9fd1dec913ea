/*
 * Gives seconds since 1970-01-01 as a double; DateTime subtraction ignores Kind, so local times
 * are not shifted to UTC.
 */
using System;

namespace com.selredor.utils
{
    public class TimeUtil
    {
        /// <summary>
        /// 从1970-01-01起的秒数
        /// </summary>
        public static double GetTimeSpanForSecond(DateTime time)
        {
            return (time - new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
}
