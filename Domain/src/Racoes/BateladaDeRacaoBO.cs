using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;

namespace Domain.Racoes
{
    /// <summary>
    /// One batch of feed to produce: its ingredients come from the item's current formula scaled
    /// to the batch quantity, and its destination is the order item it is made for.
    /// </summary>
    public class BateladaDeRacaoBO : BasicBO
    {
        private int idItemDeEstoque;
        private ItemDeEstoqueBO itemDeEstoque;

        public int NumeroDaBatelada { get; set; }
        public DateTime? DataDeProducao { get; set; }
        public int IdItemDeEstoque { get { return idItemDeEstoque; } set { idItemDeEstoque = value; itemDeEstoque = null; notify(nameof(IdItemDeEstoque)); } }
        public int IdItemDePlanoDeProducao { get; set; }
        public decimal QuantidadeAProduzir { get; set; }
        public decimal QuantidadeProduzida { get; set; }
        public string Observacoes { get; set; }
        public int? IdLocalDeArmazenagem { get; set; }
        public int? IdUsuarioDaProducao { get; set; }
        public DateTime? DataEHoraDaProducao { get; set; }
        public List<Ingrediente> Ingredientes { get; } = new List<Ingrediente>();
        public List<Destino> Destinos { get; } = new List<Destino>();

        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (itemDeEstoque == null && repositorio != null)
                {
                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(IdItemDeEstoque);
                    if (itemDeEstoque != null)
                        itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                }
                return itemDeEstoque;
            }
        }

        /// <summary>
        /// Replaces the ingredients by those of the current formula, each scaled by
        /// QuantidadeAProduzir over the formula total. Throws when there is no current formula.
        /// </summary>
        public void GeraIngredientes()
        {
            var formula = repositorio.FormulasDeRacoes.ConsultaFormulaVigente(IdItemDeEstoque);
            if (formula == null)
                throw new Exception("Não há uma fórmula ativa para produção de " + ItemDeEstoque?.Nome + "!");
            formula.Repositorio = formula.Repositorio ?? repositorio;
            var total = formula.QuantidadeTotalDeIngredientes;
            Ingredientes.Clear();
            foreach (var item in formula.Itens)
            {
                Ingredientes.Add(new Ingrediente
                {
                    IdProduto = item.IdProduto,
                    Quantidade = total == 0 ? 0 : decimal.Round(item.Quantidade * QuantidadeAProduzir / total, 3),
                    Tolerancia = item.Tolerancia,
                    Repositorio = repositorio
                });
            }
        }

        /// <summary> The whole batch goes to the given order item; a batch for stock (null) has no destination. </summary>
        public void GeraDestino(int? idItemDePedido)
        {
            Destinos.Clear();
            if (!idItemDePedido.HasValue)
                return;
            Destinos.Add(new Destino { IdItemDePedido = idItemDePedido.Value, Quantidade = QuantidadeAProduzir, Repositorio = repositorio });
        }

        /// <summary> The whole planned quantity is recorded as produced. </summary>
        public void AtualizaQuantidadeProduzida()
        {
            QuantidadeProduzida = QuantidadeAProduzir;
        }

        /// <summary> Records who produced the batch, when, and where it was stored. </summary>
        public void RegistraProducao(RegistroDeProducaoDeBateladaDeRacaoDTO registro)
        {
            AtualizaQuantidadeProduzida();
            IdLocalDeArmazenagem = registro.IdLocalDeArmazenagem;
            IdUsuarioDaProducao = registro.IdUsuario;
            DataEHoraDaProducao = registro.DataEHora;
        }

        public void LimpaRegistroDaProducao()
        {
            QuantidadeProduzida = 0;
            IdLocalDeArmazenagem = null;
            IdUsuarioDaProducao = null;
            DataEHoraDaProducao = null;
        }

        /// <summary>
        /// One exit per ingredient, in proportion to the quantity produced, valued at the average
        /// cost of its balance at the location; taking the whole balance takes its whole value.
        /// Each exit is deducted from the given balance, so later batches see what is left.
        /// </summary>
        public List<MovimentoDeEstoqueBO> GeraBaixasDeEstoqueDosIngredientes(int idUsuario, int idLocalDeArmazenagem, IEnumerable<SaldoDeEstoqueBO> saldos)
        {
            var baixas = new List<MovimentoDeEstoqueBO>();
            foreach (var ingrediente in Ingredientes)
            {
                var quantidade = QuantidadeAProduzir == 0 ? 0 : decimal.Round(ingrediente.Quantidade * QuantidadeProduzida / QuantidadeAProduzir, 3);
                if (quantidade == 0)
                    continue;
                var saldo = saldos.FirstOrDefault(s => s.IdItem == ingrediente.IdProduto && s.IdLocal == idLocalDeArmazenagem);
                var valor = saldo == null ? 0 : quantidade >= saldo.Quantidade ? saldo.Valor : decimal.Round(quantidade * saldo.CustoMedio, 2);
                if (saldo != null)
                {
                    saldo.Quantidade -= quantidade;
                    saldo.Valor -= valor;
                }
                var item = repositorio.ItensDeEstoque.Consulta(ingrediente.IdProduto) ?? throw new Exception($"Item de estoque {ingrediente.IdProduto} não encontrado!");
                baixas.Add(Movimento("SAIDA", idUsuario, idLocalDeArmazenagem, ingrediente.IdProduto, item.IdUnidade, quantidade, valor));
            }
            return baixas;
        }

        /// <summary> The produced feed enters the location at the given value (the cost of its ingredients). </summary>
        public MovimentoDeEstoqueBO GeraEntradaDeEstoqueDeProduto(int idUsuario, int idLocalDeArmazenagem, decimal valor)
        {
            return Movimento("ENTRADA", idUsuario, idLocalDeArmazenagem, IdItemDeEstoque, ItemDeEstoque.IdUnidade, QuantidadeProduzida, valor);
        }

        private MovimentoDeEstoqueBO Movimento(string natureza, int idUsuario, int idLocal, int idItem, int idUnidade, decimal quantidade, decimal valor)
        {
            return new MovimentoDeEstoqueBO
            {
                CustoMedio = quantidade == 0 ? 0 : decimal.Round(valor / quantidade, 4),
                DataEHora = DateTime.Now,
                DataReferencia = DataDeProducao.Value,
                Historico = $"PRODUÇÃO DE RAÇÃO - BATELADA {NumeroDaBatelada}",
                IdItem = idItem,
                IdLocal = idLocal,
                IdOrigem = Id,
                IdUnidadeDeMedida = idUnidade,
                IdUnidadeDeVolume = idUnidade,
                IdUsuario = idUsuario,
                Multiplo = 1,
                Natureza = natureza,
                NumeroDeVolumes = quantidade,
                NumeroDocumento = Id.ToString(),
                Origem = "ProducaoDeRacao",
                Quantidade = quantidade,
                Repositorio = repositorio,
                Valor = valor
            };
        }

        /// <summary>
        /// Debits the stock account of the feed's group with the entry and credits the stock
        /// account of each ingredient's group with its exit, in the given company.
        /// </summary>
        public LancamentoContabilBO GeraLancamentoContabil(int idEmpresa, IEnumerable<MovimentoDeEstoqueBO> baixas, MovimentoDeEstoqueBO entrada)
        {
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = DataDeProducao,
                Historico = $"PRODUÇÃO DE {QuantidadeProduzida:#,##0.###} KG DE {ItemDeEstoque.Nome} - BATELADA {NumeroDaBatelada}".ToUpper(),
                IdAnoAgricola = repositorio.AnosAgricolas.ConsultaOuCriaAno(DataDeProducao.Value).Id,
                IdEmpresa = idEmpresa,
                IdOrigem = Id,
                NumeroDocumento = Id.ToString(),
                Origem = "ProducaoDeRacao",
                Repositorio = repositorio,
                Valor = entrada.Valor
            };
            lancamento.AdicionaPartida(new LancamentoContabilBO.Partida
            {
                IdContaContabil = ContaDeEstoque(IdItemDeEstoque),
                Quantidade = entrada.Quantidade,
                ValorDebito = entrada.Valor
            });
            foreach (var baixa in baixas.Where(b => b.Valor != 0))
            {
                lancamento.AdicionaPartida(new LancamentoContabilBO.Partida
                {
                    IdContaContabil = ContaDeEstoque(baixa.IdItem),
                    Quantidade = baixa.Quantidade,
                    ValorCredito = baixa.Valor
                });
            }
            lancamento.ConsolidaPartidas();
            return lancamento;
        }

        private int ContaDeEstoque(int idItem)
        {
            var item = repositorio.ItensDeEstoque.Consulta(idItem) ?? throw new Exception($"Item de estoque {idItem} não encontrado!");
            item.Repositorio = item.Repositorio ?? repositorio;
            return item.GrupoDeEstoque.IdContaContabil;
        }

        public class Ingrediente : BasicBO
        {
            public int IdProduto { get; set; }
            public decimal Quantidade { get; set; }
            public decimal Tolerancia { get; set; }
        }

        public class Destino : BasicBO
        {
            public int IdItemDePedido { get; set; }
            public decimal Quantidade { get; set; }
        }
    }
}
