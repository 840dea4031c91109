/*
 * Decides whether an object's text form is a number, with a switch for treating empty values as
 * zero.
 */
using System;

namespace Veldavio.Math
{
    public class Number
    {
        /// <summary>
        /// 判断一个对象是否是数字
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static bool IsNumber(object o, bool EmptyIsZero = false)
        {
            //为空时是否为0
            if (common.IsEmpty(o))
            {
                if (EmptyIsZero)
                {
                    return true;
                }
                return false;
            }
            long i = 0;
            // Integers are tried first, then float with the current culture, so 1.5 fails the
            // first test and passes the second.
            if (Int64.TryParse(o.ToString(), out i))
            {
                return true;
            }

            float f = 0;
            if (float.TryParse(o.ToString(), out f))
            {
                return true;
            }

            return false;
        }
    }
}
