/*
 * Lists every obligation, ordered by name, as one ObrigacoesDTO. Each item copies the obligation's
 * scheduling settings: recurrence, periodicity, working-day rule, day, starting month and year,
 * days before the first warning, the per-client deadline flag and the active flag.
 */
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the obligations (recurring or one-off duties followed for the clients).
    /// </summary>
    public class ObrigacoesReader : BasicReader
    {
        public ObrigacoesDTO ListaObrigacoes()
        {
            // There is no filter, so inactive obligations are listed as well. The ordering by name
            // is done by the database.
            var itens = from obrigacao in Db.GetTable<Obrigacao>()
                        orderby obrigacao.Nome
                        select new ObrigacoesDTO.Item
                        {
                            Id = obrigacao.Id,
                            Nome = obrigacao.Nome,
                            Tipo = obrigacao.Tipo,
                            IsRecorrente = obrigacao.Recorrente,
                            Periodicidade = obrigacao.Periodicidade,
                            IsDiaUtil = obrigacao.DiaUtil,
                            Dia = obrigacao.Dia,
                            MesInicial = obrigacao.MesInicial,
                            AnoInicial = obrigacao.AnoInicial,
                            DiasPrimeiroAviso = obrigacao.DiasPrimeiroAviso,
                            IsPrazoPorCliente = obrigacao.PrazoPorCliente,
                            IsAtiva = obrigacao.Ativo
                        };

            // An empty table gives an empty Itens list, not null.
            return new ObrigacoesDTO { Itens = itens.ToList() };
        }
    }
}
