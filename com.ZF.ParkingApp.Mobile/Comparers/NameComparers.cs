using System.Text.RegularExpressions;

namespace com.ZF.ParkingApp.Mobile.Comparers
{
    /// <summary>Sorts parking area names with their numbers in number order (P22 before P100).</summary>
    public class ParkingAreaNameComparer : IComparer<string>
    {
        public static IComparer<string> GetSortByNameComparer() => new ParkingAreaNameComparer();

        public int Compare(string? x, string? y)
        {
            string[] left = Regex.Split(x ?? "", @"(\d+)"), right = Regex.Split(y ?? "", @"(\d+)");
            for (int i = 0; i < Math.Min(left.Length, right.Length); i++)
            {
                int result = i % 2 == 1 ? double.Parse(left[i]).CompareTo(double.Parse(right[i])) : string.Compare(left[i], right[i], StringComparison.OrdinalIgnoreCase);
                if (result != 0)
                    return result;
            }
            return left.Length.CompareTo(right.Length);
        }
    }

    /// <summary>Sorts plant names with their numbers in number order ("Plant 2" before "Plant 10").</summary>
    public static class PlantNameComparer
    {
        public static IComparer<string> GetSortByNameComparer() => new ParkingAreaNameComparer();
    }
}
