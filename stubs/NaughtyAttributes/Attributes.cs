// Replaces the NaughtyAttributes editor attributes: inert markers, as nothing here draws an inspector.
using System;

namespace NaughtyAttributes
{
    public enum EConditionOperator
    {
        And,
        Or
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ShowIfAttribute : Attribute
    {
        public EConditionOperator ConditionOperator { get; }
        public string[] Conditions { get; }

        public ShowIfAttribute(string condition)
        {
            ConditionOperator = EConditionOperator.And;
            Conditions = new[] { condition };
        }

        public ShowIfAttribute(EConditionOperator conditionOperator, params string[] conditions)
        {
            ConditionOperator = conditionOperator;
            Conditions = conditions;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class HideIfAttribute : Attribute
    {
        public string Condition { get; }

        /// <summary>
        /// The real attribute also takes a condition operator with several conditions, as ShowIf
        /// does here; this stub takes only one condition.
        /// </summary>
        public HideIfAttribute(string condition)
        {
            Condition = condition;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ButtonAttribute : Attribute
    {
        public string Text { get; }

        public ButtonAttribute(string text = null)
        {
            Text = text;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class MinMaxSliderAttribute : Attribute
    {
        public float MinValue { get; }
        public float MaxValue { get; }

        public MinMaxSliderAttribute(float minValue, float maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class AllowNestingAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class ShowNonSerializedFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class DropdownAttribute : Attribute
    {
        public string ValuesName { get; }

        public DropdownAttribute(string valuesName)
        {
            ValuesName = valuesName;
        }
    }
}
