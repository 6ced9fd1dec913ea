/*
 * Writes the localized text for Key into the Text on the same object, once, on the first Update
 * after each enable.
 */
using System;
using com.selredor.utils;
using UnityEngine;
using UnityEngine.UI;

namespace com.selredor.salvation.common
{
    /// <summary>
    /// 多语言文本：把Key对应的文本（{0}替换为param）写入本对象的Text
    /// </summary>
    public class Localization : MonoBehaviour
    {
        [Header("文本键:")]
        public string Key;

        [Header("文本参数:")]
        public string param;

        /// <summary>
        /// 是否已设置文本，置为false时重新设置
        /// </summary>
        [NonSerialized]
        public bool IsFinished;

        void OnEnable()
        {
            IsFinished = false;
        }

        void Update()
        {
            if (!IsFinished)
            {
                var text = LocalizationUtil.Instance().GetText(Key);
                // Every '{0}' is replaced with param; with no param the text is used as is.
                GetComponent<Text>().text = param == null ? text : text.Replace("{0}", param);
                IsFinished = true;
            }
        }
    }
}
