/*
 * Holds a debit note, made of header data and a list of Item lines, and turns it into an
 * accounting entry for the client. The LancaDespesaAReembolsar overloads bring in lines from
 * financial movements, payables and purchase invoices. Each line is keyed by its origin text and
 * origin id, so a repeated call updates that line instead of adding another. Those calls throw
 * once the note has an invoice. Company, client, invoice, business unit and cost centre are loaded
 * lazily through the shared repositorio and cached, and changing one of the four id properties
 * drops the matching cache. Atualiza copies DTO data in, and Contabiliza builds a debit/credit
 * pair from ValorTotal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.service;
using Domain.Vendas;
using Domain.Compras;

namespace Domain.Servicos
{
    public class NotaDeDebitoBO : BasicBO
    {
        public DateTime DataDeEmissao { get; set; }
        public DateTime? DataDeReferenciaInicial { get; set; }
        public DateTime? DataDeReferenciaFinal { get; set; }

        int idEmpresa;
        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                // Returning early on an unchanged value keeps the cached EmpresaBO. Otherwise it
                // is dropped, so the next read of Empresa queries the repository for the new id.
                if (idEmpresa == value) return;
                idEmpresa = value;

                Actualize(a => a.Empresa);
                Actualize(a => a.IdEmpresa);
                empresa = null;
            }
        }
        int idCliente;
        public int IdCliente
        {
            get { return idCliente; }
            set
            {
                // Same pattern as IdEmpresa: a new id clears the cached client, so Cliente reloads
                // on its next read.
                if (idCliente == value) return;
                idCliente = value;

                Actualize(a => a.Cliente);
                Actualize(a => a.IdCliente);
                cliente = null;
            }
        }

        public int IdContaCredito { get; set; }

        int? idUnidadeDeNegocio;
        public int? IdUnidadeDeNegocio
        {
            get { return idUnidadeDeNegocio; }
            set
            {
                // A new unit id, including a change to or from null, clears the cached unit.
                if (idUnidadeDeNegocio == value) return;
                idUnidadeDeNegocio = value;

                Actualize(a => a.UnidadeDeNegocio);
                Actualize(a => a.IdUnidadeDeNegocio);
                unidadeDeNegocio = null;
            }
        }

        int? idCentroDeCusto;
        public int? IdCentroDeCusto
        {
            get { return idCentroDeCusto; }
            set
            {
                // A new cost-centre id clears the cached CentroDeCusto, so Contabiliza's fallback
                // unit is read from the new centre.
                if (idCentroDeCusto == value) return;
                idCentroDeCusto = value;

                Actualize(a => a.IdCentroDeCusto);
                centroDeCusto = null;
            }
        }

        public decimal ValorTotal
        {
            get
            {
                // The value is the gross sum of the line values; ValorDoDesconto plays no part in
                // it. For example, lines of 100.00 and 50.25 give 150.25, and no lines give zero.
                return Itens != null && Itens.Any()
                    ? Itens.Sum(i => i.Valor)
                    : decimal.Zero;
            }
        }
        public decimal ValorDoDesconto { get; set; }
        public string Observacoes { get; set; }
        public string NomeDoContato { get; set; }

        public PeriodoDTO PeriodoDeReferencia
        {
            get
            {
                // The flags record which reference dates are really set. A missing date is filled
                // with today only so the DTO never holds an unset date, so consumers must check
                // the flags first. For example, with only the initial date set,
                // ConsiderarDataFinal is false and DataFinal is today.
                return new PeriodoDTO
                {
                    ConsiderarDataInicial = DataDeReferenciaInicial.HasValue,
                    ConsiderarDataFinal = DataDeReferenciaFinal.HasValue,
                    DataInicial = DataDeReferenciaInicial ?? DateTime.Today,
                    DataFinal = DataDeReferenciaFinal ?? DateTime.Today
                };
            }
        }

        public List<Item> Itens { get; private set; }

        EmpresaBO empresa = null;
        public EmpresaBO Empresa
        {
            get
            {
                // The loaded company is cached until IdEmpresa changes. A missing repositorio or
                // an unknown id throws instead of returning null.
                if (empresa != null) return empresa;
                if (repositorio == null)
                    throw new Exception("Repositorio não disponível!");

                empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
                if (empresa == null)
                    throw new Exception("Empresa não encontrada!");

                // The note's repository is handed over only when the loaded object has none of its
                // own.
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }

        ClienteFornecedorBO cliente = null;
        public ClienteFornecedorBO Cliente
        {
            get
            {
                // Throws, naming the id, when no client exists for IdCliente.
                if (cliente != null) return cliente;
                cliente = repositorio.ClientesFornecedores.Consulta(IdCliente);
                if (cliente == null)
                    throw new Exception(string.Format("Cliente {0} não encontrado!", IdCliente));

                cliente.Repositorio = cliente.Repositorio ?? repositorio;
                return cliente;
            }
        }

        FaturaBO fatura = null;
        public FaturaBO Fatura
        {
            get
            {
                // Only a found invoice is cached, so while the note is not invoiced every read
                // queries the repository again. The LancaDespesaAReembolsar overloads and
                // ExcluiDespesaAReembolsar rely on a fresh null here to allow changes.
                if (fatura != null) return fatura;
                fatura = repositorio.Faturas.ConsultaFaturaDeNotaDeDebito(Id);
                if (fatura != null) fatura.Repositorio = repositorio;
                return fatura;
            }
        }

        public List<Item> ItensRelacionadosAFaturaveis
        {
            get
            {
                // The match on the origin text is exact and case-sensitive. Lines whose Origem
                // differs even in spelling are left out.
                return Itens == null
                    ? new List<Item>()
                    : Itens
                        .Where(i => i.Origem == "Fila de Faturamento")
                        .ToList();
            }
        }

        UnidadeDeNegocioBO unidadeDeNegocio = null;
        public UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                if (unidadeDeNegocio != null) return unidadeDeNegocio;
                // No unit id means no unit, and null is returned. An id that is set but not found
                // throws instead.
                if (!idUnidadeDeNegocio.HasValue) return null;

                unidadeDeNegocio = repositorio
                    .UnidadesDeNegocio
                    .ConsultaUnidade(idUnidadeDeNegocio.Value);

                if (unidadeDeNegocio == null)
                    throw new Exception(string.Format("Unidade de negócio {0} não encontrada!", idUnidadeDeNegocio.Value));

                unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
                return unidadeDeNegocio;
            }
        }

        CentroDeCustoBO centroDeCusto = null;
        public CentroDeCustoBO CentroDeCusto
        {
            get
            {
                if (centroDeCusto != null) return centroDeCusto;
                // Behaves like UnidadeDeNegocio, except that the loaded centre's Repositorio is
                // not assigned here.
                if (!idCentroDeCusto.HasValue) return null;

                centroDeCusto = repositorio
                    .CentrosDeCustos
                    .Consulta(idCentroDeCusto.Value);

                if (centroDeCusto == null)
                    throw new Exception(string.Format("Centro de custos {0} não encontrado!", idCentroDeCusto.Value));

                return centroDeCusto;
            }
        }

        public NotaDeDebitoBO()
            : base()
        {
            // Itens starts empty, so the add, lookup and removal methods never see a null list.
            Itens = new List<Item>();
        }

        public void AdicionaItem(Item item)
        {
            Itens.Add(item);
            // The line takes the note's current Id, which is 0 for an unsaved note. The
            // subscription below lets the line's handler copy a later Id or Repositorio from the
            // note when PropertyChanged reports those names.
            item.IdNota = this.Id;
            this.PropertyChanged += item.NotaPropertyChanged;
        }

        public void AdicionaItens(IEnumerable<Item> itens)
        {
            // Each line goes through AdicionaItem, so each one gets IdNota and the subscription.
            foreach (var item in itens)
                AdicionaItem(item);
        }

        public void LancaDespesaAReembolsar(Domain.Financeiro.MovimentacaoFinanceiraBO movimentacao)
        {
            // Any failure, including this already-invoiced check, reaches the caller, as in
            // the other overloads.
            if (Fatura != null) throw new Exception("Nota de débito já faturada!");

            var contaContabil = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESPESAS_A_REEMBOLSAR");
            if (contaContabil == null) throw new Exception("Conta contábil de despesas a reembolsar não encontrada!");

            // Only debits on the parameterised account count. For example, debits of 300 and 200
            // on that account plus 100 on another give 500. A matching debit with a null
            // ValorDebito throws.
            var valorDespesasAReembolsar =
                movimentacao
                .LancamentoContabil
                .Debitos
                .Where(p => p.IdContaContabil == contaContabil.Id)
                .Sum(p => p.ValorDebito.Value);

            // A zero total returns without adding a line or touching an existing one.
            if (valorDespesasAReembolsar == decimal.Zero)
                return;

            // Finding an existing line for this movement makes the method idempotent: posting the
            // same movement again rewrites its line instead of adding a second one.
            var item = Itens.FirstOrDefault(i => i.Origem == "Movimentação Financeira"
                && i.IdOrigem == movimentacao.Id);

            if (item == null)
            {
                item = new Item
                {
                    Origem = "Movimentação Financeira",
                    IdOrigem = movimentacao.Id
                };

                AdicionaItem(item);
            }

            item.DataDoDocumento = movimentacao.Data;
            item.Descricao = movimentacao.Descricao;
            // A counterparty id of 0 is stored as null, so the line carries no supplier id.
            item.IdFornecedor = movimentacao.IdClienteFornecedor != 0
                ? movimentacao.IdClienteFornecedor
                : default(int?);
            item.NomeDoFornecedor = movimentacao.NomeFavorecido;
            item.NumeroDoDocumento = movimentacao.NumeroDoDocumento;
            item.Valor = valorDespesasAReembolsar;
        }
        public void LancaDespesaAReembolsar(entity.ContaAPagar contaAPagar)
        {
            if (Fatura != null) throw new Exception("Nota de débito já faturada!");

            var contaContabil = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESPESAS_A_REEMBOLSAR");
            if (contaContabil == null) throw new Exception("Conta contábil de despesas a reembolsar não encontrada!");
            // A payable without an accounting entry is skipped silently, but only after the
            // invoice and account checks have passed.
            if (contaAPagar.LancamentoContabil == null) return;

            var fachada = new LancamentoContabilFacilities();
            var valorDespesasAReembolsar = fachada.ValorDespesasAReembolsar(contaContabil, contaAPagar.LancamentoContabil.Partidas);
            if (valorDespesasAReembolsar == decimal.Zero) return;

            var item = Itens.FirstOrDefault(i => i.Origem == "Conta a Pagar"
                && i.IdOrigem == contaAPagar.Id);

            if (item == null)
            {
                item = new Item();
                item.Origem = "Conta a Pagar";
                item.IdOrigem = contaAPagar.Id;
                AdicionaItem(item);
            }

            // DataEmissao is nullable here; .Value throws when the payable has no issue date.
            item.DataDoDocumento = contaAPagar.DataEmissao.Value;
            item.Descricao = contaAPagar.LancamentoContabil.Historico;
            item.NomeDoFornecedor = contaAPagar.NomeDoFornecedor;
            item.IdFornecedor = contaAPagar.IdFornecedor;
            item.NumeroDoDocumento = contaAPagar.NumeroDocumento;
            item.Valor = valorDespesasAReembolsar;
        }

        public void LancaDespesaAReembolsar(NotaFiscalDeCompraBO notaFiscal)
        {
            if (Fatura != null) throw new Exception("Nota de débito já faturada!");

            var contaContabil = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESPESAS_A_REEMBOLSAR");
            if (contaContabil == null) throw new Exception("Conta contábil de despesas a reembolsar não encontrada!");

            // Unlike the other two overloads, this one has no zero-value check, so a purchase
            // invoice always gets or refreshes a line, even when ValorReembolsavel is 0.
            var item = Itens.FirstOrDefault(i => i.Origem == "Nota Fiscal" && i.IdOrigem == notaFiscal.Id);

            if (item == null)
            {
                item = new Item { Origem = "Nota Fiscal", IdOrigem = notaFiscal.Id };
                AdicionaItem(item);
            }

            item.DataDoDocumento = notaFiscal.DataDeEmissao;
            item.Descricao = notaFiscal.LancamentoContabil.Historico;
            item.NomeDoFornecedor = notaFiscal.Fornecedor.Nome;
            item.IdFornecedor = notaFiscal.IdFornecedor;
            // An invoice number of 0 becomes an empty text; any other number is written as is, so
            // 1234 becomes "1234".
            item.NumeroDoDocumento = notaFiscal.NumeroNotaFiscal == 0 ? string.Empty : notaFiscal.NumeroNotaFiscal.ToString();
            item.Valor = notaFiscal.ValorReembolsavel;
        }

        public void ExcluiDespesaAReembolsar(string origem, int idOrigem)
        {
            // The invoice check runs only after a line is found. Removing an absent line is a
            // no-op, even on an invoiced note.
            var item = Itens.FirstOrDefault(i => i.Origem == origem && i.IdOrigem == idOrigem);
            if (item == null) return;
            if (Fatura != null) throw new Exception(string.Format("Nota de débito {0} já faturada!", Id));

            Itens.Remove(item);
        }

        public void Atualiza(NotaDeDebitoDTO notaDTO)
        {
            // Going through the id setters means the cached related objects are dropped only when
            // an id really changes.
            DataDeEmissao = notaDTO.DataDeEmissao;
            DataDeReferenciaInicial = notaDTO.DataDeReferenciaInicial;
            DataDeReferenciaFinal = notaDTO.DataDeReferenciaFinal;
            Id = notaDTO.Id;
            IdCliente = notaDTO.IdCliente;
            IdContaCredito = notaDTO.IdContaCredito;
            IdUnidadeDeNegocio = notaDTO.IdUnidadeDeNegocio;
            IdCentroDeCusto = notaDTO.IdCentroDeCusto;
            IdEmpresa = notaDTO.IdEmpresa;
            NomeDoContato = notaDTO.NomeDoContato;
            Observacoes = notaDTO.Observacoes;
            TimeStamp = notaDTO.TimeStamp;
            ValorDoDesconto = notaDTO.ValorDoDesconto;

            // Unsaved items (Id 0) are left out of the lookup, so several of them cannot clash
            // as duplicate keys.
            var itensAntigosPorId = Itens.Where(i => i.Id != 0).ToDictionary(i => i.Id);
            // Lines missing from the DTO are dropped. Lines whose Id matches are reused as the
            // same objects, so references held elsewhere stay valid, and the final order follows
            // the DTO.
            Itens.Clear();

            foreach (var itemDTO in notaDTO.Itens)
            {
                var item = itensAntigosPorId.ContainsKey(itemDTO.Id)
                    ? itensAntigosPorId[itemDTO.Id]
                    : new NotaDeDebitoBO.Item();

                item.DataDoDocumento = itemDTO.DataDoDocumento;
                item.Descricao = itemDTO.Descricao;
                item.Id = itemDTO.Id;
                item.IdFornecedor = itemDTO.IdFornecedor;
                item.IdNota = itemDTO.IdNota;
                item.IdOrigem = itemDTO.IdOrigem;
                item.NomeDoFornecedor = itemDTO.NomeDoFornecedor;
                item.NumeroDoDocumento = itemDTO.NumeroDoDocumento;
                item.Origem = itemDTO.Origem;
                item.TimeStamp = itemDTO.TimeStamp;
                item.Valor = itemDTO.Valor;

                // AdicionaItem overwrites IdNota with this note's Id, so the IdNota copied from
                // the DTO just above does not survive.
                AdicionaItem(item);
            }
        }

        public NotaDeDebitoBO.Item Atualiza(NotaDeDebitoDTO.Item itemDTO)
        {
            NotaDeDebitoBO.Item item;

            // Id 0 marks a new line, which is created and attached. Any other Id must already be
            // in Itens, or the method throws.
            if (itemDTO.Id == 0)
            {
                item = new NotaDeDebitoBO.Item();
                AdicionaItem(item);
            }
            else
            {
                item = itemDTO.Id == 0
                    ? new NotaDeDebitoBO.Item()
                    : Itens.FirstOrDefault(i => i.Id == itemDTO.Id);

                if (item == null)
                    throw new Exception("Item não encontrado na nota de débito!");
            }

            // Id, IdNota and TimeStamp are left as they are. The caller gets the line back, for
            // instance to save it.
            item.DataDoDocumento = itemDTO.DataDoDocumento;
            item.Descricao = itemDTO.Descricao;
            item.IdFornecedor = itemDTO.IdFornecedor;
            item.IdOrigem = itemDTO.IdOrigem;
            item.NomeDoFornecedor = itemDTO.NomeDoFornecedor;
            item.NumeroDoDocumento = itemDTO.NumeroDoDocumento;
            item.Origem = itemDTO.Origem;
            item.Valor = itemDTO.Valor;

            return item;
        }

        public void ExcluiItens(IEnumerable<int> idsItens)
        {
            var itens = Itens.Where(i => idsItens.Contains(i.Id)).ToList();
            if (itens.Count != idsItens.Count())
                throw new Exception(string.Format("Um ou mais itens da nota de débito {0} não foram encontrados!", Id));

            foreach (var item in itens)
                Itens.Remove(item);
        }

        public LancamentoContabilBO Contabiliza()
        {
            // A year still at Id 0 is new. It is saved and committed at once, with the repository
            // cache cleared, so its real Id can go on the entry. This commit happens even if the
            // validation further down fails.
            var ano = repositorio.AnosAgricolas.ConsultaOuCriaAno(this.DataDeEmissao);
            if (ano.Id == 0)
            {
                repositorio.AnosAgricolas.SalvaAno(ano);
                repositorio.SubmitChanges();
                repositorio.AnosAgricolas.LimpaCache();
            }
            ano.Repositorio = ano.Repositorio ?? repositorio;
            var lancamento = new LancamentoContabilBO
            {
                IdEmpresa = IdEmpresa,
                Origem = "NotaDeDebito",
                IdOrigem = Id,
                NumeroDocumento = string.Format("Nota de Débito {0}", Id),
                DataReferencia = DataDeEmissao,
                Historico = "REEMBOLSO DE DESPESAS DO CLIENTE " + Cliente.Nome,
                IdAnoAgricola = ano.Id,
                Valor = ValorTotal,
                Repositorio = repositorio
            };
            // The client's account is debited with ValorTotal. IdContaCliente.Value throws when
            // the client has no account set.
            var partida = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = this.IdCliente,
                IdContaContabil = this.Cliente.IdContaCliente.Value,
                ValorDebito = this.ValorTotal
            };
            lancamento.AdicionaPartida(partida);
            // The credit mirrors the debit with the same ValorTotal, so the two entries balance.
            // The business unit falls back to the cost centre's unit when IdUnidadeDeNegocio is
            // null.
            partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = IdContaCredito,
                IdCentroDeCustos = this.IdCentroDeCusto,
                IdUnidadeDeNegocios = IdUnidadeDeNegocio ?? CentroDeCusto?.IdUnidade,
                ValorCredito = this.ValorTotal
            };
            lancamento.AdicionaPartida(partida);

            // The entry is validated before it is returned, but it is not saved here; persisting
            // it is left to the caller.
            lancamento.Valida();

            return lancamento;
        }

        /// <summary>
        /// A single note line. Origem together with IdOrigem identifies the source record, and the
        /// LancaDespesaAReembolsar overloads and ExcluiDespesaAReembolsar match lines on that pair.
        /// </summary>
        public class Item : BasicBO
        {
            public int IdNota { get; set; }
            public DateTime DataDoDocumento { get; set; }
            public string NumeroDoDocumento { get; set; }
            public int? IdFornecedor { get; set; }
            public string NomeDoFornecedor { get; set; }
            public string Descricao { get; set; }
            public decimal Valor { get; set; }
            public string Origem { get; set; }
            public int IdOrigem { get; set; }

            /// <summary>
            /// Copies every data field except Id and TimeStamp. It works on the two arguments only
            /// and ignores the instance it is called on.
            /// </summary>
            public void Copia(Item origem, Item destino)
            {
                destino.DataDoDocumento = origem.DataDoDocumento;
                destino.Descricao = origem.Descricao;
                destino.IdFornecedor = origem.IdFornecedor;
                destino.IdNota = origem.IdNota;
                destino.IdOrigem = origem.IdOrigem;
                destino.NomeDoFornecedor = origem.NomeDoFornecedor;
                destino.NumeroDoDocumento = origem.NumeroDoDocumento;
                destino.Origem = origem.Origem;
                destino.Valor = origem.Valor;
            }

            public Item Clona()
            {
                // Since Copia skips Id and TimeStamp, the clone starts with the Id and TimeStamp
                // of a new Item and keeps the source's IdNota.
                var clone = new Item();
                Copia(this, clone);
                return clone;
            }

            public void NotaPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Only Id and Repositorio are mirrored from the sending note; every other property
                // name is ignored.
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdNota = (sender as NotaDeDebitoBO).Id;
                        break;
                    case "Repositorio":
                        this.Repositorio = (sender as NotaDeDebitoBO).Repositorio;
                        break;
                }
            }
        }
    }
}
