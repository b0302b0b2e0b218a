/*
 * Combines two bound values into a Parameter for a command: the text of the first value becomes
 * Command and the second value becomes Value.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace EPDViewerLib
{
    public class MultiBindingParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any null value gives null. An empty array passes this check, so at least two values
            // must be supplied.
            if(values != null && values.All(x=>x != null))
            {
                return new Parameter() { Command = values[0].ToString(), Value = values[1] };
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class Parameter
    {
        public string Command { get; set; }
        public object Value { get; set; }
    }
}
