/*
 * Exercises the date helpers: parsing text, UTC conversion, month arithmetic, the business-day
 * calendar, frequency-based increments, and the Quinzena and MyMonthAndYear periods.
 */
using System;
using Infra.Service;
using Infra.Type;
using Infra.TypeExtension;
using Xunit;

namespace Tests.Infra
{
    /// <summary>
    /// Date reading and calendar rules behind due dates, obligations agendas and recurrences.
    /// </summary>
    public class DatasTests
    {
        /// <summary>
        /// Slashed day/month/year, eight bare digits, an ISO date and an ISO date-time must all
        /// give the same day.
        /// </summary>
        [Theory]
        [InlineData("31/01/2024")]
        [InlineData("31012024")]
        [InlineData("2024-01-31")]
        [InlineData("2024-01-31T00:00:00")]
        public void ToDateTimeReadsTheWrittenForms(string texto)
        {
            Assert.Equal(new DateTime(2024, 1, 31), texto.ToDateTime());
        }

        [Theory]
        [InlineData("31/02/2024")]
        [InlineData("amanhã")]
        [InlineData("")]
        [InlineData(null)]
        public void TextThatIsNotADateGivesNullOrMinValue(string texto)
        {
            // The two readers fail differently: ToDateTime returns null, while FormatAndParse
            // returns DateTime.MinValue, including for a day that does not exist in its month.
            Assert.Null(texto.ToDateTime());
            Assert.Equal(DateTime.MinValue, texto.FormatAndParse());
        }

        [Fact]
        public void ToDateTimeWithAFormatReadsLayoutFields()
        {
            Assert.Equal(new DateTime(2024, 5, 10, 13, 45, 0), "10052024134500".ToDateTime("ddMMyyyyHHmmss"));
            Assert.Null("00000000".ToDateTime("ddMMyyyy"));
        }

        [Fact]
        public void ToUtcKeepsUtcDatesAndConvertsLocalOnes()
        {
            var utc = new DateTime(2024, 5, 10, 10, 0, 0, DateTimeKind.Utc);
            var local = new DateTime(2024, 5, 10, 10, 0, 0, DateTimeKind.Local);
            // A value already marked UTC is returned as is, a Local one goes through
            // ToUniversalTime, and null passes through.
            Assert.Equal(utc, utc.ToUtc());
            Assert.Equal(DateTimeKind.Utc, local.ToUtc().Kind);
            Assert.Equal(local.ToUniversalTime(), local.ToUtc());
            Assert.Null(((DateTime?)null).ToUtc());
        }

        [Theory]
        [InlineData(2, 2024, 29)]
        [InlineData(2, 2023, 28)]
        [InlineData(12, 2024, 31)]
        public void UltimoDiaDoMesKnowsLeapYears(int mes, int ano, int dia)
        {
            Assert.Equal(new DateTime(ano, mes, dia), MyDate.UltimoDiaDoMes(mes, ano));
            Assert.Equal(new DateTime(ano, mes, dia), mes.UltimoDiaDoMes(ano));
            // GetNewDate clamps a requested day 31 to the last day of the month, so February gives
            // 29 in a leap year and 28 otherwise.
            Assert.Equal(new DateTime(ano, mes, dia), MyDate.GetNewDate(31, mes, ano));
        }

        [Fact]
        public void DiferencasCountWholeDaysAndCalendarMonths()
        {
            // Only 26 hours separate the two times, yet the result is 2: days are counted by
            // calendar date, not by elapsed 24-hour spans.
            Assert.Equal(2, MyDate.DiferencaEmDias(new DateTime(2024, 5, 10, 23, 0, 0), new DateTime(2024, 5, 12, 1, 0, 0)));
            // Months are counted by month number, 12 − 1 = 11, even though fewer than eleven whole
            // months pass between the 31st and the 1st.
            Assert.Equal(11, new DateTime(2024, 1, 31).DiferencaEmMeses(new DateTime(2024, 12, 1)));
        }

        [Theory]
        [InlineData("2024-05-10", true)]   // Friday
        [InlineData("2024-05-11", false)]  // Saturday
        [InlineData("2024-02-13", false)]  // Carnival Tuesday
        [InlineData("2024-03-29", false)]  // Good Friday
        [InlineData("2024-05-30", false)]  // Corpus Christi
        [InlineData("2024-11-20", false)]  // national holiday from 2024
        [InlineData("2023-11-20", true)]
        [InlineData("2024-12-25", false)]
        public void IsDiaUtil(string data, bool esperado)
        {
            // The year matters: the same day and month can be a business day in one year and a
            // holiday in the next.
            Assert.Equal(esperado, new MyDate().IsDiaUtil(DateTime.Parse(data)));
        }

        [Fact]
        public void BusinessDaySteps()
        {
            var myDate = new MyDate();
            Assert.Equal(new DateTime(2024, 4, 1), MyDate.ProximoDiaUtil(new DateTime(2024, 3, 29)));
            Assert.Equal(new DateTime(2024, 3, 28), MyDate.DiaUtilAnterior(new DateTime(2024, 3, 30)));
            Assert.Equal(new DateTime(2024, 3, 28), MyDate.UltimoDiaUtilDoMes(3, 2024));
            Assert.Equal(new DateTime(2024, 4, 1), myDate.AdicionaDiasUteis(new DateTime(2024, 3, 28), 1));
            // In February the 1st, 2nd, 5th, 6th, 7th, 8th and 9th make seven business days.
            // Carnival Monday 12th and Tuesday 13th are skipped, so the eighth is the 14th.
            Assert.Equal(new DateTime(2024, 2, 14), myDate.DiaUtil(8, 2, 2024));
        }

        [Theory]
        [InlineData("Mensal", "2024-01-31", "2024-02-29")]
        [InlineData("Quinzenal", "2024-01-31", "2024-02-15")]
        [InlineData("MensalTrintaDias", "2024-01-31", "2024-03-01")]
        [InlineData("Anual", "2024-02-29", "2025-02-28")]
        public void IncrementaUmPeriodo(string frequencia, string data, string esperado)
        {
            // Mensal clamps to the shorter month. MensalTrintaDias adds 30 days, so the 31st plus
            // 30 in a leap-year February lands on 1 March. Anual from the 29th falls back to the
            // 28th.
            Assert.Equal(DateTime.Parse(esperado), new DateTimeService().Incrementa(DateTime.Parse(data), frequencia));
        }

        [Fact]
        public void IncrementaRecusaFrequenciaDesconhecida()
        {
            Assert.ThrowsAny<Exception>(() => new DateTimeService().Incrementa(DateTime.Today, "Decenal"));
        }

        [Fact]
        public void QuinzenasSeguemOCalendario()
        {
            var quinzena = new Quinzena(new DateTime(2023, 12, 20));
            Assert.Equal(2, quinzena.Numero);
            Assert.Equal(new DateTime(2023, 12, 31), quinzena.DataFinal);
            // Incrementa changes the instance in place and rolls from the second fortnight of
            // December into the first of January. The equality check then compares by value.
            quinzena.Incrementa(1);
            Assert.Equal(new Quinzena(2024, 1, 1), quinzena);
            Assert.Equal(new DateTime(2024, 1, 15), quinzena.DataFinal);
            Assert.True(quinzena.MaiorQue(new Quinzena(2023, 12, 2)));
        }

        [Fact]
        public void MesEAnoAvancamAtravesDoAno()
        {
            var periodo = new MyMonthAndYear(11, 2023);
            // AddMonths mutates the period: 11 + 3 carries past December into month 2 of the next
            // year.
            periodo.AddMonths(3);
            Assert.Equal(2, periodo.Month);
            Assert.Equal(2024, periodo.Year);
        }
    }
}
