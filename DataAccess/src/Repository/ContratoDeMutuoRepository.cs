/*
 * Reads and writes the loan agreements between group companies. ConsultaContrato returns the
 * newest active agreement for a lender and borrower pair as a business object. ListaContratosDTO
 * reads every agreement, then fetches the companies and ledger accounts they refer to in two more
 * queries, and builds a container that is normalized before it is returned. SalvaContratoDTO
 * inserts or updates one agreement from a DTO and writes the resulting Id and TimeStamp back into
 * it. ExcluiContrato deletes one agreement by Id. Both write methods submit on their own, so no
 * later SubmitChanges is needed.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Loan agreements between companies of the group: the lender (cedente) and the borrower
    /// (favorecido), each with its ledger account. The DTO methods write at once.
    /// </summary>
    public class ContratoDeMutuoRepository : RepositoryBase, IContratoDeMutuoRepository
    {
        /// <summary>
        /// The active agreement under which the origin company lends to the destination company;
        /// null when there is none.
        /// </summary>
        public ContratoDeMutuoBO ConsultaContrato(int idEmpresaDeOrigem, int idEmpresaDeDestino)
        {
            // When several active agreements link the same pair, ordering by Data descending makes
            // FirstOrDefault pick the most recent one. Direction matters: an agreement from
            // company 2 to company 1 is not found when asking for 1 to 2.
            return Db.GetTable<ContratoDeMutuoEntity>()
                .Where(c => c.Ativo && c.IdCedente == idEmpresaDeOrigem && c.IdFavorecido == idEmpresaDeDestino)
                .OrderByDescending(c => c.Data)
                .Select(c => new ContratoDeMutuoBO
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    Ativo = c.Ativo,
                    Data = c.Data,
                    IdCedente = c.IdCedente,
                    IdFavorecido = c.IdFavorecido,
                    IdContaContabilCedente = c.IdContaContabilCedente,
                    IdContaContabilFavorecido = c.IdContaContabilFavorecido,
                    PermitePagamentos = c.PermitePagamentos,
                    IdContaCorrentePagamentos = c.IdContaCorrentePagamentos
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// Every agreement, normalized: companies and accounts go to the container's dictionaries.
        /// </summary>
        public ContratosDeMutuoContainerDTO ListaContratosDTO()
        {
            // Newest agreements come first, and ties on Data are broken by Id so the order is
            // stable.
            var contratos = Db.GetTable<ContratoDeMutuoEntity>().OrderByDescending(c => c.Data).ThenBy(c => c.Id).ToList();
            // Each agreement contributes both of its companies, and Distinct keeps the Contains
            // filter below short. For example, agreements 1→2 and 2→3 give the ids 1, 2 and 3.
            var idsEmpresas = contratos.SelectMany(c => new[] { c.IdCedente, c.IdFavorecido }).Distinct().ToList();
            var idsContas = contratos.SelectMany(c => new[] { c.IdContaContabilCedente, c.IdContaContabilFavorecido }).Distinct().ToList();
            // The rows are materialized with ToList before ToDictionary, so the map is built in
            // memory. A company id with no row here is simply absent from the map and gets an
            // Id-only stub below.
            var empresas = Db.GetTable<EmpresaEntity>().Where(e => idsEmpresas.Contains(e.Id)).ToList()
                .ToDictionary(e => e.Id, e => new ContratoDeMutuoDTO.Empresa { Id = e.Id, Nome = e.Nome });
            var contas = Db.GetTable<ContaContabilEntity>().Where(c => idsContas.Contains(c.Id)).ToList()
                .ToDictionary(c => c.Id, c => new ContratoDeMutuoDTO.ContaContabil { Id = c.Id, CodigoReduzido = c.CodigoReduzido, Classificacao = c.Classificacao, Nome = c.Nome });
            // Current accounts are never read from the database here. This map only makes
            // agreements with the same payment account share one Id-only ContaCorrente instance,
            // which is created the first time that id appears.
            var contasCorrentes = new Dictionary<int, ContratoDeMutuoDTO.ContaCorrente>();

            // Missing companies or ledger accounts become objects that carry only the Id. Every
            // reference is therefore non-null, except ContaCorrentePagamentos, which is null when
            // the agreement has no payment account.
            var container = new ContratosDeMutuoContainerDTO
            {
                Contratos = contratos.Select(c => new ContratoDeMutuoDTO
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    Ativo = c.Ativo,
                    Data = c.Data,
                    IdCedente = c.IdCedente,
                    IdFavorecido = c.IdFavorecido,
                    IdContaContabilCedente = c.IdContaContabilCedente,
                    IdContaContabilFavorecido = c.IdContaContabilFavorecido,
                    PermitePagamentos = c.PermitePagamentos,
                    IdContaCorrentePagamentos = c.IdContaCorrentePagamentos,
                    Cedente = empresas.ContainsKey(c.IdCedente) ? empresas[c.IdCedente] : new ContratoDeMutuoDTO.Empresa { Id = c.IdCedente },
                    Favorecido = empresas.ContainsKey(c.IdFavorecido) ? empresas[c.IdFavorecido] : new ContratoDeMutuoDTO.Empresa { Id = c.IdFavorecido },
                    ContaContabilDoCedente = contas.ContainsKey(c.IdContaContabilCedente) ? contas[c.IdContaContabilCedente] : new ContratoDeMutuoDTO.ContaContabil { Id = c.IdContaContabilCedente },
                    ContaContabilDoFavorecido = contas.ContainsKey(c.IdContaContabilFavorecido) ? contas[c.IdContaContabilFavorecido] : new ContratoDeMutuoDTO.ContaContabil { Id = c.IdContaContabilFavorecido },
                    ContaCorrentePagamentos = c.IdContaCorrentePagamentos.HasValue
                        ? (contasCorrentes.ContainsKey(c.IdContaCorrentePagamentos.Value) ? contasCorrentes[c.IdContaCorrentePagamentos.Value] : (contasCorrentes[c.IdContaCorrentePagamentos.Value] = new ContratoDeMutuoDTO.ContaCorrente { Id = c.IdContaCorrentePagamentos.Value }))
                        : null
                }).ToList()
            };
            // Normalize is called only after every agreement and reference has been filled in.
            container.Normalize();
            return container;
        }

        /// <summary>
        /// Id 0 inserts a new agreement. Any other Id must match a stored row, or the save throws
        /// before any field is written. The change is submitted here, and the DTO then receives the
        /// Id and TimeStamp of the saved row, so a newly inserted DTO can be saved again as an
        /// update.
        /// </summary>
        public void SalvaContratoDTO(ContratoDeMutuoDTO contrato)
        {
            var table = Db.GetTable<ContratoDeMutuoEntity>();
            ContratoDeMutuoEntity entity;
            if (contrato.Id == 0)
            {
                entity = new ContratoDeMutuoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == contrato.Id);
                if (entity == null) throw new Exception("Contrato de mútuo não encontrado!");
                // Copia, inherited from RepositoryBase, receives the DTO's TimeStamp and the
                // stored one before any field of the entity is changed.
                Copia(contrato.TimeStamp, entity.TimeStamp);
            }

            entity.Ativo = contrato.Ativo;
            entity.Data = contrato.Data;
            entity.IdCedente = contrato.IdCedente;
            entity.IdFavorecido = contrato.IdFavorecido;
            entity.IdContaContabilCedente = contrato.IdContaContabilCedente;
            entity.IdContaContabilFavorecido = contrato.IdContaContabilFavorecido;
            entity.PermitePagamentos = contrato.PermitePagamentos;
            entity.IdContaCorrentePagamentos = contrato.IdContaCorrentePagamentos;
            Db.SubmitChanges();
            // These values are read only after SubmitChanges, which is when an inserted entity
            // receives its generated Id.
            contrato.Id = entity.Id;
            contrato.TimeStamp = entity.TimeStamp;
        }

        /// <summary>
        /// Deletes and submits at once. An Id that matches no agreement throws instead of being
        /// ignored.
        /// </summary>
        public void ExcluiContrato(int idContrato)
        {
            var table = Db.GetTable<ContratoDeMutuoEntity>();
            var entity = table.FirstOrDefault(c => c.Id == idContrato);
            if (entity == null) throw new Exception("Contrato de mútuo não encontrado!");
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }
    }
}
