using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using System;
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.Packing
{
    /// <summary>
    /// Packing production order: it turns a technical sheet into stock-out movements for packaging
    /// and prepares the matching accounting entry.
    /// </summary>
    public class OrdemDeProducaoPackingBO : BasicBO
    {

        private int? idPackingHouse;
        /// <summary>
        /// Identificador do packing house que vai realizar a reembalagem
        /// </summary>
        public int? IdPackingHouse
        {
            get { return this.idPackingHouse; }
            set
            {
                // Comparing nullable ints with == treats null and null as equal, so going from
                // null to null raises no event.
                if (this.idPackingHouse == value) return;
                this.idPackingHouse = value;
                this.OnPropertyChanged(PropertyNames.IdPackingHouse);
            }
        }

        private int? idLavouraDeOrigem;
        /// <summary>
        /// Identificador da lavoura final de origem
        /// </summary>
        public int? IdLavouraDeOrigem
        {
            get { return this.idLavouraDeOrigem; }
            set
            {
                if (this.idLavouraDeOrigem == value) return;
                this.idLavouraDeOrigem = value;
                this.OnPropertyChanged(PropertyNames.IdLavouraDeOrigem);
            }
        }

        private int? idCliente;
        /// <summary>
        /// Identificador do cliente de destino
        /// </summary>
        public int? IdCliente
        {
            get { return this.idCliente; }
            set
            {
                if (this.idCliente == value) return;
                this.idCliente = value;
                this.OnPropertyChanged(PropertyNames.IdCliente);
            }
        }

        private int? idProduto;
        /// <summary>
        /// Identificador do produto final (reembalado)
        /// </summary>
        public int? IdProduto
        {
            get { return this.idProduto; }
            set
            {
                if (this.idProduto == value) return;
                this.idProduto = value;
                this.OnPropertyChanged(PropertyNames.IdProduto);
            }
        }

        private int? idFichaTecnica1;
        /// <summary>
        /// Identificador da ficha técnica de origem 1
        /// </summary>
        public int? IdFichaTecnica1
        {
            get { return this.idFichaTecnica1; }
            set
            {
                if (this.idFichaTecnica1 == value) return;
                this.idFichaTecnica1 = value;
                this.OnPropertyChanged(PropertyNames.IdFichaTecnica1);
            }
        }

        private int? idFichaTecnica2;
        /// <summary>
        /// Identificador da ficha técnica de origem 2
        /// </summary>
        public int? IdFichaTecnica2
        {
            get { return this.idFichaTecnica2; }
            set
            {
                if (this.idFichaTecnica2 == value) return;
                this.idFichaTecnica2 = value;
                this.OnPropertyChanged(PropertyNames.IdFichaTecnica2);
            }
        }

        private int? idFichaTecnica3;
        /// <summary>
        /// Identificador da ficha técnica de origem 3
        /// </summary>
        public int? IdFichaTecnica3
        {
            get { return this.idFichaTecnica3; }
            set
            {
                if (this.idFichaTecnica3 == value) return;
                this.idFichaTecnica3 = value;
                this.OnPropertyChanged(PropertyNames.IdFichaTecnica3);
            }
        }
        private DateTime dataDeLancamento;
        /// <summary>
        /// Data e Lançamento da ordem de produção
        /// </summary>
        public DateTime DataDeLancamento
        {
            get { return this.dataDeLancamento; }
            set
            {
                if (DateTime.Equals(this.dataDeLancamento, value)) return;
                this.dataDeLancamento = value;
                this.OnPropertyChanged(PropertyNames.DataDeLancamento);
            }
        }

        private List<int> idsNotasFiscaisDeSaida;
        /// <summary>
        /// Identificadores das notas fiscais de saída lançadas a partir desta ordem de Produção Packing
        /// </summary>
        public List<int> IdsNotasFiscaisDeSaida
        {
            get { return this.idsNotasFiscaisDeSaida; }
            set
            {
                // object.Equals on a List compares references, so assigning a new list with the
                // same contents still raises a change, while editing the current list in place
                // raises none.
                if (object.Equals(this.idsNotasFiscaisDeSaida, value)) return;
                this.idsNotasFiscaisDeSaida = value;
                this.OnPropertyChanged(PropertyNames.IdsNotasFiscaisDeSaida);
            }
        }
        /// <summary>
        /// Atualiza informações da Ordem
        /// </summary>
        public void Atualiza(OrdemDeProducaoPackingDTO ordemDTO)
        {
            this.Id = ordemDTO.Id;
            this.IdPackingHouse = ordemDTO.IdPackingHouse;
            this.IdLavouraDeOrigem = ordemDTO.IdLavouraDeOrigem;
            this.IdCliente = ordemDTO.IdCliente;
            this.IdProduto = ordemDTO.IdProduto;
            this.IdFichaTecnica1 = ordemDTO.IdFichaTecnica1;
            this.IdFichaTecnica2 = ordemDTO.IdFichaTecnica2;
            this.IdFichaTecnica3 = ordemDTO.IdFichaTecnica3;
            this.DataDeLancamento = ordemDTO.DataDeLancamento;
            this.TimeStamp = ordemDTO.TimeStamp;
            // The list is always rebuilt from the DTO, so the property gets a fresh reference and
            // PropertyChanged fires on every call.
            this.IdsNotasFiscaisDeSaida = new List<Int32>();
            // A null NotasFiscaisDeSaida in the DTO throws here, after every other field has
            // already been overwritten.
            foreach (OrdemDeProducaoPackingDTO.NotaFiscalDeSaidaDTO nota in ordemDTO.NotasFiscaisDeSaida) { this.IdsNotasFiscaisDeSaida.Add(nota.IdNotaFiscalDeSaida); }
        }
        /// <summary>
        /// Método que cria e prepara para inserção os movimentos de baixa de estoque dos insumos de embalamento
        /// usados na Ordem de Produção conforme a ficha técnica informada.
        /// </summary>
        /// <param name="pallet">Pallet Produzido</param>
        /// <param name="ficha">Ficha técnica usada na produção</param>
        /// <param name="packing">Packing house onde ocorre o embalamento</param>
        public List<MovimentoDeEstoqueBO> BaixaEstoqueDeEmbalagens(PalletDaProducaoPackingDTO pallet, FichaTecnicaPackingDTO ficha, PackingHouseDTO packing)
        {
            // Only builds the movements; nothing is saved here, so the caller has to persist the
            // returned list.
            var listaDeMovimentosDeBaixa = new List<MovimentoDeEstoqueBO>();
            foreach (FichaTecnicaPackingDTO.ItemDTO item in ficha.Itens)
            {
                // packing.IdLocalDeArmazenagem.Value throws when the packing house has no storage
                // location.
                var saldoDeEstoqueAtual = this.repositorio.SaldosDeEstoque.ConsultaSaldoAtual(packing.IdLocalDeArmazenagem.Value, item.ItemDeEstoque.Id, null);
                // Example: 120 boxes times 0.35 per box gives 42.00, rounded to 2 decimals.
                var quantidadeCalculada = decimal.Round(pallet.Caixas * item.Quantidade, 2);
                var movimento = new Domain.Estoques.MovimentoDeEstoqueBO
                {
                    DataEHora = DateTime.Now,
                    DataReferencia = DateTime.Today,
                    Historico = $"EMBALAMENTO DE {pallet.Caixas} CAIXAS DE {ficha.Descricao} EM {packing.Nome}",
                    IdItem = item.ItemDeEstoque.Id,
                    IdLocal = packing.IdLocalDeArmazenagem.Value,
                    IdOrigem = this.Id,
                    IdUnidadeDeMedida = item.ItemDeEstoque.UnidadeDeMedida.Id,
                    IdUsuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = 1M,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = item.Quantidade,
                    NumeroDocumento = $"Ordem de Produção {this.Id}",
                    Origem = "Embalamento de caixas packing",
                    Quantidade = quantidadeCalculada,
                    Repositorio = this.repositorio
                };
                // With no balance on record, the stock-out has zero cost and zero value.
                if (saldoDeEstoqueAtual == null)
                {
                    movimento.CustoMedio = 0M;
                    movimento.Valor = 0M;
                }
                else if (movimento.Quantidade == saldoDeEstoqueAtual.Quantidade && movimento.Quantidade != 0)
                {
                    movimento.Valor = saldoDeEstoqueAtual.Valor;
                    // Example: value 100.00 over quantity 3 gives an average cost of 33.3333,
                    // rounded to 4 decimals.
                    movimento.CustoMedio = Math.Round(movimento.Valor / movimento.Quantidade, 4);
                }
                else
                {
                    // For a partial stock-out the value is quantity times the current average
                    // cost. Example: 42 times 1.2345 gives 51.849, stored as 51.85.
                    movimento.CustoMedio = saldoDeEstoqueAtual.CustoMedio;
                    movimento.Valor = decimal.Round(movimento.Quantidade * movimento.CustoMedio, 2);
                }

                listaDeMovimentosDeBaixa.Add(movimento);
            }

            return listaDeMovimentosDeBaixa;
        }

        /// <summary>
        /// Método para contabilizar a baixa dos estoques de embalagens usados na ordem de produção packing
        /// </summary>
        /// <returns>Lancamento Contábil Preparado em BO</returns>
        public LancamentoContabilBO ContabilizaSaidasDeEmbalagens()
        {
            // Only the origin fields are set, with no entries. Origin text and Id link the entry
            // back to this order.
            var lancamento = new LancamentoContabilBO()
            {
                IdOrigem = this.Id,
                Origem = "Baixa de Estoque NF Saída",
                Repositorio = this.repositorio
            };

            return lancamento;
        }
    }


}
