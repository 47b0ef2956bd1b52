/*
 * Reads and writes sale options through the LINQ to SQL tables in Db. Query joins each option to
 * its agricultural year, product, seller and buyer and, if present, its currency, and projects the
 * result into OpcaoDeVendaDTO. Lista and Consulta both filter that shared query, so they only ever
 * see options whose joined rows exist. Salva and Exclui work on the bare option table and call
 * SubmitChanges themselves.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Options to sell a product, with the names of product, seller (a company), buyer and
    /// currency. Saving and deleting write at once.
    /// </summary>
    public class OpcaoDeVendaRepository : RepositoryBase
    {
        /// <summary>
        /// The inner joins on year, product, seller and buyer drop any option that lacks one of
        /// those rows, so Consulta returns null for it even though the option row exists. The
        /// currency is a left join through DefaultIfEmpty: an option with no matching currency is
        /// still listed, with NomeDaMoeda null.
        /// </summary>
        private IQueryable<OpcaoDeVendaDTO> Query
        {
            get
            {
                return from opcao in Db.GetTable<OpcaoDeVendaEntity>()
                       join ano in Db.GetTable<AnoAgricolaEntity>() on opcao.IdAnoAgricola equals ano.Id
                       join produto in Db.GetTable<ItemDeEstoqueEntity>() on opcao.IdProduto equals produto.Id
                       join vendedor in Db.GetTable<EmpresaEntity>() on opcao.IdVendedor equals vendedor.Id
                       join comprador in Db.GetTable<ClienteFornecedorEntity>() on opcao.IdComprador equals comprador.Id
                       join moeda in Db.GetTable<MoedaEntity>() on opcao.IdMoeda equals moeda.Id into moedas
                       from moeda in moedas.DefaultIfEmpty()
                       select new OpcaoDeVendaDTO
                       {
                           Id = opcao.Id,
                           TimeStamp = opcao.TimeStamp,
                           IdProduto = opcao.IdProduto,
                           IdVendedor = opcao.IdVendedor,
                           IdComprador = opcao.IdComprador,
                           IdAnoAgricola = opcao.IdAnoAgricola,
                           DataDaOpcao = opcao.DataDaOpcao,
                           Quantidade = opcao.Quantidade,
                           Preco = opcao.Preco,
                           TaxaDeDescontos = opcao.TaxaDeDescontos,
                           DataDoExercicio = opcao.DataDoExercicio,
                           DataDoCancelamento = opcao.DataDoCancelamento,
                           IdUnidadeDeNegocio = opcao.IdUnidadeDeNegocio,
                           IdMoeda = opcao.IdMoeda,
                           NomeDoAnoAgricola = ano.AnoFormatado,
                           NomeDoProduto = produto.Nome,
                           NomeDoVendedor = vendedor.Nome,
                           NomeDoComprador = comprador.Nome,
                           NomeDaMoeda = moeda.Nome
                       };
            }
        }

        /// <summary>
        /// The options of the agricultural year in the states asked for (open, exercised,
        /// cancelled), by date.
        /// </summary>
        public List<OpcaoDeVendaDTO> Lista(bool aExercer, bool exercida, bool cancelada, int idAnoAgricola)
        {
            // The three flags are OR-ed, and each one matches a state read from the two dates.
            // Open means neither date is set, exercised means only DataDoExercicio is set, and
            // cancelled means DataDoCancelamento is set whatever the exercise date is. With
            // aExercer true and the other flags false, every exercised or cancelled option is left
            // out; with all three false the list is empty. Ties on DataDaOpcao are ordered by Id,
            // so the order is stable.
            return Query.Where(o => o.IdAnoAgricola == idAnoAgricola
                                    && ((aExercer && o.DataDoCancelamento == null && o.DataDoExercicio == null)
                                        || (exercida && o.DataDoCancelamento == null && o.DataDoExercicio != null)
                                        || (cancelada && o.DataDoCancelamento != null)))
                .OrderBy(o => o.DataDaOpcao).ThenBy(o => o.Id)
                .ToList();
        }

        /// <summary>
        /// Null when there is no such option.
        /// </summary>
        public OpcaoDeVendaDTO Consulta(int idOpcao)
        {
            return Query.FirstOrDefault(o => o.Id == idOpcao);
        }

        public void Salva(OpcaoDeVendaDTO opcao)
        {
            var table = Db.GetTable<OpcaoDeVendaEntity>();
            OpcaoDeVendaEntity entity;
            // Id 0 means a new option, which is queued for insert. Any other Id must name a stored
            // option, or an exception is thrown before anything changes.
            if (opcao.Id == 0)
            {
                entity = new OpcaoDeVendaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(o => o.Id == opcao.Id);
                if (entity == null) throw new Exception("Opção de venda não encontrada!");
                Copia(opcao.TimeStamp, entity.TimeStamp);
            }

            // Every editable field is overwritten from the DTO, so a null or default value in the
            // DTO is written as it is.
            entity.IdProduto = opcao.IdProduto;
            entity.IdVendedor = opcao.IdVendedor;
            entity.IdComprador = opcao.IdComprador;
            entity.IdAnoAgricola = opcao.IdAnoAgricola;
            entity.DataDaOpcao = opcao.DataDaOpcao;
            entity.Quantidade = opcao.Quantidade;
            entity.Preco = opcao.Preco;
            entity.TaxaDeDescontos = opcao.TaxaDeDescontos;
            entity.DataDoExercicio = opcao.DataDoExercicio;
            entity.DataDoCancelamento = opcao.DataDoCancelamento;
            entity.IdUnidadeDeNegocio = opcao.IdUnidadeDeNegocio;
            entity.IdMoeda = opcao.IdMoeda;
            // SubmitChanges writes every change pending in Db, not only this option.
            Db.SubmitChanges();

            // Id and TimeStamp are copied back after the write. The caller's DTO then carries the
            // values of the stored row and can be saved again as an update.
            opcao.Id = entity.Id;
            opcao.TimeStamp = entity.TimeStamp;
        }

        public void Exclui(int idOpcao)
        {
            var table = Db.GetTable<OpcaoDeVendaEntity>();
            var entity = table.FirstOrDefault(o => o.Id == idOpcao);
            // An unknown id throws instead of doing nothing.
            if (entity == null) throw new Exception("Opção de venda não encontrada!");
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }
    }
}
