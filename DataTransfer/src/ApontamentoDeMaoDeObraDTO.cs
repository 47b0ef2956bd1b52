/*
 * Carries one labor-time record for a service order between layers: header values such as goal and
 * per-unit pay, plus one nested Item per employee with hours worked, output and pay.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO {
    /// <summary>
    /// The PropertyChanged weaver adds change notification to each auto-property, so bound views
    /// refresh when a value is set.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ApontamentoDeMaoDeObraDTO {
        private DateTime dataDeReferencia;

        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public int IdOrdemDeServico { get; set; }
        public DateTime DataDeEmissaoDaOrdemDeServico { get; set; }

        public DateTime DataDeReferencia {
            get => dataDeReferencia;
            // SpecifyKind only relabels the Kind and never shifts the clock: 10:00 Local is stored
            // as 10:00 Utc, so any time-zone conversion must happen before assignment.
            set => dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        public string AbreviaturaDaUnidadeDeMedida { get; set; }
        public decimal Meta { get; set; }
        public decimal RemuneracaoPorUnidade { get; set; }
        public decimal RemuneracaoPorUnidadeAcimaDaMeta { get; set; }

        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item {
            public int Id { get; set; }
            public int IdApontamento { get; set; }
            public int IdFuncionario { get; set; }
            public string NomeDoFuncionario { get; set; }
            public decimal HorasTrabalhadas { get; set; }
            public decimal Producao { get; set; }
            public decimal Remuneracao { get; set; }
        }
    }
}
