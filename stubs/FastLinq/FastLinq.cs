// Stands in for FastLinq (allocation-free LINQ over arrays): the one call the project makes.
namespace FastLinq
{
    public static class FastLinqExtensions
    {
        public static bool Contains<T>(this T[] array, T value) => System.Array.IndexOf(array, value) >= 0;
    }
}
