/*
 * File helpers. An instance wraps one path and can read its size and first bytes to guess the
 * format from a signature. The static methods work on paths passed in: extensions, moving a file
 * into a sibling folder, sizes, names, directory creation and MD5 hashes. AppData calls
 * CreateFileDirectory before it touches a file.
 */
using Veldavio.Net;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Veldavio.IO
{
    /// <summary>
    /// 文件类
    /// </summary>
    public class File
    {
        private string file = "";
        public File(string file)
        {
            this.file = file;
        }

        public long Length()
        {
            return new FileInfo(file).Length;
        }
        public byte[] Header()
        {
            // At most 100 bytes are read, which covers the signatures GuessFileType checks, and a
            // missing file throws from Length.
            long length = System.Math.Min(Length(), 100);
            var fs = new FileStream(file, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[length];
            // A single Read may return fewer bytes than asked for, leaving the rest of the buffer
            // zero.
            fs.Read(buffer, 0, (int)length);
            fs.Close();
            return buffer;
        }

        public bool IsExist()
        {
            return System.IO.File.Exists(file);
        }

        public string GuessFileType()
        {

            // ASCII decoding lets the signature bytes be compared as text, and a file with no
            // known signature yields an empty string.
            string bstr = Encoding.ASCII.GetString(Header());
            //pdf
            if (bstr.StartsWith("%PDF-")) return "pdf";
            //rar
            if (bstr.StartsWith("Rar!")) return "rar";
            //html
            if (bstr.ToLower().Trim().StartsWith("<html")) return "htm";

            return "";

        }

        public static string GetExtension(string file)
        {
            string f = file;
            // The directory part is removed first, so a dot in a folder name is ignored: readme
            // inside a folder dir.v2 gives an empty result, and a.tar.gz gives gz.
            if (file.Contains(Path.DirectorySeparatorChar))
            {
                f = file.Substring(file.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }

            if (f.Contains("."))
                return f.Substring(f.LastIndexOf(".") + 1);
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 改变文件的上级目录
        /// </summary>
        /// <param name="file"></param>
        /// <param name="LastDirectory"></param>
        /// <returns></returns>
        public static string ChangeLastDirectory(string file, string LastDirectory)
        {
            FileInfo fi = new FileInfo(file);

            string dir = fi.DirectoryName;

            dir = dir.TrimEnd(Path.DirectorySeparatorChar);

            // For C:\data\in\a.txt and out, the parent C:\data\in is cut to C:\data, and the
            // result is C:\data\out\a.txt.
            if (dir.Contains(Path.DirectorySeparatorChar))
            {
                dir = dir.Substring(0, dir.LastIndexOf(Path.DirectorySeparatorChar));
            }
            // A bare drive such as C: gets a separator, because Path.Combine with C: alone would
            // give a drive-relative path such as C:out.
            if (dir.Length == 2)
                dir += "\\";
             dir = Path.Combine(dir, LastDirectory);
            
            if (!Directory.Exists(dir))
            {
                // The target folder is created here, even if the file is never moved.
                Directory.CreateDirectory(dir);
            }

            dir = Path.Combine(dir, fi.Name);
            return dir;
        }

        /// <summary>
        /// 返回文件长度
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static long GetFileSize(string file)
        {
            try
            {
                return new FileInfo(file).Length;
            }
            catch
            {
                // Any error, including a missing file, reports 0, the same as an empty file.
                return 0;
            }
        }
        /// <summary>
        /// 返回不带路径的文件名
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string GetFileName(string file)
        {
            return new FileInfo(file).Name;
        }

        /// <summary>
        /// 创建文件所在目录
        /// </summary>
        /// <param name="file"></param>
        public static void CreateFileDirectory(string file)
        {
            // The path is parsed outside the try, so an invalid path still throws, while a failure
            // to create the folder is swallowed.
            string dir = new FileInfo(file).DirectoryName;
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 计算MD5
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                FileStream file = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Two lowercase hex digits per byte give a 32-character string, and any error
                    // returns an empty string.
                    sb.Append(retVal[i].ToString("x2"));
                }

                return sb.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 计算MD5
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static string GetMD5(string filepath)
        {
            return GetMD5HashFromFile(filepath);
        }

    }

}
