/*
 * Reads the integration origin rows as OrigemDeIntegracaoBO objects and writes them back. Both
 * reads go through one projected query, so the filters and sorting added to it run in the
 * database. Saving matches each object to its row by Id, copies the fields across and only queues
 * the changes on Db, leaving SubmitChanges to the caller.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The fleet clients' integration origins: where each client's data is kept, how far it was
    /// read, and the client's purchase accounting rule.
    /// </summary>
    public class OrigemDeIntegracaoRepository : RepositoryBase, IOrigemDeIntegracaoRepository
    {
        /// <summary>
        /// Built anew on each get and not run until enumerated. Every column is carried into the
        /// business object, connection details and password included. Id and TimeStamp come along
        /// so that a later save can find the row again.
        /// </summary>
        private IQueryable<OrigemDeIntegracaoBO> QueryOrigens
        {
            get
            {
                return from o in Db.GetTable<OrigemDeIntegracaoEntity>()
                       select new OrigemDeIntegracaoBO
                       {
                           Id = o.Id,
                           TimeStamp = o.TimeStamp,
                           IdCliente = o.IdCliente,
                           NomeDoServidor = o.NomeDoServidor,
                           Porta = o.Porta,
                           NomeDoBancoDeDados = o.NomeDoBancoDeDados,
                           NomeDoUsuario = o.NomeDoUsuario,
                           Senha = o.Senha,
                           NomeDoLinkedServer = o.NomeDoLinkedServer,
                           NumeroDeOrdensDeServico = o.NumeroDeOrdensDeServico,
                           NumeroDeOrcamentos = o.NumeroDeOrcamentos,
                           NumeroDeTaxasAdm = o.NumeroDeTaxasAdm,
                           DiasVencimentoFaturas = o.DiasVencimentoFaturas,
                           MetodoDeCalculoVencimentoFaturas = o.MetodoDeCalculoVencimentoFaturas,
                           IdContaDebito = o.IdContaDebito,
                           IdContaCreditoFornecedores = o.IdContaCreditoFornecedores,
                           IdContaCreditoRebates = o.IdContaCreditoRebates,
                           IdCentroDeCustos = o.IdCentroDeCustos,
                           IdUnidadeDeNegocio = o.IdUnidadeDeNegocio,
                           IdContaDebitoValorNaoReembolsavel = o.IdContaDebitoValorNaoReembolsavel,
                           IdCentroDeCustoValorNaoReembolsavel = o.IdCentroDeCustoValorNaoReembolsavel,
                           IdTipoDeEntrada = o.IdTipoDeEntrada,
                           DescontoContratualPecas = o.DescontoContratualPecas,
                           DescontoContratualServicos = o.DescontoContratualServicos,
                           IsNotificarFornecedores = o.IsNotificarFornecedores,
                           IsNomearXmlComChaveDeAcesso = o.IsNomearXmlComChaveDeAcesso
                       };
            }
        }

        /// <summary>
        /// Null when the client has no origin.
        /// </summary>
        public OrigemDeIntegracaoBO ConsultaOrigemRelacionadaAoCliente(int idCliente)
        {
            // A client with more than one origin gets the one with the lowest Id: origins 7 and 3
            // for client 10 give 3.
            return QueryOrigens.Where(o => o.IdCliente == idCliente).OrderBy(o => o.Id).FirstOrDefault();
        }

        /// <summary>
        /// Every origin, in ascending Id order; an empty table gives an empty list.
        /// </summary>
        public List<OrigemDeIntegracaoBO> ListaOrigens()
        {
            return QueryOrigens.OrderBy(o => o.Id).ToList();
        }

        public void SalvaOrigens(IEnumerable<OrigemDeIntegracaoBO> origens)
        {
            var table = Db.GetTable<OrigemDeIntegracaoEntity>();
            // Materialised once, so the input is enumerated a single time for both the id list and
            // the loop.
            var lista = origens.ToList();
            var ids = lista.Where(o => o.Id != 0).Select(o => o.Id).ToList();
            // One query loads every existing row named in the input, instead of one query per
            // object; objects with Id 0 are new and are left out.
            var gravadas = table.Where(o => ids.Contains(o.Id)).ToDictionary(o => o.Id);

            foreach (var origem in lista)
            {
                OrigemDeIntegracaoEntity entity;
                // Id 0 means a new row, so a fresh entity is queued for insertion. A non-zero Id
                // missing from the loaded rows throws, and the objects handled before it stay
                // adapted and queued on Db.
                if (origem.Id == 0)
                {
                    entity = new OrigemDeIntegracaoEntity();
                    table.InsertOnSubmit(entity);
                }
                else if (!gravadas.TryGetValue(origem.Id, out entity))
                    throw new Exception("Origem de integração não encontrada!");

                // Two objects with the same Id are copied onto the same entity, so the later one's
                // values win.
                adapta(origem, entity);
                // Hooks the object to the entity's change events, so changes the entity reports
                // after this call reach it through EntityChanged.
                entity.PropertyChanged += origem.EntityChanged;
            }
        }

        /// <summary>
        /// Copies every field but Id from the object to the entity. Id is never written: a new
        /// entity has none yet, and an existing one was matched on it.
        /// </summary>
        private static void adapta(OrigemDeIntegracaoBO bo, OrigemDeIntegracaoEntity entity)
        {
            entity.IdCliente = bo.IdCliente;
            entity.NomeDoServidor = bo.NomeDoServidor;
            entity.Porta = bo.Porta;
            entity.NomeDoBancoDeDados = bo.NomeDoBancoDeDados;
            entity.NomeDoUsuario = bo.NomeDoUsuario;
            entity.Senha = bo.Senha;
            entity.NomeDoLinkedServer = bo.NomeDoLinkedServer;
            entity.NumeroDeOrdensDeServico = bo.NumeroDeOrdensDeServico;
            entity.NumeroDeOrcamentos = bo.NumeroDeOrcamentos;
            entity.NumeroDeTaxasAdm = bo.NumeroDeTaxasAdm;
            entity.DiasVencimentoFaturas = bo.DiasVencimentoFaturas;
            entity.MetodoDeCalculoVencimentoFaturas = bo.MetodoDeCalculoVencimentoFaturas;
            entity.IdContaDebito = bo.IdContaDebito;
            entity.IdContaCreditoFornecedores = bo.IdContaCreditoFornecedores;
            entity.IdContaCreditoRebates = bo.IdContaCreditoRebates;
            entity.IdCentroDeCustos = bo.IdCentroDeCustos;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.IdContaDebitoValorNaoReembolsavel = bo.IdContaDebitoValorNaoReembolsavel;
            entity.IdCentroDeCustoValorNaoReembolsavel = bo.IdCentroDeCustoValorNaoReembolsavel;
            entity.IdTipoDeEntrada = bo.IdTipoDeEntrada;
            entity.DescontoContratualPecas = bo.DescontoContratualPecas;
            entity.DescontoContratualServicos = bo.DescontoContratualServicos;
            entity.IsNotificarFornecedores = bo.IsNotificarFornecedores;
            entity.IsNomearXmlComChaveDeAcesso = bo.IsNomearXmlComChaveDeAcesso;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
