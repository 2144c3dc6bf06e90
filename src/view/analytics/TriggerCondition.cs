/*
 * Comparison conditions for triggers: the base keeps an operator and a boxed reference value, and
 * the generic subclass compares each incoming value against that reference.
 */
using System;

namespace com.telrania.dice.legends.view.analytics
{
    public abstract class TriggerCondition : api.ITriggerCondition
    {
        public enum CompareOperatorType
        {
            Less,
            More,
            Equal,
            NotEqual
        }

        protected readonly CompareOperatorType CompareOperator;

        protected readonly object CompareValue;

        protected TriggerCondition(CompareOperatorType compareOperator, object compareValue)
        {
            CompareOperator = compareOperator;
            CompareValue = compareValue;
        }

        public abstract bool Match(object comparableValue);
    }

    public class TriggerCondition<T> : TriggerCondition where T : IComparable
    {
        public TriggerCondition(CompareOperatorType compareOperator, T compareValue)
            : base(compareOperator, compareValue)
        {
        }

        public override bool Match(object comparableValue)
        {
            // The stored value is on the left, so compare > 0 means the input is smaller: a
            // reference of 5 and an input of 3 give a positive result, which Less accepts and More
            // rejects.
            int compare = ((IComparable) CompareValue).CompareTo(comparableValue);
            // The input should be a T, because it is passed to CompareTo on the stored T value.
            switch (CompareOperator)
            {
                case CompareOperatorType.Less:
                    return compare > 0;
                case CompareOperatorType.More:
                    return compare < 0;
                case CompareOperatorType.Equal:
                    return compare == 0;
                case CompareOperatorType.NotEqual:
                    return compare != 0;
                default:
                    // Any operator value outside the four named ones throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
