using System.Text.RegularExpressions;

namespace com.ZF.ParkingApp.Mobile.Extensions
{
    /// <summary>Reads the P-number of a parking area name: "P26" gives 26, none gives -1.</summary>
    public static class StringExtensions
    {
        public static int GetPNumberFromString(this string value)
        {
            var match = Regex.Match(value ?? "", @"\bP(\d+)");
            return match.Success ? int.Parse(match.Groups[1].Value) : -1;
        }
    }
}
