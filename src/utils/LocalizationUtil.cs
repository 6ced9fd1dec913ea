/*
 * Loads one string table on first use from the Strings text resource, a flat JSON object of key to
 * text, and looks strings up in it, falling back to the key itself.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.selredor.utils
{
    /// <summary>
    /// 多语言文本工具（英文），文本在Resources/Strings中
    /// </summary>
    public class LocalizationUtil
    {
        private static LocalizationUtil _Instance;

        private Dictionary<string, string> _Texts;

        public static LocalizationUtil Instance()
        {
            if (_Instance == null)
            {
                _Instance = new LocalizationUtil();
                // LitJson must map the JSON to string values, so the resource has to be a single
                // object whose values are all strings.
                _Instance._Texts = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Strings").text);
            }
            return _Instance;
        }

        /// <summary>
        /// 获得文本，没有该键时返回键本身
        /// </summary>
        public string GetText(string key)
        {
            string text;
            // A null key is returned as null without touching the table, since Dictionary lookups
            // reject null keys.
            if (key != null && _Texts.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }
    }
}
