/*
 * Wraps a list of FormulaDTO rows. Each row carries ids, a Versao number, product and user names,
 * and optional activation and inactivation dates that pass through ToUtc when set.
 */
using System;
using System.Collections.Generic;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
  public class FormulasDeRacoesDTO
  {
    public class FormulaDTO
    {
      public int Id { get; set; }
      public int IdProduto { get; set; }
      public int Versao { get; set; }

      private DateTime? dataDaAtivacao;
      public DateTime? DataDaAtivacao
      {
        get { return dataDaAtivacao; }
        set { dataDaAtivacao = value.ToUtc(); }
      }

      private DateTime? dataDaInativacao;
      public DateTime? DataDaInativacao
      {
        get { return dataDaInativacao; }
        set { dataDaInativacao = value.ToUtc(); }
      }

      public string NomeDoProduto { get; set; }
      public string NomeDoUsuario { get; set; }
    }

    /// <summary>
    /// There is no initializer, so Formulas stays null until it is assigned.
    /// </summary>
    public List<FormulaDTO> Formulas { get; set; }
  }
}
