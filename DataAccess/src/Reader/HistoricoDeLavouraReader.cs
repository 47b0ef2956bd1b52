/*
 * Reads the field's header with names from its agricultural year, farm, plot, crop and variety. It
 * then builds two event lists: service orders linked to the field and inputs applied on it. Both
 * become the same event record, are merged in memory, sorted by date and then by type, and
 * attached to the header. The event queries run only after the header is found.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The history of one field: the service orders that name it and the inputs applied on it,
    /// by date; null when there is no field with this id.
    /// </summary>
    public class HistoricoDeLavouraReader : BasicReader
    {
        public HistoricoDeLavouraDTO Cria(int idLavoura)
        {
            // Each lookup is a left join, so a field with a missing year, farm, plot, crop or
            // variety is still returned, with those names null.
            var historico = (from lavoura in Db.GetTable<Lavoura>()
                             where lavoura.Id == idLavoura
                             join ano in Db.GetTable<AnoAgricolaEntity>() on lavoura.IdAnoAgricola equals ano.Id into anos
                             from ano in anos.DefaultIfEmpty()
                             join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                             from fazenda in fazendas.DefaultIfEmpty()
                             join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                             from talhao in talhoes.DefaultIfEmpty()
                             join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id into culturas
                             from cultura in culturas.DefaultIfEmpty()
                             join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                             from variedade in variedades.DefaultIfEmpty()
                             select new HistoricoDeLavouraDTO
                             {
                                 IdLavoura = lavoura.Id,
                                 NomeDoAnoAgricola = ano.AnoFormatado,
                                 Safra = lavoura.Safra,
                                 NomeDaFazenda = fazenda.Nome,
                                 CodigoDoTalhao = talhao.Codigo,
                                 NomeDoTalhao = talhao.Nome,
                                 NomeDaCultura = cultura.Nome,
                                 NomeDaVariedade = variedade.Nome,
                                 Area = lavoura.Area
                             }).FirstOrDefault();
            // Returning here skips both event queries.
            if (historico == null) return null;

            // The link to the order is an inner join, so a link row pointing to a missing order is
            // dropped, while a missing operation only leaves its name empty. The area comes from
            // the link row, not the order. The text is built in memory after ToList: number 12
            // with operation Plantio gives "OS 12 - Plantio (" followed by the situation and ")".
            var ordens = (from lavouraDaOrdem in Db.GetTable<LavouraDeOrdemDeServicoEntity>()
                          where lavouraDaOrdem.IdLavoura == idLavoura
                          join ordem in Db.GetTable<OrdemDeServicoEntity>() on lavouraDaOrdem.IdOrdemDeServico equals ordem.Id
                          join operacao in Db.GetTable<OperacaoAgricolaEntity>() on ordem.IdOperacaoAgricola equals operacao.Id into operacoes
                          from operacao in operacoes.DefaultIfEmpty()
                          select new { ordem.DataExecucaoInicial, ordem.Id, ordem.Numero, NomeDaOperacao = operacao.Nome, ordem.Situacao, lavouraDaOrdem.Area })
                         .ToList()
                         .Select(o => new HistoricoDeLavouraDTO.Evento
                         {
                             Data = o.DataExecucaoInicial,
                             Tipo = "Ordem de serviço",
                             IdOrigem = o.Id,
                             Descricao = $"OS {o.Numero} - {o.NomeDaOperacao} ({o.Situacao})",
                             Area = o.Area
                         });

            // Each application needs its sheet, through an inner join, for the date. The item and
            // unit are left joins, so a missing item gives a null description and unit. IdOrigem
            // is the sheet id, so several applications on one sheet share it.
            var aplicacoes = (from aplicacao in Db.GetTable<AplicacaoDeInsumoEntity>()
                              where aplicacao.IdLavoura == idLavoura
                              join ficha in Db.GetTable<FichaDeAplicacaoDeInsumosEntity>() on aplicacao.IdFicha equals ficha.Id
                              join item in Db.GetTable<ItemDeEstoqueEntity>() on aplicacao.IdItemDeEstoque equals item.Id into itens
                              from item in itens.DefaultIfEmpty()
                              join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                              from unidade in unidades.DefaultIfEmpty()
                              select new HistoricoDeLavouraDTO.Evento
                              {
                                  Data = ficha.DataDaAplicacao,
                                  Tipo = "Aplicação de insumo",
                                  IdOrigem = ficha.Id,
                                  Descricao = item.Nome,
                                  Area = aplicacao.Area,
                                  Quantidade = aplicacao.QuantidadeTotal,
                                  AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                                  Valor = aplicacao.ValorTotal
                              }).ToList();

            // On the same date, sorting by the type text puts "Aplicação de insumo" before "Ordem
            // de serviço".
            historico.Eventos = ordens.Concat(aplicacoes).OrderBy(e => e.Data).ThenBy(e => e.Tipo).ToList();
            return historico;
        }
    }
}
