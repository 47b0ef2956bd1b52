/*
 * Models a monthly inventory of feed consumed at a farm from one storage location and turns it
 * into stock outflows and an accounting entry. Items are attached through AdicionaItem, so they
 * share the inventory's repository and follow later repository changes, and Atualiza rebuilds the
 * inventory from a DTO. BaixaEstoques(fichas) appends one outflow per consumed item to the
 * matching stock card, recalculates the cards and copies each computed value back into Item.Valor.
 * Contabiliza then debits those values to cost accounts and credits their total to the farm feed
 * stock account, so it needs the values set first. Granja and LocalDeArmazenagem are loaded lazily
 * and cached until their ids change.
 */
using Constants.Enums;

namespace Domain.Racoes
{
    using Domain.ContabilidadeGerencial;
    using Domain.Estoques;
    using DataTransfer;
    using DataTransfer.DTO;
    using Infra.TypeExtension;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public partial class InventarioDeRacoesEmGranjaBO : BasicBO
    {
        private int idGranja;
        private int idLocalDeArmazenagem;
        private GranjaBO granja;
        private LocalDeArmazenagemBO localDeArmazenagem;
        private int idAnoAgricola;
        private int ano;
        private int mes;

        public int IdGranja
        {
            get { return idGranja; }
            // Dropping the cached farm makes Granja reload with the new id on its next read.
            set { if (idGranja == value) return; idGranja = value; OnPropertyChanged(JsonLabels.Granja); OnPropertyChanged(JsonLabels.IdGranja); granja = null; }
        }

        public int IdLocalDeArmazenagem
        {
            get { return idLocalDeArmazenagem; }
            set { if (idLocalDeArmazenagem == value) return; idLocalDeArmazenagem = value; OnPropertyChanged(JsonLabels.LocalDeArmazenagem); OnPropertyChanged(JsonLabels.IdLocalDeArmazenagem); localDeArmazenagem = null; }
        }

        public int IdAnoAgricola
        { 
            get => idAnoAgricola;
            set { if (idAnoAgricola == value) return; idAnoAgricola = value; OnPropertyChanged(JsonLabels.IdAnoAgricola); }
        }

        public int Ano
        { 
            get => ano;
            // DataInicial, DataFinal and DescricaoDoMesEAno derive from Ano and Mes, so their
            // changes are announced too.
            set { if (ano == value) return; ano = value; OnPropertyChanged(JsonLabels.DataInicial); OnPropertyChanged(JsonLabels.DataFinal); OnPropertyChanged(JsonLabels.DescricaoDoMesEAno); OnPropertyChanged(JsonLabels.Ano); }
        }

        public int Mes
        { 
            get => mes;
            set { if (mes == value) return; mes = value; OnPropertyChanged(JsonLabels.DataInicial); OnPropertyChanged(JsonLabels.DataFinal); OnPropertyChanged(JsonLabels.DescricaoDoMesEAno); OnPropertyChanged(JsonLabels.Mes); }
        }

        public GranjaBO Granja
        {
            get
            {
                if (granja != null) return granja;
                // A repository must be set before the first read; the farm found is cached and
                // given the same repository.
                if (repositorio == null) throw new System.Exception("Falha ao obter o repositório de granjas!");
                granja = repositorio.Granjas.ConsultaGranja(idGranja) ?? throw new System.Exception($"Granja {idGranja} não encontrada!");
                granja.Repositorio = repositorio;
                return granja;
            }
        }

        public LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                if (localDeArmazenagem != null) return localDeArmazenagem;
                if (repositorio == null) throw new System.Exception("Falha ao obter o repositório de locais de armazenagem!");
                localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagem) ?? throw new System.Exception($"Granja {idLocalDeArmazenagem} não encontrada!");
                localDeArmazenagem.Repositorio = repositorio;
                return localDeArmazenagem;
            }
        }

        /// <summary>
        /// Built from Ano and Mes, so it throws ArgumentOutOfRangeException while Mes is outside 1
        /// to 12, for example while Mes is still 0.
        /// </summary>
        public DateTime DataInicial => new DateTime(this.Ano, this.Mes, 1);
        public DateTime DataFinal => MyDate.UltimoDiaDoMes(this.Mes, this.Ano);
        public List<Item> Itens { get; } = new List<Item>();
        public List<int> IdsItensDeEstoque => Itens.Select(i => i.IdItemDeEstoque).ToList();
        /// <summary>
        /// The month is padded to two digits and the year to at least two: Mes 3 and Ano 2024 give
        /// "03/2024".
        /// </summary>
        public string DescricaoDoMesEAno => $"{Mes:00}/{Ano:##00}";

        public void AdicionaItem(Item item)
        {
            // The item takes the current repository and this inventory's Id at the moment it is
            // added. The subscription keeps its repository in step with later Repositorio
            // notifications from this inventory.
            item.Repositorio = repositorio;
            item.IdInventario = this.Id;
            this.PropertyChanged += item.InventarioChanged;
            Itens.Add(item);
        }

        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                AdicionaItem(item);
            }
        }

        public void RemoveItem(Item item)
        {
            // Unsubscribing stops a removed item from being updated by this inventory's event and
            // from being kept reachable through it.
            this.PropertyChanged -= item.InventarioChanged;
            Itens.Remove(item);
        }

        public void RemoveItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                RemoveItem(item);
            }
        }

        public void Valida()
        {
            var sbl = new StringBuilder();

            // Needs a repository; an inactive agricultural year throws at once.
            var ano = repositorio.AnosAgricolas.ConsultaAno(this.IdAnoAgricola);

            if (!ano.Ativo) throw new Exception("Ano agrícola inativo!");

            if (sbl.Length > 0) throw new Exception(sbl.ToString());
        }

        public void Atualiza(InventarioDeRacoesEmGranjaDTO inventarioDTO)
        {
            Ano = inventarioDTO.Ano;
            IdAnoAgricola = inventarioDTO.IdAnoAgricola;
            IdGranja = inventarioDTO.IdGranja;
            IdLocalDeArmazenagem = inventarioDTO.IdLocalDeArmazenagem;
            Mes = inventarioDTO.Mes;
            TimeStamp = inventarioDTO.TimeStamp;
            // Itens is copied with ToList before removal, because RemoveItem changes the list
            // being enumerated. The replacement items carry only Consumo and IdItemDeEstoque, so
            // Valor starts at zero until BaixaEstoques fills it.
            RemoveItens(Itens.ToList());
            foreach (var itemDTO in inventarioDTO.Itens)
            {
                var item = new Item
                {
                    Consumo = itemDTO.Consumo,
                    IdItemDeEstoque = itemDTO.IdItemDeEstoque
                };
                AdicionaItem(item);
            }
        }

        public List<MovimentoDeEstoqueBO> BaixaEstoques()
        {
            var movimentos = new List<MovimentoDeEstoqueBO>();
            // Current balances for this location and the inventory's items, indexed by item id;
            // ToDictionary throws if two balances share an IdItem.
            var saldos =  repositorio.SaldosDeEstoque.ListaSaldosAtuais(this.IdLocalDeArmazenagem, this.IdsItensDeEstoque).ToDictionary(i => i.IdItem);
            foreach (var item in Itens)
            {   
                // Only zero consumption is skipped here, so a negative value still produces a
                // movement.
                if (item.Consumo == 0)
                {
                    continue;
                }

                // An item with no current balance gets a new SaldoDeEstoqueBO instead of failing,
                // so its cost and value come from that object's defaults.
                var saldo = (saldos.ContainsKey(item.IdItemDeEstoque)) ? saldos[item.IdItemDeEstoque] : new SaldoDeEstoqueBO();

                // When consumption equals the whole balance, the movement takes the balance's
                // exact Valor. Otherwise it is consumption times average cost, rounded to cents:
                // 150 kg at 2.345 gives 351.75. The movements are only returned, not attached to
                // anything here.
                var movimento = 
                    new MovimentoDeEstoqueBO {
                        CustoMedio = saldo.CustoMedio,
                        DataEHora = System.DateTime.Now,
                        DataReferencia = this.DataFinal,
                        Historico = $"Consumo de {item.Consumo:#,##0.##} kg de {item.ItemDeEstoque.Nome} em {this.Granja.Nome} no mês {DescricaoDoMesEAno}",
                        IdItem = item.IdItemDeEstoque,
                        IdLocal = this.IdLocalDeArmazenagem,
                        IdOrigem = this.Id,
                        IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
                        IdUnidadeDeVolume = item.ItemDeEstoque.IdUnidade,
                        IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                        Multiplo = 1.0M,
                        Natureza = "SAIDA",
                        NumeroDeVolumes = 1.0M,
                        NumeroDocumento = $"Inventário {this.Id}",
                        Origem = "ConsumoDeRacao",
                        Quantidade = item.Consumo,
                        Valor = (item.Consumo == saldo.Quantidade) ? saldo.Valor : Math.Round(item.Consumo * saldo.CustoMedio, 2),
                        Repositorio = repositorio
                    };
                movimentos.Add(movimento);
            }

            return movimentos;
        }

        public List<Evento.EventoBO> BaixaEstoques(IEnumerable<FichaDeEstoqueBO> fichasDeEstoque)
        {
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            // Cards are keyed by location and item through an anonymous type. Its value equality
            // lets the lookups below rebuild the key, and two cards for the same pair make
            // ToDictionary throw.
            var fichas = fichasDeEstoque.ToDictionary(f => new { f.IdLocalDeArmazenagem, f.IdItemDeEstoque });
            foreach (var item in Itens)
            {
                if (item.Consumo <= 0)
                {
                    continue;
                }
                
                // Every item with positive consumption must have a card for this inventory's
                // location, or the call throws before any card is recalculated.
                if (!fichas.ContainsKey(new { this.IdLocalDeArmazenagem, item.IdItemDeEstoque}))
                {
                    throw new Exception($"Ficha de estoque de {item.ItemDeEstoque.Nome} em {LocalDeArmazenagem.Nome} não encontrada!");
                }

                var ficha = fichas[new { this.IdLocalDeArmazenagem, item.IdItemDeEstoque}];
                var movimento = new FichaDeEstoqueBO.Item
                {
                    DataEHora = System.DateTime.Now,
                    DataReferencia = this.DataFinal,
                    Historico = $"CONSUMO DE {item.Consumo:#,##0.##} KG DE {item.ItemDeEstoque.Nome} em {this.Granja.Nome.ToUpper()} no mês {DescricaoDoMesEAno}",
                    IdItemDeEstoque = item.IdItemDeEstoque,
                    IdOrigem = this.Id,
                    IdUnidadeDeMedida = ficha.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = ficha.ItemDeEstoque.IdUnidade,
                    IdUsuario = usuario.Id,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = 1.0M,
                    NumeroDocumento = $"Inventário {this.Id}",
                    Origem = "ConsumoDeRacao",
                    QuantidadeMovimento = item.Consumo,
                    Repositorio = repositorio
                };
                // No value is set on the outflow here; it is read back from ValorMovimento after
                // Recalcula.
                ficha.Itens.Add(movimento);
            }

            var sbl = new StringBuilder();
            var eventos = new List<Evento.EventoBO>();

            // Every card is recalculated even after one fails. The messages are gathered and
            // thrown together, so events are returned only when all cards succeed.
            foreach (var ficha in fichas.Values)
            {
                try
                {
                    var evento = ficha.Recalcula();
                    if (evento.Any())
                        eventos.AddRange(evento);
                }
                catch (System.Exception ex)
                {
                    sbl.AppendLine(ex.Message);
                }
            }

            if (sbl.Length > 0) 
                throw new Exception(sbl.ToString());

            foreach (var item in Itens)
            {
                if (item.Consumo <= 0)
                {
                    continue;
                }
                
                var ficha = fichas[new { this.IdLocalDeArmazenagem, item.IdItemDeEstoque}];
                // Finds the outflow added above by its origin and this inventory's Id, then copies
                // its value into the item, which Contabiliza later debits. A card that lacks it
                // throws.
                var movimento = ficha.Itens.FirstOrDefault(i => i.Origem == "ConsumoDeRacao" && i.IdOrigem == this.Id);
                if (movimento == null)
                    throw new Exception("Movimento de estoque não encontrado!");
                item.Valor = movimento.ValorMovimento;
            }

            return eventos;
        }

        public LancamentoContabilBO Contabiliza()
        {
            // The header value sums Valor over all items, including those skipped below for zero
            // or negative consumption.
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = this.DataFinal,
                Historico = $"CONSUMO DE RAÇÕES E CONCENTRADOS EM {this.Granja.Nome.ToUpper()} NO MÊS {this.DescricaoDoMesEAno}",
                IdAnoAgricola = this.IdAnoAgricola,
                IdEmpresa = this.LocalDeArmazenagem.IdEmpresa,
                IdOrigem = this.Id,
                NumeroDocumento =  $"Inventário {this.Id}",
                Origem = "ConsumoDeRacao",
                Repositorio = repositorio,
                Valor = this.Itens.Sum(i => i.Valor)
            };

            foreach (var item in Itens)
            {
                if (item.Consumo <= 0)
                {
                    continue;
                }
                
                // Each consumed item's stock group must name a cost account, otherwise the entry
                // fails with the group's name.
                if (!item.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue) { 
                    throw new Exception($"Conta de custos do grupo {item.ItemDeEstoque.GrupoDeEstoque.Nome} não parametrizada!");
                }

                // Debits go to the farm's main cost center and its business unit;
                // CentroDeCustosPrincipal guarantees that IdUnidade has a value.
                var partida = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = this.Granja.CentroDeCustosPrincipal.Id,
                    IdContaContabil = item.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                    IdUnidadeDeNegocios = this.Granja.CentroDeCustosPrincipal.IdUnidade.Value,
                    Quantidade = item.Consumo,
                    ValorDebito = item.Valor
                };
                lancamento.AdicionaPartida(partida);
            }
            
            // The credit side uses the account configured under this parameter key and throws when
            // that account is missing.
            var contaContabilRacoesNaGranja = repositorio.ContasContabeis.ConsultaContaParametrizada("RACOES_CONTA_ESTOQUE_GRANJA");

            if (contaContabilRacoesNaGranja == null)
                throw new Exception("Conta contábil de estoque de rações nas granjas não parametrizada. Utilize a tela de parâmetros do sistema do menu de administração para definir!");

            // A single credit for the total of all item values balances the per-item debits:
            // debits of 200.00 and 150.50 meet one credit of 350.50.
            var partidaCredito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaContabilRacoesNaGranja.Id,
                ValorCredito = this.Itens.Sum(c => c.Valor)
            };
            lancamento.AdicionaPartida(partidaCredito);
            // Partidas are consolidated before validation, and the validated entry is returned,
            // not saved here.
            lancamento.ConsolidaPartidas();
            lancamento.Valida();
            return lancamento;
        }
    }
}
