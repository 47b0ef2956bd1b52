/*
 * Carries one opening-stock entry and keeps Quantidade, Valor and CustoMedio consistent. Changing
 * the quantity or the unit cost recomputes the total, rounded to 2 places. Changing the total
 * recomputes the unit cost, rounded to 4 places.
 */
using System;
using Domain.interfaces;
using Infra;

namespace Domain.dto
{
   public class ImplantacaoDeEstoqueDTO: IMovimentoDeEstoque
   {
      public int    IdItem        { get; set; }
      public string NomeDoItem    { get; set; }
      public string Unidade       { get; set; }
      public int    IdLocal       { get; set; }
      public int    Idusuario     { get; set; }
      public string NomeDoLocal   { get; set; }
      public DateTime DataReferencia
      {
         get => dataReferencia;
         // SpecifyKind relabels the value as UTC without shifting its clock time.
         set { dataReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
      }

      public DateTime DataEHora                 { get; set; }
      public string Natureza                    { get; set; }
      public string Historico                   { get; set; }
      public string NumeroDoDocumento           { get; set; }

      public decimal Quantidade
      {
         get => quantidade;
         set
         {
            quantidade = value;
            valor      = Math.Round(quantidade * custoMedio, 2);
         }
      }

      public decimal Valor
      {
         get => valor;
         set
         {
            valor      = value;
            // The order of assignment matters. With Quantidade 3, setting Valor 10 gives
            // CustoMedio 3.3333. Setting Valor while Quantidade is still 0 leaves CustoMedio at 0,
            // and a later Quantidade then resets Valor to 0. Math.Round rounds midpoints to even.
            custoMedio = quantidade > 0 ? Math.Round(valor / quantidade, 4) : 0;
         }
      }

      public decimal CustoMedio
      {
         get => custoMedio;
         set
         {
            custoMedio = value;
            valor      = Math.Round(quantidade * custoMedio, 2);
         }
      }
      private decimal quantidade;
      private decimal valor;
      private decimal custoMedio;
      private DateTime dataReferencia;

      public int IdMovimento                    { get; set; }
   }
}
