/*
 * Holds report data: the company names and period as display text, a list of detail rows, and a
 * filter with company ids and a date range. Detalhes is a BindingList, which raises ListChanged
 * when rows are added or removed, so bound views follow those edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO {
   public class LivroCaixaDTO {
      public string NomesDasEmpresas { get; set; }
      public string Periodo          { get; set; }

      public BindingList<Detalhe> Detalhes { get; set; }

      public class Detalhe {
         private DateTime dataReferencia;

         public int      IdLancamentoContabil { get; set; }
         public DateTime DataReferencia {
            get => dataReferencia;
            // SpecifyKind relabels the date as Utc without changing its clock time.
            set => dataReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
         }

         public string NomeFavorecido { get; set; }

         public int IdContaContabil { get; set; }

         public int    CodigoReduzidoDaContaContabil  { get; set; }
         public string ClassificacaoContabil          { get; set; }
         public string NomeDaContaContabil            { get; set; }
         public int? IdUnidadeDeNegocio { get; set; }
         public string NomeDaUnidadeDeNegocio { get; set; }
         public int? IdCentroDeCusto { get; set; }
         public string NomeDoCentroDeCusto { get; set; }

         public int    IdContraPartida              { get; set; }
         public int    CodigoReduzidoDaContraPartida { get; set; }
         public string ClassificacaoDaContraPartida { get; set; }
         public string NomeDaContraPartida          { get; set; }

         public string Historico { get; set; }

         /// <summary>
         /// Entrada and Saida are nullable, so a row can leave either one unset; ValorSaldo is a
         /// plain decimal and reads zero when unassigned.
         /// </summary>
         public decimal? ValorEntrada { get; set; }
         public decimal? ValorSaida   { get; set; }
         public decimal  ValorSaldo   { get; set; }
      }

      public class Filtro {
         private DateTime dataInicial;
         private DateTime dataFinal;

         /// <summary>
         /// The filter's two dates are relabeled as Utc the same way, keeping their time of day.
         /// </summary>
         public List<int> IdsEmpresas { get; set; }

         public DateTime DataInicial {
            get => dataInicial;
            set => dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
         }

         public DateTime DataFinal {
            get => dataFinal;
            set => dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
         }
      }
   }
}
