/*
 * Represents one line of an invoice, pointing at its source document through TipoDeOrigem and
 * IdOrigem, with quantity, unit price, gross and net values and an optional sales contract. The
 * unit of measure and the contract are loaded lazily through the repository and cached until their
 * ids change. PrecoPorKg converts the unit price with the unit's factor, so FaturaBO can compare
 * it with the contract's per-kg price on invoices of type Vendas. The repository must be set, as
 * FaturaBO.AdicionaItem does, before Unidade or ContratoDeVenda is read.
 */
using Constants.Enums;
using Constants;
using Domain.Estoques;
using System;

namespace Domain.Vendas
{
  public partial class FaturaBO
  {
    public class Item : BasicBO
    {
      private int? idContrato;
      private ContratoDeVendaDeGraosBO contratoDeVenda;
      private string unidadeDeMedida;
      private UnidadeDeMedidaBO unidade;
      private int __IdFatura;
      private string __TipoDeOrigem;
      private int __IdOrigem;
      private string __Especificacao;
      private decimal __Quantidade;
      private decimal __PrecoUnitario;
      private decimal __ValorAcrescimosEDescontos;
      private decimal __ValorBruto;
      private decimal __ValorLiquido;
      private decimal __ValorDaBaseDeCalculoDasRetencoes;

      public int IdFatura { get => __IdFatura; set { if (__IdFatura == value) return; __IdFatura = value; FoiAlterado(JsonLabels.IdFatura); } }
      /// <summary>
      /// FaturaBO compares this with exact strings such as "NF DE SAÍDA", so a value that differs
      /// in case or accents is not recognised as any origin type.
      /// </summary>
      public string TipoDeOrigem { get => __TipoDeOrigem; set { if (__TipoDeOrigem == value) return; __TipoDeOrigem = value; FoiAlterado(JsonLabels.TipoDeOrigem); } }
      public int IdOrigem { get => __IdOrigem; set { if (__IdOrigem == value) return; __IdOrigem = value; FoiAlterado(JsonLabels.IdOrigem); } }

      public int? IdContrato
      {
        get { return this.idContrato; }
        // Clearing the cached contract makes the next ContratoDeVenda read load the contract for
        // the new id. Both the contract label and the id label are raised.
        set { if (this.idContrato == value) return; this.idContrato = value; this.contratoDeVenda = null; FoiAlterado(JsonLabels.ContratoDeVenda); FoiAlterado(JsonLabels.IdContrato); }
      }

      public string Especificacao { get => __Especificacao; set { if (__Especificacao == value) return; __Especificacao = value; FoiAlterado(JsonLabels.Especificacao); } }
      public decimal Quantidade { get => __Quantidade; set { if (__Quantidade == value) return; __Quantidade = value; FoiAlterado(JsonLabels.Quantidade); } }

      public string UnidadeDeMedida
      {
        get { return this.unidadeDeMedida; }
        // Changing the unit raises PrecoPorKg and clears the cached unit.
        set { if (this.unidadeDeMedida == value) return; this.unidadeDeMedida = value; this.unidade = null; FoiAlterado(JsonLabels.Unidade); FoiAlterado(JsonLabels.PrecoPorKg); FoiAlterado(JsonLabels.UnidadeDeMedida); }
      }

      /// <summary>
      /// PrecoPorKg is derived from this price, so its label is raised as well.
      /// </summary>
      public decimal PrecoUnitario { get => __PrecoUnitario; set { if (__PrecoUnitario == value) return; __PrecoUnitario = value; FoiAlterado(JsonLabels.PrecoPorKg); FoiAlterado(JsonLabels.PrecoUnitario); } }
      public decimal ValorAcrescimosEDescontos { get => __ValorAcrescimosEDescontos; set { if (__ValorAcrescimosEDescontos == value) return; __ValorAcrescimosEDescontos = value; FoiAlterado(JsonLabels.ValorAcrescimosEDescontos); } }
      public decimal ValorBruto { get => __ValorBruto; set { if (__ValorBruto == value) return; __ValorBruto = value; FoiAlterado(JsonLabels.ValorBruto); } }
      /// <summary>
      /// ContabilizaFaturaDeNotasFiscaisDeSaida spreads this net value over the note's items, in
      /// proportion to each item's net value within the note.
      /// </summary>
      public decimal ValorLiquido { get => __ValorLiquido; set { if (__ValorLiquido == value) return; __ValorLiquido = value; FoiAlterado(JsonLabels.ValorLiquido); } }
      public decimal ValorDaBaseDeCalculoDasRetencoes { get => __ValorDaBaseDeCalculoDasRetencoes; set { if (__ValorDaBaseDeCalculoDasRetencoes == value) return; __ValorDaBaseDeCalculoDasRetencoes = value; FoiAlterado(JsonLabels.ValorDaBaseDeCalculoDasRetencoes); } }

      public decimal PrecoPorKg
      {
        get
        {
          // Without a known unit or a conversion factor, the unit price is taken as the per-kg
          // price.
          if (this.Unidade == null)
            return this.PrecoUnitario;
          decimal? fatorDeConversaoParaKg = this.Unidade.FatorDeConversaoParaKg;
          // A zero factor is treated like a missing one, which also keeps the division below from
          // dividing by zero.
          if (!fatorDeConversaoParaKg.HasValue || fatorDeConversaoParaKg.Value == 0M)
            return this.PrecoUnitario;
          // Example: 60.00 per unit with a factor of 60 gives 1.00 per kg.
          return this.PrecoUnitario / fatorDeConversaoParaKg.Value;
        }
      }

      public UnidadeDeMedidaBO Unidade
      {
        get
        {
          if (this.unidade != null)
            return this.unidade;
          // The unit is looked up by its code string. A null result is not cached, so each later
          // read queries the repository again.
          this.unidade = this.repositorio.UnidadesDeMedida.ConsultaUnidade(this.unidadeDeMedida);
          if (this.unidade != null)
            this.unidade.Repositorio = this.repositorio;
          return unidade;
        }
      }

      public ContratoDeVendaDeGraosBO ContratoDeVenda
      {
        get
        {
          if (!this.idContrato.HasValue)
            return null;
          if (this.contratoDeVenda != null)
            return this.contratoDeVenda;
          // A contract id that does not resolve throws instead of returning null.
          this.contratoDeVenda = this.repositorio.ContratosDeVendaDeGraos.Consulta(this.idContrato.Value);
          if (this.contratoDeVenda == null)
            throw new Exception("Contrato de venda não encontrado!");
          this.contratoDeVenda.Repositorio = this.repositorio;
          return contratoDeVenda;
        }
      }

      /// <summary>
      /// Keeps IdFatura and the repository in step with the parent invoice after it is saved or
      /// re-attached.
      /// </summary>
      public void FaturaChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
        switch (e.PropertyName)
        {
          case "Id":
            // As in the other children, the as cast gives null for a sender that is not a
            // FaturaBO, and reading Id then throws.
            this.IdFatura = (sender as FaturaBO).Id;
            break;
          case "Repositorio":
            this.Repositorio = (sender as FaturaBO).Repositorio;
            break;
        }
      }
    }
  }
}
