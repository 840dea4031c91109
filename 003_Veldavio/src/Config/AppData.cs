/*
 * Stores and loads text files under the current user's application-data folder, with one subfolder
 * per caller-chosen name. Both public methods build the path through getFile, which also creates
 * the subfolder if needed. Both catch every exception and send only its message to the debug
 * output.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace Veldavio.Config
{
    /// <summary>
    /// 系统的ApplicationData目录
    /// </summary>
    public class AppData
    {
        /// <summary>
        /// The static constructor sets these once: the application-data root and the platform's
        /// directory separator, which getFile joins.
        /// </summary>
        static string path, sp;
        static AppData()
        {
            path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            sp = Path.DirectorySeparatorChar.ToString();
        }
        /// <summary>
        /// 把字符串写到文件里
        /// </summary>
        /// <param name="folder">子目录</param>
        /// <param name="filename">不带扩展名的文件</param>
        /// <param name="content">内容</param>
        public static void Write(string folder, string filename, string content)
        {
            try
            {
                string f = getFile(folder, filename);
                File.WriteAllText(f, content);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }



        /// <summary>
        /// 从文件里读取字符串
        /// </summary>
        /// <param name="folder">子目录</param>
        /// <param name="filename">不带扩展名的文件</param>
        /// <returns></returns>
        public static string Read(string folder, string filename)
        {
            try
            {
                string f = getFile(folder, filename);
                return File.ReadAllText(f);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);

            }
            // Reached on any read failure, including a file that does not exist yet, so callers
            // cannot tell a missing file from an empty one.
            return "";
        }
        /// <summary>
        /// 合并目录返回路径
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static string getFile(string folder, string filename)
        {
          // Produces root, separator, folder, separator, filename, with the filename used exactly
          // as given and no extension added.
          string file = string.Format("{0}{1}{2}{3}{4}", path, sp, folder, sp, filename);
            // This runs on reads as well as writes, so Read can create an empty subfolder.
            Veldavio.IO.File.CreateFileDirectory(file);

            return file;
        }
    }
}
