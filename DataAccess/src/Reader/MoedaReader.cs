using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class MoedaReader : BasicReader
    {
        /// <summary>
        /// The currencies by name, each with the dates of its first and last quotes and the
        /// buying and selling values of the last one.
        /// </summary>
        public List<MoedaDTO> ListaMoedas()
        {
            return comUltimaCotacao(QueryMoedas.OrderBy(m => m.Nome).ToList());
        }

        /// <summary>
        /// Null when there is no such currency.
        /// </summary>
        public MoedaDTO ConsultaMoeda(int idMoeda)
        {
            return comUltimaCotacao(QueryMoedas.Where(m => m.Id == idMoeda).ToList()).FirstOrDefault();
        }

        IQueryable<MoedaDTO> QueryMoedas
        {
            get
            {
                var valores = Db.GetTable<ValorDeMoedaEntity>();
                return from moeda in Db.GetTable<MoedaEntity>()
                       select new MoedaDTO
                       {
                           Id = moeda.Id,
                           TimeStamp = moeda.TimeStamp,
                           Nome = moeda.Nome,
                           Simbolo = moeda.Simbolo,
                           DataDaPrimeiraCotacao = valores.Where(v => v.IdMoeda == moeda.Id).Min(v => (System.DateTime?)v.Data),
                           DataDaUltimaCotacao = valores.Where(v => v.IdMoeda == moeda.Id).Max(v => (System.DateTime?)v.Data)
                       };
            }
        }

        /// <summary>
        /// Fills the buying and selling values of each currency's last quote.
        /// </summary>
        private List<MoedaDTO> comUltimaCotacao(List<MoedaDTO> moedas)
        {
            var ids = moedas.Select(m => m.Id).ToList();
            var ultimas = from valor in Db.GetTable<ValorDeMoedaEntity>()
                          where ids.Contains(valor.IdMoeda) &&
                                valor.Data == Db.GetTable<ValorDeMoedaEntity>().Where(v => v.IdMoeda == valor.IdMoeda).Max(v => v.Data)
                          select new { valor.IdMoeda, valor.ValorCompra, valor.ValorVenda };
            var porMoeda = ultimas.ToList().ToLookup(u => u.IdMoeda);
            foreach (var moeda in moedas)
            {
                var ultima = porMoeda[moeda.Id].FirstOrDefault();
                if (ultima == null) continue;
                moeda.ValorDaUltimaCotacaoCompra = ultima.ValorCompra;
                moeda.ValorDaUltimaCotacaoVenda = ultima.ValorVenda;
            }
            return moedas;
        }
    }
}
