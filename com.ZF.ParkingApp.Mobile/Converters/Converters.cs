using System.Globalization;

namespace com.ZF.ParkingApp.Mobile.Converters
{
    /// <summary>One-way converter that is also its own markup extension.</summary>
    public abstract class BaseConverter : IValueConverter, IMarkupExtension
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }

    /// <summary>true gives false and back.</summary>
    public class BooleanInvertConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is true);
    }

    /// <summary>true when the value reads the same as the parameter.</summary>
    public class ObjectEqualityConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString() == parameter?.ToString();
    }

    /// <summary>The onboarding dot colour: dark for the current page index (the parameter).</summary>
    public class OnboardingScreenIndexToColorConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, parameter) ? Colors.DarkGray : Colors.LightGray;
    }

    /// <summary>true when the number is at least the parameter.</summary>
    public class GreaterThanToTrueConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => System.Convert.ToDouble(value) >= System.Convert.ToDouble(parameter);
    }

    /// <summary>true when the number is below the parameter.</summary>
    public class LowerThanToTrueConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => System.Convert.ToDouble(value) < System.Convert.ToDouble(parameter);
    }

    /// <summary>false for null.</summary>
    public class NullToFalseConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;
    }

    /// <summary>true for null.</summary>
    public class NullToTrueConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null;
    }

    /// <summary>The park-car button style: "ParkedCarButton" when parked here, else "ParkCarButton".</summary>
    public class CarParkedBoolToButtonStyleConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Application.Current.Resources[value is true ? "ParkedCarButton" : "ParkCarButton"];
    }

    /// <summary>Utilization % to colour: green under 90, yellow to 95, red above, gray above 100 (offline).</summary>
    public class UtilizationToColorConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => System.Convert.ToDouble(value) switch
        {
            > 100 => Colors.Gray,
            < 90 => Colors.Green,
            <= 95 => Colors.Yellow,
            _ => Colors.Red,
        };
    }

    /// <summary>Free-space % to the colour of its utilization (100 - free).</summary>
    public class FreeSpacesPercentageToColorConverter : UtilizationToColorConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => base.Convert(100 - System.Convert.ToDouble(value), targetType, parameter, culture);
    }
}
