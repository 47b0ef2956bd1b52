/*
 * Filter for payables by due date. It records which dates were actually supplied and renders the
 * chosen criteria as caption/value pairs for display.
 */
using DataTransfer.DTO;
using Domain.selectable;
using System;
using System.Collections.Generic;

namespace Domain.dto
{
   public class FiltroDeContasAPagarPorVencimentoDTO : DataTransfer.DTO.FilterDTO
   {
      private DateTime dataInicial;
      private DateTime dataFinal;

      public DateTime DataInicial
      {
         // Any assignment, even default(DateTime), marks the date as supplied; only setting
         // HasDataInicial back to false clears it.
         set
         {
            HasDataInicial = true;
            dataInicial    = value;
         }
         get => dataInicial;
      }

      public DateTime DataFinal
      {
         set
         {
            HasDataFinal = true;
            dataFinal    = value;
         }
         get => dataFinal;
      }

      public bool HasDataInicial { get; set; }

      public bool HasDataFinal   { get; set; }

      public bool WithPrevisoes { get; set; }

      public bool AnyUnidadeDeNegocio { get; set; }

      public SelectableList Empresas          { get; set; }

      public SelectableList UnidadesDeNegocio { get; set; }

      /// <summary>
      /// Builds the entries in a fixed insertion order and adds a date only when its Has flag is
      /// set. In the "dd/MM/yyyy" format the slash is replaced by the current culture's date
      /// separator. A list whose selected count equals its total count prints TODAS. When
      /// AnyUnidadeDeNegocio is true, the business-unit list is never consulted.
      /// </summary>
      public override Dictionary<string, string> Descriptions()
      {
         Dictionary<string, string> d = new Dictionary<string, string>();
         if (HasDataInicial) d.Add("Data inicial:",              dataInicial.ToString("dd/MM/yyyy"));
         if (HasDataFinal)   d.Add("Data final:",                dataFinal.ToString("dd/MM/yyyy"));
         d.Add("Incluir previsões:", WithPrevisoes ? "SIM" : "NÃO");

         if (Empresas != null) { d.Add("Empresas:", Empresas.SelectedIds().Count == Empresas.Count ? "TODAS" : Empresas.SelectedCaptions("\n")); }
         if (AnyUnidadeDeNegocio) { d.Add("Unidades de negócio:", "Qualquer unidade de negócio"); }
         else { if (UnidadesDeNegocio != null) { d.Add("Unidades de negócio:", UnidadesDeNegocio.SelectedIds().Count == UnidadesDeNegocio.Count ? "TODAS" : UnidadesDeNegocio.SelectedCaptions("\n")); } }
         return d;
      }
   }
}
