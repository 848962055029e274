/*
 * Converts between objects and string-keyed dictionaries by reflection. ToObject assigns
 * properties from dictionary entries by name. AsDictionary does the reverse, turning each IList
 * property into a nested dictionary keyed by element index. The static constructor checks the
 * license before either method can run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using LicenseKeys;

namespace Ralvelix.Auto.Framework
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public static class ObjectExtensions
    {
        static ObjectExtensions()
        {
            LicenseManager.Validate(typeof(ObjectExtensions));
        }

        /// <summary>
        /// Each key must exactly match a public property name. GetProperty returns null for an
        /// unknown key, so the chained SetValue throws NullReferenceException. A value of the wrong
        /// type makes SetValue throw ArgumentException. An empty source gives a fresh T untouched.
        /// </summary>
        public static T ToObject<T>(this IDictionary<string, object> source)
            where T : class, new()
        {
            var someObject = new T();
            var someObjectType = someObject.GetType();

            foreach (var item in source)
            {
                someObjectType
                        .GetProperty(item.Key)
                        .SetValue(someObject, item.Value, null);
            }
            return someObject;
        }

        /// <summary>
        /// 将对象转化为字典类型
        /// 支持对象中的属性是数组，数组中的对象转化为index为key的字典对象
        /// </summary>
        /// <param name="source">源对象</param>
        /// <param name="dicObj">字典对象c（此对象的属性数量不能少于目标对象的数量）</param>
        /// <param name="bindingAttr">对象反射方式</param>
        public static void AsDictionary(this object source,ref Dictionary<string, object> dicObj, BindingFlags bindingAttr = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
        {
            // A null dicObj is replaced, and the new one reaches the caller through ref. Entries
            // already present are kept, so a property name already used as a key makes Add throw.
            if (dicObj == null)
                dicObj = new Dictionary<string, object>();
            PropertyInfo[] pInfos = source.GetType().GetProperties(bindingAttr);
            foreach (PropertyInfo pi in pInfos)
            {
                // Any IList, arrays included, is expanded. For example, Items = [a, b] gives
                // dicObj["Items"] = {"0": dict(a), "1": dict(b)}. A null list gives an empty
                // nested dictionary.
                if (typeof(IList).IsAssignableFrom(pi.PropertyType))
                {
                    Dictionary<string, object> dicChild = new Dictionary<string, object>();
                    dicObj.Add(pi.Name, dicChild);
                    IList lChild = (IList)pi.GetValue(source);
                    for (int i=0;lChild != null && i< lChild.Count;i++)
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();

                        // Elements always use the default flags here, not the caller's
                        // bindingAttr, so inherited properties of elements are skipped. A null
                        // element fails at source.GetType().
                        AsDictionary(lChild[i],ref dic, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                        dicChild.Add(i.ToString(), dic);
                    }
                    continue;
                }
                else
                    dicObj.Add(pi.Name, pi.GetValue(source, null));
            }
           
        }
       
    }
}
