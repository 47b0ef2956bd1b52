/*
 * Reads the purchase accounting rules kept in the integration origins and saves the whole fleet
 * integration setup at once. Reading projects each origin row into a rule DTO keyed by client.
 * Saving writes the DORNEVO_* system parameters through a ParametroDeSistemaRepository. It then
 * makes the stored origins match the list sent: rows missing from the list are deleted, entries
 * with Id 0 or an unknown Id are inserted, and the rest are overwritten field by field.
 * SalvaParametros ends by submitting the context itself.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ParametroDeIntegracaoFrotasRepository : RepositoryBase, IParametroDeIntegracaoFrotasRepository
    {
        /// <summary>
        /// The purchase accounting rule kept in the linked client's integration origin; null when
        /// the client has none.
        /// </summary>
        public RegraDeContabilizacaoDeComprasJMKDTO ConsultaRegraDeContabilizacaoDeCompras(int idClienteVinculado)
        {
            // Filters by client, not by the origin's own Id; the DTO carries no origin Id.
            return (from regra in Db.GetTable<OrigemDeIntegracaoEntity>()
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

        public List<RegraDeContabilizacaoDeComprasJMKDTO> ListaRegrasDeContabilizacaoDeCompras()
        {
            // Returns one rule per origin row, ordered by origin Id, so a client with several
            // origins appears once for each of them.
            return (from regra in Db.GetTable<OrigemDeIntegracaoEntity>()
                    orderby regra.Id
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
                    }).ToList();
        }

        /// <summary>
        /// Writes the DORNEVO_* parameters and the origins: origins left out of the list are deleted,
        /// new ones (Id 0) inserted. The reading counters are kept, since they are not sent over the
        /// wire.
        /// </summary>
        public void SalvaParametros(ParametrosDeIntegracaoFrotasDTO parametros)
        {
            var sistema = new ParametroDeSistemaRepository();
            // Nullable ids are stored as their text, or as an empty string when absent; flags are
            // stored as "1" or "0".
            sistema.AtualizaParametro("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS", parametros.IdItemDeEstoquePecas?.ToString() ?? "");
            sistema.AtualizaParametro("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS", parametros.IdItemDeEstoqueServicos?.ToString() ?? "");
            sistema.AtualizaParametro("DORNEVO_LEITURA_ATIVA", parametros.LeituraAtiva ? "1" : "0");
            // Intervals go through the AtualizaParametro overload that matches their type.
            sistema.AtualizaParametro("DORNEVO_INTERVALO_ENTRE_LEITURAS", parametros.IntervaloEntreLeituras);
            sistema.AtualizaParametro("DORNEVO_NOTIFICACAO_ATIVA", parametros.NotificacaoAtiva ? "1" : "0");
            sistema.AtualizaParametro("DORNEVO_ID_CONTA_DE_EMAIL", parametros.IdContaDeEmail?.ToString() ?? "");
            sistema.AtualizaParametro("DORNEVO_EMAILS_A_NOTIFICAR", parametros.EmailsANotificar ?? "");
            sistema.AtualizaParametro("DORNEVO_RETORNO_FORNECEDORES_ATIVO", parametros.RetornoFornecedoresAtivo ? "1" : "0");
            sistema.AtualizaParametro("DORNEVO_INTERVALO_ENTRE_RETORNOS_FORNECEDORES", parametros.IntervaloEntreRetornosFornecedores);
            sistema.AtualizaParametro("DORNEVO_RETORNO_CLIENTES_ATIVO", parametros.RetornoClientesAtivo ? "1" : "0");
            sistema.AtualizaParametro("DORNEVO_INTERVALO_ENTRE_RETORNOS_CLIENTES", parametros.IntervaloEntreRetornosClientes);

            var table = Db.GetTable<OrigemDeIntegracaoEntity>();
            // A null list counts as empty, so every stored origin is deleted.
            var origens = parametros.Origens ?? new List<ParametrosDeIntegracaoFrotasDTO.Origem>();
            var ids = origens.Select(o => o.Id).ToList();
            // All stored origins are loaded once and matched in memory below; the deletes are
            // queued before any insert.
            var gravadas = table.ToList();
            // Example: with stored origins 1, 2 and 3 and a list holding Ids 2 and 0, origins 1
            // and 3 are deleted, 2 is overwritten and one new row is inserted.
            table.DeleteAllOnSubmit(gravadas.Where(o => !ids.Contains(o.Id)));

            foreach (var origem in origens)
            {
                // The origem.Id != 0 test keeps an Id 0 entry from matching any stored row; a
                // nonzero Id with no stored row is also inserted as new.
                var entity = gravadas.FirstOrDefault(o => o.Id == origem.Id && origem.Id != 0);
                if (entity == null)
                {
                    entity = new OrigemDeIntegracaoEntity();
                    table.InsertOnSubmit(entity);
                }
                // Every field is overwritten, the password included, so the list must carry full
                // values for the origins it keeps; two entries with the same Id write to one row,
                // and the later one wins.
                entity.IdCliente = origem.IdCliente;
                entity.NomeDoServidor = origem.NomeDoServidor;
                entity.Porta = origem.Porta;
                entity.NomeDoBancoDeDados = origem.NomeDoBancoDeDados;
                entity.NomeDoUsuario = origem.NomeDoUsuario;
                entity.Senha = origem.Senha;
                entity.DiasVencimentoFaturas = origem.DiasVencimentoFaturas;
                entity.MetodoDeCalculoVencimentoFaturas = origem.MetodoDeCalculoVencimentoFaturas;
                entity.IdContaDebito = origem.IdContaDebito;
                entity.IdContaCreditoFornecedores = origem.IdContaCreditoFornecedores;
                entity.IdContaCreditoRebates = origem.IdContaCreditoRebates;
                entity.IdCentroDeCustos = origem.IdCentroDeCustos;
                entity.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
                entity.IdContaDebitoValorNaoReembolsavel = origem.IdContaDebitoValorNaoReembolsavel;
                entity.IdCentroDeCustoValorNaoReembolsavel = origem.IdCentroDeCustoValorNaoReembolsavel;
                entity.DescontoContratualPecas = origem.DescontoContratualPecas;
                entity.DescontoContratualServicos = origem.DescontoContratualServicos;
                entity.IsNotificarFornecedores = origem.IsNotificarFornecedores;
                entity.IsNomearXmlComChaveDeAcesso = origem.IsNomearXmlComChaveDeAcesso;
            }
            // Commits the deletes, inserts and updates queued on this repository's context.
            Db.SubmitChanges();
        }
    }
}
