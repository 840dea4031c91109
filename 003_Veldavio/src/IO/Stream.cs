/*
 * Thin wrappers over Json.NET. ToJson serializes any object, and ToObject deserializes into the
 * given runtime type and returns it as object for the caller to cast.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace Veldavio.IO
{
    public class Stream
    {
        /// <summary>
        /// 转化为Json对象  
        /// </summary>
        /// <param name="o"></param>
        public static string ToJson( object o)
        {
                return JsonConvert.SerializeObject(o);
        }
        /// <summary>
        ///匹配Json字符串到对象
        /// </summary>
        /// <param name="o"></param>
        public static object ToObject(string json, Type type)
        {
                return JsonConvert.DeserializeObject(json, type);
        }
    }
}
