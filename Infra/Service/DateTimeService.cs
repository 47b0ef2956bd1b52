using System;

namespace Infra.Service
{
    public class DateTimeService
    {
        /// <summary>
        /// The date one period later for the frequency names "Diária", "Semanal", "Quinzenal"
        /// (15 days), "Mensal", "MensalTrintaDias" (30 days), "Bimestral", "Trimestral",
        /// "Semestral" and "Anual". Month steps keep the day where the month has it, so 31/01
        /// monthly gives 29/02 in a leap year. Any other name throws.
        /// </summary>
        public DateTime Incrementa(DateTime data, string frequencia)
        {
            switch (frequencia)
            {
                case "Diária": return data.AddDays(1);
                case "Semanal": return data.AddDays(7);
                case "Quinzenal": return data.AddDays(15);
                case "Mensal": return data.AddMonths(1);
                case "MensalTrintaDias": return data.AddDays(30);
                case "Bimestral": return data.AddMonths(2);
                case "Trimestral": return data.AddMonths(3);
                case "Semestral": return data.AddMonths(6);
                case "Anual": return data.AddYears(1);
                default: throw new Exception(string.Format("Frequência {0} não suportada!", frequencia));
            }
        }
    }
}
