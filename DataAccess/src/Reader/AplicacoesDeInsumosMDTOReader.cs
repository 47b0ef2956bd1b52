/*
 * Builds the mobile app's list of input applications in one query. Each application is joined to
 * its sheet and the sheet's agricultural year, only active years are kept, and rows are ordered by
 * application date and then Id.
 */
using System.Linq;
using DataAccess.Entity;
using MobileDataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The input applications of the sheets of the active agricultural years, for the mobile app.
    /// </summary>
    public class AplicacoesDeInsumosMDTOReader : BasicReader
    {
        public AplicacoesDeInsumosMDTO ListaAplicacoes()
        {
            // Inner joins: an application whose sheet or year row is missing is dropped.
            var aplicacoes = from aplicacao in Db.GetTable<AplicacaoDeInsumoEntity>()
                             join ficha in Db.GetTable<FichaDeAplicacaoDeInsumosEntity>() on aplicacao.IdFicha equals ficha.Id
                             join ano in Db.GetTable<AnoAgricolaEntity>() on ficha.IdAnoAgricola equals ano.Id
                             where ano.Ativo
                             orderby ficha.DataDaAplicacao, aplicacao.Id
                             select new AplicacoesDeInsumosMDTO.Aplicacao
                             {
                                 // Data and IdLocalDeArmazenagem come from the sheet, so all
                                 // applications of one sheet share them. Each application is
                                 // identified to the app by its Uid.
                                 UidAplicacao = aplicacao.Uid,
                                 IdFicha = ficha.Id,
                                 Data = ficha.DataDaAplicacao,
                                 IdLavoura = aplicacao.IdLavoura,
                                 IdItemDeEstoque = aplicacao.IdItemDeEstoque,
                                 IdLocalDeArmazenagem = ficha.IdLocalDeArmazenagem,
                                 Dose = aplicacao.Dose,
                                 Area = aplicacao.Area,
                                 QuantidadeTotal = aplicacao.QuantidadeTotal
                             };
            // Runs the query once. The list is empty when no active year has applications.
            return new AplicacoesDeInsumosMDTO { Aplicacoes = aplicacoes.ToList() };
        }
    }
}
