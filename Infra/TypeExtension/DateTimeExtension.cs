using System;

namespace Infra.TypeExtension
{
    /// <summary>
    /// Date helpers. ToUtc brings a date to UTC so that serialized values carry one kind and do
    /// not shift with the time zone of client or server.
    /// </summary>
    public static class DateTimeExtension
    {
        /// <summary>
        /// A UTC date is returned as it is; a local or unspecified one is converted to UTC from
        /// the machine's time zone.
        /// </summary>
        public static DateTime ToUtc(this DateTime data)
        {
            return data.Kind == DateTimeKind.Utc ? data : data.ToUniversalTime();
        }

        /// <summary>
        /// Null stays null; a date goes through ToUtc.
        /// </summary>
        public static DateTime? ToUtc(this DateTime? data)
        {
            return data?.ToUtc();
        }

        /// <summary>
        /// Whole days from this date to the other, times ignored: 10/05 to 12/05 gives 2.
        /// </summary>
        public static int DiferencaEmDias(this DateTime dataInicial, DateTime dataFinal)
        {
            return (dataFinal.Date - dataInicial.Date).Days;
        }

        /// <summary>
        /// Calendar months from this date's month to the other's, days ignored: January to
        /// December of the same year gives 11.
        /// </summary>
        public static int DiferencaEmMeses(this DateTime dataInicial, DateTime dataFinal)
        {
            return (dataFinal.Year - dataInicial.Year) * 12 + dataFinal.Month - dataInicial.Month;
        }

        public static bool IsSabado(this DateTime data) => data.DayOfWeek == DayOfWeek.Saturday;

        public static bool IsDomingo(this DateTime data) => data.DayOfWeek == DayOfWeek.Sunday;

        /// <summary>
        /// The earlier of the two dates.
        /// </summary>
        public static DateTime Min(this DateTime data, DateTime outra) => outra < data ? outra : data;

        /// <summary>
        /// The last day of this month number in the given year: 2.UltimoDiaDoMes(2024) gives
        /// 29/02/2024.
        /// </summary>
        public static DateTime UltimoDiaDoMes(this int mes, int ano) => MyDate.UltimoDiaDoMes(mes, ano);

        /// <summary>
        /// Whether the day of this date falls within the days of inicio and termino, both
        /// included; a missing bound leaves that side open.
        /// </summary>
        public static bool Between(this DateTime data, DateTime? inicio, DateTime? termino)
        {
            return (inicio == null || data.Date >= inicio.Value.Date) && (termino == null || data.Date <= termino.Value.Date);
        }
    }
}
