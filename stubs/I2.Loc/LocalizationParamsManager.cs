// Replaces I2 Localization's LocalizationParamsManager: named values that fill {[NAME]} in the text of the Localize on its object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour
    {
        [Serializable]
        public struct ParamValue
        {
            public string Name;
            public string Value;
        }

        public List<ParamValue> _Params = new List<ParamValue>();

        /// <summary>
        /// Sets the parameter; with localize, the Localize on this object translates its text again at once.
        /// </summary>
        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            int index = _Params.FindIndex(p => p.Name == ParamName);
            var param = new ParamValue { Name = ParamName, Value = ParamValue };
            if (index >= 0)
            {
                _Params[index] = param;
            }
            else
            {
                _Params.Add(param);
            }
            if (localize)
            {
                Localize localizeComponent = GetComponent<Localize>();
                if (localizeComponent != null)
                {
                    localizeComponent.OnLocalize(true);
                }
            }
        }

        internal string ApplyParameters(string text)
        {
            foreach (ParamValue param in _Params)
            {
                if (!string.IsNullOrEmpty(param.Name))
                {
                    text = text.Replace("{[" + param.Name + "]}", param.Value ?? string.Empty);
                }
            }
            return text;
        }
    }
}
