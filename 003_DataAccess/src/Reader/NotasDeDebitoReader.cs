using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the debit notes: one note with its items, one item, and the active descriptions
    /// offered for the notes.
    /// </summary>
    public class NotasDeDebitoReader : BasicReader
    {
        private IQueryable<NotaDeDebitoDTO.Item> QueryItens
        {
            get
            {
                return from item in Db.GetTable<ItemDeNotaDeDebitoEntity>()
                       orderby item.DataDoDocumento, item.Id
                       select new NotaDeDebitoDTO.Item
                       {
                           DataDoDocumento = item.DataDoDocumento,
                           Descricao = item.Descricao,
                           Id = item.Id,
                           IdFornecedor = item.IdFornecedor,
                           IdNota = item.IdNota,
                           IdOrigem = item.IdOrigem,
                           NomeDoFornecedor = item.NomeDoFornecedor,
                           NumeroDoDocumento = item.NumeroDoDocumento,
                           Origem = item.Origem,
                           Valor = item.Valor
                       };
            }
        }

        public NotaDeDebitoDTO ConsultaNota(int idNota)
        {
            var dto = (from nota in Db.GetTable<NotaDeDebitoEntity>()
                       where nota.Id == idNota
                       select new NotaDeDebitoDTO
                       {
                           DataDeEmissao = nota.DataDeEmissao,
                           DataDeReferenciaFinal = nota.DataDeReferenciaFinal,
                           DataDeReferenciaInicial = nota.DataDeReferenciaInicial,
                           Id = nota.Id,
                           IdCentroDeCusto = nota.IdCentroDeCusto,
                           IdCliente = nota.IdCliente,
                           IdContaCredito = nota.IdContaCredito,
                           IdEmpresa = nota.IdEmpresa,
                           IdUnidadeDeNegocio = nota.IdUnidadeDeNegocio,
                           NomeDoContato = nota.NomeDoContato,
                           Observacoes = nota.Observacoes,
                           ValorDoDesconto = nota.ValorDoDesconto,
                           TimeStamp = nota.TimeStamp
                       }).FirstOrDefault();

            if (dto != null)
                dto.Itens = QueryItens.Where(i => i.IdNota == idNota).ToList();

            return dto;
        }

        public NotaDeDebitoDTO.Item ConsultaItem(int idItem)
        {
            return QueryItens.FirstOrDefault(i => i.Id == idItem);
        }

        public List<string> ListaDescricoes()
        {
            return Db.GetTable<DescricaoParaNotaDeDebito>()
                .Where(d => d.Ativo)
                .OrderBy(d => d.Nome)
                .Select(d => d.Nome)
                .ToList();
        }

        /// <summary>
        /// The contact names already used on the client's debit notes.
        /// </summary>
        public List<string> ListaContatosDoCliente(int idCliente)
        {
            return Db.GetTable<NotaDeDebitoEntity>()
                .Where(n => n.IdCliente == idCliente && n.NomeDoContato != null && n.NomeDoContato != "")
                .Select(n => n.NomeDoContato)
                .Distinct()
                .OrderBy(n => n)
                .ToList();
        }
    }
}
