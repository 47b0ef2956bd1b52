using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Estoques;

namespace VeldeVik.services
{
    /// <summary>
    /// Keeps two requests of this service from recalculating the same stock cards at once. A card
    /// is its storage location, stock item and batch (FichaDeEstoqueBO.Chave). Locking never
    /// waits and is all or nothing: when any of the cards asked for is held, nothing is locked and
    /// the call gives false. The locks are shared by every instance in the process. A lock older
    /// than a minute counts as free, so a request that failed before unlocking holds its cards
    /// only that long.
    /// </summary>
    public class FichaDeEstoqueLockControl
    {
        private static readonly TimeSpan validade = TimeSpan.FromMinutes(1);
        private static readonly Dictionary<FichaDeEstoqueBO.Chave, DateTime> bloqueios = new Dictionary<FichaDeEstoqueBO.Chave, DateTime>(new FichaDeEstoqueBO.Chave());

        public bool BloqueiaFichas(IEnumerable<FichaDeEstoqueBO.Chave> chaves)
        {
            var lista = chaves.ToList();
            lock (bloqueios)
            {
                var agora = DateTime.Now;
                DateTime desde;
                if (lista.Any(c => bloqueios.TryGetValue(c, out desde) && agora - desde < validade))
                    return false;
                foreach (var chave in lista)
                    bloqueios[chave] = agora;
                return true;
            }
        }

        public void DesbloqueiaFichas(IEnumerable<FichaDeEstoqueBO.Chave> chaves)
        {
            var lista = chaves.ToList();
            lock (bloqueios)
            {
                foreach (var chave in lista)
                    bloqueios.Remove(chave);
            }
        }

        public bool BloqueiaFicha(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote = null)
        {
            return BloqueiaFichas(new[] { new FichaDeEstoqueBO.Chave(idLocalDeArmazenagem, idItemDeEstoque, idLote) });
        }

        public void DesbloqueiaFicha(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote = null)
        {
            DesbloqueiaFichas(new[] { new FichaDeEstoqueBO.Chave(idLocalDeArmazenagem, idItemDeEstoque, idLote) });
        }

        /// <summary>
        /// The cards of several items in one storage location, without batch.
        /// </summary>
        public bool BloqueiaFichas(int idLocalDeArmazenagem, IEnumerable<int> idsItensDeEstoque)
        {
            return BloqueiaFichas(idsItensDeEstoque.Select(i => new FichaDeEstoqueBO.Chave(idLocalDeArmazenagem, i, null)));
        }

        public void DesbloqueiaFichas(int idLocalDeArmazenagem, IEnumerable<int> idsItensDeEstoque)
        {
            DesbloqueiaFichas(idsItensDeEstoque.Select(i => new FichaDeEstoqueBO.Chave(idLocalDeArmazenagem, i, null)));
        }

        /// <summary>
        /// The cards of one item and batch in several storage locations.
        /// </summary>
        public bool BloqueiaFichas(IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque, int? idLote)
        {
            return BloqueiaFichas(idsLocaisDeArmazenagem.Select(l => new FichaDeEstoqueBO.Chave(l, idItemDeEstoque, idLote)));
        }

        public void DesbloqueiaFichas(IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque, int? idLote)
        {
            DesbloqueiaFichas(idsLocaisDeArmazenagem.Select(l => new FichaDeEstoqueBO.Chave(l, idItemDeEstoque, idLote)));
        }
    }
}
