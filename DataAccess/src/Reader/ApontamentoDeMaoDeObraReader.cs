/*
 * Builds one labour record in two queries. The first reads the record and left-joins its service
 * order to get the issue date. The second runs only when the record exists; it reads the record's
 * items and left-joins each worker's name. The items are attached to the record's Itens, so a
 * record with no items comes back with an empty list rather than null.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public class ApontamentoDeMaoDeObraReader : BasicReader
    {
        /// <summary>
        /// The labour record with the issue date of its service order and its workers by name; null
        /// when there is no such record.
        /// </summary>
        public ApontamentoDeMaoDeObraDTO ConsultaApontamento(int idApontamento)
        {
            var apontamento = (from registro in Db.GetTable<ApontamentoDeMaoDeObraEntity>()
                               join ordem in Db.GetTable<OrdemDeServicoEntity>() on registro.IdOrdemDeServico equals ordem.Id into ordens
                               from ordem in ordens.DefaultIfEmpty()
                               where registro.Id == idApontamento
                               select new ApontamentoDeMaoDeObraDTO
                               {
                                   Id = registro.Id,
                                   TimeStamp = registro.TimeStamp,
                                   IdOrdemDeServico = registro.IdOrdemDeServico,
                                   DataDeEmissaoDaOrdemDeServico = (System.DateTime?)ordem.DataDeEmissao ?? System.DateTime.MinValue,
                                   DataDeReferencia = registro.DataDeReferencia,
                                   Meta = registro.Meta,
                                   RemuneracaoPorUnidade = registro.RemuneracaoPorUnidade,
                                   RemuneracaoPorUnidadeAcimaDaMeta = registro.RemuneracaoPorUnidadeAcimaDaMeta
                               }).FirstOrDefault();
            // Returning here skips the items query when the id is unknown.
            if (apontamento == null) return null;

            apontamento.Itens = (from item in Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>()
                                 join funcionario in Db.GetTable<ClienteFornecedorEntity>() on item.IdFuncionario equals funcionario.Id into funcionarios
                                 from funcionario in funcionarios.DefaultIfEmpty()
                                 where item.IdApontamento == idApontamento
                                 orderby funcionario.Nome
                                 select new ApontamentoDeMaoDeObraDTO.Item
                                 {
                                     Id = item.Id,
                                     IdApontamento = item.IdApontamento,
                                     IdFuncionario = item.IdFuncionario,
                                     NomeDoFuncionario = funcionario.Nome,
                                     HorasTrabalhadas = item.HorasTrabalhadas,
                                     Producao = item.Producao,
                                     Remuneracao = item.Remuneracao
                                 }).ToList();
            return apontamento;
        }
    }
}
