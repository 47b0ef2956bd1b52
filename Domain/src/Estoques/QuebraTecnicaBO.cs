/*
 * Models a quebra técnica of one stock item at a storage location, optionally tied to a lot, and
 * turns it into a stock exit movement and a balanced accounting entry. Atualiza fills the ids,
 * date and amounts. The ItemDeEstoque, LocalDeArmazenagem and Lote properties load the related
 * objects lazily through the shared repositorio and cache them until the matching id changes.
 * BaixaEstoque checks the balance at the reference date and builds the SAIDA movement. Contabiliza
 * takes that movement and posts its Valor as both the debit and the credit.
 */
using System;
using Domain.ContabilidadeGerencial;
using DataTransfer.DTO;

namespace Domain.Estoques
{
    public class QuebraTecnicaBO : BasicBO
    {
        int idItemDeEstoque;
        int idLocalDeArmazenagem;
        int? idLote;
        ItemDeEstoqueBO itemDeEstoque;
        LocalDeArmazenagemBO localDeArmazenagem;
        LoteDeEstoqueBO lote;
        DateTime data;
        decimal percentagem;
        decimal quantidade;

        public DateTime Data
        {
            get => data;
            set
            {
                if (data != value)
                {
                    data = value;
                    OnPropertyChanged(PropertyNames.Data);
                }
            }
        }

        public int IdItemDeEstoque
        {
            get => idItemDeEstoque;
            set
            {
                if (idItemDeEstoque != value)
                {
                    idItemDeEstoque = value;
                    // Changing the id drops the cached item, so the next read of ItemDeEstoque
                    // reloads it. Both the object property and the id property are notified.
                    OnPropertyChanged(PropertyNames.ItemDeEstoque);
                    OnPropertyChanged(PropertyNames.IdItemDeEstoque);
                    itemDeEstoque = null;
                }
            }
        }

        public int IdLocalDeArmazenagem
        {
            get => idLocalDeArmazenagem;
            set
            {
                if (idLocalDeArmazenagem != value)
                {
                    idLocalDeArmazenagem = value;
                    OnPropertyChanged(PropertyNames.LocalDeArmazenagem);
                    OnPropertyChanged(PropertyNames.IdLocalDeArmazenagem);
                    localDeArmazenagem = null;
                }
            }
        }

        public int? IdLote
        {
            get => idLote;
            set
            {
                // The lot is optional. Setting null clears the cache, and Lote then returns null
                // without querying the repository.
                if (idLote != value)
                {
                    idLote = value;
                    OnPropertyChanged(PropertyNames.Lote);
                    OnPropertyChanged(PropertyNames.IdLote);
                    lote = null;
                }
            }
        }

        public decimal Percentagem
        {
            get => percentagem;
            set
            {
                if (percentagem != value)
                {
                    percentagem = value;
                    OnPropertyChanged(PropertyNames.Percentagem);
                }
            }
        }

        public decimal Quantidade
        {
            get => quantidade;
            set
            {
                if (quantidade != value)
                {
                    quantidade = value;
                    OnPropertyChanged(PropertyNames.Quantidade);
                }
            }
        }

        /// <summary>
        /// Loads on the first read and throws if the id is not found. It hands this object's
        /// repository to the loaded item when that item has none, so the item's own lookups can
        /// work.
        /// </summary>
        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (itemDeEstoque != null)
                    return itemDeEstoque;

                itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
                if (itemDeEstoque == null)
                    throw new Exception(string.Format("Item de estoque {0} não encontrado!", idItemDeEstoque));

                itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                return itemDeEstoque;
            }
        }

        public LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                if (localDeArmazenagem != null)
                    return localDeArmazenagem;

                localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagem);
                if (localDeArmazenagem == null)
                    throw new Exception(string.Format("Local de armazenagem {0} não encontrado!", idLocalDeArmazenagem));

                localDeArmazenagem.Repositorio = localDeArmazenagem.Repositorio ?? repositorio;
                return localDeArmazenagem;
            }
        }

        /// <summary>
        /// With no IdLote this returns null and makes no query; otherwise the lot is loaded once
        /// and cached.
        /// </summary>
        public LoteDeEstoqueBO Lote
        {
            get
            {
                if (lote != null)
                    return lote;

                if (!idLote.HasValue)
                    return null;

                lote = repositorio.LotesDeEstoque.ConsultaLote(idLote.Value);
                lote.Repositorio = lote.Repositorio ?? repositorio;
                return lote;
            }
        }

        /// <summary>
        /// The date and the item id come in as arguments and the rest comes from the DTO line. A
        /// line whose Lote is null sets IdLote to null.
        /// </summary>
        public void Atualiza(LancamentoDeQuebrasTecnicasDTO.Item dto, DateTime data, int idItemDeEstoque)
        {
            Data = data;
            IdItemDeEstoque = idItemDeEstoque;
            IdLocalDeArmazenagem = dto.IdLocalDeArmazenagem;
            IdLote = dto.Lote?.Id;
            Percentagem = dto.PercentagemQuebra;
            Quantidade = dto.QuantidadeQuebra;
        }

        public MovimentoDeEstoqueBO BaixaEstoque()
        {
            // The balance is looked up for the loss's reference date Data, not for the current
            // time. The lot argument is null when there is no lot.
            var saldo = repositorio.SaldosDeEstoque.ConsultaSaldo(IdLocalDeArmazenagem, IdItemDeEstoque, Lote?.Id, Data);

            // Taking the whole balance is allowed: with a balance of 10, a Quantidade of 10 passes
            // and 10.5 throws.
            if (saldo.Quantidade < Quantidade)
                throw new Exception("Estoque insuficiente em " + LocalDeArmazenagem.Nome + "!");

            // Without a lot the suffix is empty, so the history ends at the location name.
            string TextoLote()
            {
                if (Lote == null) return string.Empty;
                return "LOTE " + Lote.Numero;
            }

            var movimento = new MovimentoDeEstoqueBO();
            movimento.CustoMedio = saldo.CustoMedio;
            movimento.DataEHora = DateTime.Now;
            movimento.DataReferencia = Data;
            movimento.Historico =
                $"QUEBRA TÉCNICA DE {ItemDeEstoque.Nome}, {LocalDeArmazenagem.Nome}{TextoLote()}";
            movimento.IdItem = IdItemDeEstoque;
            movimento.IdLocal = IdLocalDeArmazenagem;
            movimento.IdOrigem = Id;
            // This reads the itemDeEstoque field, not the property. It is loaded at this point
            // only because the Historico line above already read ItemDeEstoque, so that line must
            // stay before this one.
            movimento.IdUnidadeDeMedida = itemDeEstoque.IdUnidade;
            movimento.IdUnidadeDeVolume = itemDeEstoque.IdUnidade;
            movimento.IdUsuario = UsuarioDaSessao.Id;
            movimento.Multiplo = 1;
            movimento.Natureza = "SAIDA";
            movimento.NumeroDeVolumes = Quantidade;
            movimento.IdLote = Lote?.Id;
            movimento.Origem = "Quebra técnica";
            movimento.Quantidade = Quantidade;
            movimento.Repositorio = repositorio;
            // When the whole balance leaves, the balance's stored Valor is used, so nothing is
            // left over from rounding. Otherwise the value is quantity times average cost, rounded
            // to two places with decimal.Round's default banker's rounding. For example, 3 ×
            // 12.345 = 37.035, which becomes 37.04.
            movimento.Valor = Quantidade == saldo.Quantidade
                ? saldo.Valor
                : decimal.Round(Quantidade * saldo.CustoMedio, 2);
            return movimento;
        }

        /// <summary>
        /// Expects the movement returned by BaixaEstoque. The debit goes to the given account, cost
        /// center and optional business unit. The credit goes to the account of the item's stock
        /// group. Both use the movement's Valor, so the entry balances, and the company is taken
        /// from the storage location.
        /// </summary>
        public LancamentoContabilBO Contabiliza(int idAnoAgricola, int idContaContabil, int idCentroDeCusto, int? idUnidadeDeNegocio,
            MovimentoDeEstoqueBO movimentoDeEstoque)
        {
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = Data,
                Historico = movimentoDeEstoque.Historico,
                IdAnoAgricola = idAnoAgricola,
                IdEmpresa = LocalDeArmazenagem.IdEmpresa,
                IdOrigem = Id,
                Origem = "Quebra técnica",
                Repositorio = repositorio,
                Valor = movimentoDeEstoque.Valor
            };

            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdCentroDeCustos = idCentroDeCusto,
                IdUnidadeDeNegocios = idUnidadeDeNegocio,
                IdContaContabil = idContaContabil,
                ValorDebito = movimentoDeEstoque.Valor
            };
            lancamento.AdicionaPartida(partidaDebito);

            var partidaCredito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorCredito = movimentoDeEstoque.Valor
            };
            lancamento.AdicionaPartida(partidaCredito);

            // Runs only after both partidas are added, so it sees the complete entry.
            lancamento.Valida();
            return lancamento;
        }
    }
}
