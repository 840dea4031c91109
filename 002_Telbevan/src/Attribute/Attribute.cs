/*
 * Declares attributes for annotating classes or members: NotMapping and Primary are markers, while
 * DisplayName and TableName carry a name string.
 */
using System;


namespace Telbevan.Attribute
{
    public class DisplayName : System.Attribute
    {
        public string Name { get; set; }
        public DisplayName(string name)
        {
            this.Name = name;
        }
    }

    public class NotMapping : System.Attribute
    {
    }

    public class Primary : System.Attribute
    {

    }

    public class TableName : System.Attribute
    {
        /// <summary>
        /// Private, so callers read the name through GetValue.
        /// </summary>
        private string Name { get; set; }
        public TableName(string name)
        {
            this.Name = name;
        }

        public string GetValue()
        {
            return this.Name;
        }
    }
}
