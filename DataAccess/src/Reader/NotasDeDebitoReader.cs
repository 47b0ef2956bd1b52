using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using DataTransfer.Proxy;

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

        private const string NotaDeDebito = "NOTA DE DÉBITO";

        /// <summary>
        /// The invoice item of each debit note that was billed (a note is billed by one invoice).
        /// </summary>
        private IQueryable<ItemDeFaturaEntity> ItensDeFaturasDeNotas
        {
            get { return Db.GetTable<ItemDeFaturaEntity>().Where(i => i.TipoDeOrigem == NotaDeDebito); }
        }

        /// <summary>
        /// The notes with their customer's name and the invoice that billed them, if any.
        /// </summary>
        private IQueryable<NotaDeDebitoProxy> QueryProxies
        {
            get
            {
                return from nota in Db.GetTable<NotaDeDebitoEntity>()
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                       let idFatura = ItensDeFaturasDeNotas.Where(i => i.IdOrigem == nota.Id).Select(i => (int?)i.IdFatura).Min()
                       orderby nota.DataDeEmissao, nota.Id
                       select new NotaDeDebitoProxy
                       {
                           Id = nota.Id,
                           DataDeEmissao = nota.DataDeEmissao,
                           NomeDoCliente = cliente.Nome,
                           IdFatura = idFatura,
                           DataDaFatura = Db.GetTable<FaturaEntity>().Where(f => f.Id == idFatura).Select(f => (DateTime?)f.DataDeEmissao).Min(),
                           ValorTotal = nota.ValorTotal,
                           IdEmpresa = nota.IdEmpresa,
                           IdCliente = nota.IdCliente
                       };
            }
        }

        /// <summary>
        /// One line per company and month of issue: how many notes and their total.
        /// </summary>
        public List<ResumoDeNotasDeDebitosDTO> ListaResumos()
        {
            var notas = from nota in Db.GetTable<NotaDeDebitoEntity>()
                        join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id
                        group nota by new { nota.IdEmpresa, empresa.Nome, nota.DataDeEmissao.Year, nota.DataDeEmissao.Month } into g
                        select new ResumoDeNotasDeDebitosDTO
                        {
                            IdEmpresa = g.Key.IdEmpresa,
                            NomeDaEmpresa = g.Key.Nome,
                            Ano = g.Key.Year,
                            Mes = g.Key.Month,
                            QuantidadeDeNotas = g.Count(),
                            ValorTotal = g.Sum(n => n.ValorTotal)
                        };
            return notas.ToList().OrderBy(r => r.NomeDaEmpresa).ThenByDescending(r => r.Ano).ThenByDescending(r => r.Mes).ToList();
        }

        /// <summary>
        /// The company's notes issued in the month.
        /// </summary>
        public List<NotaDeDebitoProxy> ListaNotas(int idEmpresa, int ano, int mes)
        {
            var inicio = new DateTime(ano, mes, 1);
            var fim = inicio.AddMonths(1);
            return QueryProxies.Where(n => n.IdEmpresa == idEmpresa && n.DataDeEmissao >= inicio && n.DataDeEmissao < fim).ToList();
        }

        /// <summary>
        /// The company's notes not yet billed, each with its customer's balance of advances.
        /// </summary>
        public List<NotaDeDebitoProxy> ListaNotasAFaturar(int idEmpresa)
        {
            var notas = QueryProxies.Where(n => n.IdEmpresa == idEmpresa && n.IdFatura == null).ToList();
            var adiantamentos = new AdiantamentosDeClientesReader();
            var saldos = notas.Select(n => n.IdCliente).Distinct().ToDictionary(id => id, id => adiantamentos.ConsultaSaldo(idEmpresa, id));
            foreach (var nota in notas)
                nota.SaldoDeAdiantamentos = saldos[nota.IdCliente];
            return notas;
        }

        /// <summary>
        /// The customer's notes of the company not yet billed.
        /// </summary>
        public List<NotaDeDebitoProxy> ListaNotasNaoFaturadas(int idEmpresa, int idCliente)
        {
            return QueryProxies.Where(n => n.IdEmpresa == idEmpresa && n.IdCliente == idCliente && n.IdFatura == null).ToList();
        }

        /// <summary>
        /// The notes billed by the given invoices, with their items and the invoice that billed each.
        /// </summary>
        public List<NotaDeDebitoDTO> ListaNotasVinculadasAFaturas(List<int> idsFaturas)
        {
            var vinculos = ItensDeFaturasDeNotas.Where(i => idsFaturas.Contains(i.IdFatura))
                .Select(i => new { i.IdOrigem, i.IdFatura }).ToList();
            var notas = new List<NotaDeDebitoDTO>();
            foreach (var vinculo in vinculos)
            {
                var nota = ConsultaNota(vinculo.IdOrigem);
                if (nota == null) continue;
                nota.IdFatura = vinculo.IdFatura;
                notas.Add(nota);
            }
            return notas;
        }

        /// <summary>
        /// The mark up to which billed notes are returned to the fleet system: the id of the latest
        /// invoice line that bills a debit note (0 when there is none). A note goes to the fleet
        /// system when an invoice bills it, and is withdrawn when it is deleted or unbilled.
        /// </summary>
        public int ConsultaIdDaUltimaNota()
        {
            return ItensDeFaturasDeNotas.Select(i => (int?)i.Id).Max() ?? 0;
        }

        /// <summary>
        /// The notes of the origins' customers billed by invoice lines after the last mark returned
        /// (parameter DORNEVO_NUMERO_ULTIMA_NOTA_DE_DEBITO_RETORNADA) up to idDaUltimaNota: one line
        /// per note and fleet service order it bills, with the value of that order's items.
        /// </summary>
        public List<RetornoClienteFrotasDTO> ListaNotasParaRetornoDORNEVO(ParametrosDeIntegracaoFrotasDTO parametros, int idDaUltimaNota)
        {
            var valor = Db.GetTable<ParametroDeSistemaEntity>().Where(p => p.Nome == "DORNEVO_NUMERO_ULTIMA_NOTA_DE_DEBITO_RETORNADA").Select(p => p.Valor).FirstOrDefault();
            int idDaUltimaRetornada;
            int.TryParse(valor, out idDaUltimaRetornada);
            var idsClientes = (parametros.Origens ?? new List<ParametrosDeIntegracaoFrotasDTO.Origem>()).Select(o => o.IdCliente).Distinct().ToList();
            var faturadas = ItensDeFaturasDeNotas.Where(i => i.Id > idDaUltimaRetornada && i.Id <= idDaUltimaNota).Select(i => i.IdOrigem);

            var itens = from nota in Db.GetTable<NotaDeDebitoEntity>()
                        join item in Db.GetTable<ItemDeNotaDeDebitoEntity>() on nota.Id equals item.IdNota
                        join faturavel in Db.GetTable<FaturavelEntity>() on item.IdOrigem equals faturavel.Id
                        join ordem in Db.GetTable<OrdemDeServicoFrotasEntity>() on faturavel.IdOrigem equals ordem.Id
                        where faturadas.Contains(nota.Id) && idsClientes.Contains(nota.IdCliente) &&
                              item.Origem == "Fila de Faturamento" && faturavel.Origem == "Ordem de serviço"
                        select new { nota.Id, nota.IdEmpresa, nota.IdCliente, nota.DataDeEmissao, ordem.Numero, item.Valor };

            return itens.ToList()
                .GroupBy(i => new { i.Id, i.IdEmpresa, i.IdCliente, i.DataDeEmissao, i.Numero })
                .Select(g => new RetornoClienteFrotasDTO
                {
                    Id = g.Key.Id,
                    IdEmpresa = g.Key.IdEmpresa,
                    IdCliente = g.Key.IdCliente,
                    NumeroDaOS = g.Key.Numero.ToString(),
                    Data = g.Key.DataDeEmissao,
                    Valor = g.Sum(i => i.Valor)
                })
                .OrderBy(r => r.Id).ThenBy(r => r.NumeroDaOS)
                .ToList();
        }

        /// <summary>
        /// The ids of the notes deleted after the given transaction.
        /// </summary>
        public List<int> ListaIdsDeNotasExcluidasParaRetornoDORNEVO(int idUltimaTransacao)
        {
            return Db.GetTable<TransacaoRealizada>()
                .Where(t => t.Id > idUltimaTransacao && t.Tela == "NOTAS DE DÉBITOS" && t.Transacao == "EXCLUSÃO" && t.IdOrigem != null)
                .Select(t => t.IdOrigem.Value)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// The ids of the notes that no invoice bills.
        /// </summary>
        public List<int> ListaIdsDeNotasNaoFaturadas()
        {
            var faturadas = ItensDeFaturasDeNotas.Select(i => i.IdOrigem);
            return Db.GetTable<NotaDeDebitoEntity>().Where(n => !faturadas.Contains(n.Id)).Select(n => n.Id).ToList();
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
                           IdFatura = ItensDeFaturasDeNotas.Where(i => i.IdOrigem == nota.Id).Select(i => (int?)i.IdFatura).Min(),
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
