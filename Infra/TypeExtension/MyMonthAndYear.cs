namespace Infra.TypeExtension
{
    /// <summary>
    /// A month of a year that can be moved forward or back in place.
    /// </summary>
    public class MyMonthAndYear
    {
        public int Month { get; private set; }
        public int Year { get; private set; }

        public MyMonthAndYear(int month, int year)
        {
            Month = month;
            Year = year;
        }

        /// <summary>
        /// Moves this month by the given count, carrying into the year: 11/2023 plus 3 gives
        /// 2/2024.
        /// </summary>
        public void AddMonths(int months)
        {
            int total = Year * 12 + (Month - 1) + months;
            Year = total / 12;
            Month = total % 12 + 1;
        }
    }
}
