/*
 * Copies values from a DataRow onto the public properties of an object, matching column names to
 * property names without regard to case. Each matched value is converted with Convert according to
 * the property's type name, and other types get the value as it is. A failure on one property
 * shows a message box and moves on to the next, so the object can end up partly filled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Veldavio.Database
{
    public class ORM
    {
        /// <summary>
        /// DataRow 到实体，大小写不敏感，类型安全
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <param name="t"></param>
        public static void Row2Entity<T>(DataRow row,T t)
        {

            //获取列信息
            HashSet<string> columnNames = new HashSet<string>();
            // A set of lowercased column names turns each property check into a single lookup.
            foreach ( DataColumn column in row.Table.Columns)
            {
                //转小写
                columnNames.Add(column.ColumnName.ToLower());
            }

            // Properties come from the compile-time type T, so when t is a derived instance, only
            // the properties visible on T are filled.
            PropertyInfo[] properties  = typeof(T).GetProperties();
            properties.ForEach(p => {
                if (columnNames.Contains(p.Name.ToLower()))
                {
                    //匹配成功
                    object v = row.IsNull(p.Name) ? null : row[p.Name];
                    try
                    {
                        object objV = null;
                        // Because the switch is on the type name, nullable and enum properties
                        // fall through to default and receive the raw value, with a database null
                        // becoming null.
                        switch (p.PropertyType.Name)
                        {
                            case "Boolean":
                                // For a database null, v is null and Convert returns the type's
                                // default, such as false or zero, instead of throwing.
                                objV = Convert.ToBoolean(v);
                                break;
                            case "Byte":
                                objV = Convert.ToByte(v);
                                break;
                            case "Char":
                                objV = Convert.ToChar(v);
                                break;
                            case "DateTime":
                                objV = Convert.ToDateTime(v);
                                break;
                            case "Decimal":
                                objV = Convert.ToDecimal(v);
                                break;
                            case "Double":
                                objV = Convert.ToDouble(v);
                                break;
                            case "Int16":
                                objV = Convert.ToInt16(v);
                                break;
                            case "Int32":
                                objV = Convert.ToInt32(v);
                                break;
                            case "Int64":
                                objV = Convert.ToInt64(v);
                                break;
                            case "SByte":
                                objV = Convert.ToSByte(v);
                                break;
                            case "Single":
                                objV = Convert.ToSingle(v);
                                break;
                            case "String":
                                objV = Convert.ToString(v);
                                break;
                            case "UInt16":
                                objV = Convert.ToUInt16(v);
                                break;
                            case "UInt32":
                                objV = Convert.ToUInt32(v);
                                break;
                            case "UInt64":
                                objV = Convert.ToUInt64(v);
                                break;
                            default:
                                objV = v;
                                break;
                        }
                        // This throws if the property has no public setter or rejects the value,
                        // and the catch below reports it.
                        p.SetValue(t, objV, null);
                       
                        
                    }
                    catch (Exception ex) {
                        string vv = v == null ? null:v.ToString();
                        if (vv == null)
                            vv = "[NULL]";
                        else if (vv.Length > 50)
                        {
                            // A 120-character value is shown as its first 50 characters followed
                            // by a note giving the total of 120.
                            vv = string.Format("{0}...等{1}个等字符", vv.Substring(0, 50), vv.Length);
                        }
                        // One box appears for each failing property, and the loop continues with
                        // the rest.
                        MessageBox.Show(string.Format("{0}, 字段:{1}, 值: {2}", ex.Message, p.Name, vv) ); 
                    }
                }
            });
            
        }


    }
}
