/*
 * Formats a number with group separators and at most five decimals, dropping trailing zeros, so
 * 1234567.5 gives "1,234,567.5" with comma grouping.
 */
namespace President.Views
{
    public class NumericValueFormatter
    {
        
        public static string FormatNumericSeparatorForGameUI( object num )
        {
            return string.Format( "{0:#,##0.#####}" , num );
        }
    }
}
