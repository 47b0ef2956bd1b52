/*
 * Reads one work record of a service order in a single query, left-joining each reference the
 * record holds so the record is returned even when some of them point nowhere; the names and codes
 * of those references are then empty. The plot is reached through the field, so its code depends
 * on both links resolving. The same fixed-asset table is joined three times, once for the machine
 * and once for each of the two implements, because each role is a separate id on the record.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one record of the work done on a service order, with the names of its field,
    /// operator, machine and implements.
    /// </summary>
    public class ApontamentoDeOrdemDeServicoReader : BasicReader
    {
        /// <summary>
        /// The record of this id, or null.
        /// </summary>
        public ApontamentoDeOrdemDeServicoDTO Consulta(int idApontamento)
        {
            // Filtering by id before the joins limits the outer joins to the single record asked
            // for. FirstOrDefault then yields null when no record has this id.
            var apontamentos = from apontamento in Db.GetTable<ApontamentoDeOrdemDeServicoEntity>()
                               where apontamento.Id == idApontamento
                               join lavoura in Db.GetTable<Lavoura>() on apontamento.IdLavoura equals lavoura.Id into lavouras
                               from lavoura in lavouras.DefaultIfEmpty()
                               join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                               from talhao in talhoes.DefaultIfEmpty()
                               join operador in Db.GetTable<OperadorEntity>() on apontamento.IdOperador equals operador.Id into operadores
                               from operador in operadores.DefaultIfEmpty()
                               join maquina in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdMaquina equals maquina.Id into maquinas
                               from maquina in maquinas.DefaultIfEmpty()
                               join implemento1 in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdImplemento1 equals implemento1.Id into implementos1
                               from implemento1 in implementos1.DefaultIfEmpty()
                               join implemento2 in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdImplemento2 equals implemento2.Id into implementos2
                               from implemento2 in implementos2.DefaultIfEmpty()
                               select new ApontamentoDeOrdemDeServicoDTO
                               {
                                   Id = apontamento.Id,
                                   TimeStamp = apontamento.TimeStamp,
                                   IdOrdemDeServico = apontamento.IdOrdemDeServico,
                                   DataEHoraInicio = apontamento.DataEHoraInicio,
                                   DataEHoraTermino = apontamento.DataEHoraTermino,
                                   IdLavoura = apontamento.IdLavoura,
                                   IdOperador = apontamento.IdOperador,
                                   IdMaquina = apontamento.IdMaquina,
                                   IdImplemento1 = apontamento.IdImplemento1,
                                   IdImplemento2 = apontamento.IdImplemento2,
                                   HorimetroInicial = apontamento.HorimetroInicial,
                                   HorimetroFinal = apontamento.HorimetroFinal,
                                   HorasTrabalhadas = apontamento.HorasTrabalhadas,
                                   AreaRealizada = apontamento.AreaRealizada,
                                   PercentagemRealizada = apontamento.PercentagemRealizada,
                                   Observacoes = apontamento.Observacoes,
                                   CodigoDoTalhao = talhao.Codigo,
                                   NomeDoOperador = operador.Nome,
                                   DescricaoDaMaquina = maquina.Descricao,
                                   CodigoDeFrotaDaMaquina = maquina.CodigoDeFrota,
                                   DescricaoDoImplemento1 = implemento1.Descricao,
                                   CodigoDeFrotaDoImplemento1 = implemento1.CodigoDeFrota,
                                   DescricaoDoImplemento2 = implemento2.Descricao,
                                   CodigoDeFrotaDoImplemento2 = implemento2.CodigoDeFrota,
                                   IdCombustivel = apontamento.IdCombustivel,
                                   IdLocalDeAbastecimento = apontamento.IdLocalDeAbastecimento,
                                   QuantidadeDeCombustivel = apontamento.QuantidadeDeCombustivel,
                                   UmidadeRelativa = apontamento.UmidadeRelativa,
                                   Temperatura = apontamento.Temperatura,
                                   VelocidadeDoVento = apontamento.VelocidadeDoVento
                               };
            return apontamentos.FirstOrDefault();
        }
    }
}
