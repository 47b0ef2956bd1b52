/*
 * Copies fleet administration fees from an external fleet database into this one and reads them
 * back. ListaTaxas queries the origin's fleet database and stamps each row with the origin's
 * client id. IncluiTaxas then queues those BOs as new rows, to be written at the caller's
 * SubmitChanges. ConsultaTaxa reads one stored fee by its id.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class TaxaDeAdministracaoFrotasRepository : RepositoryBase, ITaxaDeAdministracaoFrotasRepository
    {
        /// <summary>
        /// Null when there is no such fee.
        /// </summary>
        public TaxaDeAdministracaoFrotasBO ConsultaTaxa(int idTaxa)
        {
            // The Where and the projection run in the database, so only the matching row is read
            // and mapped.
            return Db.GetTable<TaxaDeAdministracaoFrotasEntity>().Where(t => t.Id == idTaxa).Select(t => new TaxaDeAdministracaoFrotasBO
            {
                Id = t.Id,
                TimeStamp = t.TimeStamp,
                Sequencia = t.Sequencia,
                IdCliente = t.IdCliente,
                CnpjDoCliente = t.CnpjDoCliente,
                CnpjDoOrgaoDoEmpenho = t.CnpjDoOrgaoDoEmpenho,
                NomeDoCentroDeCustos = t.NomeDoCentroDeCustos,
                NumeroDaNotaDeEmpenho = t.NumeroDaNotaDeEmpenho,
                NumeroDaDotacao = t.NumeroDaDotacao,
                MesDeReferencia = t.MesDeReferencia,
                DataDeFaturamento = t.DataDeFaturamento,
                NumeroDeVeiculosAtivos = t.NumeroDeVeiculosAtivos,
                NumeroDeVeiculosEmManutencao = t.NumeroDeVeiculosEmManutencao,
                ValorTotal = t.ValorTotal,
                SequenciaRegistro = t.SequenciaRegistro
            }).FirstOrDefault();
        }

        /// <summary>
        /// Queues the fees read from the fleet system.
        /// </summary>
        public void IncluiTaxas(IEnumerable<TaxaDeAdministracaoFrotasBO> taxas)
        {
            // Nothing is written here: each entity is only queued with InsertOnSubmit and reaches
            // the table when the caller submits the context.
            foreach (var taxa in taxas)
            {
                // Id and TimeStamp are left unset, since this is a new row.
                var entity = new TaxaDeAdministracaoFrotasEntity
                {
                    Sequencia = taxa.Sequencia,
                    IdCliente = taxa.IdCliente,
                    CnpjDoCliente = taxa.CnpjDoCliente,
                    CnpjDoOrgaoDoEmpenho = taxa.CnpjDoOrgaoDoEmpenho,
                    NomeDoCentroDeCustos = taxa.NomeDoCentroDeCustos,
                    NumeroDaNotaDeEmpenho = taxa.NumeroDaNotaDeEmpenho,
                    NumeroDaDotacao = taxa.NumeroDaDotacao,
                    MesDeReferencia = taxa.MesDeReferencia,
                    DataDeFaturamento = taxa.DataDeFaturamento,
                    NumeroDeVeiculosAtivos = taxa.NumeroDeVeiculosAtivos,
                    NumeroDeVeiculosEmManutencao = taxa.NumeroDeVeiculosEmManutencao,
                    ValorTotal = taxa.ValorTotal,
                    SequenciaRegistro = taxa.SequenciaRegistro
                };
                // The BO is subscribed before the entity is queued, so it sees the changes the
                // entity raises when it is submitted.
                entity.PropertyChanged += taxa.EntityChanged;
                Db.GetTable<TaxaDeAdministracaoFrotasEntity>().InsertOnSubmit(entity);
            }
        }

        /// <summary>
        /// The fees in the origin's fleet system with a sequence after the last one read
        /// (NumeroDeTaxasAdm), in sequence.
        /// </summary>
        public List<TaxaDeAdministracaoFrotasBO> ListaTaxas(OrigemDeIntegracaoBO origem)
        {
            // The lambda turns each result row into a BO, and its column indexes follow the SELECT
            // list, so a change to one must be matched in the other. IdCliente comes from the
            // origin, not from the row. The text columns may be NULL and then become null. The
            // integer, date and decimal columns are read without that check, so a NULL in one of
            // them makes the read throw.
            return BancoDeDadosDeOrigemFrotas.Consulta(origem.NomeDoServidor, origem.Porta, origem.NomeDoBancoDeDados, origem.NomeDoUsuario, origem.Senha,
                "SELECT sequencia, cnpj_cliente, cnpj_orgao_empenho, centro_de_custos, nota_de_empenho, dotacao, mes_referencia, data_faturamento, veiculos_ativos, veiculos_em_manutencao, valor_total, sequencia_registro " +
                "FROM taxa_administracao WHERE sequencia > @p0 ORDER BY sequencia",
                r => new TaxaDeAdministracaoFrotasBO
                {
                    Sequencia = r.GetInt32(0),
                    IdCliente = origem.IdCliente,
                    CnpjDoCliente = r.IsDBNull(1) ? null : r.GetString(1),
                    CnpjDoOrgaoDoEmpenho = r.IsDBNull(2) ? null : r.GetString(2),
                    NomeDoCentroDeCustos = r.IsDBNull(3) ? null : r.GetString(3),
                    NumeroDaNotaDeEmpenho = r.IsDBNull(4) ? null : r.GetString(4),
                    NumeroDaDotacao = r.IsDBNull(5) ? null : r.GetString(5),
                    MesDeReferencia = r.IsDBNull(6) ? null : r.GetString(6),
                    DataDeFaturamento = r.GetDateTime(7),
                    NumeroDeVeiculosAtivos = r.GetInt32(8),
                    NumeroDeVeiculosEmManutencao = r.GetInt32(9),
                    ValorTotal = r.GetDecimal(10),
                    SequenciaRegistro = r.GetInt32(11)
                }, origem.NumeroDeTaxasAdm);
        }
    }
}
