/*
 * Collects the paths of files that match a search pattern in a folder and, recursively, in all its
 * subfolders.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Veldavio.IO
{
    public class Dir
    {
        /// <summary>
        /// 获取目录下的所有文件，包括子目录
        /// </summary>
        /// <param name="dir">文件夹</param>
        /// <param name="pattern">匹配符，不区分大小写</param>
        /// <returns></returns>
        public static List<string> GetAllFiles(string dir, string pattern)
        {
            List<string> ret = new List<string>();
            // A folder's own files come before those of its subfolders, and a folder that cannot
            // be read throws and stops the whole walk.
            var files = Directory.GetFiles(dir, pattern);
            files.ToList().ForEach(f => ret.Add(f));
            var folders = Directory.GetDirectories(dir);
            folders.ForEach(d =>
            {
                List<string> inner = GetAllFiles(d, pattern);
                ret.AddRange(inner);
                
            });
            return ret;

        }
    }
}
