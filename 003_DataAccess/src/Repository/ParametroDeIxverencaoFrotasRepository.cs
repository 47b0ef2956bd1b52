using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ParametroDeIxverencaoFrotasRepository : RepositoryBase, IParametroDeIxverencaoFrotasRepository
    {
        /// <summary>
        /// The purchase accounting rule kept in the linked client's integration origin; null when
        /// the client has none.
        /// </summary>
        public RegraDeContabilizacaoDeComprasJMKDTO ConsultaRegraDeContabilizacaoDeCompras(int idClienteVinculado)
        {
            return (from regra in Db.GetTable<OrigemDeIxverencaoEntity>()
                    where regra.IdCliente == idClienteVinculado
                    select new RegraDeContabilizacaoDeComprasJMKDTO
                    {
                        IdCliente = regra.IdCliente,
                        TimeStamp = regra.TimeStamp,
                        IdContaDebito = regra.IdContaDebito,
                        IdContaCreditoFornecedores = regra.IdContaCreditoFornecedores,
                        IdContaCreditoRebates = regra.IdContaCreditoRebates,
                        IdCentroDeCustos = regra.IdCentroDeCustos,
                        IdUnidadeDeNegocio = regra.IdUnidadeDeNegocio,
                        IdContaDebitoValorNaoReembolsavel = regra.IdContaDebitoValorNaoReembolsavel,
                        IdCentroDeCustoValorNaoReembolsavel = regra.IdCentroDeCustoValorNaoReembolsavel
                    }).FirstOrDefault();
        }
    }
}
