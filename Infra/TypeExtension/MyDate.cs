using System;
using System.Globalization;

namespace Infra.TypeExtension
{
    /// <summary>
    /// Calendar helpers: month ends, day counts, text to date, and business days. A business day
    /// is Monday to Friday outside the national bank holidays: 1 January, Carnival Monday and
    /// Tuesday, Good Friday, 21 April, 1 May, Corpus Christi, 7 September, 12 October,
    /// 2 November, 15 November, 20 November (from 2024) and 25 December.
    /// </summary>
    public class MyDate
    {
        private static readonly string[] formatos =
        {
            "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm", "dd/MM/yyyy HH:mm:ss", "dd/MM/yy", "ddMMyyyy",
            "yyyy-MM-dd", "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy-MM-ddTHH:mm:ssK", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK"
        };

        /// <summary>
        /// The last day of the month: UltimoDiaDoMes(2, 2024) gives 29/02/2024.
        /// </summary>
        public static DateTime UltimoDiaDoMes(int mes, int ano)
        {
            return new DateTime(ano, mes, DateTime.DaysInMonth(ano, mes));
        }

        /// <summary>
        /// Whole days from the first date to the second, times ignored; negative when the second
        /// is earlier.
        /// </summary>
        public static int DiferencaEmDias(DateTime dataInicial, DateTime dataFinal)
        {
            return dataInicial.DiferencaEmDias(dataFinal);
        }

        /// <summary>
        /// The day in the month and year given, clamped to the month's length: day 31 in
        /// February 2023 gives 28/02/2023.
        /// </summary>
        public static DateTime GetNewDate(int dia, int mes, int ano)
        {
            return new DateTime(ano, mes, Math.Min(dia, DateTime.DaysInMonth(ano, mes)));
        }

        /// <summary>
        /// Text read as dd/MM/yyyy (optionally with time), d/M/yyyy, dd/MM/yy, ddMMyyyy or ISO
        /// yyyy-MM-dd[THH:mm:ss]; null when blank or not a date.
        /// </summary>
        public static DateTime? FromString(string valor)
        {
            if (string.IsNullOrWhiteSpace(valor)) return null;
            return DateTime.TryParseExact(valor.Trim(), formatos, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data)
                ? data
                : null;
        }

        /// <summary>
        /// As FromString, with DateTime.MinValue for text that is not a date.
        /// </summary>
        public static DateTime FormatAndParse(string valor)
        {
            return FromString(valor) ?? DateTime.MinValue;
        }

        /// <summary>
        /// A date value as it is, text as FromString reads it (throwing when it is not a date),
        /// null as DateTime.MinValue, anything else through Convert.
        /// </summary>
        public static DateTime ToDateTime(object valor)
        {
            if (valor == null) return DateTime.MinValue;
            if (valor is DateTime data) return data;
            if (valor is string texto)
                return FromString(texto) ?? throw new FormatException(string.Format("'{0}' não é uma data válida.", texto));
            return Convert.ToDateTime(valor, CultureInfo.CurrentCulture);
        }

        public bool IsDiaUtil(DateTime data)
        {
            return IsUtil(data);
        }

        /// <summary>
        /// The first business day after the date.
        /// </summary>
        public static DateTime ProximoDiaUtil(DateTime data)
        {
            do data = data.AddDays(1); while (!IsUtil(data));
            return data;
        }

        /// <summary>
        /// The last business day before the date.
        /// </summary>
        public static DateTime DiaUtilAnterior(DateTime data)
        {
            do data = data.AddDays(-1); while (!IsUtil(data));
            return data;
        }

        /// <summary>
        /// The month's last day, moved back to a business day.
        /// </summary>
        public static DateTime UltimoDiaUtilDoMes(int mes, int ano)
        {
            var data = UltimoDiaDoMes(mes, ano);
            return IsUtil(data) ? data : DiaUtilAnterior(data);
        }

        /// <summary>
        /// The n-th business day counted from the first of the month; past the month's business
        /// days the count goes on into the next month. n below 1 counts as 1.
        /// </summary>
        public DateTime DiaUtil(int n, int mes, int ano)
        {
            var data = new DateTime(ano, mes, 1);
            if (!IsUtil(data)) data = ProximoDiaUtil(data);
            return AdicionaDiasUteis(data, n - 1);
        }

        /// <summary>
        /// Moves forward the given number of business days: Friday plus 1 gives Monday (or the
        /// next business day after a holiday). Zero or less gives the date itself.
        /// </summary>
        public DateTime AdicionaDiasUteis(DateTime data, int dias)
        {
            for (int i = 0; i < dias; i++)
                data = ProximoDiaUtil(data);
            return data;
        }

        private static bool IsUtil(DateTime data)
        {
            return data.DayOfWeek != DayOfWeek.Saturday && data.DayOfWeek != DayOfWeek.Sunday && !IsFeriado(data.Date);
        }

        private static bool IsFeriado(DateTime data)
        {
            int d = data.Day, m = data.Month;
            if ((m == 1 && d == 1) || (m == 4 && d == 21) || (m == 5 && d == 1) || (m == 9 && d == 7) ||
                (m == 10 && d == 12) || (m == 11 && (d == 2 || d == 15)) || (m == 12 && d == 25))
                return true;
            if (m == 11 && d == 20 && data.Year >= 2024)
                return true;
            var pascoa = DomingoDePascoa(data.Year);
            return data == pascoa.AddDays(-48) || data == pascoa.AddDays(-47) || data == pascoa.AddDays(-2) || data == pascoa.AddDays(60);
        }

        /// <summary>
        /// Easter Sunday of the Gregorian calendar (Meeus/Jones/Butcher).
        /// </summary>
        private static DateTime DomingoDePascoa(int ano)
        {
            int a = ano % 19, b = ano / 100, c = ano % 100, d = b / 4, e = b % 4;
            int f = (b + 8) / 25, g = (b - f + 1) / 3, h = (19 * a + b - d - g + 15) % 30;
            int i = c / 4, k = c % 4, l = (32 + 2 * e + 2 * i - h - k) % 7;
            int m = (a + 11 * h + 22 * l) / 451;
            int mes = (h + l - 7 * m + 114) / 31, dia = (h + l - 7 * m + 114) % 31 + 1;
            return new DateTime(ano, mes, dia);
        }
    }
}
