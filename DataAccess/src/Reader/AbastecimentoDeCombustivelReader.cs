/*
 * Builds LINQ to SQL queries that join fuel filling rows to their agricultural year, storage
 * place, stock item and, optionally, operation, and projects each result into a DTO.
 * ListaAbastecimentos loads the joined fillings newest first into a list DTO and then calls
 * Normaliza on it. ConsultaAbastecimento fetches one filling by id, also joined to its user, with
 * its row version. Both queries are only built as expressions until ToList or FirstOrDefault
 * enumerates them, which is when they run against the database.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads fuel fillings with the names of their year, storage place, fuel, operation and user.
    /// </summary>
    public class AbastecimentoDeCombustivelReader : BasicReader
    {
        /// <summary>
        /// Builds a new DTO on each call, holding one entry per filling that survives the joins,
        /// already in display order.
        /// </summary>
        public AbastecimentosDeCombustiveisDTO ListaAbastecimentos(FiltroAbastecimentosDeCombustiveisDTO filtro)
        {
            // Year, storage place and stock item are inner joins, so a filling whose id in any of
            // those columns has no matching row is left out. The operation uses join into with
            // DefaultIfEmpty, a left outer join, so fillings without an operation stay in. Rows
            // sort by DataReferencia descending, then by Id descending: two fillings on the same
            // date with ids 7 and 9 come out as 9, then 7.
            var abastecimentos = from abastecimento in Db.GetTable<AbastecimentoDeCombustivelEntity>()
                                 join ano in Db.GetTable<AnoAgricolaEntity>() on abastecimento.IdAnoAgricola equals ano.Id
                                 join local in Db.GetTable<LocalDeArmazenagemEntity>() on abastecimento.IdLocalDeArmazenagem equals local.Id
                                 join item in Db.GetTable<ItemDeEstoqueEntity>() on abastecimento.IdItemDeEstoque equals item.Id
                                 join operacao in Db.GetTable<OperacaoAgricolaEntity>() on abastecimento.IdOperacao equals operacao.Id into operacoes
                                 from operacao in operacoes.DefaultIfEmpty()
                                 orderby abastecimento.DataReferencia descending, abastecimento.Id descending
                                 select new AbastecimentosDeCombustiveisDTO.Abastecimento
                                 {
                                     // Here a null IdItemDeImobilizado becomes 0 through ??.
                                     // NomeDaOperacao comes back null when the left join found no
                                     // operation, because LINQ to SQL translates the member access
                                     // into SQL instead of dereferencing a C# null.
                                     Id = abastecimento.Id,
                                     DataReferencia = abastecimento.DataReferencia,
                                     IdAnoAgricola = abastecimento.IdAnoAgricola,
                                     AnoFormatado = ano.AnoFormatado,
                                     IdLocalDeArmazenagem = abastecimento.IdLocalDeArmazenagem,
                                     NomeDoLocalDeArmazenagem = local.Nome,
                                     IdItemDeEstoque = abastecimento.IdItemDeEstoque,
                                     NomeDoItemDeEstoque = item.Nome,
                                     IdItemDeImobilizado = abastecimento.IdItemDeImobilizado ?? 0,
                                     HorimetroOdometro = abastecimento.HorimetroOdometro,
                                     IdOperacao = abastecimento.IdOperacao,
                                     NomeDaOperacao = operacao.Nome,
                                     IdOperador = abastecimento.IdOperador,
                                     IdFazenda = abastecimento.IdFazenda,
                                     Quantidade = abastecimento.Quantidade,
                                     Origem = abastecimento.Origem,
                                     IdOrigem = abastecimento.IdOrigem
                                 };
            // ToList runs the query once, here. Normaliza is then called on the DTO that holds the
            // loaded rows, before it is returned.
            var dto = new AbastecimentosDeCombustiveisDTO { Abastecimentos = abastecimentos.ToList() };
            dto.Normaliza();
            return dto;
        }

        /// <summary>
        /// Returns null when no filling with this id survives the joins.
        /// </summary>
        public AbastecimentoDeCombustivelDTO ConsultaAbastecimento(int idAbastecimento)
        {
            // Adds an inner join on the user, so a filling whose IdUsuario has no user row is not
            // found here, although ListaAbastecimentos, which has no user join, still lists it.
            // The operation remains a left outer join.
            var abastecimentos = from abastecimento in Db.GetTable<AbastecimentoDeCombustivelEntity>()
                                 join ano in Db.GetTable<AnoAgricolaEntity>() on abastecimento.IdAnoAgricola equals ano.Id
                                 join local in Db.GetTable<LocalDeArmazenagemEntity>() on abastecimento.IdLocalDeArmazenagem equals local.Id
                                 join item in Db.GetTable<ItemDeEstoqueEntity>() on abastecimento.IdItemDeEstoque equals item.Id
                                 join usuario in Db.GetTable<UsuarioEntity>() on abastecimento.IdUsuario equals usuario.Id
                                 join operacao in Db.GetTable<OperacaoAgricolaEntity>() on abastecimento.IdOperacao equals operacao.Id into operacoes
                                 from operacao in operacoes.DefaultIfEmpty()
                                 where abastecimento.Id == idAbastecimento
                                 select new AbastecimentoDeCombustivelDTO
                                 {
                                     // Unlike the list, this keeps IdItemDeImobilizado as read,
                                     // without turning null into 0. It also carries TimeStamp, so
                                     // the row version read here travels with the DTO.
                                     Id = abastecimento.Id,
                                     TimeStamp = abastecimento.TimeStamp,
                                     IdAnoAgricola = abastecimento.IdAnoAgricola,
                                     NomeDoAnoAgricola = ano.AnoFormatado,
                                     IdLocalDeArmazenagem = abastecimento.IdLocalDeArmazenagem,
                                     NomeDoLocalDeArmazenagem = local.Nome,
                                     IdItemDeEstoque = abastecimento.IdItemDeEstoque,
                                     NomeDoItemDeEstoque = item.Nome,
                                     IdItemDeImobilizado = abastecimento.IdItemDeImobilizado,
                                     DataReferencia = abastecimento.DataReferencia,
                                     Quantidade = abastecimento.Quantidade,
                                     HorimetroOdometro = abastecimento.HorimetroOdometro,
                                     IdOperacao = abastecimento.IdOperacao,
                                     NomeDaOperacao = operacao.Nome,
                                     IdOperador = abastecimento.IdOperador,
                                     IdFazenda = abastecimento.IdFazenda,
                                     IdUsuario = abastecimento.IdUsuario,
                                     NomeDoUsuario = usuario.Nome,
                                     DataEHora = abastecimento.DataEHora,
                                     Origem = abastecimento.Origem,
                                     IdOrigem = abastecimento.IdOrigem
                                 };
            // FirstOrDefault adds the row limit to the query and gives null when nothing matches,
            // so callers must handle a null result.
            return abastecimentos.FirstOrDefault();
        }
    }
}
