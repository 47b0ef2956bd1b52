/*
 * Holds a record of area, harvest percentage and production, serialized under one-letter data
 * member names, and derives the harvested area and effective yield from those values. Copia
 * assigns a fixed set of properties from one instance to another. Clona builds a fresh instance
 * through Copia, so both return the same set of values.
 */
using System;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
   

   [DataContract(Name = "DC111")]
   public class LavouraDTO {
      /// <summary>
      /// When code and name are equal the code appears once: "T1"/"T1" gives "T1", while
      /// "T1"/"Norte" gives "T1 - Norte".
      /// </summary>
      public string CodigoENomeTalhao => CodigoTalhao == NomeTalhao ? CodigoTalhao : CodigoTalhao + " - " + NomeTalhao;

      /// <summary>
      /// Every data member here uses EmitDefaultValue false, so zero numbers, a false Situacao and
      /// null strings or dates are omitted from the payload and arrive as their defaults.
      /// </summary>
      [DataMember(Name = "A", EmitDefaultValue = false)]
      public int IdLavoura { get; set; }

      [DataMember(Name = "B", EmitDefaultValue = false)]
      public int IdTalhao { get; set; }

      [DataMember(Name = "C", EmitDefaultValue = false)]
      public int IdCultura { get; set; }

      [DataMember(Name = "D", EmitDefaultValue = false)]
      public string CodigoTalhao { get; set; }

      [DataMember(Name = "E", EmitDefaultValue = false)]
      public string NomeTalhao { get; set; }

      [DataMember(Name = "F", EmitDefaultValue = false)]
      public string NomeDaFazenda { get; set; }

      [DataMember(Name = "G", EmitDefaultValue = false)]
      public string NomeCultura { get; set; }

      [DataMember(Name = "H", EmitDefaultValue = false)]
      public string NomeVariedade { get; set; }

      [DataMember(Name = "I", EmitDefaultValue = false)]
      public int IdEmpresa { get; set; }

      [DataMember(Name = "J", EmitDefaultValue = false)]
      public decimal Area { get; set; }

      [DataMember(Name = "K", EmitDefaultValue = false)]
      public int? OrdemDePlantio { get; set; }

      [DataMember(Name = "L", EmitDefaultValue = false)]
      public decimal Produtividade { get; set; }

      [DataMember(Name = "M", EmitDefaultValue = false)]
      public int Producao { get; set; }

      [DataMember(Name = "N", EmitDefaultValue = false)]
      public bool Situacao { get; set; }

      /// <summary>
      /// Treated as a percentage by AreaColhida, which divides it by 100; nothing here limits its
      /// range.
      /// </summary>
      [DataMember(Name = "O", EmitDefaultValue = false)]
      public decimal PercentagemColhida { get; set; }

      [DataMember(Name = "P", EmitDefaultValue = false)]
      public DateTime? DataDePlantioInicial { get; set; }

      [DataMember(Name = "Q", EmitDefaultValue = false)]
      public DateTime? DataDePlantioFinal { get; set; }

      [DataMember(Name = "R", EmitDefaultValue = false)]
      public DateTime? DataMedia { get; set; }

      [DataMember(Name = "S", EmitDefaultValue = false)]
      public string NumeroDaInscricaoEstadual { get; set; }

      [DataMember(Name = "T", EmitDefaultValue = false)]
      public int IdAnoAgricola { get; set; }

      [DataMember(Name = "U", EmitDefaultValue = false)]
      public string AnoFormatado { get; set; }

      [DataMember(Name = "V", EmitDefaultValue = false)]
      public string Safra { get; set; }

      /// <summary>
      /// Rounded to two places with decimal.Round's default banker's rounding. For example, Area
      /// 120.5 at 40 percent gives 48.20.
      /// </summary>
      public decimal AreaColhida => decimal.Round(Area * (PercentagemColhida / 100), 2);

      public decimal ProdutividadeEfetiva {
         get {
            // The guard tests the rounded AreaColhida. A tiny area such as 0.01 at 40 percent
            // gives 0.004, which rounds to 0.00, so the method returns 0 instead of throwing
            // DivideByZeroException.
            if (Producao == 0 || AreaColhida == 0) {
               return 0;
            }

            // Producao 3000 over AreaColhida 48.20 is 62.2406..., which is returned as 62.24.
            return decimal.Round(Producao / AreaColhida, 2);
         }
      }

      /// <summary>
      ///    Copia somente as propriedades utilizadas na exibição do coletor para o DE-PARA
      /// </summary>
      public static void Copia(LavouraDTO origem, LavouraDTO destino) {
         // Both arguments must be non-null. Only the properties listed below are assigned; any
         // other property of destino keeps its current value.
         destino.AnoFormatado = origem.AnoFormatado;
         destino.Area = origem.Area;
         destino.CodigoTalhao = origem.CodigoTalhao;
         destino.DataDePlantioFinal = origem.DataDePlantioFinal;
         destino.DataDePlantioInicial = origem.DataDePlantioInicial;
         destino.DataMedia = origem.DataMedia;
         destino.IdAnoAgricola = origem.IdAnoAgricola;
         destino.IdEmpresa = origem.IdEmpresa;
         destino.IdLavoura = origem.IdLavoura;
         destino.IdTalhao = origem.IdTalhao;
         destino.NomeCultura = origem.NomeCultura;
         destino.NomeDaFazenda = origem.NomeDaFazenda;
         destino.NomeVariedade = origem.NomeVariedade;
         destino.NumeroDaInscricaoEstadual = origem.NumeroDaInscricaoEstadual;
         destino.OrdemDePlantio = origem.OrdemDePlantio;
         destino.PercentagemColhida = origem.PercentagemColhida;
         destino.Producao = origem.Producao;
         destino.Produtividade = origem.Produtividade;
         destino.Safra = origem.Safra;
         destino.Situacao = origem.Situacao;
      }

      /// <summary>
      /// The result carries exactly the properties Copia assigns, so a property added to the class
      /// reaches the clone only if Copia is updated.
      /// </summary>
      public LavouraDTO Clona() {
         var ret = new LavouraDTO();
         Copia(this, ret);

         return ret;
      }
   }
}
