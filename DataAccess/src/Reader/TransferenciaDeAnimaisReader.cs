using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the transfers of animals between livestock places: each pairs an outgoing movement at
    /// the origin with an incoming one at the destination.
    /// </summary>
    public class TransferenciaDeAnimaisReader : BasicReader
    {
        /// <summary>
        /// The transfer with the given Id, its data taken from its origin movement (the animals
        /// with it) and its destination place from the destination movement; null if not found.
        /// </summary>
        public TransferenciaDeAnimaisDTO ConsultaTransferencia(int idTransferencia)
        {
            var dto = (from transferencia in Db.GetTable<TransferenciaDeAnimaisEntity>()
                       join origem in Db.GetTable<MovimentoDeRebanhoEntity>() on transferencia.IdMovimentoDeOrigem equals origem.Id
                       join destino in Db.GetTable<MovimentoDeRebanhoEntity>() on transferencia.IdMovimentoDeDestino equals destino.Id
                       where transferencia.Id == idTransferencia
                       select new TransferenciaDeAnimaisDTO
                       {
                           Id = transferencia.Id,
                           Data = origem.Data,
                           IdEmpresaGTA = origem.IdEmpresaGTA,
                           IdLocalDeOrigem = origem.IdLocal,
                           IdLocalDeDestino = destino.IdLocal,
                           NumeroDaGTA = origem.NumeroDaGTA,
                           NumeroDocumento = origem.NumeroDocumento,
                           PrecoUnitario = origem.PrecoUnitario,
                           UnidadeDoPreco = origem.UnidadeDoPreco
                       }).FirstOrDefault();

            if (dto == null)
                return null;

            var idMovimentoDeOrigem = Db.GetTable<TransferenciaDeAnimaisEntity>()
                .Where(transferencia => transferencia.Id == idTransferencia)
                .Select(transferencia => transferencia.IdMovimentoDeOrigem)
                .First();

            dto.Itens = Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                .Where(item => item.IdMovimento == idMovimentoDeOrigem)
                .OrderBy(item => item.Id)
                .Select(item => new TransferenciaDeAnimaisDTO.Item
                {
                    IdAnimal = item.IdAnimal,
                    IdMovimento = item.IdMovimento,
                    Idade = item.Idade,
                    Peso = item.Peso,
                    Valor = item.Valor
                })
                .ToList();

            return dto;
        }

        /// <summary>
        /// The transfers whose origin or destination movement is among the given ones.
        /// </summary>
        public List<TransferenciaDeAnimaisEntity> ListaTransferenciasRelacionadasAosMovimentos(IEnumerable<int> idsDosMovimentos)
        {
            var ids = idsDosMovimentos.ToList();

            return Db.GetTable<TransferenciaDeAnimaisEntity>()
                .Where(transferencia => ids.Contains(transferencia.IdMovimentoDeOrigem) || ids.Contains(transferencia.IdMovimentoDeDestino))
                .ToList();
        }
    }
}
