/*
 * Returns every integration origin, ordered by id, with its connection settings (server, port,
 * database, user and Senha), invoice due-date rules, ledger accounts, cost centres and counters.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class OrigemDeIntegracaoReader : BasicReader
    {
        /// <summary>
        /// The projection to DTOs runs inside the database query and is materialized at once.
        /// ParametrosDeIntegracaoFrotasReader.ConsultaParametros repeats the same field list, so a
        /// field added to the origin must be mapped in both places.
        /// </summary>
        public List<OrigemDeIntegracaoDTO> ListaOrigens()
        {
            return (from o in Db.GetTable<OrigemDeIntegracaoEntity>()
                    orderby o.Id
                    select new OrigemDeIntegracaoDTO
                    {
                        // Each DTO property is taken straight from the column of the same name,
                        // with no conversion or default.
                        Id = o.Id,
                        IdCliente = o.IdCliente,
                        NomeDoServidor = o.NomeDoServidor,
                        Porta = o.Porta,
                        NomeDoBancoDeDados = o.NomeDoBancoDeDados,
                        NomeDoUsuario = o.NomeDoUsuario,
                        Senha = o.Senha,
                        DiasVencimentoFaturas = o.DiasVencimentoFaturas,
                        MetodoDeCalculoVencimentoFaturas = o.MetodoDeCalculoVencimentoFaturas,
                        IdContaDebito = o.IdContaDebito,
                        IdContaCreditoFornecedores = o.IdContaCreditoFornecedores,
                        IdContaCreditoRebates = o.IdContaCreditoRebates,
                        IdCentroDeCustos = o.IdCentroDeCustos,
                        IdUnidadeDeNegocio = o.IdUnidadeDeNegocio,
                        IdContaDebitoValorNaoReembolsavel = o.IdContaDebitoValorNaoReembolsavel,
                        IdCentroDeCustoValorNaoReembolsavel = o.IdCentroDeCustoValorNaoReembolsavel,
                        DescontoContratualPecas = o.DescontoContratualPecas,
                        DescontoContratualServicos = o.DescontoContratualServicos,
                        IsNotificarFornecedores = o.IsNotificarFornecedores,
                        IsNomearXmlComChaveDeAcesso = o.IsNomearXmlComChaveDeAcesso,
                        NumeroDeOrdensDeServico = o.NumeroDeOrdensDeServico,
                        NumeroDeOrcamentos = o.NumeroDeOrcamentos,
                        NumeroDeTaxasAdm = o.NumeroDeTaxasAdm
                    }).ToList();
        }
    }
}
