/*
 * Binding converter between a bool and a ToggleState: true maps to On and false to Off, and
 * ConvertBack reverses this.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Data;

namespace SilverlightApplication1
{
    public class CheckStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the value is null or is not a bool.
            bool b = (bool)value;
            if (b == true)
            {
                return ToggleState.On;            
            }
            else
            {
                return ToggleState.Off;            
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ToggleState state = (ToggleState)value;
            // Only On maps back to true; Off and Indeterminate both give false.
            if (state == ToggleState.On)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }    
}
