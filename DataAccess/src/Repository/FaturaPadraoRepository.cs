/*
 * Reads one invoice template with its commercial discounts, and makes no writes.
 */
using Domain.entity;
using Domain.interfaces;
using Domain.Vendas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Invoice templates with their commercial discounts.
    /// </summary>
    public class FaturaPadraoRepository : RepositoryBase, IFaturaPadraoRepository
    {
        /// <summary>
        /// Null when there is no such template.
        /// </summary>
        public FaturaPadraoBO Consulta(int idFaturaPadrao)
        {
            // The template is projected straight into the BO. The discounts come from a second
            // query only when the template exists.
            var fatura = Db.GetTable<FaturaPadrao>().Where(f => f.Id == idFaturaPadrao).Select(f => new FaturaPadraoBO
            {
                Id = f.Id,
                TimeStamp = f.TimeStamp,
                Nome = f.Nome,
                Situacao = f.Situacao,
                IdContaReceita = f.IdContaReceita,
                IdContaDescontoComercial = f.IdContaDescontoComercial,
                IdContaReceitaFrete = f.IdContaReceitaFrete,
                IdUnidadeDeNegocioFrete = f.IdUnidadeDeNegocioFrete
            }).FirstOrDefault();
            if (fatura == null) return null;

            // Discounts are read in ascending Id order and materialized before AdicionaDescontos
            // receives them. A template without discounts gets an empty list.
            fatura.AdicionaDescontos(Db.GetTable<DescontoEmFaturaPadrao>().Where(d => d.IdFaturaPadrao == idFaturaPadrao).OrderBy(d => d.Id)
                .Select(d => new FaturaPadraoBO.Desconto
                {
                    Id = d.Id,
                    TimeStamp = d.TimeStamp,
                    Nome = d.Nome,
                    IdFaturaPadrao = d.IdFaturaPadrao,
                    IdContaContabil = d.IdContaContabil,
                    Percentagem = d.Percentagem
                }).ToList());
            return fatura;
        }
    }
}
