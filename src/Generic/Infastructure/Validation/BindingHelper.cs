using System.Windows.Data;

namespace LanviTia.Generic.Infastructure.Validation
{
    public static class BindingHelper
    {
        /// <summary>
        /// A validation rule gets the typed value, or the BindingExpression when it runs at the
        /// UpdatedValue or CommittedValue step. For an expression this reads the property the
        /// binding resolved to, so the rule checks the value held by the source.
        /// </summary>
        public static object GetBoundValue(object value)
        {
            BindingExpression be = value as BindingExpression;
            if (be == null)
                return value;

            object source = be.ResolvedSource;
            if (source == null)
                return null;

            return source.GetType().GetProperty(be.ResolvedSourcePropertyName).GetValue(source, null);
        }
    }
}
