using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Veldavio.Windows
{
    public class Clipboard
    {
        public static string GetStringObject(System.Windows.Forms.IDataObject idata)
        {
            if (idata.GetDataPresent(DataFormats.StringFormat))
            {
                // Returns "" when no text format is present.
                return idata.GetData(DataFormats.StringFormat).ToString().Trim();
            }
            return "";
        }

        public static string GetHtmlObject(System.Windows.Forms.IDataObject idata)
        {
            if (idata.GetDataPresent(DataFormats.Html))
            {
                //html当作Stream提取出来 转换为字符串   
                // Windows hands HTML over as a UTF-8 byte stream; a DataObject filled in-process may
                // hold it as a string. The result keeps the clipboard's Version/StartHTML header ahead of the markup.
                object data = idata.GetData(DataFormats.Html);
                MemoryStream html = data as MemoryStream ?? new MemoryStream(Encoding.UTF8.GetBytes(data.ToString()));
                // Rewinds first so the whole stream is read even if it was read before.
                html.Position = 0;
                byte[] bytes = new byte[html.Length];
                html.Read(bytes, 0, (int)html.Length);
                return Encoding.UTF8.GetString(bytes).Trim();
            }
            return "";
        }

    }
}
